using System.Drawing;

namespace Evritra.Portal
{
    /// <summary>
    /// One start-menu program: its shown name, the .lnk file and its icon.
    /// </summary>
    public class ProgramItem
    {
        public string DisplayName { get; set; }
        public string TargetPath { get; set; }
        public Icon Icon { get; set; }

        public ProgramItem(string displayName, string lnkPath, Icon icon)
        {
            DisplayName = displayName;
            TargetPath = lnkPath;
            Icon = icon;
        }
    }
}
