using SETUP.PrzegladyKasFiskalnych_Offline.Models;
using SETUP.UserManager.SETUP;
using Xunit;

// The program keeps its state in static classes (Config_file, DB_Licencje, the shared MySQL
// connection) and its config file in the working directory, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace PrzegladyKasFiskalnych.Tests
{
    internal static class Dane_testowe
    {
        /// <summary>
        /// Fills in the reminder data as the reminders window saves it, the password encrypted.
        /// </summary>
        public static void ustaw_przypomnienia_mailowe()
        {
            Config_file.m_przypomnienia_mailowe_user = "przypomnienia@serwis.example";
            Config_file.m_przypomnienia_mailowe_haslo = Szyfrowanie_przypomnienia_mailowe.Encrypt("tajne");
            Config_file.m_przypomnienia_mailowe_host = "localhost";
            Config_file.m_przypomnienia_mailowe_godzina = "8";
            Config_file.m_przypomnienia_mailowe_minuta = "15";
        }
    }
}
