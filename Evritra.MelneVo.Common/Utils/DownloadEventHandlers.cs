namespace Evritra.MelneVo.Common.Utils {
    public delegate void DownloadCompletedEventHandler();

    /// <summary>
    /// TEventArgs is the delegate's own type parameter, so callers may supply any argument type.
    /// </summary>
    public delegate void DownloadProgressChangedEventHandler<TEventArgs>(object sender, TEventArgs e);

    public delegate void DownloadStateChangedEventHandler<TEventArgs>(object sender, TEventArgs e);

    public delegate void ExceptionEventHandler<TEventArgs>(object sender, TEventArgs e);
}
