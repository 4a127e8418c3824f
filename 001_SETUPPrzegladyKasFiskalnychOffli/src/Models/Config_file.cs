/*
 * Keeps the program's company, technician, mail-reminder and licence settings in static fields and
 * stores them as a UTF-8 text file of "Key = 'value'" lines. read() first makes sure the file
 * exists, writing the current field values if it does not, and then overwrites each field whose
 * key appears in the file. A key missing from the file leaves its field at whatever value it
 * already held. save() writes every field back in one pass. The three is_..._empty checks let
 * callers see which settings group is still incomplete.
 */
namespace SETUP.PrzegladyKasFiskalnych_Offline.Models
{
    static public class Config_file
    {
        /// <summary>
        /// These initial values are what a first call to read() writes to a new file, and what
        /// every field keeps until read() runs.
        /// </summary>
        static public string m_nazwa_firmy = "Przykladowa Firma Serwisowa";
        static public string m_Kod_pocztowy_oraz_miasto = "00-000 Miasto";
        static public string m_ulica = "Przykladowa 1";
        static public string m_NIP = "000-000-00-00";
        static public string m_Nazwisko_oraz_imie_serwisanta = "Jan Przykladowy";
        static public string m_Nr_legitymacji_serwisanta_EZ = "123 456 789";
        static public string m_Mail_serwisanta = "biuro@serwis.example";
        static public string m_numer_kontaktowy_serwisanta = "(+48) 00 000 00 00";
        static public string m_przypomnienia_mailowe_user = "przypomnienia@poczta.example";
        static public string m_przypomnienia_mailowe_haslo = string.Empty;
        static public string m_przypomnienia_mailowe_host = "smtp.wp.pl";
        /// <summary>
        /// The hour and minute are kept as strings; only service_info pads the minute to two
        /// digits.
        /// </summary>
        static public string m_przypomnienia_mailowe_godzina = "8";
        static public string m_przypomnienia_mailowe_minuta = "15";
        static public string m_kod_licencji = "brak_licencji";
        /// <summary>
        /// A bare file name, so the file is looked up in and written to the process's current
        /// working directory.
        /// </summary>
        static private string m_filename = "SETUP.PrzegladyKasFiskalnych.config";

        /// <summary>
        /// Writes the current field values, not the initial ones, so calling this after fields have
        /// changed stores those changes in a new file.
        /// </summary>
        static public void make_config_file()
        {
            if(System.IO.File.Exists(m_filename) == false) { save(); }
        }

        static public void read()
        {
            // On a first run this writes the values above and then reads them straight back,
            // leaving the fields unchanged.
            make_config_file();

            using(System.IO.StreamReader stream = new System.IO.StreamReader(m_filename, System.Text.Encoding.UTF8))
            {
                string line;
                while((line = stream.ReadLine()) != null)
                {
                    // Matching is by substring with no break, so a line can fill several fields.
                    // Each value is the text between the first and last single quote; the licence
                    // code's is between the first and second.
                    if(line.Contains("Nazwa_firmy")) { m_nazwa_firmy = wartosc_linii(line); }
                    if(line.Contains("Kod_pocztowy_oraz_miasto")) { m_Kod_pocztowy_oraz_miasto = wartosc_linii(line); }
                    // A line without a single quote makes wartosc_linii throw
                    // IndexOutOfRangeException.
                    if(line.Contains("Ulica")) { m_ulica = wartosc_linii(line); }
                    // Only the key names decide which field is set, and "NIP" occurs in no other
                    // key.
                    if(line.Contains("NIP")) { m_NIP = wartosc_linii(line); }
                    if(line.Contains("Nazwisko_oraz_imie_serwisanta")) { m_Nazwisko_oraz_imie_serwisanta = wartosc_linii(line); }
                    if(line.Contains("Nr_legitymacji_serwisanta_EZ")) { m_Nr_legitymacji_serwisanta_EZ = wartosc_linii(line); }
                    if(line.Contains("Mail_serwisanta")) { m_Mail_serwisanta = wartosc_linii(line); }
                    if(line.Contains("Numer_kontaktowy_serwisanta")) { m_numer_kontaktowy_serwisanta = wartosc_linii(line); }
                    if(line.Contains("Przypomnienia_mailowe_user")) { m_przypomnienia_mailowe_user = wartosc_linii(line); }
                    if(line.Contains("Przypomnienia_mailowe_haslo")) { m_przypomnienia_mailowe_haslo = wartosc_linii(line); }
                    if(line.Contains("Przypomnienia_mailowe_host")) { m_przypomnienia_mailowe_host = wartosc_linii(line); }
                    if(line.Contains("Przypomnienia_mailowe_godzina")) { m_przypomnienia_mailowe_godzina = wartosc_linii(line); }
                    if(line.Contains("Przypomnienia_mailowe_minuta")) { m_przypomnienia_mailowe_minuta = wartosc_linii(line); }
                    if(line.Contains("Kod_licencji")) { m_kod_licencji = line.Split('\'')[1].Trim(); }
                }
            }
        }

        /// <summary>
        /// The text after the first single quote of a line, up to its last one, so a value may
        /// hold single quotes itself.
        /// </summary>
        static private string wartosc_linii(string line)
        {
            // The count of 2 splits only at the first quote, so the rest of the line stays whole,
            // e.g. "Ulica = 'O'Hara 5'" gives "O'Hara 5'".
            string wartosc = line.Split(new[] { '\'' }, 2)[1];
            // For "O'Hara 5'" the last quote is at index 8, so the value becomes "O'Hara 5".
            int koniec = wartosc.LastIndexOf('\'');
            // If there is no closing quote, everything after the opening quote is kept, trimmed.
            return (koniec < 0 ? wartosc : wartosc.Substring(0, koniec)).Trim();
        }

