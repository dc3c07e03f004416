using System.Runtime.InteropServices;
using Evritra.MelneVo.Entity.Enum;

namespace Evritra.MelneVo.Common
{
    #region UnsafeMethods

    /// <summary>
    /// Win32Api
    /// </summary>
    public static class Win32Api
    {
        #region displaywindow

        /// <summary>
        /// INTERNET_CONNECTION_MODEM
        /// </summary>
        private const int INTERNET_CONNECTION_MODEM = 1;

        /// <summary>
        /// INTERNET_CONNECTION_LAN
        /// </summary>
        private const int INTERNET_CONNECTION_LAN = 2;

        /// <summary>
        /// ShowWindow 显示窗口
        /// </summary>
        /// <param name="hWnd"></param>
        [DllImport("user32", SetLastError = true)]
        public static extern bool ShowWindow(System.IntPtr hWnd, WindowShowStyle nCmdShow);

        /// <summary>
        /// FlashWindow 闪烁窗口
        /// </summary>
        /// <param name="hWnd"></param>
        /// <param name="bInvert"></param>
        /// <returns></returns>
        [DllImport("user32", SetLastError = true)]
        public static extern bool FlashWindow(System.IntPtr hWnd, bool bInvert);

        /// <summary>
        /// 切换到窗口
        /// </summary>
        /// <param name="hWnd"></param>
        /// <param name="fAltTab"></param>
        [DllImport("user32.dll", SetLastError = true)]
        public static extern void SwitchToThisWindow(System.IntPtr hWnd, bool fAltTab);

        /// <summary>
        /// BringWindowToTop
        /// </summary>
        /// <param name="hWnd"></param>
        /// <returns></returns>
        [DllImport("user32.dll", SetLastError = true)]
        public static extern bool BringWindowToTop(System.IntPtr hWnd);

        /// <summary>
        /// SetActiveWindow
        /// </summary>
        /// <param name="hWnd"></param>
        /// <returns></returns>
        [DllImport("user32.dll", SetLastError = true)]
        public static extern bool SetActiveWindow(System.IntPtr hWnd);

        /// <summary>
        /// 发送消息
        /// </summary>
        /// <param name="hWnd"></param>
        /// <param name="nMsg"></param>
        /// <param name="wParam"></param>
        /// <param name="lParam"></param>
        /// <returns></returns>
        [DllImport("user32.dll", SetLastError = true)]
        public static extern bool SendMessage(System.IntPtr hWnd, int nMsg, System.IntPtr wParam, System.IntPtr lParam);

        /// <summary>
        /// 查找窗口
        /// </summary>
        /// <param name="lpClassName"></param>
        /// <param name="lpWindowName"></param>
        /// <returns></returns>
        [DllImport("user32.dll")]
        public static extern System.IntPtr FindWindow(string lpClassName, string lpWindowName);

        /// <summary>
        /// 获取窗体风格
        /// </summary>
        /// <param name="hWnd"></param>
        /// <param name="nIndex"></param>
        /// <returns></returns>
        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        public static extern int GetWindowLong(System.Runtime.InteropServices.HandleRef hWnd, int nIndex);

        /// <summary>
        /// 设置窗体风格
        /// </summary>
        /// <param name="hWnd"></param>
        /// <param name="nIndex"></param>
        /// <param name="dwNewLong"></param>
        /// <returns></returns>
        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        public static extern System.IntPtr SetWindowLong(System.Runtime.InteropServices.HandleRef hWnd, int nIndex, int dwNewLong);

        /// <summary>
        /// 获取Internet连接状态
        /// </summary>
        /// <param name="dwFlag"></param>
        /// <param name="dwReserved"></param>
        /// <returns></returns>
        [DllImport("winInet.dll")]
        public static extern bool InternetGetConnectedState(ref int dwFlag, int dwReserved);

        #endregion
    }

    #endregion

