using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Threading;
using System.Windows.Forms;
using Evritra.MelneVo.Common;
using Evritra.MelneVo.Common.CommonWindows;
using Evritra.MelneVo.Common.Controls;
using Evritra.MelneVo.Common.CustomEventArgs;
using Evritra.MelneVo.Common.GlobleVariables;
using Evritra.MelneVo.Common.Utils;
using Evritra.MelneVo.Entity;
using Evritra.MelneVo.Entity.Enum;
using Evritra.MelneVo.ServiceProxy;
using Evritra.Stubs;
using Xunit;

namespace Evritra.Tests.AppShop
{
    /// <summary>
    /// The app shop's controls and dialogs as a host program uses them, against the server
    /// replacement (run under xvfb-run).
    /// </summary>
    public class AppShopJobTests
    {
        /// <summary>
        /// This folder is deleted by the constructor, so a package left by an earlier test can
        /// never satisfy a later one.
        /// </summary>
        private readonly string _downloads = Path.Combine(PortalData.Scratch, "appshop");

        public AppShopJobTests()
        {
            Assert.NotNull(AppShopData.Resources);
            LanguageHelper.LoadLanguage();
            File.Delete(AppShopData.DownloadedSoftwareXml);
            if (Directory.Exists(_downloads)) Directory.Delete(_downloads, true);
            SystemSettings.DownloadPath = _downloads;
            UserHelper.SetUserLoginStatus("alice", "token");
        }

        private static DownloadedSoftware Describe(string softwareId)
        {
            DownloadedSoftware soft = DownloadedSoftXMLHelper.XMLToEntityDownloadedSoft(new ServiceProxy().GetUserDownloaded(softwareId));
            // Every described entry gets the same fixed download time instead of whatever the
            // server sends.
            soft.DownloadTime = "2026-12-01 10:00:00";
            return soft;
        }

        /// <summary>
        /// Checks the condition, then processes pending messages and sleeps 20 ms until it holds or
        /// the time runs out. It returns one last check, so a condition met during the final round
        /// still counts. Pump(() =&gt; false, n) simply runs the message loop for n seconds.
        /// </summary>
        private static bool Pump(Func<bool> condition, int seconds)
        {
            DateTime end = DateTime.Now.AddSeconds(seconds);
            while (!condition() && DateTime.Now < end)
            {
                Application.DoEvents();
                Thread.Sleep(20);
            }
            return condition();
        }

        private static T Find<T>(Control parent, string name) where T : Control
        {
            // Searches the whole control tree; Single throws unless exactly one control has that
            // name.
            return (T)parent.Controls.Find(name, true).Single();
        }

