namespace Evritra.MelneVo.Common.Utils {
    public delegate void DownloadCompletedEventHandler();

    /// <summary>
    /// DownloadEventArgs here is the delegate's own type parameter, so callers may supply any
    /// argument type.
    /// </summary>
    public delegate void DownloadProgressChangedEventHandler<DownloadEventArgs>(object sender, DownloadEventArgs e);

    public delegate void DownloadStateChangedEventHandler<DownloadEventArgs>(object sender, DownloadEventArgs e);

    public delegate void ExceptionEventHandler<DownloadEventArgs>(object sender, DownloadEventArgs e);
}
