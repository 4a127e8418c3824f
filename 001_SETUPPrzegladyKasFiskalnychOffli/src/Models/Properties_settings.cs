/*
 * Reads the saved license id and code to tell whether a license is set. no_license wants id 0 with
 * "brak_licencji", and is_license wants a positive id with any other code. A mixed pair, such as
 * id 0 with another code, makes both return false; Test shows both values.
 */
using SETUP.PrzegladyKasFiskalnych_Offline.Properties;
using System.Windows;

namespace SETUP.PrzegladyKasFiskalnych_Offline.Models
{
    public static class Properties_settings
    {
        public static bool no_license()
        {
            if ((Settings.Default.lic_id == 0) && (Settings.Default.lic_kod.Equals("brak_licencji")))
            {
                return true;
            }

            return false;
        }

        public static bool is_license()
        {
            if ((Settings.Default.lic_id > 0) && (!Settings.Default.lic_kod.Equals("brak_licencji")))
            {
                return true;
            }

            return false;
        }

        public static void Test()
        {
            MessageBox.Show($"Settings.Default.lic_id: {Settings.Default.lic_id}\nSettings.Default.lic_kod: {Settings.Default.lic_kod}");
        }
    }
}
