/*
 * Displays and checks the program license, with the loaded license held in the static
 * DB_Licencje.m_licencja. On opening, the detail labels are hidden and are shown and filled only
 * if a license is already loaded, and the expiry date is colored by the days left. The check
 * button can query the license database for the typed code. On success it stores the license id
 * and code in user settings and the license code in the config file, then refreshes the display.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using SETUP.PrzegladyKasFiskalnych_Offline.Models;
using SETUP.PrzegladyKasFiskalnych_Offline.SETUP;
using SETUP.PrzegladyKasFiskalnych_Offline.Properties;

namespace SETUP.PrzegladyKasFiskalnych_Offline.Modules
{
    /// <summary>
    /// Logika interakcji dla klasy Licencja_Window.xaml
    /// </summary>
    public partial class Licencja_Window : Window
    {
        /// <summary>
        /// Starts in the compact layout; set_data enlarges the window when license details are
        /// available.
        /// </summary>
        public Licencja_Window()
        {
            InitializeComponent();
            Height = 290;
            Width = 600;
            dane_licencyjne_Label.Visibility = Visibility.Collapsed;
            Firma_caption_Label.Visibility = Visibility.Collapsed;
            Firma_Label.Visibility = Visibility.Collapsed;
            Program_caption_Label.Visibility = Visibility.Collapsed;
            Program_Label.Visibility = Visibility.Collapsed;
            Data_kupna_caption_Label.Visibility = Visibility.Collapsed;
            Data_kupna_Label.Visibility = Visibility.Collapsed;
            Termin_licencji_caption_Label.Visibility = Visibility.Collapsed;
            Termin_licencji_Label.Visibility = Visibility.Collapsed;
            Windows_service_caption_Label.Visibility = Visibility.Collapsed;
            Windows_service_Label.Visibility = Visibility.Collapsed;
            License_Image.Visibility = Visibility.Collapsed;
            // Order matters: set_data fills the labels and the code box before the expiry color is
            // applied and before the code box is tested below.
            set_data();
            chceck_days_to_end_of_license();
            // When the code box holds text and the config file still has the placeholder
            // "brak_licencji", the loaded license code is copied into the config file and saved.
            if (!string.IsNullOrEmpty(Kod_licencji_TextBox.Text))
            {
                if (Config_file.m_kod_licencji.Equals("brak_licencji"))
                {
                    Config_file.m_kod_licencji = DB_Licencje.m_licencja.m_Kod_licencji;
                    Config_file.save();
                }
            }
        }

        private void Sprawdz_licencje_Button_Click(object sender, RoutedEventArgs e)
        {
            // An empty code box makes the button do nothing.
            if (!string.IsNullOrEmpty(Kod_licencji_TextBox.Text))
            {
                // The database is queried only when no_license() reports true; otherwise the
                // license already in DB_Licencje.m_licencja is used as is.
                if (Properties_settings.no_license() == true)
                {
                    global::SETUP.MySQLConnection.MySQLDataBaseConnection.SetConnectionString("db.licencje.example", "licencje_db", "licencje_user", "<DB_PASSWORD>");
                    DB_Licencje.get_Licencje(Kod_licencji_TextBox.Text, false);
                }
                // On success, the license id and code go to user settings and the code goes to the
                // config file. set_data then swaps in the detail layout.
                if (DB_Licencje.m_licencja != null)
                {
                    DB_Licencje.m_licencja.update();
                    Properties.Settings.Default.lic_id = DB_Licencje.m_licencja.m_Id;
                    Properties.Settings.Default.lic_kod = DB_Licencje.m_licencja.m_Kod_licencji;
                    Properties.Settings.Default.Save();
                    Models.Config_file.m_kod_licencji = DB_Licencje.m_licencja.m_Kod_licencji;
                    Config_file.save();
                    set_data();
                }
                else
                {
                    // When no license is found, the typed code is replaced by this message in the
                    // same box.
                    Kod_licencji_TextBox.Text = "Niepoprawna licencja";
                }
            }
        }
        //Ustawienie danych licencyjnych w oknie licencji
        private void set_data()
        {
            // Does nothing without a loaded license, leaving the compact layout. It also hides the
            // check button, so the check runs at most once per window.
            if (DB_Licencje.m_licencja != null)
            {
                Sprawdz_licenjce_Button.Visibility = Visibility.Collapsed;
                Height = 450;
                Width = 600;
                Kod_licencji_TextBox.Text = Properties.Settings.Default.lic_kod;
                Firma_Label.Content = DB_Licencje.m_licencja.m_Nazwa_firmy;
                Program_Label.Content = DB_Licencje.m_licencja.m_Nazwa_programu;
                Data_kupna_Label.Content = DB_Licencje.m_licencja.m_data_kupna.ToString("dd-MM-yyyy");
                Termin_licencji_Label.Content = DB_Licencje.m_licencja.m_data_wygasniecia.ToString("dd-MM-yyyy");
                // Only a missing Windows service purchase is colored (red); a purchased one keeps
                // the label's default color.
                Windows_service_Label.Content = DB_Licencje.m_licencja.m_windows_service == true ? "Wykupiono." : "Nie wykupiono.";
                if (DB_Licencje.m_licencja.m_windows_service == false)
                {
                    Windows_service_Label.Foreground = new SolidColorBrush(Colors.Red);
                }
                dane_licencyjne_Label.Visibility = Visibility.Visible;
                Firma_caption_Label.Visibility = Visibility.Visible;
                Firma_Label.Visibility = Visibility.Visible;
                Program_caption_Label.Visibility = Visibility.Visible;
                Program_Label.Visibility = Visibility.Visible;
                Data_kupna_caption_Label.Visibility = Visibility.Visible;
                Data_kupna_Label.Visibility = Visibility.Visible;
                Termin_licencji_caption_Label.Visibility = Visibility.Visible;
                Termin_licencji_Label.Visibility = Visibility.Visible;
                Windows_service_caption_Label.Visibility = Visibility.Visible;
                Windows_service_Label.Visibility = Visibility.Visible;
                License_Image.Visibility = Visibility.Visible;
            }
        }
        //Sprawdza czy wyświetlić ostrzeżenie licencyjne
        public void chceck_days_to_end_of_license()
        {
            if (DB_Licencje.m_licencja != null)
            {
                // TimeSpan.Days truncates toward zero, so 7 days 5 hours gives 7 (yellow), and an
                // expiry 10 hours ago gives 0 (red). More than 7 days is green, 4 to 7 is yellow,
                // and 3 or fewer, including negatives, is red. Only the constructor calls this
                // method.
                int days = (DB_Licencje.m_licencja.m_data_wygasniecia - DateTime.Now).Days;
                if (days > 7)
                {
                    Termin_licencji_Label.Foreground = new SolidColorBrush(Colors.Green);
                }
                if (days <= 7 && days > 3)
                {
                    Termin_licencji_Label.Foreground = new SolidColorBrush(Colors.Yellow);
                }
                if (days <= 3)
                {
                    Termin_licencji_Label.Foreground = new SolidColorBrush(Colors.Red);
                }
            }
        }
    }
}
