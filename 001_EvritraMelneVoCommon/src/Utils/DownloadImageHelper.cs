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
            string errlog = string.Empty;
            try
            {
                WebClient client = new WebClient();
                // A bad url throws in new Uri; the error is dropped and the handler is never
                // called.
                client.DownloadFileAsync(new Uri(url), fileName);
                // The handler is attached after the download has started.
                client.DownloadFileCompleted += handler;
            }
            catch (Exception ex)
            {
                errlog = ex.Message;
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
            string errlog = string.Empty;
            try
            {
                WebClient client = new WebClient();
                // Blocks until done; any failure is dropped, so the caller can only tell by
                // checking the file.
                client.DownloadFile(url, fileName);
            }
            catch (Exception ex)
            {
                errlog = ex.Message;
                return;
            }
        }
    }
}
