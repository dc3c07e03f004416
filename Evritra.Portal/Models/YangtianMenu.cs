using System.Collections.Generic;

namespace Evritra.Portal.Models
{
    /// <summary>
    /// A first-level menu of YangtianAppSetting.xml.
    /// </summary>
    public class YangtianMenu
    {
        public string Name { get; set; }
        public string DisplayName { get; set; }
        public int Index { get; set; }
        public string Icon { get; set; }
        public List<YangtianSubMenu> YangtianSubMenus { get; set; }
    }

    /// <summary>
    /// A second-level menu: what it starts, or the registry value it reads.
    /// </summary>
    public class YangtianSubMenu
    {
        public string Name { get; set; }
        public string DisplayName { get; set; }
        public int Index { get; set; }
        public YangtianSubMenuActions ActionType { get; set; }
        public string FileName { get; set; }
        public string RegistryKey { get; set; }
        public string RegistryPath { get; set; }
        public string KeyName { get; set; }
        public string Version { get; set; }
    }
}
