/*
 * Tests a static configuration store that writes its static fields to a file in the working
 * directory and reads them back. The tests share those static fields and the same file on disk, so
 * each test sets every value it later checks. The round-trip test fills every field, saves, blanks
 * them all and reads again. The missing-key test writes a one-line file by hand. The remaining
 * tests check the license and reminder emptiness predicates and that password encryption reverses.
 */
using System.IO;
using SETUP.PrzegladyKasFiskalnych_Offline.Models;
using SETUP.UserManager.SETUP;
using Xunit;

namespace PrzegladyKasFiskalnych.Tests
{
    public class Config_fileTests
    {
        /// <summary>
        /// Must match the file name Config_file.read loads, so writing here decides what the next
        /// read sees.
        /// </summary>
        private const string m_filename = "SETUP.PrzegladyKasFiskalnych.config";

        [Fact]
        public void Zapis_i_odczyt_oddaja_kazda_wartosc_do_jej_pola()
        {
            Config_file.m_nazwa_firmy = "Serwis Kas Sp. z o.o.";
            Config_file.m_Kod_pocztowy_oraz_miasto = "16-400 Suwałki";
            Config_file.m_ulica = "Kościuszki 5";
            Config_file.m_NIP = "844-000-11-22";
            Config_file.m_Nazwisko_oraz_imie_serwisanta = "Nowak Anna";
            Config_file.m_Nr_legitymacji_serwisanta_EZ = "EZ 777";
            Config_file.m_Mail_serwisanta = "anna@serwis.example";
            Config_file.m_numer_kontaktowy_serwisanta = "87 565 00 00";
            Config_file.m_przypomnienia_mailowe_user = "przypomnienia@serwis.example";
            // The password is kept only in encrypted form, so the check after reading decrypts it
            // instead of comparing cipher text.
            Config_file.m_przypomnienia_mailowe_haslo = Szyfrowanie_przypomnienia_mailowe.Encrypt("tajne");
            Config_file.m_przypomnienia_mailowe_host = "smtp.serwis.example";
            Config_file.m_przypomnienia_mailowe_godzina = "7";
            Config_file.m_przypomnienia_mailowe_minuta = "45";
            Config_file.m_kod_licencji = "KOD-123";
            Config_file.save();

            // Every field is blanked first, so each assertion below can pass only if read restored
            // that value from the file.
            Config_file.m_nazwa_firmy = Config_file.m_Kod_pocztowy_oraz_miasto = Config_file.m_ulica = Config_file.m_NIP =
                Config_file.m_Nazwisko_oraz_imie_serwisanta = Config_file.m_Nr_legitymacji_serwisanta_EZ = Config_file.m_Mail_serwisanta =
                Config_file.m_numer_kontaktowy_serwisanta = Config_file.m_przypomnienia_mailowe_user = Config_file.m_przypomnienia_mailowe_haslo =
                Config_file.m_przypomnienia_mailowe_host = Config_file.m_przypomnienia_mailowe_godzina = Config_file.m_przypomnienia_mailowe_minuta =
                Config_file.m_kod_licencji = "";
            Config_file.read();

            Assert.Equal("Serwis Kas Sp. z o.o.", Config_file.m_nazwa_firmy);
            Assert.Equal("16-400 Suwałki", Config_file.m_Kod_pocztowy_oraz_miasto);
            Assert.Equal("Kościuszki 5", Config_file.m_ulica);
            Assert.Equal("844-000-11-22", Config_file.m_NIP);
            Assert.Equal("Nowak Anna", Config_file.m_Nazwisko_oraz_imie_serwisanta);
            Assert.Equal("EZ 777", Config_file.m_Nr_legitymacji_serwisanta_EZ);
            Assert.Equal("anna@serwis.example", Config_file.m_Mail_serwisanta);
            Assert.Equal("87 565 00 00", Config_file.m_numer_kontaktowy_serwisanta);
            Assert.Equal("przypomnienia@serwis.example", Config_file.m_przypomnienia_mailowe_user);
            Assert.Equal("tajne", Szyfrowanie_przypomnienia_mailowe.Decrypt(Config_file.m_przypomnienia_mailowe_haslo));
            Assert.Equal("smtp.serwis.example", Config_file.m_przypomnienia_mailowe_host);
            Assert.Equal("7", Config_file.m_przypomnienia_mailowe_godzina);
            Assert.Equal("45", Config_file.m_przypomnienia_mailowe_minuta);
            Assert.Equal("KOD-123", Config_file.m_kod_licencji);
        }

        [Fact]
        public void Klucz_ktorego_brak_w_pliku_zachowuje_wartosc_pola()
        {
            // The key is written in the form Name = 'value', and the expected result has no
            // quotes, so read must strip them.
            File.WriteAllText(m_filename, "Nazwa_firmy = 'Firma z pliku'\n");
            Config_file.m_ulica = "Ulica w pamięci";

            Config_file.read();

            Assert.Equal("Firma z pliku", Config_file.m_nazwa_firmy);
            // A key absent from the file leaves the in-memory field as it was instead of clearing
            // it.
            Assert.Equal("Ulica w pamięci", Config_file.m_ulica);
        }

        [Fact]
        public void Brak_licencji_to_pusty_kod_lub_brak_licencji()
        {
            // Both the sentinel "brak_licencji" (also the default of the lic_kod setting) and the
            // empty string count as no license; any other code counts as one.
            Config_file.m_kod_licencji = "brak_licencji";
            Assert.True(Config_file.is_license_empty());
            Config_file.m_kod_licencji = "";
            Assert.True(Config_file.is_license_empty());
            Config_file.m_kod_licencji = "KOD-123";
            Assert.False(Config_file.is_license_empty());
        }

        [Fact]
        public void Przypomnienia_bez_hasla_sa_puste()
        {
            // Dane_testowe fills a complete reminder setup. Clearing only the password then makes
            // the data count as empty, so a missing password alone is enough.
            Dane_testowe.ustaw_przypomnienia_mailowe();
            Assert.False(Config_file.is_data_Przypomnienia_mailowe_empty());

            Config_file.m_przypomnienia_mailowe_haslo = string.Empty;
            Assert.True(Config_file.is_data_Przypomnienia_mailowe_empty());
        }

        [Fact]
        public void Haslo_odszyfrowane_jest_takie_jak_przed_szyfrowaniem()
        {
            string szyfr = Szyfrowanie_przypomnienia_mailowe.Encrypt("Hasło pocztowe 123");

            // The cipher text must differ from the input, and decrypting must restore it exactly,
            // including the Polish letter.
            Assert.NotEqual("Hasło pocztowe 123", szyfr);
            Assert.Equal("Hasło pocztowe 123", Szyfrowanie_przypomnienia_mailowe.Decrypt(szyfr));
        }
    }
}
