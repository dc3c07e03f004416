/*
 * Holds descriptive strings for one installed program (name, version, install folder, main
 * executable, icon, shortcut file and GUID) as settable properties with no checks or behavior.
 */
namespace Evritra.MelneVo.Entity
{
    public class RegistrySoftwareInfo
    {
        public string DisplayName { get; set; }
        public string DisplayVersion { get; set; }
        public string InstallDir { get; set; }
        public string MainAppName { get; set; }
        public string MainIcon { get; set; }
        public string LnkFileName { get; set; }
        public string SoftwareGuid { get; set; }
    }
}
