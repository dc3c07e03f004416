/*
 * Checks the app shop library's helpers that need no window: the downloaded-software store, the
 * reading of server descriptions, date sorting, save paths and renames, unpacking packages, the
 * menu file, the cache and the language texts. The store is one XML file in the Resources folder,
 * and records in it are kept per user and per machine. Each test starts from a fresh instance
 * whose constructor removes that file, so tests never see each other's records. Static settings
 * such as the download path and the current user's ID are set inside the tests that use them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Evritra.MelneVo.Common;
using Evritra.MelneVo.Common.GlobleVariables;
using Evritra.MelneVo.Entity;
using Evritra.MelneVo.Entity.Enum;
using Xunit;

namespace Evritra.Tests.AppShop
{
    /// <summary>
    /// The app shop library's rules that need no window.
    /// </summary>
    public class LibraryRuleTests
    {
        /// <summary>
        /// xUnit makes a new instance for each test. Touching AppShopData.Resources runs its static
        /// constructor, which copies the shipped Resources beside the runner. Deleting the store
        /// afterwards means every test starts with no records.
        /// </summary>
        public LibraryRuleTests()
        {
            Assert.NotNull(AppShopData.Resources);
            File.Delete(AppShopData.DownloadedSoftwareXml);
        }

        /// <summary>
        /// The name is built from the ID, so a later check can show that a record's other fields
        /// survive a synchronisation.
        /// </summary>
        private static DownloadedSoftware Soft(string id, SoftStatus status)
        {
            return new DownloadedSoftware { SoftwareID = id, SoftwareName = "App " + id, SoftwareURL = "http://127.0.0.1:8765/appshop/" + id + ".zip", SoftStatus = status, DownloadTime = "2026-12-01 10:00:00" };
        }

        [Fact]
        public void DownloadedListIsKeptPerUserAndMachineAndSynchronised()
        {
            // Reading when no file exists gives an empty list and leaves a new file behind, as the
            // next line checks.
            Assert.Empty(DownloadedSoftXMLHelper.GetDownloadedSoftListByUserFromLocal("alice", "M1"));
            Assert.True(File.Exists(AppShopData.DownloadedSoftwareXml));

            // With the last argument false the record is added or updated. The fourth call below
            // reuses alice's ID 1 on the same machine, so it replaces that record rather than
            // adding one: alice ends with IDs 1 and 2, and ID 1 now holds InstallFailed.
            DownloadedSoftXMLHelper.SynchroLocalXmlFile("alice", "M1", "1", Soft("1", SoftStatus.Downloading), false);
            DownloadedSoftXMLHelper.SynchroLocalXmlFile("alice", "M1", "2", Soft("2", SoftStatus.DownloadPaused), false);
            DownloadedSoftXMLHelper.SynchroLocalXmlFile("bob", "M1", "3", Soft("3", SoftStatus.InstallSucceed), false);
            DownloadedSoftXMLHelper.SynchroLocalXmlFile("alice", "M1", "1", Soft("1", SoftStatus.InstallFailed), false);

            List<DownloadedSoftware> alice = DownloadedSoftXMLHelper.GetDownloadedSoftListByUserFromLocal("alice", "M1");
            Assert.Equal(new[] { "1", "2" }, alice.Select(s => s.SoftwareID).OrderBy(id => id));
            Assert.Equal(SoftStatus.InstallFailed, alice.Single(s => s.SoftwareID == "1").SoftStatus);
            Assert.Equal("App 2", alice.Single(s => s.SoftwareID == "2").SoftwareName);
            // "AllUser" returns the records of every user on the machine: alice's two plus bob's
            // one gives 3.
            Assert.Equal(3, DownloadedSoftXMLHelper.GetDownloadedSoftListByUserFromLocal("AllUser", "M1").Count);
            // The machine name is part of the key, so the same user on M2 has nothing.
            Assert.Empty(DownloadedSoftXMLHelper.GetDownloadedSoftListByUserFromLocal("alice", "M2"));

            // With the last argument true the record is deleted, leaving alice with only ID 1.
            DownloadedSoftXMLHelper.SynchroLocalXmlFile("alice", "M1", "2", Soft("2", SoftStatus.DownloadPaused), true);
            Assert.Equal(new[] { "1" }, DownloadedSoftXMLHelper.GetDownloadedSoftListByUserFromLocal("alice", "M1").Select(s => s.SoftwareID));
            // Deleting a record that is no longer there, or one of a user with no records, adds nothing.
            DownloadedSoftXMLHelper.SynchroLocalXmlFile("alice", "M1", "2", Soft("2", SoftStatus.DownloadPaused), true);
            DownloadedSoftXMLHelper.SynchroLocalXmlFile("carol", "M1", "4", Soft("4", SoftStatus.DownloadPaused), true);
            Assert.Equal(new[] { "1" }, DownloadedSoftXMLHelper.GetDownloadedSoftListByUserFromLocal("alice", "M1").Select(s => s.SoftwareID));
            // That leaves alice's ID 1 and bob's ID 3, so the machine holds 2 records.
            Assert.Equal(2, DownloadedSoftXMLHelper.GetDownloadedSoftListByUserFromLocal("AllUser", "M1").Count);

            // A record whose state cannot be read leaves the others in the file.
            File.WriteAllText(AppShopData.DownloadedSoftwareXml, File.ReadAllText(AppShopData.DownloadedSoftwareXml).Replace("InstallFailed", "Paused"));
            // This read reaches the record whose status text no longer names a SoftStatus value.
            // It must not throw, and bob's record must still be readable afterwards.
            DownloadedSoftXMLHelper.GetDownloadedSoftListByUserFromLocal("alice", "M1");
            Assert.Equal(new[] { "3" }, DownloadedSoftXMLHelper.GetDownloadedSoftListByUserFromLocal("bob", "M1").Select(s => s.SoftwareID));

            // When the whole file cannot be parsed, every user gets an empty list and no
            // exception.
            File.WriteAllText(AppShopData.DownloadedSoftwareXml, "not xml");
            Assert.Empty(DownloadedSoftXMLHelper.GetDownloadedSoftListByUserFromLocal("alice", "M1"));
            Assert.Empty(DownloadedSoftXMLHelper.GetDownloadedSoftListByUserFromLocal("bob", "M1"));
        }

        [Fact]
        public void ServerDescriptionIsReadIntoASoftware()
        {
            // The description is a Softwares root holding one Software element. The values of its
            // child elements end up in the fields of the same names.
            DownloadedSoftware soft = DownloadedSoftXMLHelper.XMLToEntityDownloadedSoft(
                "<?xml version=\"1.0\"?><Softwares><Software><SoftwareID>7</SoftwareID><SoftwareURL>http://h/7.zip</SoftwareURL><Version>1.2</Version><IsPay>0</IsPay></Software></Softwares>");
            Assert.Equal("7", soft.SoftwareID);
            Assert.Equal("http://h/7.zip", soft.SoftwareURL);
            Assert.Equal("1.2", soft.Version);
            // Empty input still returns an object, only with no ID, so callers can read its fields
            // without a null check.
            Assert.Null(DownloadedSoftXMLHelper.XMLToEntityDownloadedSoft(string.Empty).SoftwareID);

            DownloadedSoftware paused = new DownloadedSoftware { SoftwareID = "8", SoftStatus = SoftStatus.DownloadPaused };
            // EntityToXML writes a List root holding a Software element, which is why it reads
            // back with that path. The enum status survives the round trip.
            Assert.Equal(SoftStatus.DownloadPaused, XMLHelper.XMLToEntity<DownloadedSoftware>(XMLHelper.EntityToXML(paused), "List/Software").SoftStatus);
        }

        [Fact]
        public void ReverserSortsDatesInEitherDirection()
        {
            List<DownloadedSoftware> list = new List<DownloadedSoftware>
            {
                new DownloadedSoftware { SoftwareID = "a", DownloadTime = "2026-03-01" },
                new DownloadedSoftware { SoftwareID = "b", DownloadTime = "2025-12-24" },
                new DownloadedSoftware { SoftwareID = "c", DownloadTime = "2026-11-30" },
            };
            // DATETIME compares the texts as dates. In descending order the latest, c, comes
            // first, then a, then b.
            list.Sort(new Reverser<DownloadedSoftware>(typeof(DownloadedSoftware), "DownloadTime", ReverserInfo.Direction.DESC, ReverserInfo.CompareType.DATETIME));
            Assert.Equal("cab", string.Concat(list.Select(s => s.SoftwareID)));
            // This overload takes a sample instance rather than the type. Ascending order reverses
            // the list to b, a, c.
            list.Sort(new Reverser<DownloadedSoftware>(list[0], "DownloadTime", ReverserInfo.Direction.ASC, ReverserInfo.CompareType.DATETIME));
            Assert.Equal("bac", string.Concat(list.Select(s => s.SoftwareID)));
        }

        [Fact]
        public void SavePathsAreUnderTheUsersFolderAndRenamesNeverOverwrite()
        {
            string folder = Path.Combine(PortalData.Scratch, "downloads");
            // With no download folder set, GetSavePath returns an empty string rather than a path.
            SystemSettings.DownloadPath = string.Empty;
            Assert.Equal(string.Empty, FileHelper.GetSavePath("http://h/app.zip"));
            User.CurrentUser.ID = "alice";
            SystemSettings.DownloadPath = folder;
            // The path is the download folder, then the current user's ID, then the file name from
            // the URL. A download in progress ends in ".temp" and an upgrade in ".upgrade".
            // GetDirectoryPath strips only the last extension, so "app.zip.temp" becomes
            // "app.zip".
            Assert.Equal(Path.Combine(folder, "alice", "app.zip.temp"), FileHelper.GetSavePath("http://h/app.zip"));
            Assert.Equal(Path.Combine(folder, "alice", "app.zip.upgrade"), FileHelper.GetSavePathForUpgrade("http://h/app.zip"));
            Assert.Equal(Path.Combine(folder, "alice", "app.zip"), FileHelper.GetDirectoryPath(Path.Combine(folder, "alice", "app.zip.temp")));

            // The user's folder must exist before the files below can be written.
            Directory.CreateDirectory(Path.Combine(folder, "alice"));
            string saved = FileHelper.GetSavePath("http://h/app.zip");
            File.WriteAllText(saved, "1234");
            // With app.zip.temp and app(1).zip.temp both taken, RenameSavePath moves on to the
            // next free number, 2.
            File.WriteAllText(saved.Replace("app.zip", "app(1).zip"), "x");
            Assert.Equal(Path.Combine(folder, "alice", "app(2).zip.temp"), FileHelper.RenameSavePath("http://h/app.zip"));
            // The saved file holds 4 bytes, so against a total of 8 the progress is 50. Against a
            // total of 2, smaller than the file, the result is 0.
            Assert.Equal(50, FileHelper.CalculateProgress(saved, "8"));
            Assert.Equal(0, FileHelper.CalculateProgress(saved, "2"));

            string target = Path.Combine(folder, "alice", "app.zip");
            File.WriteAllText(target, "old");
            // The target already exists, so RenameFile chooses app(1).zip and leaves the old
            // target's content as it was.
            Assert.Equal(Path.Combine(folder, "alice", "app(1).zip"), FileHelper.RenameFile(saved, target));
            Assert.Equal("old", File.ReadAllText(target));
        }

        [Fact]
        public void PackagesAreUnzippedAndWidgetsRecognised()
        {
            string package = Path.Combine(PortalData.Scratch, "widget.zip");
            // Disposing the stream finishes the archive before it is unpacked.
            using (var zip = new ICSharpCode.SharpZipLib.Zip.ZipOutputStream(File.Create(package)))
            {
                zip.PutNextEntry(new ICSharpCode.SharpZipLib.Zip.ZipEntry("widgetinfo.xml"));
                byte[] text = System.Text.Encoding.UTF8.GetBytes("<Widget />");
                zip.Write(text, 0, text.Length);
            }
            string error;
            // On success the error text is empty. The package is unpacked into the folder that
            // GetDirectoryPath gives, the package path without ".zip".
            Assert.True(FileHelper.UnCompressZipFile(package, out error));
            Assert.Equal(string.Empty, error);
            string folder = FileHelper.GetDirectoryPath(package);
            // A folder holding widgetinfo.xml is typed "2". For the scratch root the result is
            // "1", the same value that was passed in.
            Assert.Equal("2", FileHelper.CheckType(folder, "1"));
            Assert.Equal("1", FileHelper.CheckType(PortalData.Scratch, "1"));

            // A file that is not a zip makes unpacking return false and fills in the error.
            File.WriteAllText(package, "not a zip");
            Assert.False(FileHelper.UnCompressZipFile(package, out error));
            Assert.NotEmpty(error);
        }

        [Fact]
        public void MenuFileIsReadIntoItemsWithTheirOpenType()
        {
            // The language is loaded before the shipped menu file is read, which has a single top
            // heading.
            LanguageHelper.LoadLanguage();
            MenuItemEntity heading = XMLHelper.GetEntityListFromDoc().Single();
            Assert.Equal("App Shop", heading.Title);
            Assert.Equal(new[] { "Home", "Settings", "About", "Log out" }, heading.SubItem.Select(m => m.Title));
            // An item with no opentype attribute is Embedded, while "log out" is recognised as
            // LogOut. A leaf item's SubItem is null, not an empty list.
            Assert.Equal(MenuItemType.Embedded, heading.SubItem[0].OpenType);
            Assert.Equal(MenuItemType.LogOut, heading.SubItem[3].OpenType);
            Assert.Null(heading.SubItem[0].SubItem);

            // Nested Item elements become SubItem entries. The lower-case "about" maps to About,
            // and a missing url becomes an empty string.
            List<MenuItemEntity> nested = XMLHelper.XMLToEntityList("<Root><Items><Item name=\"a\" url=\"u\"><Item name=\"b\" opentype=\"about\" /></Item></Items></Root>", "Root/Items/Item");
            Assert.Equal(MenuItemType.Embedded, nested[0].OpenType);
            Assert.Equal(MenuItemType.About, nested[0].SubItem.Single().OpenType);
            Assert.Equal(string.Empty, nested[0].SubItem[0].Url);
        }

        [Fact]
        public void CacheKeepsValuesUntilRemovedOrFlushed()
        {
            // The cache is static and keyed by name, so values outlive a single call.
            CacheHelper.Add("user", "alice");
            CacheHelper.Add("count", 3);
            Assert.Equal("alice", CacheHelper.GetData<string>("user"));
            CacheHelper.Remove("user");
            // A missing key gives default(T), which is null for a string here and 0 for an int
            // after Flush.
            Assert.Null(CacheHelper.GetData<string>("user"));
            Assert.Equal(3, CacheHelper.GetData<int>("count"));
            CacheHelper.Flush();
            Assert.Equal(0, CacheHelper.GetData<int>("count"));
        }

        [Fact]
        public void LanguageTextsComeFromTheEmbeddedFile()
        {
            // The text for a key comes from the language file copied with the Resources. An
            // unknown key throws a plain Exception with this message rather than returning null.
            Assert.Equal("You have no downloaded applications.", LanguageHelper.RetrieveValue("UserControl_APP_NoDataNotice"));
            Exception missing = Assert.Throws<Exception>(() => LanguageHelper.RetrieveValue("NoSuchKey"));
            Assert.Equal("The language resource cannot be found.", missing.Message);
        }
    }
}
