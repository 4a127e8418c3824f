/*
 * Tests the check for newer program versions against a Modules table in a MySQL database, and the
 * license lookup. A helper runs parameterized statements on that table, always with Id 1. Each
 * version case inserts a row, runs the check and reads the message, and the row is deleted
 * afterwards even on failure. The last two tests check that an unknown license code yields no
 * license and that the saved settings with no license report none.
 */
using SETUP.MySQLConnection;
using SETUP.PrzegladyKasFiskalnych_Offline.Models;
using SETUP.PrzegladyKasFiskalnych_Offline.Modules;
using SETUP.PrzegladyKasFiskalnych_Offline.SETUP;
using Xunit;

namespace PrzegladyKasFiskalnych.Tests
{
    /// <summary>
    /// Runs against the stand-in databases that stubs/start.sh starts.
    /// </summary>
    public class Licencja_i_wersjeTests
    {
        /// <summary>
        /// Every row uses Id 1, so deleting by that Id removes exactly the row the previous step
        /// inserted.
        /// </summary>
        private const string m_dodaj_modul = "INSERT INTO Modules (Id, NazwaModulu, WersjaModulu) VALUES (@Id, @NazwaModulu, @WersjaModulu);";

        /// <summary>
        /// Sets the connection string and binds all three parameters on every call, so one helper
        /// serves both the insert and the delete. A null version is stored as an empty string.
        /// </summary>
        private static void wykonaj_w_bazie_wersji(string query, string wersja = null, string nazwa = "Przeglądy kas fiskalnych")
        {
            MySQLDataBaseConnection.SetConnectionString("sql.example", "database_name", "DATABASE_USER", "DATABASE_PASSWORD");
            // The connection is closed in finally, so a failing statement does not leave it open
            // for the next call.
            try
            {
                MySQLDataBaseConnection.ConnectDatabaseAndMakeCommand(query);
                MySQLDataBaseConnection.AddParametersWithValue("@Id", 1);
                MySQLDataBaseConnection.AddParametersWithValue("@NazwaModulu", nazwa);
                MySQLDataBaseConnection.AddParametersWithValue("@WersjaModulu", wersja ?? "");
                MySQLDataBaseConnection.ExecuteNonQuery();
            }
            finally { MySQLDataBaseConnection.CloseMySQLConnection(); }
        }

        [Fact]
        public void Nowsza_wersja_w_bazie_daje_komunikat_a_ta_sama_nie()
        {
            // The message field is static, so it is cleared first to keep an earlier test's text
            // out of the assertions.
            Modules_version.m_komunikaty_do_programu = string.Empty;
            try
            {
                // A row holding the program's own version must produce no message.
                wykonaj_w_bazie_wersji(m_dodaj_modul, version_Przeglady_kas_fiskalnych.m_version_Przeglady_kas_fiskalnych);
                Modules_version.check_versions();
                Assert.Equal(string.Empty, Modules_version.dostepna_nowa_wersja());

                wykonaj_w_bazie_wersji("DELETE FROM Modules WHERE Id = @Id;");
                wykonaj_w_bazie_wersji(m_dodaj_modul, "1.0.1.0");
                Modules_version.check_versions();
                Assert.Equal("Dostępna jest nowsza wersja programu: 'Przeglądy kas fiskalnych' - v1.0.1.0", Modules_version.dostepna_nowa_wersja());

                // A module under another name is no newer version of this one.
                wykonaj_w_bazie_wersji("DELETE FROM Modules WHERE Id = @Id;");
                wykonaj_w_bazie_wersji(m_dodaj_modul, "1.0.1.0", "Inny moduł");
                // Cleared before this check, so the assertion sees only what this check produces.
                Modules_version.m_komunikaty_do_programu = string.Empty;
                Modules_version.check_versions();
                Assert.Equal(string.Empty, Modules_version.dostepna_nowa_wersja());
            }
            finally { wykonaj_w_bazie_wersji("DELETE FROM Modules WHERE Id = @Id;"); }
        }

        [Fact]
        public void Kod_ktorego_nie_ma_w_bazie_licencji_nie_daje_licencji()
        {
            // The lookup reports through the static m_licencja, which stays null when the code is
            // not in the license table.
            DB_Licencje.get_Licencje("KOD-SPOZA-BAZY", false);

            Assert.Null(DB_Licencje.m_licencja);
        }

        [Fact]
        public void Bez_zapisanej_licencji_program_jest_bez_licencji()
        {
            // With the lic_kod setting at its default, the two predicates must disagree, and both
            // must report no license.
            Assert.True(Properties_settings.no_license());
            Assert.False(Properties_settings.is_license());
        }
    }
}
