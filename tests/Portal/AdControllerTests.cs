/*
 * Checks AdController, which keeps ad pages paired with flash files of the same base name in an
 * adfiles folder. It refreshes that folder from the test server's UserInfo.xml on a schedule and
 * rotates through the pairs, ending each round on the default page. The constructor empties the
 * folder and sets a short switch interval, so rotation happens within the test's waits. Every test
 * reads the ini settings of the shared portal folder.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Evritra.Portal.Controlers;
using Evritra.Portal.Settings;
using Xunit;

namespace Evritra.Tests.Portal
{
    public class AdControllerTests
    {
        /// <summary>
        /// Each test creates its own controller, but all of them use this one folder.
        /// </summary>
        private readonly string _adDir = Path.Combine(PortalData.Folder, "adfiles");

        public AdControllerTests()
        {
            if (Directory.Exists(_adDir)) Directory.Delete(_adDir, true);
            Directory.CreateDirectory(_adDir);
            IniSetting.WriteSetting("system", "FlashSwitchInterval", "1");
        }

        private void Put(params string[] names)
        {
            foreach (string name in names) File.WriteAllText(Path.Combine(_adDir, name), name);
        }

        /// <summary>
        /// Records the file name of the current ad each time it is about to change. The list is
        /// locked because the events are raised from another thread than the one where the test
        /// polls the list.
        /// </summary>
        private static List<string> Watch(AdController controller)
        {
            List<string> shown = new List<string>();
            controller.AdItemChanging += (s, e) => { lock (shown) shown.Add(Path.GetFileName(controller.CurrentAdItem)); };
            return shown;
        }

        [Fact]
        public void UpdateDownloadsTheServerPairsDeletesExpiredOnesAndRotatesThem()
        {
            Put("old.html", "old.swf");
            // Bare numbers are seconds, so updates come one to two seconds apart.
            IniSetting.WriteSetting("system", "AdUpdateIntervalRange", "1-2");
            AdController controller = new AdController();
            bool changed = false;
            List<string> shown = Watch(controller);
            // When the list is replaced the record of shown items is cleared, so only items
            // rotated after the update are counted.
            controller.AdListChanged += (s, e) => { lock (shown) { shown.Clear(); changed = true; } };

            // Four items after an update is enough to have passed through both server pages and
            // the default page.
            Assert.True(PortalData.WaitFor(() => { lock (shown) return changed && shown.Count >= 4; }, 20));
            // The old pair is not among the server's ads, so it was deleted and the two server
            // pairs were downloaded.
            Assert.Equal(new[] { "spring.html", "spring.swf", "summer.html", "summer.swf" },
                Directory.GetFiles(_adDir).Select(Path.GetFileName).OrderBy(n => n));
            lock (shown)
            {
                Assert.Contains("summer.html", shown);
                Assert.Contains("spring.html", shown);
                Assert.Contains("defaultad.html", shown);
                Assert.DoesNotContain("old.html", shown);
            }

            // The next scheduled update drops the pair the server no longer lists.
            string userInfo = Path.Combine(PortalData.ServerFolder, "UserInfo.xml");
            string served = File.ReadAllText(userInfo);
            // Taking summer's AD element out of the served file makes the next update delete that
            // pair.
            File.WriteAllText(userInfo, served.Replace("<AD Address=\"{root}ads/summer.html\" Flash=\"{root}ads/summer.swf\" />", ""));
            try
            {
                Assert.True(PortalData.WaitFor(() => !File.Exists(Path.Combine(_adDir, "summer.swf")), 10));
            }
            finally
            {
                // An empty ad list leaves the files alone, so this controller's later updates do
                // not touch the other tests' ads.
                File.WriteAllText(userInfo, System.Text.RegularExpressions.Regex.Replace(served, "<AD [^>]*/>", ""));
            }
        }

        [Fact]
        public void RotationShowsOnlyPagesWithAFlashFileThenTheDefault()
        {
            Put("b.html", "b.swf", "a.htm", "a.swf", "c.html", "d.swf");
            // Hours keep the update from running during the test, so only the files written here
            // are rotated.
            IniSetting.WriteSetting("system", "AdUpdateIntervalRange", "1h-2h");
            AdController controller = new AdController();
            List<string> shown = Watch(controller);

            Assert.True(PortalData.WaitFor(() => { lock (shown) return shown.Count >= 3; }, 10));
            lock (shown)
            {
                // c.html has no flash file and d.swf has no page, so neither is shown. A page may
                // end in ".htm" as well as ".html".
                Assert.Equal(new[] { "b.html", "a.htm", "defaultad.html" }, shown.Take(3));
            }
        }
    }
}
