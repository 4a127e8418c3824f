using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using SETUP.PrzegladyKasFiskalnych_Offline.Models;
using SETUP.PrzegladyKasFiskalnych_Offline.SETUP;
using SETUP.PrzegladyKasFiskalnych_Offline_WindowsService;
using Xunit;

namespace PrzegladyKasFiskalnych.Tests
{
    public class Service1Tests
    {
        private class Usluga : Service1
        {
            public void Start() { OnStart(new string[0]); }
        }

        [Fact]
        public void Start_uslugi_bez_licencji_nie_nastawia_zegara_i_zapisuje_ostrzezenie()
        {
            string dziennik = Path.Combine(Path.GetTempPath(), "przeglady_kas_eventlog_" + Guid.NewGuid().ToString("N"));
            Environment.SetEnvironmentVariable("MONO_EVENTLOG_TYPE", "local:" + dziennik);

            Dane_testowe.ustaw_przypomnienia_mailowe();
            Config_file.m_kod_licencji = "KOD-SPOZA-BAZY";
            Config_file.save();
            DB_Licencje.m_licencja = null;

            Usluga usluga = new Usluga();
            usluga.Start();

            Assert.Null(typeof(Service1).GetField("m_odliczanie_do_wysylki_maili", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(usluga));
            EventLogEntry wpis = usluga.EventLog.Entries.Cast<EventLogEntry>().Last();
            Assert.Equal(EventLogEntryType.Warning, wpis.EntryType);
            Assert.Contains("Brak licencji na automatyczne wysyłanie maili", wpis.Message);
        }
    }
}
