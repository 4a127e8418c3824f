using System.Windows;

namespace SETUP.PrzegladyKasFiskalnych_Offline
{
    /// <summary>
    /// Logika interakcji dla klasy App.xaml
    /// </summary>
    public partial class App : Application
    {
    }
}
