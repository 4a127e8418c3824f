/*
 * Preview window for the inspection protocol of one fiscal register. It wraps a
 * protokol_z_przegladu_okresowego_kasy_UserControl built from that register in a one-page
 * FixedDocument and shows it in the podglad_wydruku viewer.
 */
using SETUP.PrzegladyKasFiskalnych_Offline.Models;
using System.Windows;
using System.Windows.Documents;

namespace SETUP.PrzegladyKasFiskalnych_Offline.Modules.Print_protokol
{
    /// <summary>
    /// Interaction logic for Print_window.xaml
    /// </summary>
    public partial class Print_window : Window
    {
        public Print_window(KasaFiskalna kasa_fiskalna)
        {
            InitializeComponent();

            protokol_z_przegladu_okresowego_kasy_UserControl protokol_z_przegladu_okresowego_kasy_UserControl = new protokol_z_przegladu_okresowego_kasy_UserControl(kasa_fiskalna);

            FixedDocument fixedDocument = new FixedDocument();
            PageContent page_one_PageContent = new PageContent();
            FixedPage fixedPage = new FixedPage();

            fixedPage.Children.Add(protokol_z_przegladu_okresowego_kasy_UserControl);
            ((System.Windows.Markup.IAddChild)page_one_PageContent).AddChild(fixedPage);
            fixedDocument.Pages.Add(page_one_PageContent);

            podglad_wydruku.Document = fixedDocument;
        }
    }
}
