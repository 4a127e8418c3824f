/*
 * Shows a window that either adds a new fiscal cash register record or edits an existing one; the
 * constructor used decides the mode. In add mode, saving builds a new KasaFiskalna from the form
 * and appends it to the shared static MainWindow.List_KasaFiskalna. In edit mode, the form is
 * filled from the passed object, and saving writes the fields back into that same object. While a
 * unique or serial number is typed, the shared list is searched and any partial match is shown as
 * a duplicate notice.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using SETUP.PrzegladyKasFiskalnych_Offline.Models;
using SETUP.PrzegladyKasFiskalnych_Offline.Modules.Print_protokol;

namespace SETUP.PrzegladyKasFiskalnych_Offline.Modules
{
    /// <summary>
    /// Logika interakcji dla klasy Dodaj_urzadzenie.xaml
    /// </summary>
    public partial class Dodaj_urzadzenie : Window
    {
        /// <summary>
        /// Record being edited. It stays null in add mode, where the preview and review buttons
        /// that read it are collapsed.
        /// </summary>
        global::SETUP.PrzegladyKasFiskalnych_Offline.Models.KasaFiskalna m_KasaFiskalna;

        /// <summary>
        /// Add mode: hides the review and preview buttons and both status checkboxes, which only
        /// make sense for an existing record.
        /// </summary>
        public Dodaj_urzadzenie()
        {
            InitializeComponent();
            Height = 540;
            przeprowadzono_przeglad_Button.Visibility = Visibility.Collapsed;
            Podglad_dokumentu_Button.Visibility = Visibility.Collapsed;
            niezainteresowany_naszymi_usługami_Label.Visibility = Visibility.Collapsed;
            niezainteresowany_naszymi_usługami_CheckBox.Visibility = Visibility.Collapsed;
            kasa_zostala_zamknieta_Label.Visibility = Visibility.Collapsed;
            kasa_zostala_zamknieta_CheckBox.Visibility = Visibility.Collapsed;

        }
        /// <summary>
        /// Edit mode: keeps a reference to the given record rather than a copy. It then swaps the
        /// save button for the correction button and shows the extra controls, which is why the
        /// window is taller (600 against 540).
        /// </summary>
        public Dodaj_urzadzenie(global::SETUP.PrzegladyKasFiskalnych_Offline.Models.KasaFiskalna kasaFiskalna)
        {
            InitializeComponent();
            Height = 600;
            m_KasaFiskalna = kasaFiskalna;
            Title = "Popraw dane urządzenia";
            Podglad_dokumentu_Button.Visibility = Visibility.Visible;
            Zapisz_Button.Visibility = Visibility.Collapsed;
            Popraw_Button.Visibility = Visibility.Visible;
            przeprowadzono_przeglad_Button.Visibility = Visibility.Visible;
            niezainteresowany_naszymi_usługami_Label.Visibility = Visibility.Visible;
            niezainteresowany_naszymi_usługami_CheckBox.Visibility = Visibility.Visible;
            // The flags are stored as integers and any value above 0 counts as set. Otherwise the
            // checkbox keeps its initial state from the markup.
            if (m_KasaFiskalna.m_niezainteresowany_uslugami > 0)
            {
                niezainteresowany_naszymi_usługami_CheckBox.IsChecked = true;
            }
            kasa_zostala_zamknieta_Label.Visibility = Visibility.Visible;
            kasa_zostala_zamknieta_CheckBox.Visibility = Visibility.Visible;
            if (m_KasaFiskalna.m_kasa_zostala_zamknieta > 0)
            {
                kasa_zostala_zamknieta_CheckBox.IsChecked = true;
            }
            Kontrahent_TextBox.Text = m_KasaFiskalna.m_Kontrahent;
            miasto_TextBox.Text = m_KasaFiskalna.m_miasto;
            miejsce_instalacji_kasy_TextBox.Text = m_KasaFiskalna.m_miejsce_instalacji_kasy;
            email_kontrahenta_TextBox.Text = m_KasaFiskalna.m_email_klienta;
            Telefon_TextBox.Text = m_KasaFiskalna.m_Telefon;
            Nazwa_kasy_TextBox.Text = m_KasaFiskalna.m_Nazwa_kasy;
            Numer_unikatowy_TextBox.Text = m_KasaFiskalna.m_Numer_unikatowy;
            Numer_seryjny_TextBox.Text = m_KasaFiskalna.m_Numer_seryjny;
            Data_fiskalizacji_DatePicker.SelectedDate = m_KasaFiskalna.m_Data_Fiskalizacji;
            Data_przegladu_DatePicker.SelectedDate = m_KasaFiskalna.m_Data_Przegladu;
        }

        /// <summary>
        /// Adds a record only when both dates are chosen. The duplicate label is advisory and does
        /// not block saving.
        /// </summary>
        private void Zapisz_Button_Click(object sender, RoutedEventArgs e)
        {
            if (Data_fiskalizacji_DatePicker.SelectedDate.HasValue && Data_przegladu_DatePicker.SelectedDate.HasValue)
            {
                // A new record always starts with both status flags at 0. The text fields are
                // taken as typed, empty strings included.
                global::SETUP.PrzegladyKasFiskalnych_Offline.Models.KasaFiskalna kasaFiskalna = new global::SETUP.PrzegladyKasFiskalnych_Offline.Models.KasaFiskalna(Kontrahent_TextBox.Text, Telefon_TextBox.Text, Nazwa_kasy_TextBox.Text, Numer_unikatowy_TextBox.Text, Numer_seryjny_TextBox.Text, Data_fiskalizacji_DatePicker.SelectedDate.Value, Data_przegladu_DatePicker.SelectedDate.Value, 0, 0, miasto_TextBox.Text, email_kontrahenta_TextBox.Text, miejsce_instalacji_kasy_TextBox.Text);
                // The shared static list is what the duplicate checks search, so the new record
                // takes part in later checks.
                MainWindow.List_KasaFiskalna.Add(kasaFiskalna);
                this.Close();
            }
            else
            {
                // Only one drop-down opens per click. If both dates are missing, only the
                // fiscalization picker opens; the review picker opens on a later click once the
                // first date is set.
                if (!Data_fiskalizacji_DatePicker.SelectedDate.HasValue)
                {
                    Data_fiskalizacji_DatePicker.IsDropDownOpen = true;
                }
                if (!Data_przegladu_DatePicker.SelectedDate.HasValue)
                {
                    if (Data_fiskalizacji_DatePicker.SelectedDate.HasValue)
                    {
                        Data_przegladu_DatePicker.IsDropDownOpen = true;
                    }
                }
            }
        }

        /// <summary>
        /// Both dates are required, as when adding: with one cleared, its date picker is opened and
        /// the device is left unchanged.
        /// </summary>
        private void Popraw_Button_Click(object sender, RoutedEventArgs e)
        {
            if (!Data_fiskalizacji_DatePicker.SelectedDate.HasValue)
            {
                Data_fiskalizacji_DatePicker.IsDropDownOpen = true;
                return;
            }
            if (!Data_przegladu_DatePicker.SelectedDate.HasValue)
            {
                Data_przegladu_DatePicker.IsDropDownOpen = true;
                return;
            }
            // Fields are overwritten in place on the object given to the constructor, so the
            // caller sees the changes through its own reference. Nothing else is saved here.
            m_KasaFiskalna.m_Kontrahent = Kontrahent_TextBox.Text;
            m_KasaFiskalna.m_miasto = miasto_TextBox.Text;
            m_KasaFiskalna.m_miejsce_instalacji_kasy = miejsce_instalacji_kasy_TextBox.Text;
            m_KasaFiskalna.m_email_klienta = email_kontrahenta_TextBox.Text;
            m_KasaFiskalna.m_Telefon = Telefon_TextBox.Text;
            m_KasaFiskalna.m_Nazwa_kasy = Nazwa_kasy_TextBox.Text;
            m_KasaFiskalna.m_Numer_unikatowy = Numer_unikatowy_TextBox.Text;
            m_KasaFiskalna.m_Numer_seryjny = Numer_seryjny_TextBox.Text;
            m_KasaFiskalna.m_Data_Fiskalizacji = Data_fiskalizacji_DatePicker.SelectedDate.Value;
            m_KasaFiskalna.m_Data_Przegladu = Data_przegladu_DatePicker.SelectedDate.Value;
            // The checkbox state is written back as 1 or 0, matching the "> 0" test in the
            // constructor.
            if (niezainteresowany_naszymi_usługami_CheckBox.IsChecked.Value == true)
            {
                m_KasaFiskalna.m_niezainteresowany_uslugami = 1;
            }
            else
            {
                m_KasaFiskalna.m_niezainteresowany_uslugami = 0;
            }
            if (kasa_zostala_zamknieta_CheckBox.IsChecked.Value == true)
            {
                m_KasaFiskalna.m_kasa_zostala_zamknieta = 1;
            }
            else
            {
                m_KasaFiskalna.m_kasa_zostala_zamknieta = 0;
            }
            this.Close();
        }

        /// <summary>
        /// The preview is built from the stored record, not from the text boxes, so unsaved edits
        /// in the form do not show in it.
        /// </summary>
        private void Podglad_dokumentu_Click(object sender, RoutedEventArgs e)
        {
            Print_window print_Window = new Print_window(m_KasaFiskalna);
            print_Window.ShowDialog();
        }

        private void Numer_unikatowy_TextBox_KeyUp(object sender, KeyEventArgs e)
        {
            // An empty box hides the notice. Otherwise, the list is searched for the first record
            // whose number contains the typed text.
            if (!string.IsNullOrEmpty(Numer_unikatowy_TextBox.Text))
            {
                // Spaces are removed and case is ignored on both sides, and the match is on a
                // substring. For example, typing "ab 12" matches a stored "AB123", so a partly
                // typed number can already raise the notice.
                global::SETUP.PrzegladyKasFiskalnych_Offline.Models.KasaFiskalna kasaFiskalna = MainWindow.List_KasaFiskalna.Where(x => x.m_Numer_unikatowy.Replace(" ", "").ToLower().Contains(Numer_unikatowy_TextBox.Text.ToLower().Replace(" ", ""))).FirstOrDefault();
                if (kasaFiskalna != null)
                {
                    string Numer = kasaFiskalna.m_Numer_unikatowy;
                    komunikat_duplikatu_Label.Visibility = Visibility.Visible;
                    komunikat_duplikatu_Label.Content = "Sprawdzanie duplikatu\nNumer unikatowy: " + Numer;
                }
                else
                {
                    komunikat_duplikatu_Label.Visibility = Visibility.Collapsed;
                }

            }
            else
            {
                komunikat_duplikatu_Label.Visibility = Visibility.Collapsed;
            }
        }

        private void Numer_seryjny_TextBox_KeyUp(object sender, KeyEventArgs e)
        {
            if (!string.IsNullOrEmpty(Numer_seryjny_TextBox.Text))
            {
                // Same check as for the unique number, but on the serial number. Both handlers
                // share one label, so the last key-up decides what it shows.
                global::SETUP.PrzegladyKasFiskalnych_Offline.Models.KasaFiskalna kasaFiskalna = MainWindow.List_KasaFiskalna.Where(x => x.m_Numer_seryjny.ToLower().Replace(" ", "").Contains(Numer_seryjny_TextBox.Text.ToLower().Replace(" ", ""))).FirstOrDefault();
                if (kasaFiskalna != null)
                {
                    string Numer = kasaFiskalna.m_Numer_seryjny;
                    komunikat_duplikatu_Label.Visibility = Visibility.Visible;
                    komunikat_duplikatu_Label.Content = "Sprawdzanie duplikatu\nNumer seryjny: " + Numer;
                }
                else
                {
                    komunikat_duplikatu_Label.Visibility = Visibility.Collapsed;
                }

            }
            else
            {
                komunikat_duplikatu_Label.Visibility = Visibility.Collapsed;
            }
        }

        private void przeprowadzono_przeglad_Button_Click(object sender, RoutedEventArgs e)
        {
            // Sets the review date to today plus two years, both in the picker and in the record,
            // then closes. Other edits in the form are not written back by this button.
            Data_przegladu_DatePicker.SelectedDate = DateTime.Today.AddYears(2);
            m_KasaFiskalna.m_Data_Przegladu = DateTime.Today.AddYears(2);
            this.Close();
        }
    }
}
