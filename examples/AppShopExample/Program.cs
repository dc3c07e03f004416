/*
 * Opens a borderless window holding the app shop's controls. Main loads the language texts, marks
 * the user given as the first argument as logged in under a fresh token, and runs ShopForm with
 * the remaining arguments as software ids. ShopForm adds a menu button whose popup can open
 * embedded pages, then reads the user's local list of downloaded software. It asks the server
 * about each listed entry and each new id, and only after all those calls does it build the My
 * Apps list and the updates list. If any server call throws, an error panel is shown in place of
 * both lists.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Evritra.MelneVo.Common;
using Evritra.MelneVo.Common.CommonWindows;
using Evritra.MelneVo.Common.Controls;
using Evritra.MelneVo.Entity;
using Evritra.MelneVo.Entity.Enum;
using Evritra.MelneVo.ServiceProxy;

namespace AppShopExample
{
    /// <summary>
    /// Hosts the app shop's controls the way the desktop client does:
    /// AppShopExample.exe [userId [softwareId ...]]. The user is logged in; each software id not
    /// yet in the user's list is added to My Apps, as the shop page does when a download is asked for.
    /// </summary>
    public static class Program
    {
        [STAThread]
        public static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            LanguageHelper.LoadLanguage();
            // With no arguments the user id is empty. The token is a new GUID written as 32 hex
            // digits without hyphens, so each run logs in under a different token.
            UserHelper.SetUserLoginStatus(args.Length > 0 ? args[0] : string.Empty, Guid.NewGuid().ToString("N"));
            // Skip(1) drops the user id. The remaining ids are read lazily, when the constructor
            // filters them inside its try.
            Application.Run(new ShopForm(args.Skip(1)));
        }
    }

    public class ShopForm : Form
    {
        public ShopForm(IEnumerable<string> softwareIds)
        {
            Text = LanguageHelper.RetrieveValue("System_AppShop_Version");
            FormBorderStyle = FormBorderStyle.None;
            Size = new Size(1300, 720);
            MainWindowControl frame = new MainWindowControl { Dock = DockStyle.Fill };
            Controls.Add(frame);
            // The content leaves the frame's 10-pixel edges free, so that they can resize the window.
            FlowLayoutPanel content = new FlowLayoutPanel { FlowDirection = FlowDirection.TopDown, AutoScroll = true, BackColor = Color.White };
            // ClientSize is read after Size is set, and with no border it equals Size. At 1300 by
            // 720 the content gets (10, 10, 1280, 700).
            content.Bounds = new Rectangle(10, 10, ClientSize.Width - 20, ClientSize.Height - 20);
            content.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            Controls.Add(content);
            // The frame was added first, so it is on top of the z-order and fills the form.
            // Without BringToFront it would draw over the content.
            content.BringToFront();

            MenuButton menuButton = new MenuButton { PalArrowVisible = true };
            Label clicked = new Label { AutoSize = true };
            menuButton.Click += (s, e) =>
            {
                // A new popup is built from the menu entity list on every click of the button.
                MenuPopupWindow menu = new MenuPopupWindow(XMLHelper.GetEntityListFromDoc());
                menu.OnClickEvent += (item, ev) =>
                {
                    MenuItemContent entry = (MenuItemContent)item;
                    // Convert.ToString turns a null Tag into an empty string, not into an
                    // exception.
                    clicked.Text = Convert.ToString(entry.Tag);
                    if (entry.OpenType == MenuItemType.Embedded)
                    {
                        // Each click on an embedded entry appends one more browser to the flow
                        // panel.
                        content.Controls.Add(new WebBrowserControl(clicked.Text) { Size = new Size(1200, 300) });
                    }
                };
                menu.Show(this);
            };
            content.Controls.Add(menuButton);
            content.Controls.Add(clicked);

            // The server is asked before any row exists: the rows fetch their icons on the UI thread.
            List<DownloadedSoftware> mine = DownloadedSoftXMLHelper.GetDownloadedSoftListByUserFromLocal(User.CurrentUser.ID, HardwareHelper.GetLocalMac());
            // added is assigned only inside the try. The catch returns, so it is assigned on every
            // path that reads it.
            List<DownloadedSoftware> added, outdated = new List<DownloadedSoftware>();
            try
            {
                foreach (DownloadedSoftware soft in mine)
                {
                    DownloadedSoftware latest = Describe(soft.SoftwareID);
                    // soft is changed in place, so the My Apps rows built from mine later show the
                    // server's latest version and icon.
                    soft.LatestVersion = latest.Version;
                    soft.IconPath = latest.IconPath;
                    if (soft.IsNeedUpdate)
                    {
                        // The updates list offers the latest package, in the state that the user's row keeps.
                        latest.Version = soft.Version;
                        latest.DownloadTime = soft.DownloadTime;
                        latest.SoftStatus = soft.SoftStatus;
                        latest.SavePath = soft.SavePath;
                        // A row whose update state is still the base state is offered as
                        // Downloadable. Any other update state, such as a paused update, is kept.
                        latest.UpdateSoftStatues = soft.UpdateSoftStatues == SoftStatus.BaseStatus ? SoftStatus.Downloadable : soft.UpdateSoftStatues;
                        // latest, not soft, goes into the updates list, so the two lists hold
                        // separate objects for the same software.
                        outdated.Add(latest);
                    }
                }
                // Only ids missing from the user's list are described. A new id given twice is
                // described and added twice. ToList forces the server calls here, inside the try.
                added = softwareIds.Where(id => mine.All(s => s.SoftwareID != id)).Select(Describe).ToList();
            }
            catch (Exception ex)
            {
                ErrorControl error = new ErrorControl { Size = new Size(1200, 400), LbMessage1 = "The app shop server cannot be reached.", LbMessage2 = ex.Message };
                error.RefreshData();
                content.Controls.Add(error);
                return;
            }

            MyAppsUserDataControl myApps = new MyAppsUserDataControl();
            myApps.DataSource = mine;
            content.Controls.Add(myApps);
            foreach (DownloadedSoftware soft in added)
            {
                // Each new entry gets the current local time in 24-hour form, for example
                // 2026-12-01 10:00:00, added after DataSource has built the rows for the existing
                // list.
                soft.DownloadTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                myApps.Add(soft, false, false);
            }

            MyUpdateUserDataControl updates = new MyUpdateUserDataControl();
            updates.DataSource = outdated;
            content.Controls.Add(updates);
        }

        private static DownloadedSoftware Describe(string softwareId)
        {
            // Each call makes one request through a new ServiceProxy and turns the XML it returns
            // into a new DownloadedSoftware.
            return DownloadedSoftXMLHelper.XMLToEntityDownloadedSoft(new ServiceProxy().GetUserDownloaded(softwareId));
        }
    }
}
