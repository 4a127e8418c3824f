/*
 * Holds one license row and keeps its database record in step with it. Building an object whose
 * expiry date has passed marks the subscription ended in the Licencja table, clears the saved
 * license settings and restarts the program, while update flags the license as used. Each database
 * method follows the same order on the shared MySQLDataBaseConnection: it builds the command,
 * executes it, reports any exception through ShowError and closes the connection in finally, so a
 * failed query still releases it.
 */
using SETUP.MySQLConnection;
using SETUP.PrzegladyKasFiskalnych_Offline.Properties;
using System;
using System.Diagnostics;
using System.Windows;

namespace SETUP.PrzegladyKasFiskalnych_Offline.Models
{
    public class Licencje
    {
        public int m_Id { get; set; }
        public int m_Id_firmy { get; set; }
        public int m_Id_programu { get; set; }
        public bool m_windows_service { get; set; }
        public DateTime m_data_kupna { get; set; }
        public DateTime m_data_wygasniecia { get; set; }
        public bool m_koniec_subskrypcji { get; set; }
        public string m_Kod_licencji { get; set; }
        public bool m_Licencja_wykorzystana { get; set; }
        public int m_rodzaj_licencji { get; set; }
        public string m_Nazwa_firmy { get; set; }
        public string m_Nazwa_programu { get; set; }
        public Licencje(int Id, int Id_firmy, int Id_programu, bool windows_service, DateTime data_kupna, DateTime data_wygasniecia, bool koniec_subskrypcji, string Kod_licencji, bool Licencja_wykorzystana, int rodzaj_licencji, string Nazwa_firmy, string Nazwa_programu)
        {
            m_Id = Id;
            m_Id_firmy = Id_firmy;
            m_Id_programu = Id_programu;
            m_windows_service = windows_service;
            m_data_kupna = data_kupna;
            m_data_wygasniecia = data_wygasniecia;
            m_koniec_subskrypcji = koniec_subskrypcji;
            m_Kod_licencji = Kod_licencji;
            m_Licencja_wykorzystana = Licencja_wykorzystana;
            m_rodzaj_licencji = rodzaj_licencji;
            m_Nazwa_firmy = Nazwa_firmy;
            m_Nazwa_programu = Nazwa_programu;

            // The check works in whole days. DateTime.Today is midnight, so an expiry stored as
            // midnight of the current day is still valid and only counts as passed from the next
            // day. An expiry with a time part, say 14:00, is likewise treated as passed only from
            // the following day.
            if (DateTime.Today > m_data_wygasniecia)
            {
                m_koniec_subskrypcji = true;

                // This runs during construction, so loading an expired license writes to the
                // database and restarts the application.
                Koniec_subskrypcji();
            }
        }

        /// <summary>
        /// Sets Licencja_wykorzystana to 1 for the row with this Id; the m_Licencja_wykorzystana
        /// property keeps its current value.
        /// </summary>
        public void update()
        {
            string query = " UPDATE Licencja " +
                                " SET  " +
                                "    Licencja_wykorzystana = 1" +
                                $" WHERE Id = {m_Id} ; ";

            try
            {
                MySQLDataBaseConnection.ConnectDatabaseAndMakeCommand(query);
                MySQLDataBaseConnection.ExecuteNonQuery();
            }
            catch (Exception exc)
            {
                MySQLDataBaseConnection.ShowError(exc, "update");
            }
            finally
            {
                MySQLDataBaseConnection.CloseMySQLConnection();
            }
        }

        public bool is_windows_service()
        {
            return m_windows_service;
        }

        public void Koniec_subskrypcji()
        {
            string query = " UPDATE Licencja " +
                                " SET " +
                            $"   Koniec_subskrypcji = {m_koniec_subskrypcji} " +
                            $" WHERE Id = {m_Id} ; ";

            try
            {
                MySQLDataBaseConnection.ConnectDatabaseAndMakeCommand(query);
                MySQLDataBaseConnection.ExecuteNonQuery();

                // Id 0 with "brak_licencji" is exactly the pair that
                // Properties_settings.no_license tests for.
                Settings.Default.lic_id = 0;
                Settings.Default.lic_kod = "brak_licencji";
                Settings.Default.Save();

                Application.Current.Shutdown();
                Process.Start(AppDomain.CurrentDomain.BaseDirectory + "SETUP.PrzegladyKasFiskalnych_Offline.exe");
            }
            catch (Exception exc)
            {
                MySQLDataBaseConnection.ShowError(exc, "Koniec_subskrypcji");
            }
            finally
            {
                MySQLDataBaseConnection.CloseMySQLConnection();
            }
        }
    }
}
