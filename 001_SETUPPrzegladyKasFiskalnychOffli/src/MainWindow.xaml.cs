/*
 * Keeps a list of devices with service-review dates in a semicolon-separated UTF-8 file and shows
 * it in a DataGrid. Rows are read into the shared static List_KasaFiskalna, filtered and sorted
 * into one of three views, and the whole file is rewritten from that list after an edit dialog
 * closes. Startup runs in a fixed order: it checks versions, reads the licence from the database,
 * installs or removes the reminder Windows service to match, reads the config file, sets the title
 * and loads the list. The licence state decides how many rows load, which menus show and whether a
 * licence reminder dialog pops up. Each edit path runs the same steps: dialog, save, reload,
 * refresh.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.ServiceProcess;
using System.Text;
using System.Windows;
using System.Windows.Input;
using SETUP.PrzegladyKasFiskalnych_Offline.Models;
using SETUP.PrzegladyKasFiskalnych_Offline.Modules;
using SETUP.PrzegladyKasFiskalnych_Offline.SETUP;

namespace SETUP.PrzegladyKasFiskalnych_Offline
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Every view in this window reads from this collection; each load clears and refills it in
        /// place, so the same instance is kept for the whole run.
        /// </summary>
        public static ObservableCollection<KasaFiskalna> List_KasaFiskalna = new ObservableCollection<KasaFiskalna>();

        /// <summary>
        /// The path is relative, so the file is looked up in the process's current working
        /// directory, which is not necessarily the executable's folder.
        /// </summary>
        public static string m_filename_kasy_fiskalne = "SETUP.PrzegladyKasFiskalnych.csv";

        /// <summary>
        /// Suffix for the window title; set_Title overwrites it on every call from the current
        /// licence state.
        /// </summary>
        private string m_bez_licencji = "BEZ LICENCJI";

        public MainWindow()
        {
            InitializeComponent();

            // Registered here: an event set on the root element in MainWindow.xaml makes the
            // generated code name SETUP.PrzegladyKasFiskalnych_Offline.MainWindow, which resolves
            // inside the nested SETUP namespace.
            Closing += OnWindowClosing;

            Modules_version.check_versions();
            available_version_TextBlock.Text = Modules_version.dostepna_nowa_wersja();

            // The reminder service is named before the licence check, for both branches: it is removed
            // without a licence, and installed later if a licence is entered in this run.
            Windows_Service.set_name("SETUP.PrzegladyKasFiskalnych_Offline");

            // With a licence, the licence row is loaded from the database with the used flag set.
            // The reminder service is installed only if that licence allows it.
            if (Properties_settings.is_license())
            {
                DB_Licencje.get_Licencje(Properties.Settings.Default.lic_kod, true);

                // Acts only if get_Licencje found a matching row; with none, m_licencja stays null
                // and nothing is installed.
                _is_Windows_Service();

                info_o_licencji.Visibility = Visibility.Collapsed;
            }
            else
            {
                // usunięcie usługi Windows, jeżeli nie ma licencji.
                if (Windows_Service.is_installed())
                {
                    Windows_Service.stop_if_is_Running();
                    Windows_Service.uninstall();
                }

                // Hooked only when there is no licence at startup, so the reminder shows once
                // after the first render, and the Closing handler shows it again on exit.
                ContentRendered += Window_ContentRendered;

                // Stays hidden until _is_Windows_Service finds a licence that allows the service.
                przypomnienia_mailowe_menu.Visibility = Visibility.Collapsed;
            }

            // The config is read after the licence branch and before the list is loaded and shown.
            Config_file.read();

            set_Title();

            // Loading depends on the licence state checked above: without a licence, at most six
            // rows are read.
            pobierz_kasy_fiskalne();
            Refresh();
        }

        private void _is_Windows_Service()
        {
            // m_licencja is static and is never set back to null here, so once a licence has been
            // read this check stays true for the rest of the run.
            if (SETUP.DB_Licencje.m_licencja != null)
            {
                if (SETUP.DB_Licencje.m_licencja.is_windows_service())
                {
                    Windows_Service.install();

                    przypomnienia_mailowe_menu.Visibility = Visibility.Visible;
                }
            }
        }

        private void set_Title()
        {
            // Reads the saved licence setting, not m_licencja, so the title follows the stored
            // settings rather than the database row.
            if (Properties_settings.is_license()) { m_bez_licencji = string.Empty; }
            else { m_bez_licencji = $"BEZ LICENCJI"; }

            // For example, version 1.2 without a licence gives a title ending in "v1.2 BEZ
            // LICENCJI"; with a licence the suffix is empty and a trailing space remains.
            this.Title = $"'Przeglądy Kas Fiskalnych' :: SERWIS - Jan Kowalski v{Modules.version_Przeglady_kas_fiskalnych.m_version_Przeglady_kas_fiskalnych} {m_bez_licencji}";
        }

        private void Zamknij_Click(object sender, RoutedEventArgs e)
        {
            Application.Current.Shutdown();
        }

        private void OnWindowClosing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            irytujace_okno();
        }

        private void Window_ContentRendered(object sender, EventArgs e)
        {
            irytujace_okno();
        }

        private void irytujace_okno()
        {
            // Checked on every call, so once a licence is saved the dialog stops appearing, even
            // though the ContentRendered handler stays attached.
            if (Properties_settings.no_license())
            {
                try
                {
                    Irytujace_wyskaujace_okienko_o_braku_licencji_Window w = new Irytujace_wyskaujace_okienko_o_braku_licencji_Window
                    {
                        Topmost = true,
                    };
                    // Modal, so rendering or closing waits until the user dismisses it; an
                    // exception from it is shown as a message and does not stop the close.
                    w.ShowDialog();
                }
                catch (Exception ex) { MessageBox.Show($"{ex}"); }
            }
        }

        private void Pieczatka_firmy_Click(object sender, RoutedEventArgs e)
        {
            var w = new Pieczatka_firmy();
            try
            {
                w.ShowDialog();
            }
            catch (Exception ex) { MessageBox.Show($"{ex}"); }
        }

        private void _Dane_serwisanta_Click(object sender, RoutedEventArgs e)
        {
            var w = new Dane_serwisanta();
            try
            {
                w.ShowDialog();
            }
            catch (Exception ex) { MessageBox.Show($"{ex}"); }
        }

        private void _Licencja_Click(object sender, RoutedEventArgs e)
        {
            var w = new Licencja_Window();
            try
            {
                w.ShowDialog();
            }
            catch (Exception ex) { MessageBox.Show($"{ex}"); }

            // This tests m_licencja, not the dialog's outcome; since it stays set once read, the
            // reload also runs for a user who was already licensed. After a licence setting has
            // been saved, the reload lifts the six-row limit.
            if (DB_Licencje.m_licencja != null)
            {
                info_o_licencji.Visibility = Visibility.Collapsed;
                set_Title();
                _is_Windows_Service();

                pobierz_kasy_fiskalne();
                Refresh();
            }
        }

        private void _Przypomnienia_mailowe_Click(object sender, RoutedEventArgs e)
        {
            var w = new Przypominanie_mailowe_Service_Window();
            try
            {
                w.ShowDialog();
            }
            catch (Exception ex) { MessageBox.Show($"{ex}"); }
        }

        private void Dodaj_urzadzenie_Click(object sender, RoutedEventArgs e)
        {
            var w = new Dodaj_urzadzenie();
            try
            {
                w.ShowDialog();
            }
            catch (Exception ex) { MessageBox.Show($"{ex}"); }

            // Runs whether or not the dialog changed anything or threw; the list is written out
            // and then read back, so the grid shows what the file now holds.
            zapisz_do_pliku();

            pobierz_kasy_fiskalne();
            Refresh();
        }

        private void pobierz_kasy_fiskalne()
        {
            // Cleared first so that repeated calls do not duplicate rows.
            List_KasaFiskalna.Clear();

            // On the first run the file is created with a header and five sample rows. Three of
            // them have review dates relative to today (3 days, 5 days and 2 years ahead), so the
            // active view is not empty.
            if (!File.Exists(m_filename_kasy_fiskalne))
            {
                // Close releases the handle that File.Create opened before WriteAllText writes the
                // file.
                File.Create(m_filename_kasy_fiskalne).Close();

                StringBuilder sb = new StringBuilder();
                // Twelve columns, each followed by a semicolon; the sample rows below use the same
                // order.
                sb.AppendLine($"Kontrahent;Telefon;Nazwa kasy;Numer unikatowy;Numer seryjny;Data Fiskalizacji;Data Przeglądu;Niezainteresowany usługami;Kasa zostala zamknięta;Miasto;Email klienta;Miejsce instalacji kasy;");

                // In the two flag columns, the first sample has both set to 1, the second only the
                // first flag, and the three later rows neither.
                sb.AppendLine($"Gugle.pl;;GUG 65479873213;SUW 321654987;SER 4512326957;" + $"07.11.2023 00:00:00;" + $"09.11.2023 00:00:00;" + $"1;" + $"1;" + $"Wrocław;kontakt@Gugle.pl;urządzenie mobilne;");

                sb.AppendLine($"Majkrosoft;;MAJ 5654321987;UNI 456321789;MAR 9874123652;" + $"09.11.2023 00:00:00;" + $"30.11.2023 00:00:00;" + $"1;" + $"0;" + $"Warszawa;kontakt@Majkrosoft.pl;urządzenie mobilne;");

                // DateTime values are interpolated with current-culture formatting, so the written
                // text depends on the machine's regional settings.
                sb.AppendLine($"SERWIS Jan Kowalski;12 345 67 89;KMO 0123456789;PO 987654321;PO 123456789;" + $"{DateTime.Today};" + $"{DateTime.Today.AddDays(3)};" + $"0;" + $"0;" + $"Suwałki;biuro@serwis.example;ul. Przykładowa 1;");

                sb.AppendLine($"SERWIS Jan Kowalski;12 345 67 89;MOI 0123456789;SUW 987654321;SUW 123456789;" + $"{DateTime.Today};" + $"{DateTime.Today.AddDays(5)};" + $"0;" + $"0;" + $"Suwałki;biuro@serwis.example;ul. Przykładowa 1;");

                sb.AppendLine($"SERWIS Jan Kowalski;12 345 67 89;KAS 0123456789;OP 987654321;PO 123456789;" + $"{DateTime.Today};" + $"{DateTime.Today.AddYears(2)};" + $"0;" + $"0;" + $"Suwałki;biuro@serwis.example;ul. Przykładowa 1;");


                File.WriteAllText(m_filename_kasy_fiskalne, sb.ToString(), UTF8Encoding.UTF8);
            }

            using (StreamReader SR = new StreamReader(m_filename_kasy_fiskalne, UTF8Encoding.UTF8))
            {
                // Skips the header row; blank lines are skipped in both loops below.
                SR.ReadLine();
                string temp_row = string.Empty;
                // With a licence, every non-blank row is loaded.
                if (Properties_settings.is_license())
                    while (!SR.EndOfStream)
                    {
                        temp_row = SR.ReadLine();
                        if (!string.IsNullOrWhiteSpace(temp_row)) List_KasaFiskalna.Add(new KasaFiskalna(temp_row));
                    }
                else
                    while (!SR.EndOfStream)
                    {
                        temp_row = SR.ReadLine();
                        if (!string.IsNullOrWhiteSpace(temp_row))
                        {
                            // Checked before adding, so without a licence at most six rows load
                            // and the rest of the file is not read.
                            if (List_KasaFiskalna.Count == 6) break;
                            List_KasaFiskalna.Add(new KasaFiskalna(temp_row));
                        }
                    }
            }
        }

        private void zapisz_do_pliku()
        {
            StringBuilder sb = new StringBuilder();
            // The header is written again on every save, replacing the one already in the file.
            sb.AppendLine($"Kontrahent;Telefon;Nazwa kasy;Numer unikatowy;Numer seryjny;Data Fiskalizacji;Data Przeglądu;Niezainteresowany uługami;Kasa została zamknięta;Miasto;Email klienta;Miejsce instalacji kasy;");

            // Only rows in the list are written, so afterwards the file holds exactly the rows
            // that were loaded.
            foreach (KasaFiskalna kasa_fiskalna in List_KasaFiskalna) sb.AppendLine(kasa_fiskalna.export_CSV());

            File.WriteAllText(m_filename_kasy_fiskalne, sb.ToString(), UTF8Encoding.UTF8);
        }

        private void Refresh()
        {
            // Active rows have both flags at 0. OrderBy is stable, so the final OrderBy sorts
            // mainly by days to review, and ties keep the earlier ordering: m_ERROR 2 first, then
            // 1, then 0, then any other value.
            List<KasaFiskalna> source_1 = List_KasaFiskalna
                .Where(x => x.m_niezainteresowany_uslugami.Equals(0) && x.m_kasa_zostala_zamknieta.Equals(0))
                .OrderByDescending(x => x.m_ERROR.Equals(0))
                .OrderByDescending(x => x.m_ERROR.Equals(1))
                .OrderByDescending(x => x.m_ERROR.Equals(2))
                .OrderBy(x => x.m_dni_do_przegladu)
                .ToList();

            Przeglady_DataGrid.ItemsSource = source_1;

            Przeglady_DataGrid.Items.Refresh();
            // The count is for the rows in this view, not the whole list.
            ilosc_urzadzen.Content = "Ilość urządzeń: " + source_1.Count().ToString();
        }

        private void filtr_kontrahenta_KeyUp(object sender, KeyEventArgs e)
        {
            // Refreshed before the new source is assigned. The count label is not updated here, so
            // it keeps the value from the last view.
            Przeglady_DataGrid.Items.Refresh();

            // Case-insensitive substring match on the customer name, done by upper-casing both
            // sides; an empty filter matches every active row. Unlike Refresh, only days to review
            // orders the result.
            Przeglady_DataGrid.ItemsSource = List_KasaFiskalna
                .Where(x => x.m_Kontrahent.ToUpper().Contains(filtr_kontrahenta.Text.ToUpper()) && x.m_niezainteresowany_uslugami.Equals(0) && x.m_kasa_zostala_zamknieta.Equals(0))
                .OrderBy(x => x.m_dni_do_przegladu)
                .ToList();
        }

        private void pokaz_aktywne_kasy_Click(object sender, RoutedEventArgs e)
        {
            // Shows the customer filter again, which the other two views hide; Refresh ignores any
            // text left in it.
            szukaj_kontrahenta_Label.Visibility = Visibility.Visible;
            filtr_kontrahenta.Visibility = Visibility.Visible;

            Refresh();
        }

        private void pokaz_klient_niezainteresowany_kasy_Click(object sender, RoutedEventArgs e)
        {
            szukaj_kontrahenta_Label.Visibility = Visibility.Collapsed;
            filtr_kontrahenta.Visibility = Visibility.Collapsed;

            // Not interested but not closed; there is no sort, so file order is kept.
            List<KasaFiskalna> source_1 = List_KasaFiskalna
                .Where(x => x.m_niezainteresowany_uslugami.Equals(1) && x.m_kasa_zostala_zamknieta.Equals(0))
            .ToList();

            Przeglady_DataGrid.Items.Refresh();

            Przeglady_DataGrid.ItemsSource = source_1;

            ilosc_urzadzen.Content = "Ilość urządzeń: " + source_1.Count().ToString();
        }

        private void pokaz_zamkniete_kasy_Click(object sender, RoutedEventArgs e)
        {
            szukaj_kontrahenta_Label.Visibility = Visibility.Collapsed;
            filtr_kontrahenta.Visibility = Visibility.Collapsed;

            // Closed devices, whatever their not-interested flag.
            List<KasaFiskalna> source_1 = List_KasaFiskalna
                .Where(x => x.m_kasa_zostala_zamknieta.Equals(1))
            .ToList();

            Przeglady_DataGrid.Items.Refresh();

            Przeglady_DataGrid.ItemsSource = source_1;

            ilosc_urzadzen.Content = "Ilość urządzeń: " + source_1.Count().ToString();
        }

        private void O_Programie_O_firmie_Click(object sender, RoutedEventArgs e)
        {
            Modules.O_firmie w = new Modules.O_firmie();

            w.ShowDialog();
        }

        private void Row_DoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Only a selected KasaFiskalna row opens the editor; a double-click with no such
            // selection does nothing.
            if (Przeglady_DataGrid.SelectedItem is KasaFiskalna selectedItem)
            {
                // The selected object itself is passed to the dialog; after it closes, the list is
                // saved and reloaded as after adding.
                Dodaj_urzadzenie w = new Dodaj_urzadzenie(selectedItem);
                w.ShowDialog();

                zapisz_do_pliku();
                pobierz_kasy_fiskalne();
                Refresh();
            }
        }


        private bool _IsServiceInstalled(string serviceName)
        {
            // Exact, case-sensitive comparison with the name of every service on the machine.
            ServiceController[] devices = ServiceController.GetServices();
            foreach (ServiceController device in devices)
            {
                if (device.ServiceName == serviceName)
                {
                    return true;
                }
            }

            return false;
        }

        private void _Install_Windows_Service()
        {
            // sc.exe expects a space after "binPath=" and "start="; the path is quoted so that a
            // base directory containing spaces stays one argument.
            string example = "create \"SETUP.PrzegladyKasFiskalnych_Offline\"" +
                " binPath= \"" + AppDomain.CurrentDomain.BaseDirectory + "SETUP.PrzegladyKasFiskalnych_Offline_WindowsService.exe\"" +
                " start= auto ";

            // The runas verb asks for elevation; Process.Start returns without waiting, so the
            // caller does not learn whether sc.exe succeeded.
            Process.Start(new ProcessStartInfo
            {
                CreateNoWindow = true,
                Verb = "runas",
                Arguments = "/c start /wait sc.exe " + example,
                FileName = "cmd.exe"
            });
        }

        private void _Uninstall_Windows_Service()
        {
            // Same elevated cmd.exe call as the install, with sc.exe delete on the service name.
            string example = "delete SETUP.PrzegladyKasFiskalnych_Offline" +
                " binPath=\"" + AppDomain.CurrentDomain.BaseDirectory + "SETUP.PrzegladyKasFiskalnych_Offline_WindowsService.exe\"";

            Process.Start(new ProcessStartInfo
            {
                CreateNoWindow = true,
                Verb = "runas",
                Arguments = "/c start /wait sc.exe " + example,
                FileName = "cmd.exe"
            });
        }
    }
}
