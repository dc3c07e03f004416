using System;

namespace Evritra.Portal
{
    /// <summary>
    /// A Windows version, compared by its place in OSVersion.
    /// </summary>
    public class OSVersionInfo
    {
        public static readonly OSVersionInfo Vista = new OSVersionInfo(OSVersion.Vista);

        public OSVersion Version { get; private set; }

        public OSVersionInfo(OSVersion version)
        {
            Version = version;
        }

        public static bool operator >=(OSVersionInfo left, OSVersionInfo right)
        {
            return left.Version >= right.Version;
        }

        public static bool operator <=(OSVersionInfo left, OSVersionInfo right)
        {
            return left.Version <= right.Version;
        }
    }

    /// <summary>
    /// The version of the running system.
    /// </summary>
    public class OperatingSystemVersion : OSVersionInfo
    {
        public OperatingSystemVersion()
            : base(GetVersion(Environment.OSVersion))
        {
        }

        private static OSVersion GetVersion(OperatingSystem os)
        {
            Version v = os.Version;
            switch ((OSPlatformId)os.Platform)
            {
                case OSPlatformId.Win32s:
                    return OSVersion.Win32s;
                case OSPlatformId.Win32Windows:
                    return v.Minor == 0 ? OSVersion.Win95 : v.Minor < 90 ? OSVersion.Win98 : OSVersion.WinME;
                case OSPlatformId.WinCE:
                    return OSVersion.WinCE;
                case OSPlatformId.Win32NT:
                    if (v.Major == 3) return OSVersion.WinNT351;
                    if (v.Major == 4) return OSVersion.WinNT4;
                    if (v.Major == 5) return v.Minor == 0 ? OSVersion.Win2000 : v.Minor == 1 ? OSVersion.WinXP : OSVersion.Win2003;
                    return OSVersion.Vista;
                default:
                    // Any other platform is newer than the list.
                    return OSVersion.Vista;
            }
        }
    }
}
