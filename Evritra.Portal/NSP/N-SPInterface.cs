/*
 * Declares ANSI structures whose byte layouts match fixed native records, so services, subjects
 * and user details can be marshaled between managed code and native calls. Each string occupies a
 * fixed inline buffer of SizeConst bytes rather than a pointer, so field sizes and offsets
 * together define the record. Reordering fields or changing any size constant shifts every later
 * field and breaks the match with the native side.
 */
using System.Runtime.InteropServices;
using Evritra.Portal.NSP;


namespace Evritra.Portal.NSP
{
    /// <summary>
    /// The information of service in local computer
    /// </summary>
    [StructLayout(LayoutKind.Explicit, CharSet = CharSet.Ansi)]
    public struct SERVICE_INFO
    {
        /// <summary>
        /// Offsets are cumulative byte positions: ServiceID fills bytes 0 to 11, so ServiceName
        /// starts at 12, and 12 + 40 gives 52 for Status.
        /// </summary>
        [FieldOffset(0)][MarshalAs(UnmanagedType.ByValTStr, SizeConst = 12)]
        public string ServiceID;
        [FieldOffset(12)][MarshalAs(UnmanagedType.ByValTStr, SizeConst = 40)]
        public string ServiceName;
        [FieldOffset(52)][MarshalAs(UnmanagedType.U2)]
        public ushort Status;
        [FieldOffset(54)][MarshalAs(UnmanagedType.U2)]
        public ushort Reserved;
        /// <summary>
        /// Status and Reserved take two bytes each from 52, so Description starts at 56 and ends
        /// before 56 + 320 = 376.
        /// </summary>
        [FieldOffset(56)][MarshalAs(UnmanagedType.ByValTStr, SizeConst = 320)]
        public string Description;
        [FieldOffset(376)][MarshalAs(UnmanagedType.U2)]
        public ushort RegisterMode;
        [FieldOffset(378)][MarshalAs(UnmanagedType.U2)]
        public ushort Priority;
        [FieldOffset(380)][MarshalAs(UnmanagedType.U2)]
        public ushort LoginMode;
        [FieldOffset(382)][MarshalAs(UnmanagedType.U2)]
        public ushort AuthMode;
        [FieldOffset(384)][MarshalAs(UnmanagedType.U2)]
        public ushort AccessMode;
        [FieldOffset(386)][MarshalAs(UnmanagedType.U2)]
        public ushort Reserved2;
        [FieldOffset(388)][MarshalAs(UnmanagedType.ByValTStr, SizeConst = 12)]
        public string ParentService;
        [FieldOffset(400)][MarshalAs(UnmanagedType.ByValTStr, SizeConst = 24)]
        public string Category;
        [FieldOffset(424)][MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
        public string ServiceURI;
        /// <summary>
        /// ServiceURI runs from 424 for 260 bytes, which puts this four-byte count at 684 and the
        /// six-element array at 688.
        /// </summary>
        [FieldOffset(684)][MarshalAs(UnmanagedType.I4)]
        public int LoginArgCount;
        [FieldOffset(688)][MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]
        public STRINGPARAM120[] LoginArg;
    }

    /// <summary>
    /// The information of subject service in N-SP
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    public struct SUBJECTINFO
    {
        /// <summary>
        /// Sequential layout places fields in declaration order, so Name comes before ServiceID
        /// here, the reverse of SERVICE_INFO.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 40)]
        public string Name;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 12)]
        public string ServiceID;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 320)]
        public string Description;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
        public string RES;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
        public string AccessURI;
        [MarshalAs(UnmanagedType.U2)]
        public ushort AccessMode;
    }

    /// <summary>
    /// The information of user
    /// </summary>
    [StructLayout(LayoutKind.Explicit, Pack =1,Size = 204, CharSet = CharSet.Ansi)]
    public struct USERINFO_EX
    {
        /// <summary>
        /// Pack = 1 removes padding, so each offset is the previous offset plus that field's byte
        /// size.
        /// </summary>
        [FieldOffset(0)]
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 40)]
        public string RealName;
        [FieldOffset(40)]
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 40)]
        public string Telephone;
        [FieldOffset(80)]
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 20)]
        public string MobilePhone;
        [FieldOffset(100)]
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 20)]
        public string BuyDate;
        [FieldOffset(120)]
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 80)]
        public string Email;
        /// <summary>
        /// Email spans 80 bytes from 120, so the four-byte Sex field begins at 200.
        /// </summary>
        [FieldOffset(200)]
        [MarshalAs(UnmanagedType.I4)]
        public int Sex;
        [FieldOffset(204)]
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 24)]
        public string Provence;
        [FieldOffset(228)]
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
        public string City;
        [FieldOffset(260)]
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 40)]
        public string Street;

    }
}
