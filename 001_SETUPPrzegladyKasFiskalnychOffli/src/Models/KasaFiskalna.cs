/*
 * Holds one fiscal register with its client, serial numbers and fiscalisation and inspection
 * dates. It can be built from separate values or from a line written by export_CSV. Both
 * constructors then compute the days left until the inspection and a status code from them.
 * export_CSV and import_CSV share one fixed column order, so either must change with the other.
 * send_mail sends the client a reminder using the account and company details in Config_file.
 */
using SETUP.UserManager.SETUP;
using System;
using System.Net;
using System.Net.Mail;

namespace SETUP.PrzegladyKasFiskalnych_Offline.Models
{
    public class KasaFiskalna
    {
        public string m_Kontrahent { get; set; } = string.Empty;
        public string m_Telefon { get; set; } = string.Empty;

        public string m_Nazwa_kasy { get; set; } = string.Empty;
        public string m_Numer_unikatowy { get; set; } = string.Empty;
        public string m_Numer_seryjny { get; set; } = string.Empty;

        public DateTime m_Data_Fiskalizacji { get; set; }
        public DateTime m_Data_Przegladu { get; set; }

        /// <summary>
        /// Computed from the current time, not stored in the CSV, so it reflects the moment of the
        /// last oblicz_ilosc_dni_do_przegladu call.
        /// </summary>
        public int m_dni_do_przegladu { get; set; }
        /// <summary>
        /// Status from oblicz_ilosc_dni_do_przegladu: 0 more than 7 days left, 1 four to seven, 2
        /// three or fewer (also overdue), 3 client not interested, 4 register closed.
        /// </summary>
        public int m_ERROR { get; set; }

        public int m_niezainteresowany_uslugami { get; set; }
        public int m_kasa_zostala_zamknieta { get; set; }

        public string m_miasto { get; set; } = string.Empty;
        public string m_email_klienta { get; set; } = string.Empty;
        public string m_miejsce_instalacji_kasy { get; set; } = string.Empty;

        /// <summary>
        /// Not part of the CSV, so it is false on every new object, including one read back from a
        /// file.
        /// </summary>
        public bool m_is_sent_email;

        public KasaFiskalna(string kontrahent, string telefon, string nazwa_kasy,
                            string numer_unikatowy, string numer_seryjny,
                            DateTime data_fiskalizacji, DateTime data_przegladu,
                            int niezainteresowany_uslugami, int kasa_zostala_zamknieta,
                            string miasto, string email_klienta, string miejsce_instalacji_kasy)
        {
            // Every string argument is trimmed, so a null one throws NullReferenceException here.
            m_Kontrahent = kontrahent.Trim();
            m_Telefon = telefon.Trim();
            m_Nazwa_kasy = nazwa_kasy.Trim();
            m_Numer_unikatowy = numer_unikatowy.Trim();
            m_Numer_seryjny = numer_seryjny.Trim();
            m_Data_Fiskalizacji = data_fiskalizacji;
            m_Data_Przegladu = data_przegladu;
            m_niezainteresowany_uslugami = niezainteresowany_uslugami;
            m_kasa_zostala_zamknieta = kasa_zostala_zamknieta;
            m_miasto = miasto.Trim();
            m_email_klienta = email_klienta.Trim();
            m_miejsce_instalacji_kasy = miejsce_instalacji_kasy.Trim();
            // Run once at construction; the day count and status grow stale unless this is called
            // again.
            oblicz_ilosc_dni_do_przegladu();
        }

        public KasaFiskalna(string CSV)
        {
            import_CSV(CSV);
            oblicz_ilosc_dni_do_przegladu();
        }

        public void oblicz_ilosc_dni_do_przegladu()
        {
            // TimeSpan.Days drops the fraction toward zero: 7.5 days ahead gives 7 (status 1), 2.9
            // gives 2, and half a day overdue gives 0 (status 2).
            m_dni_do_przegladu = (m_Data_Przegladu - DateTime.Now).Days;
            if(m_dni_do_przegladu > 7) { m_ERROR = 0; }
            if(m_dni_do_przegladu <= 7 && m_dni_do_przegladu > 3) { m_ERROR = 1; }
            if(m_dni_do_przegladu <= 3) { m_ERROR = 2; }
            // These later checks overwrite the date status, and a closed register (4) wins over an
            // uninterested client (3).
            if(m_niezainteresowany_uslugami > 0) { m_ERROR = 3; }
            if(m_kasa_zostala_zamknieta > 0) { m_ERROR = 4; }
        }

