/*
 * Windows service that, once a day at a configured hour and minute, reads a CSV of fiscal cash
 * registers from the executable's folder and calls send_mail on each register whose m_ERROR is 1
 * or 2. OnStart loads the config and checks the license, and arms the timer only when both pass.
 * Each timer tick runs wyslij_maile, which reloads the CSV, sends the mails, re-arms the timer for
 * the next day's time and empties the shared static list. Errors go to the service's event log.
 */
using SETUP.PrzegladyKasFiskalnych_Offline.SETUP;
using SETUP.PrzegladyKasFiskalnych_Offline.Models;
using System;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.ServiceProcess;
using System.Timers;

namespace SETUP.PrzegladyKasFiskalnych_Offline_WindowsService
{
    public class Service1 : ServiceBase
    {
        /// <summary>
        /// Static, so every instance in the process shares it; it holds data only while a mailing
        /// run is in progress.
        /// </summary>
        public static ObservableCollection<KasaFiskalna> List_KasaFiskalna = new ObservableCollection<KasaFiskalna>();
        /// <summary>
        /// Stays null unless OnStart passes the config and license checks.
        /// </summary>
        private Timer m_odliczanie_do_wysylki_maili = null;
        public static string m_filename_kasy_fiskalne = AppDomain.CurrentDomain.BaseDirectory + "SETUP.PrzegladyKasFiskalnych.csv";
        private System.ComponentModel.IContainer components = null;

        public Service1()
        {
            InitializeComponent();
        }

        protected override void OnStart(string[] args)
        {
            try
            {
                Config_file.read();

                // With empty reminder settings no timer is created, and the service stays running
                // but idle.
                if (!Config_file.is_data_Przypomnienia_mailowe_empty())
                {
                    DB_Licencje.get_Licencje(Config_file.m_kod_licencji, true);

                    // A missing license, or one that does not allow the Windows service mode,
                    // makes the service stop itself.
                    if (DB_Licencje.m_licencja != null && DB_Licencje.m_licencja.is_windows_service())
                    {
                        m_odliczanie_do_wysylki_maili = new System.Timers.Timer();
                        m_odliczanie_do_wysylki_maili.Elapsed += new ElapsedEventHandler(OnElapsedTime);
                        // The first tick waits until the next configured time, not a fixed period.
                        m_odliczanie_do_wysylki_maili.Interval = obliczanie_czasu_do_sprawdzania_dat_przegladu();
                        m_odliczanie_do_wysylki_maili.Enabled = true;
                        m_odliczanie_do_wysylki_maili.Start();

                        this.EventLog.WriteEntry("OnStart():\n" + Config_file.service_info() + ".", EventLogEntryType.Information);
                    }
                    else
                    {
                        this.Stop();
                        this.EventLog.WriteEntry("OnStart():\nBrak licencji na automatyczne wysyłanie maili w programie 'SETUP.PrzegladyKasFiskalnych_Offline'\n lub nie wprowadzono wymaganych danych.", EventLogEntryType.Warning);
                    }
                }
            }
            catch (Exception ex)
            {
                this.Stop();
                this.EventLog.WriteEntry("OnStart():\n" + ex, EventLogEntryType.Error);
            }
        }

        /// <summary>
        /// Nothing is stopped or released here; the timer is left as it is.
        /// </summary>
        protected override void OnStop()
        {
        }

        private void pobierz_kasy_fiskalne()
        {
            // Cleared first so a repeated read does not add the same registers twice.
            List_KasaFiskalna.Clear();

            using (StreamReader r = new StreamReader(m_filename_kasy_fiskalne, System.Text.Encoding.UTF8))
            {
                // Skips the CSV header row.
                r.ReadLine();

                string line = string.Empty;

                // Reading ends at end of file or at the first blank line, so any rows after a
                // blank line are never loaded.
                while (!string.IsNullOrEmpty(line = r.ReadLine()))
                {
                    List_KasaFiskalna.Add(new KasaFiskalna(line));
                }
            }
        }

        private void OnElapsedTime(object source, ElapsedEventArgs e)
        {
            wyslij_maile();
        }

        private void wyslij_maile()
        {
            pobierz_kasy_fiskalne();

            // Only error codes 1 and 2 get a reminder. A register that can't be mailed, e.g. one
            // with no client address, is logged, and the rest and the timer still go on.
            foreach (var k in from x in List_KasaFiskalna where x.m_ERROR.Equals(1) || x.m_ERROR.Equals(2) select x)
            {
                try
                {
                    k.send_mail();
                }
                catch (Exception ex)
                {
                    this.EventLog.WriteEntry("wyslij_maile():\n" + k.m_Kontrahent + ", " + k.m_Numer_unikatowy + "\n" + ex, EventLogEntryType.Warning);
                }
            }

            // Recomputes the delay from the clock instead of reusing the old interval, so each run
            // stays on the configured time.
            setTimer();

            List_KasaFiskalna.Clear();
        }

        private void setTimer()
        {
            // Stopping before changing Interval and starting again restarts the countdown from
            // now.
            m_odliczanie_do_wysylki_maili.Stop();
            m_odliczanie_do_wysylki_maili.Interval = obliczanie_czasu_do_sprawdzania_dat_przegladu();
            m_odliczanie_do_wysylki_maili.Start();
        }

        private double obliczanie_czasu_do_sprawdzania_dat_przegladu()
        {
            // With 7:30 configured: at 6:00 the wait is 1.5 h = 5,400,000 ms; at 8:00 today's 7:30
            // has passed, so it is tomorrow's, 23.5 h = 84,600,000 ms.
            DateTime date = System.DateTime.Today;
            date = date.AddHours(Convert.ToInt32(Config_file.m_przypomnienia_mailowe_godzina));
            date = date.AddMinutes(Convert.ToInt32(Config_file.m_przypomnienia_mailowe_minuta));
            TimeSpan ts;

            // Strictly later only, so a configured time equal to now moves to the next day.
            if (date > DateTime.Now)
            {
                ts = date - DateTime.Now;
            }
            else
            {
                date = date.AddDays(1);
                ts = date - DateTime.Now;
            }

            return ts.TotalMilliseconds;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.ServiceName = "SETUP.PrzegladyKasFiskalnych_Offline";
        }
    }
}
