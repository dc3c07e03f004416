using System.Runtime.InteropServices;

namespace Evritra.Portal
{
    /// <summary>
    /// A string buffer filled by Midlib.dll.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    public struct STRINGPARAM
    {
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
        public string StringParam;
    }
}

namespace Evritra.Portal.NSP
{
    /// <summary>
    /// One 120-byte login argument of SERVICE_INFO.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    public struct STRINGPARAM120
    {
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 120)]
        public string StringParam;
    }
}
