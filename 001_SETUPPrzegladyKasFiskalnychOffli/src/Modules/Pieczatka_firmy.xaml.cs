/*
 * Dialog for editing the company stamp fields kept in Config_file. The constructor copies them
 * into the text boxes, and the save button writes the boxes back, persists them with
 * Config_file.save and closes the window. Closing the window any other way leaves Config_file
 * unchanged. The printed protocol shows these values.
 */
using SETUP.PrzegladyKasFiskalnych_Offline.Models;
using System.Windows;
using System.Windows.Controls;

namespace SETUP.PrzegladyKasFiskalnych_Offline.Modules
{
    /// <summary>
    /// Interaction logic for Pieczatka_firmy.xaml
    /// </summary>
    public partial class Pieczatka_firmy : Window
    {
        public Pieczatka_firmy()
        {
            InitializeComponent();

            Nazwa_firmy_TextBox.Text = Config_file.m_nazwa_firmy;
            Kod_pocztowy_oraz_miasto_TextBox.Text = Config_file.m_Kod_pocztowy_oraz_miasto;
            ulica_TextBox.Text = Config_file.m_ulica;
            NIP_TextBox.Text = Config_file.m_NIP;
        }

        private void Zapisz_button_Click(object sender, RoutedEventArgs e)
        {
            Config_file.m_nazwa_firmy = Nazwa_firmy_TextBox.Text;
            Config_file.m_Kod_pocztowy_oraz_miasto = Kod_pocztowy_oraz_miasto_TextBox.Text;
            Config_file.m_ulica = ulica_TextBox.Text;
            Config_file.m_NIP = NIP_TextBox.Text;

            Config_file.save();

            Close();
        }
    }
}