    #region WM_Search
    /// <summary>
    /// 根据一定的标准来进行搜索列
    /// </summary>
    public struct ReverserInfo
    {
        /// <summary>
        /// Every enum here starts at 0, so default(ReverserInfo) means STRING, ASC and CUSTOMER
        /// with name null.
        /// </summary>
        public enum CompareType
        {
            /// <summary>
            /// STRING is 0 and DATETIME is 1; reordering changes which one the default is.
            /// </summary>
            STRING, DATETIME
        }
        public enum Direction //搜索方法 需要 升序 还是 降序
        {
            /// <summary>
            /// ASC is 0, so a new or default ReverserInfo sorts ascending.
            /// </summary>
            ASC, DESC
        }
        public enum Target
        {
            /// <summary>
            /// Values run from CUSTOMER = 0 to SERVER = 3; inserting a member shifts every value
            /// after it.
            /// </summary>
            CUSTOMER, FORM, FIELD, SERVER
        }
        ///搜索字段名
        public string name;
        ///搜索方向 升序 降序
        public Direction direction;

        /// <summary>
        /// 比较方式
        /// </summary>
        public CompareType compareType;

        /// <summary>
        /// 比较对象
        /// </summary>
        public Target target;
    }
    #endregion

    /// <summary>
    /// CPU-STRUCT For Native Invoke
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct CPU_INFO
    {
        /// <summary>
        /// wProcessorArquitecture
        /// </summary>
        public uint dwOemId;

        /// <summary>
        /// PageSize
        /// </summary>
        public uint dwPageSize;

        /// <summary>
        /// lpMinimumApplicationAddress
        /// </summary>
        public uint lpMinimumApplicationAddress;

        /// <summary>
        /// lpMaximumApplicationAddress
        /// </summary>
        public uint lpMaximumApplicationAddress;

        /// <summary>
        /// dwActiveProcessorMask
        /// </summary>
        public uint dwActiveProcessorMask;

        /// <summary>
        /// dwNumberOfProcessors
        /// </summary>
        public uint dwNumberOfProcessors;

        /// <summary>
        /// dwProcessorType
        /// </summary>
        public uint dwProcessorType;

        /// <summary>
        /// dwAllocationGranularity
        /// </summary>
        public uint dwAllocationGranularity;

        /// <summary>
        /// wProcessorLevel
        /// </summary>
        public uint dwProcessorLevel;

        /// <summary>
        /// wProcessorRevision
        /// </summary>
        public uint dwProcessorRevision;
    }

    /// <summary>
    /// Memory-Structure For Native Invoke
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct MEMORY_INFO
    {
        /// <summary>
        /// Length
        /// </summary>
        public uint dwLength;

        /// <summary>
        /// MemoryLoad
        /// </summary>
        public uint dwMemoryLoad;

        /// <summary>
        /// TotalPhys
        /// </summary>
        public uint dwTotalPhys;

        /// <summary>
        /// AvailPhys
        /// </summary>
        public uint dwAvailPhys;

        /// <summary>
        /// TotalPageFile
        /// </summary>
        public uint dwTotalPageFile;

        /// <summary>
        /// AvailPageFile
        /// </summary>
        public uint dwAvailPageFile;

        /// <summary>
        /// TotalVirtual
        /// </summary>
        public uint dwTotalVirtual;

        /// <summary>
        /// AvailVirtual
        /// </summary>
        public uint dwAvailVirtual;
    }

    /// <summary>
    /// SYSTEMTIME
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct SYSTEMTIME_INFO
    {
        /// <summary>
        /// wYear
        /// </summary>
        public ushort wYear;

        /// <summary>
        /// wMonth
        /// </summary>
        public ushort wMonth;

        /// <summary>
        /// wDayOfWeek
        /// </summary>
        public ushort wDayOfWeek;

        /// <summary>
        /// wDay
        /// </summary>
        public ushort wDay;

        /// <summary>
        /// wHour
        /// </summary>
        public ushort wHour;

        /// <summary>
        /// wMinute
        /// </summary>
        public ushort wMinute;

        /// <summary>
        /// wSecond
        /// </summary>
        public ushort wSecond;

        /// <summary>
        /// wMilliseconds
        /// </summary>
        public ushort wMilliseconds;
    }
}
