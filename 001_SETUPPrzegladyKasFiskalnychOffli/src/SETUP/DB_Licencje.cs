/*
 * Looks up one licence record in a MySQL database by its code and stores it in the shared static
 * m_licencja, which the main window reads to decide licence features such as the Windows service.
 * The connection string is set on every call, and the query binds the code as a parameter. Errors
 * go to MySQLDataBaseConnection.ShowError, and the connection is closed in every case.
 */
using MySql.Data.MySqlClient;
using SETUP.MySQLConnection;
using SETUP.PrzegladyKasFiskalnych_Offline.Models;
using System;

namespace SETUP.PrzegladyKasFiskalnych_Offline.SETUP
{
    public static class DB_Licencje
    {
        /// <summary>
        /// Null until a matching row is read; a later call that finds no row leaves the previous
        /// value in place.
        /// </summary>
        public static Licencje m_licencja;

        public static void get_Licencje(string kod_licencji, bool zarejestrowano = false)
        {
            MySQLDataBaseConnection.SetConnectionString(myServerAddress: "sql.licencje.example", myDataBase: "<DATABASE>", myUsername: "<USER_ID>", myPassword: "<PASSWORD>");

            // The flag becomes a 0 or 1 literal in the query, so passing true looks up a licence
            // already marked as used.
            int _zarejestrowano = 0;
            if (zarejestrowano)
            {
                _zarejestrowano = 1;
            }

            #region Querry_command
            // Matches only program 1, subscriptions not ended, and the exact code, which is bound
            // as a parameter rather than concatenated.
            string query_command =
                " SELECT" +
                "        l.Id," +
                "        Id_firmy," +
                "        Id_programu," +
                "        Windows_service," +
                "        Data_kupna," +
                "        Data_wygasniecia," +
                "        Koniec_subskrypcji," +
                "        Kod_licencji," +
                "        Licencja_wykorzystana," +
                "        Rodzaj_licencji," +
                "        f.Nazwa_firmy," +
                "        p.Nazwa_programu" +

                "  FROM Licencja AS l" +
                "    JOIN Firma AS f ON l.Id_firmy=f.Id" +
                "    JOIN Program AS p ON l.Id_programu=p.Id" +

                "  WHERE Id_programu = 1" +
                "    AND Koniec_subskrypcji = 0" +
                "    AND Kod_licencji = @_Kod_licencji " +
                $"   AND Licencja_wykorzystana = {_zarejestrowano} " + " ; ";
            #endregion

            try
            {
                MySQLDataBaseConnection.ConnectDatabaseAndMakeCommand(query_command);

                MySQLDataBaseConnection.AddParametersWithValue("@_Kod_licencji", kod_licencji);
                MySQLDataBaseConnection.AddParametersWithValue("@_Data_wygasniecia", DateTime.Today);

                using (MySqlDataReader r = MySQLDataBaseConnection.ExecuteReader())
                {
                    // If several rows match, each one overwrites m_licencja, so the last row read
                    // is kept.
                    while (r.Read())
                    {
                        m_licencja = new Licencje(

                        r.GetInt32("Id"),
                        r.GetInt32("Id_firmy"),
                        r.GetInt32("Id_programu"),
                        r.GetBoolean("Windows_service"),

                        r.GetDateTime("Data_kupna"),
                        r.GetDateTime("Data_wygasniecia"),
                        r.GetBoolean("Koniec_subskrypcji"),

                        r.GetString("Kod_licencji"),
                        r.GetBoolean("Licencja_wykorzystana"),
                        r.GetInt32("Rodzaj_licencji"),

                        r.GetString("Nazwa_firmy"),
                        r.GetString("Nazwa_programu")
                        );
                    }
                }
            }
            catch (Exception d) { MySQLDataBaseConnection.ShowError(d, nameof(get_Licencje)); }
            finally { MySQLDataBaseConnection.CloseMySQLConnection(); }
        }
    }
}
