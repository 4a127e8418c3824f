/*
 * Wraps one shared MySQL connection and one shared command behind static methods, so every caller
 * in the program works on the same two objects. Calls must follow an order: SetConnectionString
 * first, then StartMySQLConnection (or a ConnectDatabaseAndMake… helper), then MakeCommand or
 * MakeProcedure, then any AddParametersWithValue calls, then one Execute… method, and finally
 * CloseMySQLConnection. Each new command replaces the previous one along with its parameters.
 * Connection failures are shown in a message box through ShowError.
 */
using MySql.Data.MySqlClient;
using System;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Runtime.CompilerServices;
using System.Windows;

namespace SETUP.MySQLConnection
{
    public static class MySQLDataBaseConnection
    {
        #region .:: Deklaracje lokalne ::.

        /// <summary>
        /// Łańcuch połączenia z BD.
        /// </summary>
        private static string m_connectionStrings = string.Empty;

        /// <summary>
        /// Nazwa adresu IP serwera.
        /// </summary>
        private static string m_myServerAddress = string.Empty;

        /// <summary>
        /// Nazwa bazy danych.
        /// </summary>
        private static string m_myDataBase = string.Empty;

        /// <summary>
        /// Połączenie z serwerem BD.
        /// </summary>
        private static MySqlConnection m_sql_Conn = null;

        /// <summary>
        /// Obiekt służący do przeprowadzenia zapytania do bazy danych
        /// </summary>
        private static MySqlCommand m_sql_Command = null;

        /// <summary>
        /// Copied into CommandTimeout, which ADO.NET measures in seconds, when MakeCommand or
        /// MakeProcedure runs. Changing it later does not affect a command that already exists.
        /// </summary>
        private static int m_timeOut = 30000;

        #endregion

        /// <summary>
        /// Keeps the server and database names separately so ShowError can display them. The port
        /// is always 3380, whatever the inputs. Until this runs, the connection string is empty.
        /// </summary>
        public static void SetConnectionString(string myServerAddress, string myDataBase, string myUsername, string myPassword)
        {
            m_myServerAddress = myServerAddress;
            m_myDataBase = myDataBase;

            MySqlConnectionStringBuilder MyConnectionStrings = new MySqlConnectionStringBuilder
            {
                Server = myServerAddress,       // Adres IP serwera BD.
                Database = myDataBase,          // Nazwa bazy danych.
                UserID = myUsername,            // Nazwa użytkownika w BD.
                Password = myPassword,          // Hasło/Password użytkownika BD.
                Port = 3380,
            };

            m_connectionStrings = MyConnectionStrings.ConnectionString;
        }

        /// <summary>
        /// Each call replaces m_sql_Conn with a new connection, and an earlier connection is left
        /// as it was unless CloseMySQLConnection ran first.
        /// </summary>
        public static void StartMySQLConnection()
        {
            try
            {
                m_sql_Conn = new MySqlConnection(m_connectionStrings);
                m_sql_Conn.Open();
            }
            catch (Exception ex)
            {
                ShowError(ex);
                // A bare throw keeps the original stack trace, so callers still see the failure
                // after the dialog.
                throw;
            }
        }

        /// <summary>
        /// Does nothing if no connection was ever started or it is already closed. Errors here are
        /// only shown and are not rethrown.
        /// </summary>
        public static void CloseMySQLConnection()
        {
            try
            {
                if (m_sql_Conn != null)
                {
                    if (m_sql_Conn.State == ConnectionState.Open)
                    {
                        m_sql_Conn.Close();
                    }
                }
            }
            catch (Exception ex)
            {
                ShowError(ex);
            }
        }

        public static void SetCommandTimeout(int timeOut)
        {
            m_timeOut = timeOut;
        }

        /// <summary>
        /// Binds to whatever m_sql_Conn holds now, which is null before StartMySQLConnection, and
        /// discards the previous command's parameters.
        /// </summary>
        public static void MakeCommand(string SQL_Query)
        {
            m_sql_Command = new MySqlCommand(SQL_Query, m_sql_Conn)
            {
                CommandType = CommandType.Text,
                CommandTimeout = m_timeOut
            };
        }

        /// <summary>
        /// Adds the parameter to the current command only. The typed overloads below choose Int32,
        /// Decimal, VarChar or DateTime from the argument type.
        /// </summary>
        public static void AddParametersWithValue(string parameterName, MySqlDbType sqlDbType, object value)
        {
            m_sql_Command.Parameters.Add(parameterName, sqlDbType).Value = value;
        }

        public static void AddParametersWithValue(string parameterName, int value)
        {
            m_sql_Command.Parameters.Add(parameterName, MySqlDbType.Int32).Value = value;
        }

        public static void AddParametersWithValue(string parameterName, decimal value)
        {
            m_sql_Command.Parameters.Add(parameterName, MySqlDbType.Decimal).Value = value;
        }

        public static void AddParametersWithValue(string parameterName, string value)
        {
            m_sql_Command.Parameters.Add(parameterName, MySqlDbType.VarChar).Value = value;
        }

        public static void AddParametersWithValue(string parameterName, DateTime value)
        {
            m_sql_Command.Parameters.Add(parameterName, MySqlDbType.DateTime).Value = value;
        }

        public static int ExecuteNonQuery()
        {
            return m_sql_Command.ExecuteNonQuery();
        }

        /// <summary>
        /// The reader occupies the shared connection, so it must be closed before another command
        /// runs on it.
        /// </summary>
        public static MySqlDataReader ExecuteReader()
        {
            return m_sql_Command.ExecuteReader();
        }

        public static object ExecuteScalar()
        {
            // Returns the first column of the first row. The result is null when there are no
            // rows, and DBNull when the value itself is NULL.
            return m_sql_Command.ExecuteScalar();
        }

        public static void ConnectDatabaseAndMakeCommand(string SQL_Query)
        {
            StartMySQLConnection();
            MakeCommand(SQL_Query);
        }

        /// <summary>
        /// With CommandType.StoredProcedure, SQL_Query is the procedure's name rather than SQL
        /// text.
        /// </summary>
        public static void MakeProcedure(string SQL_Query)
        {
            m_sql_Command = new MySqlCommand(SQL_Query, m_sql_Conn)
            {
                CommandType = CommandType.StoredProcedure,
                CommandTimeout = m_timeOut
            };
        }

        public static void ConnectDatabaseAndMakeProcedure(string SQL_Query)
        {
            StartMySQLConnection();
            MakeProcedure(SQL_Query);
        }

        /// <summary>
        /// CallerMemberName fills methodName with the calling member, for example
        /// StartMySQLConnection. The exception's ToString adds the message and stack trace.
        /// </summary>
        public static void ShowError(Exception ex,
            [CallerMemberName] string methodName = "")
        {
            MessageBox.Show(
                    "Funkcja: " + methodName +
                    "\n\n" +
                    "myServerAddress: " + m_myServerAddress +
                    "\n" +
                    "myDataBase: " + m_myDataBase +
                    "\n\n" +
                    $"{ex}");
        }
    }
}
