/*
 * Edits the settings for e-mail reminders sent by a Windows service: the account, password, host,
 * and the hour and minute of sending. The constructor fills the hour and minute lists and loads
 * the current values from Config_file. Saving stops the service if it is running, stores the new
 * values, and restarts it only when the reminder data is not empty.
 */
using SETUP.PrzegladyKasFiskalnych_Offline.Models;
using SETUP.UserManager.SETUP;
using System;
using System.Windows;
using System.Windows.Controls;

namespace SETUP.PrzegladyKasFiskalnych_Offline.Modules
{
  public partial class Przypominanie_mailowe_Service_Window : Window
  {
    public Przypominanie_mailowe_Service_Window()
    {
      this.InitializeComponent();
      // The lists offer hours 0–23 and minutes 0–59, and each item's content is the plain integer.
      for (int index = 0; index < 24; ++index)
        this.godzina_wyslania_ComboBox.Items.Add((object) new ComboBoxItem()
        {
          Content = (object) index
        });
      for (int index = 0; index < 60; ++index)
        this.minuta_wyslania_ComboBox.Items.Add((object) new ComboBoxItem()
        {
          Content = (object) index
        });
      this.mail_Usera_TextBox.Text = Config_file.m_przypomnienia_mailowe_user;
      // The stored password is kept encrypted; it is decrypted only to show it in the box. An
      // empty one is saved unencrypted, so it is shown as it is.
      this.Haslo_usera_PasswordBox.Password = string.IsNullOrEmpty(Config_file.m_przypomnienia_mailowe_haslo) ? string.Empty : Szyfrowanie_przypomnienia_mailowe.Decrypt(Config_file.m_przypomnienia_mailowe_haslo.ToString());
      this.Host_TextBox.Text = Config_file.m_przypomnienia_mailowe_host;
      this.godzina_wyslania_ComboBox.Text = Config_file.m_przypomnienia_mailowe_godzina;
      this.minuta_wyslania_ComboBox.Text = Config_file.m_przypomnienia_mailowe_minuta;
    }

    private void Zapisz_button_Click(object sender, RoutedEventArgs e)
    {
      System.ServiceProcess.ServiceController serviceController = new System.ServiceProcess.ServiceController("SETUP.PrzegladyKasFiskalnych_Offline");
      // The service is stopped before the settings change, with a wait of at most 30 seconds.
      // WaitForStatus throws a timeout exception if the service has not stopped by then.
      if (serviceController.Status.Equals((object) System.ServiceProcess.ServiceControllerStatus.Running))
      {
        serviceController.Stop();
        serviceController.WaitForStatus(System.ServiceProcess.ServiceControllerStatus.Stopped, TimeSpan.FromSeconds(30));
      }
      Config_file.m_przypomnienia_mailowe_user = this.mail_Usera_TextBox.Text;
      // This follows the same rule as on load: an empty password is stored as empty, and any other
      // password is stored encrypted.
      Config_file.m_przypomnienia_mailowe_haslo = string.IsNullOrEmpty(this.Haslo_usera_PasswordBox.Password) ? string.Empty : Szyfrowanie_przypomnienia_mailowe.Encrypt(this.Haslo_usera_PasswordBox.Password);
      Config_file.m_przypomnienia_mailowe_host = this.Host_TextBox.Text;
      Config_file.m_przypomnienia_mailowe_godzina = this.godzina_wyslania_ComboBox.Text;
      Config_file.m_przypomnienia_mailowe_minuta = this.minuta_wyslania_ComboBox.Text;
      Config_file.save();
      // With empty reminder data, the service stays stopped and the window stays open.
      if (Config_file.is_data_Przypomnienia_mailowe_empty())
      {
        serviceController.Dispose();
        return;
      }
      // The saved settings are read back before the service is started again.
      Config_file.read();
      serviceController.Start();
      serviceController.Dispose();
      this.Close();
    }
  }
}
