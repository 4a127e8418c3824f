/*
 * Edits the service technician's details. The constructor copies four values from the shared
 * Config_file fields into text boxes, and the save handler writes the box texts back to those
 * fields, persists them and closes the window.
 */
using SETUP.PrzegladyKasFiskalnych_Offline.Models;
using System.Windows;

namespace SETUP.PrzegladyKasFiskalnych_Offline.Modules
{
  public partial class Dane_serwisanta : Window
  {
    public Dane_serwisanta()
    {
      this.InitializeComponent();
      this.Nazwisko_oraz_imie_serwisanta_TextBox.Text = Config_file.m_Nazwisko_oraz_imie_serwisanta;
      this.Nr_legitymacji_serwisanta_EZ_TextBox.Text = Config_file.m_Nr_legitymacji_serwisanta_EZ;
      this.Mail_serwisanta_TextBox.Text = Config_file.m_Mail_serwisanta;
      this.numer_kontaktowy_serwisanta_TextBox.Text = Config_file.m_numer_kontaktowy_serwisanta;
    }

    private void Zapisz_button_Click(object sender, RoutedEventArgs e)
    {
      Config_file.m_Nazwisko_oraz_imie_serwisanta = this.Nazwisko_oraz_imie_serwisanta_TextBox.Text;
      Config_file.m_Nr_legitymacji_serwisanta_EZ = this.Nr_legitymacji_serwisanta_EZ_TextBox.Text;
      Config_file.m_Mail_serwisanta = this.Mail_serwisanta_TextBox.Text;
      Config_file.m_numer_kontaktowy_serwisanta = this.numer_kontaktowy_serwisanta_TextBox.Text;
      // The fields change only in memory until save runs, so closing the window without this
      // button leaves the stored values as they were.
      Config_file.save();
      this.Close();
    }
  }
}
