using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using Evritra.Portal;
using Evritra.Stubs;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Evritra.Tests
{
    /// <summary>
    /// Once per test run, before the portal reads anything: an empty data folder holding the
    /// shipped defaults, the registry in a folder of its own, and the server replacement on the
    /// port the shipped settings name, serving a copy of its shipped data.
    /// </summary>
    public static class PortalData
    {
        public static readonly string Output = Path.GetDirectoryName(typeof(PortalData).Assembly.Location);
        public static readonly string Scratch = Path.Combine(Path.GetTempPath(), "evritra-tests-" + Process.GetCurrentProcess().Id);
        public static readonly string ServerFolder = Path.Combine(Scratch, "server");

        static PortalData()
        {
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(Scratch, "registry"));
            foreach (string entry in Directory.GetFileSystemEntries(AppHelper.ApplicationData))
            {
                if (Directory.Exists(entry)) Directory.Delete(entry, true); else File.Delete(entry);
            }
            foreach (string name in new[] { "app.ini", "SpList.xml", "ToolList.xml" })
            {
                File.Copy(Path.Combine(Output, "portaldata", name), Path.Combine(AppHelper.ApplicationData, name));
            }
            CopyFolder(Path.Combine(Output, "serverdata"), ServerFolder);
            PointServicesAtTheConfiguredAddresses();
            new PortalServer(8765, ServerFolder).Start();
        }

        public static string Folder
        {
            get { return AppHelper.ApplicationData; }
        }

        public static bool WaitFor(Func<bool> condition, int seconds)
        {
            DateTime end = DateTime.Now.AddSeconds(seconds);
            while (!condition())
            {
                if (DateTime.Now > end) return false;
                Thread.Sleep(100);
            }
            return true;
        }

        /// <summary>
        /// The lines the server replacement kept of one kind of upload.
        /// </summary>
        public static string[] Uploads(string kind)
        {
            string file = Path.Combine(ServerFolder, "uploads", kind + ".txt");
            return File.Exists(file) ? File.ReadAllLines(file) : new string[0];
        }

        /// <summary>
        /// The portal's settings, which hold its service addresses.
        /// </summary>
        public static System.Configuration.ApplicationSettingsBase Settings
        {
            get
            {
                return (System.Configuration.ApplicationSettingsBase)typeof(AppHelper).Assembly
                    .GetType("Evritra.Portal.Properties.Settings").GetProperty("Default").GetValue(null);
            }
        }

        /// <summary>
        /// Mono's settings provider finds no entry assembly in the test runner's domain, so the
        /// service addresses of the portal's App.config (this test assembly's config) are set here.
        /// </summary>
        private static void PointServicesAtTheConfiguredAddresses()
        {
            var settings = Settings;
            var section = (System.Configuration.ClientSettingsSection)System.Configuration.ConfigurationManager
                .GetSection("applicationSettings/Evritra.Portal.Properties.Settings");
            foreach (System.Configuration.SettingElement setting in section.Settings)
            {
                settings[setting.Name] = setting.Value.ValueXml.InnerText;
            }
        }

        private static void CopyFolder(string from, string to)
        {
            Directory.CreateDirectory(to);
            foreach (string file in Directory.GetFiles(from)) File.Copy(file, Path.Combine(to, Path.GetFileName(file)));
            foreach (string dir in Directory.GetDirectories(from)) CopyFolder(dir, Path.Combine(to, Path.GetFileName(dir)));
        }
    }
}
