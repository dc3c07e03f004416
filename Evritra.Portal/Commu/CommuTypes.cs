using System;
using System.Runtime.InteropServices;

namespace Evritra.Portal.Commu
{
    /// <summary>
    /// Message codes carried in COPYDATASTRUCT.dwData between the portal and the calendar assistant.
    /// </summary>
    public enum CommuMessages
    {
        WM_REQUEST_MAINWINDOW = 1,
        WM_REQUEST_REGISTRATION = 2,
        WM_SENDDATA_POPUP_MESSAGE = 3,
        WM_SENDDATA_RECENT_MESSAGE = 4,
        WM_REQUEST_CLOSE = 5,
        WM_REQUEST_SHOWWINDOW = 6,
        WM_REQUEST_SETSKIN = 7,
        WM_ANSWER_REGISTRATION = 8,
        WM_ANSWER_MAINWINDOW = 9,
    }

    /// <summary>
    /// Win32 COPYDATASTRUCT as sent with WM_COPYDATA.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct CopyDataStruct
    {
        public int dwData;
        public int cbData;
        public IntPtr data;
    }

    /// <summary>
    /// Skin colour sent to the assistant; each channel is 0 to 255.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct SkinInfo
    {
        public ushort Red;
        public ushort Green;
        public ushort Blue;
    }

    /// <summary>
    /// One popup message; a value type, so two messages with the same fields are equal.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    public struct PopupMessageInfo
    {
        public int CloseType;
        public int MessageType;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 1024)]
        public string MessageText;
    }

    /// <summary>
    /// The assistant's report of its recent messages: how many popup messages it holds.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct RecentMessage
    {
        public int PopupMessages;
    }
}
