/*
 * Declares structures and a result code enumeration laid out for exchange with native code through
 * the interop marshaller. String fields marked ByValTStr become fixed-size inline character
 * buffers whose SizeConst caps the text length, including the terminating null, while a BStr field
 * is passed as a pointer to a separately allocated COM string.
 */
using System.Runtime.InteropServices;

namespace Evritra.Portal.NSP
{
    /// <summary>
    /// Mixes a 200-character inline buffer with a BStr pointer, so its native layout holds inline
    /// text followed by a string reference.
    /// </summary>
    public struct APPEND_INFO
    {
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 200)]
        public string Info;

        [MarshalAs(UnmanagedType.BStr)]
        public string CombineInfo;
    }

    public struct CATALOGINFO
    {
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 40)]
        public string Name;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 320)]
        public string Description;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
        public string Res;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
        public string CatalogRes;
    }

    /// <summary>
    /// Explicit offsets with Pack 1 fix the native size at 180 bytes as three 60-byte slots placed
    /// back to back. With the default ANSI character set, each slot carries up to 59 characters
    /// plus the null, and changing one SizeConst or offset without the others would make the fields
    /// overlap or leave the declared size wrong.
    /// </summary>
    [StructLayout(LayoutKind.Explicit, Pack = 1, Size = 180)]
    public struct IPINFO
    {
        [FieldOffset(0)]
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 60)]
        public string Province;

        [FieldOffset(60)]
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 60)]
        public string City;

        [FieldOffset(120)]
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 60)]
        public string County;
    }

    /// <summary>
    /// Success is int.MaxValue rather than zero, so a test for zero or for non-negative values does
    /// not identify success. Failures are negative: -1001 through -1020 form one range, and -9001
    /// and -9999 stand apart.
    /// </summary>
    public enum NspResult
    {
        NSP_SUCCESS = int.MaxValue,
        NSP_FAIL = -1001,
        NSP_FALSE = -1002,
        NSP_INVALIDARG = -1003,
        NSP_CONNECTFAIL = -1004,
        NSP_NOFINDSN = -1005,
        NSP_NOFINDUSERINFO = -1006,
        NSP_NOFINDUSERDETAIL = -1007,
        NSP_NEEDFINDFIRST = -1008,
        NSP_NOTLOGIN = -1009,
        NSP_NEEDCHECKSN = -1010,
        NSP_NOACCOUNTFOUND = -1011,
        NSP_GETCATALOG_FAILED = -1012,
        NSP_GETSERVICE_FAILED = -1013,
        NSP_NOTFOUNDNSPREG = -1014,
        NSP_CANNOTSTARTNSPREG = -1015,
        NSP_NOTREGISTERED = -1016,
        NSP_GETMIDFAILED = -1017,
        NSP_NOREALUSERINFO = -1018,
        NSP_REG_CANCELLED = -1019,
        NSP_REG_USER_FAILED = -1020,
        NSP_NOT_FOUND = -9001,
        NSP_CRASH = -9999,
    }

    /// <summary>
    /// Five inline buffers of 80, 40, 40, 20 and 40 characters, laid out sequentially in
    /// declaration order by default.
    /// </summary>
    public struct PCINFO
    {
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 80)]
        public string ProductModel;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 40)]
        public string BatchNumber;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 40)]
        public string BomIndex;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 20)]
        public string ManufactureDate;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 40)]
        public string Reserved;
    }
}
