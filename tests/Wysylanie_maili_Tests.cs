/*
 * Tests sending reminder emails from a register record over SMTP, to a minimal server running
 * inside the test. The helper runs on a background task and accepts one connection per message on
 * loopback port 25, recording each conversation. Meanwhile the test calls send_mail for each
 * register in order, so message i belongs to register i. Without a listener, sending must throw an
 * SmtpException and leave the sent flag false.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Mail;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using SETUP.PrzegladyKasFiskalnych_Offline.Models;
using Xunit;

namespace PrzegladyKasFiskalnych.Tests
{
    public class Wysylanie_maili_Tests
    {
        /// <summary>
        /// A bare SMTP listener on loopback port 25: takes the given number of messages and gives
        /// back each one's envelope and decoded text.
        /// </summary>
        internal static List<string> odbierz_maile(TcpListener listener, int ilosc)
        {
            List<string> maile = new List<string>();
            for (int i = 0; i < ilosc; i++)
            {
                // Each accepted connection is read as one message. The reader and writer share its
                // stream and use ASCII.
                using (TcpClient klient = listener.AcceptTcpClient())
                using (StreamReader reader = new StreamReader(klient.GetStream(), Encoding.ASCII))
                using (StreamWriter writer = new StreamWriter(klient.GetStream(), Encoding.ASCII) { AutoFlush = true, NewLine = "\r\n" })
                {
                    StringBuilder mail = new StringBuilder();
                    // The client waits for this 220 greeting before sending any command.
                    writer.WriteLine("220 localhost");
                    string line;
                    while ((line = reader.ReadLine()) != null)
                    {
                        mail.AppendLine(line);
                        // After DATA the server replies 354 and reads the body up to the lone dot.
                        // Lines with no colon and no space are taken as base64 and joined, then
                        // decoded as UTF-8, so tests can search the plain text.
                        if (line.StartsWith("DATA"))
                        {
                            writer.WriteLine("354 dalej");
                            StringBuilder base64 = new StringBuilder();
                            while ((line = reader.ReadLine()) != ".") { mail.AppendLine(line); if (!line.Contains(":") && !line.Contains(" ")) base64.Append(line); }
                            // If the joined lines are not valid base64, the decode error is
                            // ignored and only the raw lines remain.
                            try { mail.AppendLine(Encoding.UTF8.GetString(Convert.FromBase64String(base64.ToString()))); } catch (FormatException) { }
                        }
                        // After a DATA block, line still holds the final dot, so the 250 OK below
                        // acknowledges the whole message.
                        if (line.StartsWith("QUIT")) { writer.WriteLine("221 koniec"); break; }
                        writer.WriteLine("250 OK");
                    }
                    maile.Add(mail.ToString());
                }
            }
            return maile;
        }

        [Fact]
        public async Task Przypomnienie_trafia_do_klienta_przez_SMTP()
        {
            Dane_testowe.ustaw_przypomnienia_mailowe();
            KasaFiskalna[] kasy =
            {
                new KasaFiskalna("Klient A", "", "KMO 1", "UNI 111", "SER 1", DateTime.Today, DateTime.Today.AddDays(3), 0, 0, "Suwałki", "a@klient.example", "sklep"),
                new KasaFiskalna("Klient B", "", "KMO 2", "UNI 222", "SER 2", DateTime.Today, DateTime.Today.AddDays(6), 0, 0, "Augustów", "b@klient.example", "kiosk"),
            };

            // Listens on loopback port 25, where the reminder settings from Dane_testowe must
            // direct send_mail.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 25);
            listener.Start();
            try
            {
                // Receiving starts on a separate task, because send_mail waits for the server's
                // replies on this same thread.
                Task<List<string>> odbior = Task.Run(() => odbierz_maile(listener, kasy.Length));
                foreach (KasaFiskalna kasa in kasy) kasa.send_mail();
                List<string> maile = await odbior;

                for (int i = 0; i < kasy.Length; i++)
                {
                    // For each register, the sent flag must be set, and its address must appear in
                    // the envelope. Its unique number and its inspection date in dd.MM.yyyy form
                    // must appear in the message.
                    Assert.True(kasy[i].m_is_sent_email);
                    Assert.Contains("<" + kasy[i].m_email_klienta + ">", maile[i]);
                    Assert.Contains(kasy[i].m_Numer_unikatowy, maile[i]);
                    Assert.Contains(kasy[i].m_Data_Przegladu.ToString("dd.MM.yyyy"), maile[i]);
                }
            }
            finally { listener.Stop(); }
        }

        [Fact]
        public void Bez_serwera_SMTP_wysylka_rzuca_i_nie_oznacza_wyslania()
        {
            Dane_testowe.ustaw_przypomnienia_mailowe();
            KasaFiskalna kasa = new KasaFiskalna("Klient A", "", "KMO 1", "UNI 111", "SER 1", DateTime.Today, DateTime.Today.AddDays(3), 0, 0, "Suwałki", "a@klient.example", "sklep");

            // No server listens on port 25 here, so the failure must surface from send_mail as an
            // SmtpException or a subclass, with the flag left false.
            Assert.ThrowsAny<SmtpException>(() => kasa.send_mail());
            Assert.False(kasa.m_is_sent_email);
        }
    }
}