        /// <summary>
        /// Field order must match import_CSV indexes 0 to 11. The trailing ';' adds an empty 13th
        /// element on split, which import ignores. A ';' in a text field is written as ',', so it
        /// cannot shift the columns.
        /// </summary>
        public string export_CSV()
        {
            return m_Kontrahent.Trim().Replace(';', ',') + ";" +
                   m_Telefon.Trim().Replace(';', ',') + ";" +
                   m_Nazwa_kasy.Trim().Replace(';', ',') + ";" +
                   m_Numer_unikatowy.Trim().Replace(';', ',') + ";" +
                   m_Numer_seryjny.Trim().Replace(';', ',') + ";" +
                   string.Format("{0};", m_Data_Fiskalizacji) +
                   string.Format("{0};", m_Data_Przegladu) +
                   string.Format("{0};", m_niezainteresowany_uslugami) +
                   string.Format("{0};", m_kasa_zostala_zamknieta) +
                   m_miasto.Trim().Replace(';', ',') + ";" +
                   m_email_klienta.Trim().Replace(';', ',') + ";" +
                   m_miejsce_instalacji_kasy.Trim().Replace(';', ',') + ";";
        }

        /// <summary>
        /// Mails the client a reminder of this register's inspection from the reminder account in
        /// Config_file, on the SMTP client's default port. m_is_sent_email is set only once the
        /// message has gone; a failure is thrown to the caller.
        /// </summary>
        public void send_mail()
        {
            // Both the client and the message are disposed when the block ends, even if sending
            // throws.
            using (SmtpClient smtp = new SmtpClient(Config_file.m_przypomnienia_mailowe_host))
            using (MailMessage mail = new MailMessage(Config_file.m_przypomnienia_mailowe_user, m_email_klienta))
            {
                // The reminders window stores the password encrypted.
                smtp.Credentials = new NetworkCredential(Config_file.m_przypomnienia_mailowe_user, Szyfrowanie_przypomnienia_mailowe.Decrypt(Config_file.m_przypomnienia_mailowe_haslo));

                // UTF-8 for the subject and body keeps the Polish characters intact.
                mail.SubjectEncoding = System.Text.Encoding.UTF8;
                mail.BodyEncoding = System.Text.Encoding.UTF8;
                mail.Subject = $"Przypomnienie o przeglądzie kasy fiskalnej {m_Nazwa_kasy} ({m_Numer_unikatowy})";
                // The day count shown is the one from the last oblicz_ilosc_dni_do_przegladu call,
                // not a new one.
                mail.Body =
                    "Dzień dobry,\n\n" +
                    $"przypominamy o terminie przeglądu okresowego kasy fiskalnej {m_Nazwa_kasy}, numer unikatowy {m_Numer_unikatowy}, " +
                    $"zainstalowanej w miejscu: {m_miejsce_instalacji_kasy}.\n" +
                    $"Data przeglądu: {m_Data_Przegladu:dd.MM.yyyy} (pozostało dni: {m_dni_do_przegladu}).\n\n" +
                    "Zapraszamy do kontaktu:\n" +
                    $"{Config_file.m_nazwa_firmy}\ntel. {Config_file.m_numer_kontaktowy_serwisanta}\n{Config_file.m_Mail_serwisanta}\n";

                smtp.Send(mail);
            }

            m_is_sent_email = true;
        }

        /// <summary>
        /// Needs at least 12 fields. Fewer throw IndexOutOfRangeException, and bad dates or numbers
        /// throw FormatException. A ';' put by hand inside a text field shifts every later column.
        /// </summary>
        private void import_CSV(string kasa_fiskalna)
        {
            // A line written by export_CSV splits into 13 parts, and parts 0 to 11 are read in the
            // order export_CSV writes them.
            string[] parsed = kasa_fiskalna.Split(';');

            m_Kontrahent = parsed[0].Trim();
            m_Telefon = parsed[1].Trim();
            m_Nazwa_kasy = parsed[2].Trim();
            m_Numer_unikatowy = parsed[3].Trim();
            m_Numer_seryjny = parsed[4].Trim();
            // Unlike the text fields, the date and number fields are passed on without Trim.
            m_Data_Fiskalizacji = Convert.ToDateTime(parsed[5]);
            m_Data_Przegladu = Convert.ToDateTime(parsed[6]);
            m_niezainteresowany_uslugami = Convert.ToInt32(parsed[7]);
            m_kasa_zostala_zamknieta = Convert.ToInt32(parsed[8]);
            m_miasto = parsed[9].Trim();
            m_email_klienta = parsed[10].Trim();
            m_miejsce_instalacji_kasy = parsed[11].Trim();
        }
    }
}
