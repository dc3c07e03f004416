using System.IO;
using Evritra.Portal;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Evritra.Tests
{
    /// <summary>
    /// Puts the portal's shipped defaults into its data folder once per test run, before the
    /// settings are first read.
    /// </summary>
    public static class PortalData
    {
        public static readonly string Shipped = Path.Combine(Path.GetDirectoryName(typeof(PortalData).Assembly.Location), "portaldata");

        static PortalData()
        {
            File.Copy(Path.Combine(Shipped, "app.ini"), Path.Combine(AppHelper.ApplicationData, "app.ini"), true);
        }

        public static string Folder
        {
            get { return AppHelper.ApplicationData; }
        }
    }
}