        private static void Click(Control control, EventArgs args = null)
        {
            // OnClick is protected on Control, so it is invoked by reflection. The optional args
            // let a test pass MouseEventArgs carrying a click position.
            typeof(Control).GetMethod("OnClick", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                .Invoke(control, new object[] { args ?? EventArgs.Empty });
        }

        [Fact]
        public void PromptDialogAnswersWithTheButtonPressed()
        {
            PromptMessageWindow confirm = new PromptMessageWindow("Delete?", PromptMessageMode.Confirm);
            confirm.Show();
            Click(Find<PictureBox>(confirm, "btnCancel"));
            Assert.Equal(DialogResult.Cancel, confirm.DialogResult);
            Assert.True(confirm.IsDisposed);

            PromptMessageWindow tips = new PromptMessageWindow("Saved.", PromptMessageMode.Tips);
            tips.Show();
            Click(Find<PictureBox>(tips, "btnYes"));
            Assert.Equal(DialogResult.Yes, tips.DialogResult);

            PromptMessageWindow ok = new PromptMessageWindow("Done.", PromptMessageMode.OK);
            ok.Show();
            Assert.Equal("Done.", Find<TextBox>(ok, "lblMessage").Text);
            Click(Find<PictureBox>(ok, "pictureBoxClose"));
            Assert.True(ok.IsDisposed);
            Assert.Equal(DialogResult.None, ok.DialogResult);
        }

        [Fact]
        public void PopupMenuListsTheMenuFileAndRaisesTheClickedItemsUrl()
        {
            MenuPopupWindow menu = new MenuPopupWindow(XMLHelper.GetEntityListFromDoc());
            List<string> clicked = new List<string>();
            menu.OnClickEvent += (sender, e) => clicked.Add((string)((Control)sender).Tag);
            menu.Show();
            List<MenuItemContent> items = menu.Controls.Find("pnlContent", true).Single().Controls.OfType<MenuItemContent>().ToList();
            Assert.Equal(new[] { "App Shop", "Home", "Settings", "About", "Log out" }, items.Select(i => i.Text));
            Click(items[0]);
            Click(items[1]);
            // Two items are clicked but only one address is expected, so clicking the second item,
            // Home, must raise no OnClickEvent. A null Tag would have added a null entry.
            Assert.Equal(new[] { "http://127.0.0.1:8765/appshop/home.html" }, clicked);
            menu.Close();
        }

        [Fact]
        public void MyAppsShowsARowPerSoftwareOrTheEmptyNotice()
        {
            // The server is asked first: the rows' icon downloads end on the UI thread, which a
            // call to the server would block.
            List<DownloadedSoftware> softs = new[] { "101", "102", "101", "102", "102", "102" }.Select(Describe).ToList();
            MyAppsUserDataControl myApps = new MyAppsUserDataControl();
            Control panel = myApps.Controls.Find("pnlContainer", true).Single();
            myApps.DataSource = new List<DownloadedSoftware>();
            Assert.Equal("You have no downloaded applications.", panel.Controls.OfType<MessageControl>().Single().Text);

            // The first two entries are ids 101 and 102, which the server names Notes and Clock.
            myApps.DataSource = softs.GetRange(0, 2);
            Assert.Equal(new[] { "Notes", "Clock" }, myApps.DownLoadedDataControls.Select(row => row.DownloadedSoftware.SoftwareName));

            // A new list replaces the rows, and a removed row leaves the panel and the row list.
            myApps.DataSource = softs.GetRange(2, 2);
            DownLoadedDataControl clockRow = myApps.DownLoadedDataControls[1];
            // Remove takes an index here and a DownloadedSoftware below. Both forms drop the row
            // from the panel and from DownLoadedDataControls.
            myApps.Remove(0);
            Assert.Equal(new[] { clockRow }, panel.Controls.OfType<DownLoadedDataControl>());
            Assert.Equal(new[] { clockRow }, myApps.DownLoadedDataControls);
            myApps.Remove(clockRow.DownloadedSoftware);
            Assert.Empty(panel.Controls);
            Assert.Empty(myApps.DownLoadedDataControls);

            MyAppsUserDataControl fresh = new MyAppsUserDataControl();
            int height = fresh.Height;
            fresh.Add(softs[4], false, false);
            // Each added row makes a fresh list 59 pixels taller.
            Assert.Equal(height + 59, fresh.Height);

            // An icon address that is no address gives the shop's own icon.
            DownloadedSoftware noIcon = softs[5];
            noIcon.IconPath = "no icon";
            Assert.NotNull(Find<PictureBox>(new DownLoadedDataControl(noIcon, 0), "picbImage").Image);
            // The rows fetch their icons; the downloads end on the UI thread.
            Pump(() => false, 2);
        }

        [Fact]
        public void ARowDownloadsUnzipsAndEndsInstallFailedWhereNoSetupCanRun()
        {
            DownloadedSoftware notes = Describe("101");
            DownLoadedDataControl row = new DownLoadedDataControl(notes, 0);
            row.DownLoad(true);
            Assert.True(Pump(() => notes.SoftStatus == SoftStatus.InstallFailed, 20));

            // The package is saved as notes.zip.temp under the user's folder in the download path
            // and unzipped into a folder named notes.zip beside it. The saved list records the
            // .temp path.
            string package = Path.Combine(_downloads, "alice", "notes.zip.temp");
            Assert.Equal(new FileInfo(Path.Combine(PortalData.ServerFolder, "www", "appshop", "notes.zip")).Length, new FileInfo(package).Length);
            Assert.True(File.Exists(Path.Combine(_downloads, "alice", "notes.zip", "setupq.bat")));
            DownloadedSoftware saved = DownloadedSoftXMLHelper.GetDownloadedSoftListByUserFromLocal("alice", HardwareHelper.GetLocalMac()).Single();
            Assert.Equal(package, saved.SavePath);

            // Downloaded without install, a package is only downloaded.
            DownloadedSoftware clock = Describe("102");
            new DownLoadedDataControl(clock, 1).DownLoad(false);
            // The status is read from the saved list, not from the clock object, so this waits
            // until the file records DownloadSucceed. If the wait times out, the object's status
            // is printed.
            Assert.True(Pump(() => DownloadedSoftXMLHelper.GetDownloadedSoftListByUserFromLocal("alice", HardwareHelper.GetLocalMac())
                .Single(s => s.SoftwareID == "102").SoftStatus == SoftStatus.DownloadSucceed, 20), clock.SoftStatus.ToString());
            // The MAC used as the saved list's key must match a real adapter's address in
            // colon-separated upper-case hex.
            Assert.Contains(HardwareHelper.GetLocalMac(), NetworkInterface.GetAllNetworkInterfaces()
                .Select(n => string.Join(":", n.GetPhysicalAddress().GetAddressBytes().Select(b => b.ToString("X2")))));
        }

        [Fact]
        public void DownloadPausesAndResumesFromThePartialFile()
        {
            DownloadedSoftware clock = Describe("102");
            // The save path is set directly, so DownloadHelper writes clock.zip.temp in the
            // download root, not in the user's folder.
            clock.SavePath = Path.Combine(_downloads, "clock.zip.temp");
            DownloadHelper helper = new DownloadHelper(clock);
            List<double> progress = new List<double>();
            List<DownloadState> states = new List<DownloadState>();
            bool completed = false;
            helper.OnProgressChangedEvent += (s, e) =>
            {
                lock (progress) progress.Add(e.Progress);
                // Progress events may arrive on another thread, hence the locks. Pause is called
                // on each event at 2 or more until DownloadPaused has been recorded.
                if (e.Progress >= 2 && !states.Contains(DownloadState.DownloadPaused)) helper.Pause();
            };
            helper.OnDownloadStateChangedEvent += (s, e) => { lock (states) states.Add(e.State); };
            helper.OnDownloadCompletedEvent += () => completed = true;

            helper.Start();
            Assert.True(PortalData.WaitFor(() => { lock (states) return states.Contains(DownloadState.DownloadPaused); }, 10));
            long partial = new FileInfo(clock.SavePath).Length;
            // The partial file must hold at least one byte and less than the whole package, whose
            // size in bytes is SoftwareSize.
            Assert.InRange(partial, 1, long.Parse(clock.SoftwareSize) - 1);

            lock (progress) progress.Clear();
            // Starting again resumes from the partial file. The server answers the Range request
            // with the rest, so the first progress after the restart is already at 2 or more, and
            // the finished file equals the server's package byte for byte.
            helper.Start();
            Assert.True(PortalData.WaitFor(() => completed, 10));
            Assert.Equal(new[] { DownloadState.DownloadPaused, DownloadState.DownloadSucceed }, states.ToArray());
            Assert.True(progress.First() >= 2);
            Assert.Equal(File.ReadAllBytes(Path.Combine(PortalData.ServerFolder, "www", "appshop", "clock.zip")), File.ReadAllBytes(clock.SavePath));
        }

        [Fact]
        public void AMissingPackageLeavesItsRowPausedToTryAgain()
        {
            DownloadedSoftware missing = Describe("101");
            // The server has no such file, so the download gets a 404.
            missing.SoftwareURL = "http://127.0.0.1:8765/appshop/none.zip";
            MyAppsUserDataControl myApps = new MyAppsUserDataControl();
            myApps.DataSource = new List<DownloadedSoftware> { missing };
            DownLoadedDataControl row = myApps.DownLoadedDataControls.Single();
            // A control reports Visible as false while its parent is not shown, so the row is
            // placed in a shown form before its buttons are checked.
            Form host = new Form();
            host.Controls.Add(myApps);
            host.Show();
            Click(Find<PictureBox>(row, "btnInstall"));

            Assert.True(Pump(() => Find<Label>(row, "btnStart").Visible, 10));
            Assert.False(Find<Label>(row, "btnStop").Visible);
            Assert.Equal(SoftStatus.DownloadPaused, DownloadedSoftXMLHelper.GetDownloadedSoftListByUserFromLocal("alice", HardwareHelper.GetLocalMac()).Single().SoftStatus);
            host.Close();
        }

        /// <summary>
        /// Lists the software as an update from 0.9 to 1.0 in a shown window and clicks its Update
        /// button.
        /// </summary>
        private static UpdateDataControl ClickUpdate(MyUpdateUserDataControl updates, DownloadedSoftware soft, Form host)
        {
            soft.Version = "0.9";
            soft.LatestVersion = "1.0";
            updates.DataSource = new List<DownloadedSoftware> { soft };
            UpdateDataControl row = updates.UpdateDataControls.Single();
            host.Controls.Add(updates);
            host.Show();
            Click(Find<PictureBox>(row, "btnUpdate"));
            return row;
        }

        [Fact]
        public void AnUpdateDownloadsBesideTheOldPackage()
        {
            DownloadedSoftware notes = Describe("101");
            MyUpdateUserDataControl updates = new MyUpdateUserDataControl();
            DownloadedSoftware noIcon = Describe("102");
            noIcon.IconPath = "no icon";
            updates.DataSource = new List<DownloadedSoftware> { noIcon };
            // An unusable icon address still gives the update row an image, as it does for My Apps
            // rows.
            Assert.NotNull(Find<PictureBox>(updates.UpdateDataControls.Single(), "picImage").Image);
            Form host = new Form();
            ClickUpdate(updates, notes, host);

            // The update is saved as notes.zip.upgrade under the user's folder, beside any
            // notes.zip.temp, and ends InstallFailed where no setup can run. If the wait times
            // out, the message prints the status, the path and whether the file exists.
            Assert.True(Pump(() => notes.UpdateSoftStatues == SoftStatus.InstallFailed, 20), notes.UpdateSoftStatues + " " + notes.SavePath + " " + File.Exists(notes.SavePath ?? ""));
            Assert.Equal(Path.Combine(_downloads, "alice", "notes.zip.upgrade"), notes.SavePath);
            Assert.Equal(long.Parse(notes.SoftwareSize), new FileInfo(notes.SavePath).Length);
            host.Close();
        }

        [Fact]
        public void APausedUpdateShowsStartAndIsKeptPaused()
        {
            // This second server uses the same data folder but serves files at 100 KB per second,
            // as blocks of 10240 bytes every 100 ms. The download is therefore still running when
            // Stop is clicked.
            PortalServer slow = new PortalServer(8767, PortalData.ServerFolder, 100);
            slow.Start();
            try
            {
                DownloadedSoftware notes = Describe("101");
                // Only the package address moves to the slow server; the catalog calls stay on
                // 8765.
                notes.SoftwareURL = notes.SoftwareURL.Replace(":8765/", ":8767/");
                Form host = new Form();
                UpdateDataControl row = ClickUpdate(new MyUpdateUserDataControl(), notes, host);
                // One second of message loop lets the download start before Stop is clicked.
                Pump(() => false, 1);
                Click(Find<Label>(row, "btnStop"));

                Assert.True(Pump(() => notes.UpdateSoftStatues == SoftStatus.DownloadPaused, 10), notes.UpdateSoftStatues.ToString());
                Assert.True(Find<Label>(row, "btnStart").Visible);
                Assert.Equal(SoftStatus.DownloadPaused, DownloadedSoftXMLHelper.GetDownloadedSoftListByUserFromLocal("alice", HardwareHelper.GetLocalMac()).Single().UpdateSoftStatues);
                host.Close();
            }
            finally
            {
                // Runs even when an assertion fails, so the listener on 8767 is closed before
                // later tests run.
                slow.Stop();
            }
        }

        [Fact]
        public void ABrowserControlOpenedOnAnAddressIsSetUpLikeAnEmptyOne()
        {
            Assert.True(new WebBrowserControl("http://127.0.0.1:8765/appshop/home.html").WebBrowser.ScriptErrorsSuppressed);
        }

        [Fact]
        public void LoginStateDecidesWhetherActionsPromptFirst()
        {
            Assert.True(UserHelper.CheckUserLogin());
            UserHelper.SaveLastUserId();
            Assert.Equal("alice", ConfigAppSettingsHelper.GetValue("lastLoginUserId"));
            Assert.Equal("1", ConfigAppSettingsHelper.GetValue("LoginMode"));

            UserHelper.ShutDownUser();
            Assert.Equal(LoginMode.ShutDown, User.LoginMode);
            string prompt = null;
            // CheckUserLogin stays blocked while its modal prompt is open. A WinForms timer ticks
            // on the UI thread during that modal loop, so every 200 ms it reads the prompt's text
            // and closes it, letting the call return.
            System.Windows.Forms.Timer closer = new System.Windows.Forms.Timer { Interval = 200 };
            closer.Tick += (s, e) =>
            {
                PromptMessageWindow window = Application.OpenForms.OfType<PromptMessageWindow>().FirstOrDefault();
                if (window == null) return;
                prompt = Find<TextBox>(window, "lblMessage").Text;
                window.Close();
            };
            closer.Start();
            Assert.False(UserHelper.CheckUserLogin());
            closer.Stop();
            Assert.Equal("Please log in first.", prompt);

            UserHelper.SetUserLoginStatus("alice", "token");
            UserHelper.LogOutUser();
            Assert.Equal(LoginMode.Logout, User.LoginMode);
            Assert.Equal(string.Empty, User.CurrentUser.ID);
            UserHelper.ShutDownUser();
            Assert.Equal(LoginMode.Logout, User.LoginMode);
        }

        [Fact]
        public void MenuButtonTellsAClickOnItsArrowFromAClickElsewhere()
        {
            MenuButton button = new MenuButton { PalArrowVisible = true };
            List<string> raised = new List<string>();
            button.Click += (s, e) => raised.Add("click");
            button.ArrowClickEvent += (s, e) => raised.Add("arrow");
            PictureBox picture = Find<PictureBox>(button, "picBoxContainer");
            // The points are in the picture box's coordinates. (107, 56) counts as the arrow,
            // while (30, 20) and (114, 56) raise ordinary clicks, so the arrow area ends before x
            // = 114.
            foreach (var point in new[] { new { X = 107, Y = 56 }, new { X = 30, Y = 20 }, new { X = 114, Y = 56 } })
            {
                Click(picture, new MouseEventArgs(MouseButtons.Left, 1, point.X, point.Y, 0));
            }
            Assert.Equal(new[] { "arrow", "click", "click" }, raised);
        }

        [Fact]
        public void InstalledSoftwareIsFoundInTheRegistryByGuidOrName()
        {
            // The key is named by the GUID. The checks show that a GUID with no key gives false
            // even with the name Notes, and the matching GUID gives true under another name.
            Microsoft.Win32.Registry.LocalMachine.CreateSubKey(@"SOFTWARE\INPSDK\{n-1}").SetValue("DisplayName", "Notes");
            DownloadedSoftware notes = Describe("101");
            Assert.True(InstalledHelper.IntallOrNot(notes));
            notes.SoftwareGuid = "{n-2}";
            Assert.False(InstalledHelper.IntallOrNot(notes));
            notes.SoftwareGuid = "{n-1}";
            notes.SoftwareName = "Other";
            Assert.True(InstalledHelper.IntallOrNot(notes));

            Assert.True(RegistryHelper.SetAutoStart(true, "AppShop", "/opt/appshop/AppShop.exe"));
            Assert.True(RegistryHelper.GetAutoStart("AppShop"));
            Assert.True(RegistryHelper.SetAutoStart(false, "AppShop", null));
            Assert.False(RegistryHelper.GetAutoStart("AppShop"));
            // Removing an auto-start entry that is already gone returns false.
            Assert.False(RegistryHelper.SetAutoStart(false, "AppShop", null));
        }
    }
}
