/*
 * Drives the timed jobs that poll the server replacement: Wanlika's settings update and the popup
 * message manager. Each test first writes short intervals into the ini settings, then waits on
 * files or events because the jobs run on their own timers. For Wanlika, the helpers serve a
 * chosen version and report whether a new controller raised SettingChanged. The popup test starts
 * from a stale cache and expects it to be replaced by the server's messages.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Evritra.Portal.Controlers;
using Evritra.Portal.Models;
using Evritra.Portal.Settings;
using Xunit;

namespace Evritra.Tests.Portal
{
    /// <summary>
    /// Jobs that poll the server replacement on their own timers: Wanlika settings and popup messages.
    /// </summary>
    public class TimedJobTests
    {
        public TimedJobTests()
        {
            Assert.NotNull(PortalData.Folder);
        }

        /// <summary>
        /// Writes the server-side setting that the next Wanlika poll downloads, with FileVersion
        /// set to the given value.
        /// </summary>
        private static void ServeWanlikaVersion(string version)
        {
            File.WriteAllText(Path.Combine(PortalData.ServerFolder, "www", "wanlika", "ServerSetting.xml"),
                "<Wanlika><Server FileUrl=\"Wanlika/main.html\" FileVersion=\"" + version + "\" /></Wanlika>");
        }

        private static bool RunWanlikaUpdate()
        {
            // Deleting the cache first means its reappearance shows that a poll has run, even when
            // no change follows.
            File.Delete(AppSetting.WanlikaServerCache);
            bool changed = false;
            // Each call makes a new controller, and the handler is attached right after
            // construction so it catches the first poll's event.
            new WanlikaController().SettingChanged += (s, e) => changed = true;
            PortalData.WaitFor(() => changed || File.Exists(AppSetting.WanlikaServerCache), 10);
            // The short second wait covers an event that is raised after the cache file is
            // written.
            PortalData.WaitFor(() => changed, 1);
            return changed;
        }

        [Fact]
        public void WanlikaSwapsInOnlyANewerServerSetting()
        {
            // A range of 1-2 keeps the poll interval short enough to finish within the helper's
            // ten-second wait.
            IniSetting.WriteSetting("system", "WanlikaUpdateIntervalRange", "1-2");
            File.Delete(AppSetting.WanlikaClientSetting);
            ServeWanlikaVersion("2026.06.01");
            Assert.True(RunWanlikaUpdate());
            Assert.Contains("2026.06.01", File.ReadAllText(AppSetting.WanlikaClientSetting));
            Assert.True(File.Exists(Path.Combine(PortalData.Folder, "Wanlika", "main.html")));

            ServeWanlikaVersion("2026.05.01");
            // A lower version is not applied, so the client file keeps the newer one.
            Assert.False(RunWanlikaUpdate());
            Assert.Contains("2026.06.01", File.ReadAllText(AppSetting.WanlikaClientSetting));

            ServeWanlikaVersion("2026.07.01");
            Assert.True(RunWanlikaUpdate());
            Assert.Contains("2026.07.01", File.ReadAllText(AppSetting.WanlikaClientSetting));

            // The two versions share their first parts and end in 9 and then 10. The second is
            // still taken as newer, so the last part is compared as a number and not as text.
            ServeWanlikaVersion("2026.07.9");
            Assert.True(RunWanlikaUpdate());
            ServeWanlikaVersion("2026.07.10");
            Assert.True(RunWanlikaUpdate());
        }

        [Fact]
        public void WanlikaAppPathExpandsItsVariable()
        {
            Environment.SetEnvironmentVariable("WanlikaTest", "/opt/w");
            IniSetting.WriteSetting("system", "WanlikaAppPath", "%WanlikaTest%/VipInOne.exe");
            // The %name% part is replaced from the environment before the full path is returned.
            Assert.Equal("/opt/w/VipInOne.exe", WanlikaController.WanlikaAppFullPath);
        }

        [Fact]
        public void PopupMessagesAreFetchedCachedAndRaisedAtTheirMinute()
        {
            IniSetting.WriteSetting("system", "PopupMessageCheckInterval", "1");
            IniSetting.WriteSetting("system", "PopupServerMessageInterval", "1");
            string cache = Path.Combine(PortalData.Folder, "PopupMessage.xml");
            // The stale cache holds a message with id "9" due the next day, which the fetch must
            // replace.
            XmlObjectSerializer.Save(cache, new List<PopupMessage>
            {
                new PopupMessage { MessageId = "9", PopupTime = DateTime.Now.AddDays(1), Value = " " },
            });
            List<string> raised = new List<string>();
            PopupMessageManager.GetInstance().PopupingMessage += (s, e) => { lock (raised) raised.Add(e.PopupMessageInfo.MessageText); };

            // The written 1 must become 20 before this wait succeeds, so it confirms that a fetch
            // from the server has been applied.
            Assert.True(PortalData.WaitFor(() => AppSetting.PopupMessageCheckInterval == 20, 10));
            // Messages are raised at their minute, so the wait runs past one full minute.
            Assert.True(PortalData.WaitFor(() => { lock (raised) return raised.Count > 0; }, 70));
            lock (raised)
            {
                Assert.Equal(new[] { "Welcome to the portal." }, raised);
            }
            // The controller's poll may be rewriting the file (under its own lock) as it is read.
            List<PopupMessage> left = null;
            Assert.True(PortalData.WaitFor(() =>
            {
                try { left = XmlObjectSerializer.Load<List<PopupMessage>>(cache); return true; }
                catch (InvalidOperationException) { return false; }
            }, 10));
            // Only id "2" remains, so the fetched list replaced the cached one instead of being
            // merged with it.
            Assert.Equal(new[] { "2" }, left.Select(m => m.MessageId).Distinct());
            Assert.Equal(0, left[0].CloseType);
        }
    }
}
