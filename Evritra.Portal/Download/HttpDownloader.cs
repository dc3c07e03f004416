/*
 * Downloads one URL to a local path with WebClient, creating the target folder first and retrying
 * only on WebException. One WebClient is kept in a field: each DownloadFile call disposes the
 * previous client before creating a new one, and Dispose releases the current client.
 */
using System;
using System.Net;
using Evritra.Portal.Log;
using System.IO;

namespace Evritra.Portal.Download
{
    /// <summary>
    /// Http下载类
    /// </summary>
    public class HttpDownloader : IDownloader, IDisposable
    {
        private int _retryTimes;
        /// <summary>
        /// 下载重试次数
        /// </summary>
        public int RetryTimes 
        { 
            get
            {
                return _retryTimes;
            }
            set
            {
                _retryTimes = value;
            }
        }

        private WebClient _webClient;

        /// <summary>
        /// 下载文件
        /// </summary>
        /// <param name="fileUrl"></param>
        /// <param name="savePath">本地路径(包含文件名)</param>
        /// <param name="error"></param>
        /// <returns></returns>
        public bool DownloadFile(string fileUrl, string savePath, out Exception error)
        {
            if (_webClient != null)
            {
                Dispose();
            }
            string dir = Path.GetDirectoryName(savePath);
            if (!Directory.Exists(dir))
            {
                Directory.CreateDirectory(dir);
            }
            _webClient = new WebClient();

            // RetryTimes counts total attempts, with at least one: a value of 0 or 1 gives a
            // single try, and 3 gives tries 1, 2 and 3 before returning false. A
            // NotSupportedException returns false at once with no retry. Inside a do-while,
            // continue jumps to the condition check. Exceptions of other types are not caught
            // here.
            int count = 0;
            bool result;
            do
            {
                try
                {
                    count++;
                    _webClient.DownloadFile(fileUrl, savePath);
                    Logger.GetInstance().WriteLog(LogType.Debug, "下载文件成功。从{0}保存到{1}", new object[] { fileUrl, savePath });
                    error = null;
                    result = true;
                }
                catch (NotSupportedException err)
                {
                    Logger.GetInstance().WriteLog(LogType.Debug, "下载文件失败，从{0}保存到{1}, 错误: {2}", new object[] { fileUrl, savePath, err.ToString() });
                    error = err;
                    result = false;
                }
                catch (WebException err2)
                {
                    Logger.GetInstance().WriteLog(
                        LogType.Debug, "下载文件失败，从{0}保存到{1}, 下载次数: {2}", 
                        new object[] { fileUrl, savePath, count });
                    error = err2;
                    continue;
                }
                return result;
            } 
            while (count < RetryTimes);
            // After all retries fail, error keeps the last WebException.
            return false;
        }

        /// <summary>
        /// 释放资源
        /// </summary>
        public void Dispose()
        {
            if (_webClient != null)
            {
                _webClient.Dispose();
                // Clearing the field lets Dispose be called again safely and shows DownloadFile
                // that there is nothing left to release.
                _webClient = null;
            }
        }
    }
}
