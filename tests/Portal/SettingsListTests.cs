/*
 * Checks the portal's file-backed lists against the shipped data that PortalData copies into a
 * fresh folder. It covers the service provider list's load order, lookup, restore and per-service
 * resource files, and the tool list's registry-resolved paths, saving and restoring. It also
 * covers the Yangtian menu file with its sub-menus, and how the XML parser maps attributes onto
 * properties. All tests share one data folder and run one at a time, so a file one test writes is
 * seen by later tests unless it is put back.
 */
using System.IO;
using System.Linq;
using System.Xml;
using Evritra.Portal;
using Evritra.Portal.Controlers;
using Evritra.Portal.Models;
using Xunit;

namespace Evritra.Tests.Portal
{
    /// <summary>
    /// The lists the portal keeps in files: service providers, tools and Yangtian menus.
    /// </summary>
    public class SettingsListTests
    {
        /// <summary>
        /// Reading PortalData.Folder runs PortalData's static constructor, so the data folder,
        /// registry folder and server replacement exist before any controller is created.
        /// </summary>
        public SettingsListTests()
        {
            Assert.NotNull(PortalData.Folder);
        }

        [Fact]
        public void SpListLoadsFixedFirstThenByUserOrderAndRestoresTheServerOrder()
        {
            SpController controller = SpController.GetInstance();
            // Fixed providers come first, so "0" leads, and the rest follow user order, which puts
            // "11" ahead of "10".
            Assert.Equal(new[] { "0", "11", "10" }, controller.Items.Select(sp => sp.ServiceId));
            Assert.Same(controller.Items[1], controller.FindItem("11"));
            Assert.Null(controller.FindItem("99"));

            // The order and visibility of "10" are changed so the restore has something to undo,
            // including in the saved file checked below.
            controller.Items[2].UserOrderIndex = -1;
            controller.Items[2].UserVisible = false;
            controller.RestoreToDefaultSetting();
            Assert.Equal(new[] { "0", "11", "10" }, controller.Items.Select(sp => sp.ServiceId));
            Assert.All(controller.Items, sp => Assert.Equal(sp.OrderIndex, sp.UserOrderIndex));
            var saved = XmlObjectSerializer.Load<System.Collections.Generic.List<SpInfo>>(Path.Combine(PortalData.Folder, "SpList.xml"));
            Assert.True(saved.Single(sp => sp.ServiceId == "10").UserVisible);

            // Resources are looked up in a folder named after the provider's ServiceId under
            // SpListFiles.
            string resources = Path.Combine(PortalData.Folder, "SpListFiles", "10");
            Directory.CreateDirectory(resources);
            File.WriteAllText(Path.Combine(resources, "Icon.ico"), "icon");
            Assert.Equal("Icon.ico", Path.GetFileName(SpController.GetSpResource(SpResource.Icon, controller.FindItem("10"))));
            // The overload that takes a service id gives null for a resource kind with no file.
            Assert.Null(SpController.GetSpResource(SpResource.AccessUri, "10"));
        }

        [Fact]
        public void ToolListResolvesFileNamesFromTheRegistrySavesAndRestores()
        {
            // The key is written before GetInstance, so the list it builds reads Calculator's
            // FileName from the registry.
            Microsoft.Win32.Registry.LocalMachine.CreateSubKey(@"Software\Evritra\Tools\Calculator").SetValue("Path", "/usr/bin/bc");
            ToolController controller = ToolController.GetInstance();
            Assert.Equal(new[] { "Notepad", "Calculator", "Home page" }, controller.Items.Select(t => t.Name));
            Assert.Equal("/usr/bin/bc", controller.Items[1].FileName);
            // Loading also leaves a copy of the defaults, which RestoreToDefaultSetting later
            // returns to.
            Assert.True(File.Exists(Path.Combine(PortalData.Folder, "ToolList.Default.xml")));

            // Saving one new tool alongside the three loaded ones gives four Tool nodes, and
            // Calculator is stored with its path as resolved from the registry.
            controller.Save(new ToolInfo { Index = 4, Name = "Editor", FileName = "vi" });
            XmlDocument saved = new XmlDocument();
            saved.Load(Path.Combine(PortalData.Folder, "ToolList.xml"));
            Assert.Equal(4, saved.SelectNodes("//Tool").Count);
            Assert.Equal("/usr/bin/bc", saved.SelectSingleNode("//Tool[@Name='Calculator']/@FileName").Value);

            controller.RestoreToDefaultSetting();
            Assert.Equal(3, controller.Items.Count);
        }

        [Fact]
        public void YangtianMenusAreReadWithTheirSubMenus()
        {
            var menus = YangtianAppController.GetInstance().Menus;
            Assert.Equal(new[] { "service", "tools" }, menus.Select(m => m.Name));
            Assert.Equal("images/service.png", menus[0].Icon);
            Assert.Equal(2, menus[1].Index);
            YangtianSubMenu backup = menus[1].YangtianSubMenus.Single();
            Assert.Equal(YangtianSubMenuActions.Registry, backup.ActionType);
            Assert.Equal(@"Software\Evritra\Backup", backup.RegistryPath);
            Assert.Equal("Path", backup.KeyName);
            Assert.Equal(YangtianSubMenuActions.ShowVersion, menus[0].YangtianSubMenus[1].ActionType);

            string file = Path.Combine(AppHelper.StartLocation, "YangtianAppSetting.xml");
            string shipped = File.ReadAllText(file);
            // The replacement menu has no icon attribute, so Icon should come back null.
            File.WriteAllText(file, "<Yangtian><Menu name=\"plain\" display=\"Plain\" /></Yangtian>");
            try
            {
                // A new instance is built through the non-public constructor so that it reads the
                // rewritten file. The finally block puts the shipped file back for later tests.
                var plain = ((YangtianAppController)System.Activator.CreateInstance(typeof(YangtianAppController), true)).Menus.Single();
                Assert.Equal("plain", plain.Name);
                Assert.Null(plain.Icon);
            }
            finally
            {
                File.WriteAllText(file, shipped);
            }
        }

        /// <summary>
        /// MappingPath picks the elements, and each one becomes an instance with its attributes
        /// matched to properties by name.
        /// </summary>
        [XmlParseMappingSetting(MappingPath = "//Item")]
        public class ParsedItem
        {
            /// <summary>
            /// The Description attribute is here only to show that a property carrying another
            /// attribute is still filled.
            /// </summary>
            [System.ComponentModel.Description("shown")]
            public string Label { get; set; }
            public string Name { get; set; }
        }

        [Fact]
        public void ParsedPropertiesMayCarryOtherAttributes()
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml("<Items><Item Name=\"n\" Label=\"l\" /></Items>");
            ParsedItem item = XmlObjectParser.ParseXml<ParsedItem>(doc).Single();
            Assert.Equal("n", item.Name);
            Assert.Equal("l", item.Label);
        }
    }
}
