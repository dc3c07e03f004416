namespace Evritra.Portal.Commu
{
    /// <summary>
    /// Handlers receive the sender as o and the message details in e.
    /// </summary>
    public delegate void ReceivedPopupMessageEvent(object o, ReceivedPopupMessageEventArgs e);

    public delegate void ReceivedRecentMessageEvent(object o, ReceivedRecentMessageEventArgs e);
}
