using System;
using System.Runtime.InteropServices;
using System.IO;
using System.Drawing;

namespace Evritra.Portal
{
    public class IconExtractor
    {

        #region UnManaged_API_Declaration
        [DllImport("shell32.dll")]
        private static extern IntPtr SHGetFileInfo(string pszPath, uint dwFileAttributes, ref SHFILEINFO psfi, uint cbSizeFileInfo, uint uFlags);

        [DllImport("user32.dll")]
        private static extern bool DestroyIcon(IntPtr hIcon);

        const uint SHGFI_ICON = 0x000000100;     // get icon
        const uint SHGFI_LARGEICON = 0x000000000;   // get large icon
        const uint SHGFI_SMALLICON = 0x000000001;   // get small icon

        [StructLayout(LayoutKind.Sequential)]
        private struct SHFILEINFO
        {
            public IntPtr hIcon;
            public IntPtr iIcon;
            public uint dwAttributes;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
            public string szDisplayName;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 80)]
            public string szTypeName;
        };

        #endregion
        #region Bizarre_Code
        /// <summary>
        /// Icon file header: reserved, type 1 for an icon, and one image, in little-endian order.
        /// </summary>
        static byte[] m_Header = 
      {
        0x00,               // Must be 0
        0x00,               // Must be 0
        0x01,               // 1: Icon File Type
        0x00,               // Must be 0
        0x01,               // Number of icons in the file
        0x00,               // Must be 0
      };
        #endregion

        #region Methods
        /// <summary>
        /// Gets the associated Icon for a file or application.
        /// </summary>
        /// <param name="File">Pathname for the file.</param>
        /// <param name="Size">Size of icon to retrieve.</param>
        /// <returns></returns>
        public static Icon Extract(string File, IconSize Size)
        {
            SHFILEINFO shInfo = new SHFILEINFO();
            if (Size == IconSize.Large)
            {
                SHGetFileInfo(File, 0, ref shInfo, (uint)Marshal.SizeOf(shInfo),
                            SHGFI_ICON);
            }
            else
            {
                SHGetFileInfo(File, 0, ref shInfo, (uint)Marshal.SizeOf(shInfo),
                           SHGFI_ICON | SHGFI_SMALLICON);
            }
            // The icon is copied so that the shell's handle can be destroyed here.
            Icon icon = (Icon)Icon.FromHandle(shInfo.hIcon).Clone();
            DestroyIcon(shInfo.hIcon);
            return icon;
        }

        /// <summary>
        /// Gets the associated Icon for a file or application.
        /// </summary>
        /// <param name="File">Pathname for the file.</param>
        /// <returns></returns>
        public static Icon Extract(string File)
        {
            return Extract(File, IconSize.Small);
        }

        #endregion
    }
}
