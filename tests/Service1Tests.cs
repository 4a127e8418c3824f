/*
 * Tests the service that sends inspection reminders. It covers starting without a license,
 * starting with an unreadable configuration, and one mailing pass that meets a register with no
 * client address. A nested subclass makes the protected OnStart callable, and private members are
 * reached through reflection. Each test points the event log at a fresh folder and writes the
 * config or register file before the service reads it.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using SETUP.PrzegladyKasFiskalnych_Offline.Models;
using SETUP.PrzegladyKasFiskalnych_Offline.SETUP;
using SETUP.PrzegladyKasFiskalnych_Offline_WindowsService;
using Xunit;

namespace PrzegladyKasFiskalnych.Tests
{
    public class Service1Tests
    {
        /// <summary>
        /// Exposes OnStart, which is protected, and passes it an empty argument list.
        /// </summary>
        private class Usluga : Service1
        {
            public void Start() { OnStart(new string[0]); }
        }

        /// <summary>
        /// Points Mono's event log at a new folder of files, so the test reads only its own entries.
        /// </summary>
        private static void nowy_dziennik_zdarzen()
        {
            // With the local: prefix, Mono keeps the log as files under the given folder. A new
            // GUID-named folder per call means Entries.Last() can only be this test's entry.
            Environment.SetEnvironmentVariable("MONO_EVENTLOG_TYPE", "local:" + Path.Combine(Path.GetTempPath(), "przeglady_kas_eventlog_" + Guid.NewGuid().ToString("N")));
        }

        [Fact]
        public void Start_uslugi_bez_licencji_nie_nastawia_zegara_i_zapisuje_ostrzezenie()
        {
            nowy_dziennik_zdarzen();

            Dane_testowe.ustaw_przypomnienia_mailowe();
            // The code is not in the license table, and it is saved so OnStart reads it from the
            // file. m_licencja is reset so that a license found earlier in the same process cannot
            // count.
            Config_file.m_kod_licencji = "KOD-SPOZA-BAZY";
            Config_file.save();
            DB_Licencje.m_licencja = null;

            Usluga usluga = new Usluga();
            usluga.Start();

            // Without a license the reminder timer field must remain null, so no mailing is ever
            // scheduled.
            Assert.Null(typeof(Service1).GetField("m_odliczanie_do_wysylki_maili", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(usluga));
            EventLogEntry wpis = usluga.EventLog.Entries.Cast<EventLogEntry>().Last();
            Assert.Equal(EventLogEntryType.Warning, wpis.EntryType);
            Assert.Contains("Brak licencji na automatyczne wysyłanie maili", wpis.Message);
        }

        [Fact]
        public void Blad_przy_starcie_uslugi_trafia_do_dziennika()
        {
            nowy_dziennik_zdarzen();
            // The value is written without quotes. Starting with this file must log an Error
            // entry, and Start itself must not throw.
            File.WriteAllText("SETUP.PrzegladyKasFiskalnych.config", "Ulica = Przykladowa 1\n");

            Usluga usluga = new Usluga();
            usluga.Start();

            EventLogEntry wpis = usluga.EventLog.Entries.Cast<EventLogEntry>().Last();
            Assert.Equal(EventLogEntryType.Error, wpis.EntryType);
        }

        [Fact]
        public async Task Kasa_bez_adresu_klienta_nie_wstrzymuje_pozostalych_przypomnien()
        {
            nowy_dziennik_zdarzen();
            Dane_testowe.ustaw_przypomnienia_mailowe();
            StringBuilder csv = new StringBuilder();
            // A header row, then two registers both due in three days. Client A has an empty email
            // address and client B has one.
            csv.AppendLine("Kontrahent;Telefon;Nazwa kasy;Numer unikatowy;Numer seryjny;Data Fiskalizacji;Data Przeglądu;Niezainteresowany usługami;Kasa została zamknięta;Miasto;Email klienta;Miejsce instalacji kasy;");
            csv.AppendLine(new KasaFiskalna("Klient A", "", "KMO 1", "UNI 111", "SER 1", DateTime.Today, DateTime.Today.AddDays(3), 0, 0, "Suwałki", "", "sklep").export_CSV());
            csv.AppendLine(new KasaFiskalna("Klient B", "", "KMO 2", "UNI 222", "SER 2", DateTime.Today, DateTime.Today.AddDays(3), 0, 0, "Suwałki", "b@klient.example", "kiosk").export_CSV());
            File.WriteAllText(Service1.m_filename_kasy_fiskalne, csv.ToString(), Encoding.UTF8);

            Usluga usluga = new Usluga();
            FieldInfo zegar = typeof(Service1).GetField("m_odliczanie_do_wysylki_maili", BindingFlags.NonPublic | BindingFlags.Instance);
            // The mailing pass works with the timer field, so a fresh timer is injected. The test
            // later checks that the pass leaves it enabled.
            zegar.SetValue(usluga, new System.Timers.Timer());
            TcpListener listener = new TcpListener(IPAddress.Loopback, 25);
            listener.Start();
            try
            {
                // The listener expects exactly one message. Receiving B's message shows that A's
                // missing address did not stop the loop.
                Task<List<string>> odbior = Task.Run(() => Wysylanie_maili_Tests.odbierz_maile(listener, 1));
                typeof(Service1).GetMethod("wyslij_maile", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(usluga, null);

                Assert.Contains("<b@klient.example>", (await odbior)[0]);
                // After the pass the timer must be running again, so the next mailing stays
                // scheduled.
                Assert.True(((System.Timers.Timer)zegar.GetValue(usluga)).Enabled);
            }
            finally { listener.Stop(); ((System.Timers.Timer)zegar.GetValue(usluga)).Dispose(); }
        }
    }
}
