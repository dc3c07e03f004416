/*
 * Contract for saving a file from a URL to a local path, with a settable retry count.
 */
namespace Evritra.Portal.Download
{
    public interface IDownloader
    {
        int RetryTimes { get; set; }

        bool DownloadFile(string fileUrl, string savePath, out System.Exception error);
    }
}
