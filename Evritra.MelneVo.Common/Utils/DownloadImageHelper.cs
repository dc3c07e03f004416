using System;
using System.Net;

namespace Evritra.MelneVo.Common.Utils
{
    public class DownloadImageHelper
    {
        public DownloadImageHelper()
        {
        }

        public static void DownloadFileAsync(string url, string fileName,System.ComponentModel.AsyncCompletedEventHandler handler)
        {
            try
            {
                WebClient client = new WebClient();
                // The handler is attached before the download starts; a bad url throws in new Uri
                // and the handler is called with the error.
                client.DownloadFileCompleted += handler;
                client.DownloadFileAsync(new Uri(url), fileName);
            }
            catch (Exception ex)
            {
                handler(null, new System.ComponentModel.AsyncCompletedEventArgs(ex, false, null));
                return;
            }
        }

        /// <summary>
        /// 下载文件
        /// </summary>
        /// <param name="url">下载地址</param>
        /// <param name="fileName">下载文件名</param>
        public static void DownloadFile(string url, string fileName)
        {
            try
            {
                WebClient client = new WebClient();
                // Blocks until done; any failure is dropped, so the caller can only tell by
                // checking the file.
                client.DownloadFile(url, fileName);
            }
            catch (Exception)
            {
                return;
            }
        }
    }
}
