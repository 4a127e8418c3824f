/*
 * Fills the labels of a periodic inspection protocol for one fiscal register. The stamp,
 * technician and servicing company come from Config_file, and the register's name, place, city,
 * serial and unique numbers come from the KasaFiskalna passed in.
 */
using SETUP.PrzegladyKasFiskalnych_Offline.Models;
using System;
using System.Windows;
using System.Windows.Controls;

namespace SETUP.PrzegladyKasFiskalnych_Offline.Modules.Print_protokol
{
    /// <summary>
    /// Interaction logic for protokol_z_przegladu_okresowego_kasy_UserControl.xaml
    /// </summary>
    public partial class protokol_z_przegladu_okresowego_kasy_UserControl : UserControl
    {
        public protokol_z_przegladu_okresowego_kasy_UserControl(KasaFiskalna kasa_fiskalna)
        {
            InitializeComponent();

            pieczatka_nazwa_firmy.Content = Config_file.m_nazwa_firmy;
            pieczatka_adres.Content = Config_file.m_Kod_pocztowy_oraz_miasto + ", " + Config_file.m_ulica;
            pieczatka_NIP.Content = Config_file.m_NIP;

            Miasto_Label.Content = kasa_fiskalna.m_miasto + ", ";
            // Today's date, printed as day.month.year with a two-digit day and month.
            Dzien_Label.Content = DateTime.Today.ToString("dd.MM.yyyy");

            Nazwa_kasy_Label.Content = kasa_fiskalna.m_Nazwa_kasy;
            // For a place "Sklep", city "Radom" and contractor "Abc", this reads: Sklep, Radom -
            // "Abc".
            Miejsce_instalacji_kasy_Label.Content = kasa_fiskalna.m_miejsce_instalacji_kasy + ", " + kasa_fiskalna.m_miasto + " - \"" + kasa_fiskalna.m_Kontrahent + "\"";
            Numer_Seryjny_Label.Content = kasa_fiskalna.m_Numer_seryjny;
            Numer_Unikatowy_Label.Content = kasa_fiskalna.m_Numer_unikatowy;

            Nazwisko_oraz_imie_serwisanta.Content = Config_file.m_Nazwisko_oraz_imie_serwisanta;
            Nr_legitymacji_serwisanta_EZ.Content = Config_file.m_Nr_legitymacji_serwisanta_EZ;

            firma_serwisujaca_kase.Content = Config_file.m_nazwa_firmy;

            // Reads the main window's title, so the application's MainWindow must already exist
            // when the control is built.
            wydrukowano_programem_Label.Content = "Wydrukowano programem: " + Application.Current.MainWindow.Title;
        }
    }
}