        /// <summary>
        /// Values are written raw between quotes; read takes each value up to its line's last quote,
        /// the licence code up to its second.
        /// </summary>
        static public void save()
        {
            string text =
                "Nazwa_firmy = '" + m_nazwa_firmy + "'\n" +
                "Kod_pocztowy_oraz_miasto = '" + m_Kod_pocztowy_oraz_miasto + "'\n" +
                "Ulica = '" + m_ulica + "'\n" +
                "NIP = '" + m_NIP + "'\n" +
                "Nazwisko_oraz_imie_serwisanta = '" + m_Nazwisko_oraz_imie_serwisanta + "'\n" +
                "Nr_legitymacji_serwisanta_EZ = '" + m_Nr_legitymacji_serwisanta_EZ + "'\n" +
                "Mail_serwisanta = '" + m_Mail_serwisanta + "'\n" +
                "Numer_kontaktowy_serwisanta = '" + m_numer_kontaktowy_serwisanta + "'\n" +
                "Przypomnienia_mailowe_user = '" + m_przypomnienia_mailowe_user + "'\n" +
                "Przypomnienia_mailowe_haslo = '" + m_przypomnienia_mailowe_haslo + "'\n" +
                "Przypomnienia_mailowe_host = '" + m_przypomnienia_mailowe_host + "'\n" +
                "Przypomnienia_mailowe_godzina = '" + m_przypomnienia_mailowe_godzina + "'\n" +
                "Przypomnienia_mailowe_minuta = '" + m_przypomnienia_mailowe_minuta + "'\n" +
                "Kod_licencji = '" + m_kod_licencji + "'\n";
            // Replaces the whole file; lines end in '\n' only, which ReadLine accepts.
            System.IO.File.WriteAllText(m_filename, text, System.Text.Encoding.UTF8);
        }

        /// <summary>
        /// Shows the current field values in a message box, in the same layout that save() writes.
        /// </summary>
        static public void Test()
        {
            System.Windows.MessageBox.Show("Nazwa_firmy = '" + m_nazwa_firmy + "'\n" +
                "Kod_pocztowy_oraz_miasto = '" + m_Kod_pocztowy_oraz_miasto + "'\n" +
                "Ulica = '" + m_ulica + "'\n" +
                "NIP = '" + m_NIP + "'\n" +
                "Nazwisko_oraz_imie_serwisanta = '" + m_Nazwisko_oraz_imie_serwisanta + "'\n" +
                "Nr_legitymacji_serwisanta_EZ = '" + m_Nr_legitymacji_serwisanta_EZ + "'\n" +
                "Mail_serwisanta = '" + m_Mail_serwisanta + "'\n" +
                "Numer_kontaktowy_serwisanta = '" + m_numer_kontaktowy_serwisanta + "'\n" +
                "Przypomnienia_mailowe_user = '" + m_przypomnienia_mailowe_user + "'\n" +
                "Przypomnienia_mailowe_haslo = '" + m_przypomnienia_mailowe_haslo + "'\n" +
                "Przypomnienia_mailowe_host = '" + m_przypomnienia_mailowe_host + "'\n" +
                "Przypomnienia_mailowe_godzina = '" + m_przypomnienia_mailowe_godzina + "'\n" +
                "Przypomnienia_mailowe_minuta = '" + m_przypomnienia_mailowe_minuta + "'\n" +
                "Kod_licencji = '" + m_kod_licencji + "'\n");
        }

        /// <summary>
        /// The reminder settings in one line for the service's event log; the password is left out.
        /// </summary>
        static public string service_info()
        {
            // Example: hour "8" and minute "5" give "8:05"; minute "15" stays "8:15". The hour is
            // never padded.
            return "Przypomnienia mailowe: użytkownik " + m_przypomnienia_mailowe_user +
                   ", host " + m_przypomnienia_mailowe_host +
                   ", godzina " + m_przypomnienia_mailowe_godzina + ":" + m_przypomnienia_mailowe_minuta.PadLeft(2, '0');
        }

        static public bool is_license_empty()
        {
            // The licence counts as absent when it is null, empty, or still the initial
            // placeholder value.
            return string.IsNullOrEmpty(m_kod_licencji) || m_kod_licencji.Equals("brak_licencji");
        }

        static public bool is_data_Przypomnienia_mailowe_empty()
        {
            // True if any one of the five reminder settings is null or empty.
            return string.IsNullOrEmpty(m_przypomnienia_mailowe_user) ||
                   string.IsNullOrEmpty(m_przypomnienia_mailowe_haslo) ||
                   string.IsNullOrEmpty(m_przypomnienia_mailowe_host) ||
                   string.IsNullOrEmpty(m_przypomnienia_mailowe_godzina) ||
                   string.IsNullOrEmpty(m_przypomnienia_mailowe_minuta);
        }

        static public bool is_dane_serwisanta_empty()
        {
            // Covers only the technician fields; the company name, address and NIP are not
            // checked.
            return string.IsNullOrEmpty(m_Nazwisko_oraz_imie_serwisanta) ||
                   string.IsNullOrEmpty(m_Nr_legitymacji_serwisanta_EZ) ||
                   string.IsNullOrEmpty(m_Mail_serwisanta) ||
                   string.IsNullOrEmpty(m_numer_kontaktowy_serwisanta);
        }
    }
}
