using System.IO;
using System.Windows.Forms;

namespace Evritra.Tests
{
    /// <summary>
    /// The app shop library reads its Resources folder beside the host program, which for the
    /// tests is the test runner's folder: the shipped Resources are put there once per run.
    /// </summary>
    public static class AppShopData
    {
        public static readonly string Resources = Path.Combine(Application.StartupPath, "Resources");

        static AppShopData()
        {
            if (Directory.Exists(Resources)) Directory.Delete(Resources, true);
            Directory.CreateDirectory(Path.Combine(Resources, "Images"));
            foreach (string file in Directory.GetFiles(Path.Combine(PortalData.Output, "Resources"), "*", SearchOption.AllDirectories))
            {
                File.Copy(file, Path.Combine(Resources, file.Substring(Path.Combine(PortalData.Output, "Resources").Length + 1)));
            }
        }

        public static string DownloadedSoftwareXml
        {
            get { return Path.Combine(Resources, "DownloadedSoftware.xml"); }
        }
    }
}
