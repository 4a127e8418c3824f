/*
 * A WPF window whose button click starts a web address as a process and then closes the window.
 */
using System.Diagnostics;

	namespace SETUP.PrzegladyKasFiskalnych_Offline.Modules
	{
		/// <summary>
		/// Interaction logic for Irytujace_wyskaujace_okienko_o_braku_licencji_Window.xaml
		/// </summary>
		public partial class Irytujace_wyskaujace_okienko_o_braku_licencji_Window : System.Windows.Window
		{
			
			public Irytujace_wyskaujace_okienko_o_braku_licencji_Window()
			{
				InitializeComponent();
			}	

			private void zamknij_przekieruj_na_strone_Button_Click(object sender, System.Windows.RoutedEventArgs e)
			{
				// The address is started before Close is called, so the window stays open if
				// starting it throws.
				Process.Start("https://vendor-site.example/przeglady-kas-fiskalnych/");
				Close();
			}
	}
	}
