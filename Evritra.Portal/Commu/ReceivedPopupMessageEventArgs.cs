/*
 * Event argument types and delegate signatures that CommuWindow uses to hand a decoded popup
 * message or recent-message record to subscribers. Each args class has a parameterless constructor
 * that leaves its payload at the default value and another that stores the given value.
 */
using System;

namespace Evritra.Portal.Commu
{
    // 收到冒泡消息的事件
    public delegate void ReceivedPopupMessageEvent(object sender, ReceivedPopupMessageEventArgs e);
    public class ReceivedPopupMessageEventArgs : EventArgs
    {
        public PopupMessageInfo PopupMessageInfo { get; set; }

        public ReceivedPopupMessageEventArgs()
            : base()
        {
        }

        public ReceivedPopupMessageEventArgs(PopupMessageInfo popupMessageInfo)
        {
            PopupMessageInfo = popupMessageInfo;
        }
    }

    // 收到最近消息的事件
    public delegate void ReceivedRecentMessageEvent(object sender, ReceivedRecentMessageEventArgs e);
    public class ReceivedRecentMessageEventArgs : EventArgs
    {
        public RecentMessage RecentMessage { get; set; }

        public ReceivedRecentMessageEventArgs()
            : base()
        {
        }

        public ReceivedRecentMessageEventArgs(RecentMessage recentMessage)
        {
            RecentMessage = recentMessage;
        }
    }
}
