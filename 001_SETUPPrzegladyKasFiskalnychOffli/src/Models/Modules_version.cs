/*
 * Checks whether a newer program version has been published in a MySQL Modules table.
 * check_versions sets the shared connection string, then get_MySQL_modules reloads the database
 * list and Compare_Modules_versions compares it with the module compiled into the program. The
 * result is left in m_komunikaty_do_programu, which dostepna_nowa_wersja hands out; an empty
 * string means nothing newer was found.
 */
using SETUP.MySQLConnection;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using SETUP.PrzegladyKasFiskalnych_Offline.Modules;

namespace SETUP.PrzegladyKasFiskalnych_Offline.Models
{
    class Module
    {
        public string m_NazwaModulu { get; set; }
        public string m_WersjaModulu { get; set; }

        public Module(string nazwaModulu, string wersjaModulu)
        {
            m_NazwaModulu = nazwaModulu;
            m_WersjaModulu = wersjaModulu;
        }

        public override string ToString()
        {
            return $"'{m_NazwaModulu}' - v{m_WersjaModulu}";
        }
    }

    public static class Modules_version
    {

        /// <summary>
        /// This is the only entry the list ever holds, so the comparison runs only when the
        /// database returns exactly one row.
        /// </summary>
        static private List<Module> LIST_Program_Module = new List<Module>()
        {
            new Module("Przeglądy kas fiskalnych", version_Przeglady_kas_fiskalnych.m_version_Przeglady_kas_fiskalnych)
        };

        static private List<Module> LIST_MySQL_Module = new List<Module>();

        /// <summary>
        /// Starts empty and is only overwritten with a message, never cleared, so after one
        /// positive check it keeps reporting the newer version.
        /// </summary>
        public static string m_komunikaty_do_programu = string.Empty;

        public static string dostepna_nowa_wersja()
        {
            return m_komunikaty_do_programu;
        }

        public static void check_versions()
        {
            MySQLDataBaseConnection.SetConnectionString("sql.example", "database_name", "DATABASE_USER", "DATABASE_PASSWORD");

            get_MySQL_modules();
            
            Compare_Modules_versions();
        }

        public static void get_MySQL_modules()
        {
            // Cleared first so repeated checks don't pile up rows from earlier reads.
            LIST_MySQL_Module.Clear();

            string query = " SELECT " +
                                "    NazwaModulu, " +
                                "    WersjaModulu " +
                                " FROM Modules " +
                                " WHERE Id = 1 ;";

            try
            {
                MySQLDataBaseConnection.ConnectDatabaseAndMakeCommand(query);

                using (var result = MySQLDataBaseConnection.ExecuteReader())
                {
                    while (result.Read())
                    {
                        var modul = new Module(result.GetString("NazwaModulu"), result.GetString("WersjaModulu"));
                        LIST_MySQL_Module.Add(modul);
                    }
                }
            }
            catch (Exception exc)
            {
                MySQLDataBaseConnection.ShowError(exc, "get_MySQL_modules");
            }
            finally
            {
                // Every Select Statement should close connection after completed.
                MySQLDataBaseConnection.CloseMySQLConnection();
            }
        }
        
        static void Compare_Modules_versions()
        {
            StringBuilder sb = new StringBuilder();
            bool flaga = false;

            if (LIST_MySQL_Module.Count == LIST_Program_Module.Count)
            {
                foreach (var modul_programu in LIST_Program_Module)
                {
                    string[] Wersja_programu = modul_programu.m_WersjaModulu.Split('.');

                    // Names must match exactly, case included, since plain Equals is used.
                    var modul_MySQL = LIST_MySQL_Module.Where(x => x.m_NazwaModulu.Equals(modul_programu.m_NazwaModulu)).FirstOrDefault();

                    // A module that the database doesn't hold under the same name has no newer version.
                    if (modul_MySQL == null) continue;

                    string[] Wersja_MySQL = modul_MySQL.m_WersjaModulu.Split('.');

                    int porownanie = 0;
                    for (int i = 0; i < 4 && porownanie == 0; i++)
                    {
                        porownanie = Convert.ToInt32(Wersja_MySQL[i]).CompareTo(Convert.ToInt32(Wersja_programu[i]));
                    }

                    if (porownanie > 0)
                    {
                        flaga = true;

                        // Module.ToString gives text such as 'Przeglądy kas fiskalnych' -
                        // v1.2.10.0.
                        sb.Append($"{modul_MySQL}");
                    }
                }

                if (flaga)
                {
                    m_komunikaty_do_programu = "Dostępna jest nowsza wersja programu: " + sb.ToString();
                }
            }
        }
    }
}
