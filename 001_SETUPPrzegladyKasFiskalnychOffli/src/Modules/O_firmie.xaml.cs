/*
 * Shows a WPF window whose label reports the program version, taken from a static field once the
 * window is built.
 */
using System.Windows;

namespace SETUP.PrzegladyKasFiskalnych_Offline.Modules
{
    /// <summary>
    /// Interaction logic for O_firmie.xaml
    /// </summary>
    public partial class O_firmie : Window
    {
        public O_firmie()
        {
            InitializeComponent();

            Wersja_programu_Label.Content = "Wersja: " + version_Przeglady_kas_fiskalnych.m_version_Przeglady_kas_fiskalnych;
        }
    }
}
