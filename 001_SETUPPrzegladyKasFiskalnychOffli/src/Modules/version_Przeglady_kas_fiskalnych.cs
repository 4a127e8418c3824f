/*
 * Holds the program's version as a public static string field.
 */
namespace SETUP.PrzegladyKasFiskalnych_Offline.Modules
{
  public class version_Przeglady_kas_fiskalnych
  {
    public static string m_version_Przeglady_kas_fiskalnych = "1.0.0.9";
  }
}
