/*
 * Declares the shared enumerations: icon size, operating system identification, shortcut path
 * flags, upload outcomes and special folder ids. Most carry explicit numbers, so reordering
 * members leaves their values unchanged.
 */
namespace Evritra.Portal
{
    public enum IconSize
    {
        Small = 0,
        Large = 1,
    }

    /// <summary>
    /// Values are build numbers, not ordinals, so gaps are expected: WinXPSP2 is 2600 and None is
    /// 0.
    /// </summary>
    public enum OSBuildNumber
    {
        None = 0,
        Win2000SP4 = 2195,
        WinXPSP2 = 2600,
        Win2003SP1 = 3790,
    }

    public enum OSPlatformId
    {
        Win32s = 0,
        Win32Windows = 1,
        Win32NT = 2,
        WinCE = 3,
    }

    public enum OSProductType
    {
        Invalid = 0,
        Workstation = 1,
        DomainController = 2,
        Server = 3,
    }

    /// <summary>
    /// Bit values, so several suites can be combined, e.g. Enterprise | Terminal = 18.
    /// </summary>
    [System.Flags]
    public enum OSSuites
    {
        None = 0,
        SmallBusiness = 1,
        Enterprise = 2,
        BackOffice = 4,
        Communications = 8,
        Terminal = 16,
        SmallBusinessRestricted = 32,
        EmbeddedNT = 64,
        Datacenter = 128,
        SingleUserTS = 256,
        Personal = 512,
        Blade = 1024,
        EmbeddedRestricted = 2048,
    }

    /// <summary>
    /// Ordinal list, not OS version numbers; order matters if values are compared.
    /// </summary>
    public enum OSVersion
    {
        Win32s = 0,
        Win95 = 1,
        Win98 = 2,
        WinME = 3,
        WinNT351 = 4,
        WinNT4 = 5,
        Win2000 = 6,
        WinXP = 7,
        Win2003 = 8,
        WinCE = 9,
        Vista = 10,
    }

    /// <summary>
    /// Flags combine bitwise, e.g. SLGP_UNCPRIORITY | SLGP_RAWPATH = 6.
    /// </summary>
    [System.Flags]
    public enum SLGP_FLAGS
    {
        SLGP_SHORTPATH = 1,
        SLGP_UNCPRIORITY = 2,
        SLGP_RAWPATH = 4,
    }

    /// <summary>
    /// Success is zero and every failure is non-zero.
    /// </summary>
    public enum ServiceUploadResult
    {
        Success = 0,
        ContentError = 1,
        NetworkError = 2,
        UnknownError = 3,
    }

    /// <summary>
    /// Special folder ids of SHGetSpecialFolderPath.
    /// </summary>
    public enum CSIDLs
    {
        /// <summary>
        /// Hex ids: 0x0B is 11 and 0x16 is 22.
        /// </summary>
        STARTMENU = 0x0B,
        COMMON_STARTMENU = 0x16,
    }
}
