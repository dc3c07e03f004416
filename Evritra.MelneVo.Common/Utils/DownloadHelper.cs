using System;
using System.IO;
using System.Net;
using System.Threading;
using Evritra.MelneVo.Common.CustomEventArgs;
using Evritra.MelneVo.Entity;
using Evritra.MelneVo.Entity.Enum;

namespace Evritra.MelneVo.Common.Utils
{
    /// <summary>
    /// 断点续传下载: downloads SoftwareURL to SavePath on a background thread, continuing a
    /// partial file, and reports progress (0-100) and state changes.
    /// </summary>
    public class DownloadHelper
    {
        private const int BufferSize = 64 * 1024;
        private const int DiskFull = 0x70;
        private const int HandleDiskFull = 0x27;

        private readonly DownloadedSoftware software;
        private Thread thread;
        private volatile bool pauseRequested;

        public event ExceptionEventHandler<DownloadEventArgs> OnExceptionOccuredEvent;
        public event DownloadProgressChangedEventHandler<DownloadEventArgs> OnProgressChangedEvent;
        public event DownloadStateChangedEventHandler<DownloadEventArgs> OnDownloadStateChangedEvent;
        public event DownloadCompletedEventHandler OnDownloadCompletedEvent;

        public DownloadHelper(DownloadedSoftware software)
        {
            this.software = software;
        }

        /// <summary>
        /// Starts or resumes the download; SavePath is read now, so it may be set after construction.
        /// </summary>
        public void Start()
        {
            if (thread != null && thread.IsAlive)
            {
                return;
            }
            pauseRequested = false;
            thread = new Thread(Download) { IsBackground = true, Name = "Download-" + software.SoftwareID };
            thread.Start();
        }

        /// <summary>
        /// Stops after the block being written; the partial file stays for the next Start.
        /// </summary>
        public void Pause()
        {
            pauseRequested = true;
        }

        private void Download()
        {
            string savePath = software.SavePath;
            try
            {
                Directory.CreateDirectory(Path.GetDirectoryName(savePath));
                long offset = File.Exists(savePath) ? new FileInfo(savePath).Length : 0;
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(software.SoftwareURL);
                if (offset > 0)
                {
                    request.AddRange(offset);
                }
                HttpWebResponse response;
                try
                {
                    response = (HttpWebResponse)request.GetResponse();
                }
                catch (WebException ex) when (offset > 0 && ex.Response is HttpWebResponse
                    && ((HttpWebResponse)ex.Response).StatusCode == HttpStatusCode.RequestedRangeNotSatisfiable)
                {
                    // The partial file is already whole.
                    Completed();
                    return;
                }
                using (response)
                using (Stream input = response.GetResponseStream())
                using (FileStream output = new FileStream(savePath, response.StatusCode == HttpStatusCode.PartialContent ? FileMode.Append : FileMode.Create))
                {
                    long total = output.Position + response.ContentLength;
                    byte[] buffer = new byte[BufferSize];
                    int read;
                    int lastProgress = -1;
                    while ((read = input.Read(buffer, 0, buffer.Length)) > 0)
                    {
                        output.Write(buffer, 0, read);
                        int progress = total > 0 ? (int)(output.Position * 100 / total) : 0;
                        if (progress != lastProgress && OnProgressChangedEvent != null)
                        {
                            OnProgressChangedEvent(this, new DownloadEventArgs(progress));
                        }
                        lastProgress = progress;
                        if (pauseRequested)
                        {
                            // The rest of the answer is not read: the connection is dropped.
                            request.Abort();
                            output.Flush();
                            RaiseState(DownloadState.DownloadPaused);
                            return;
                        }
                    }
                }
                Completed();
            }
            catch (WebException ex)
            {
                // A server that answered (e.g. 404) will not give the file later; one not reached may.
                Fail(ex, ex.Response != null ? DownloadState.DownloadFailed : DownloadState.WaitingForReconnect);
            }
            catch (IOException ex) when ((ex.HResult & 0xFFFF) == DiskFull || (ex.HResult & 0xFFFF) == HandleDiskFull)
            {
                Fail(ex, DownloadState.StorageOverflow);
            }
            catch (Exception ex)
            {
                Fail(ex, DownloadState.DownloadFailed);
            }
        }

        private void Completed()
        {
            RaiseState(DownloadState.DownloadSucceed);
            if (OnDownloadCompletedEvent != null)
            {
                OnDownloadCompletedEvent();
            }
        }

        private void Fail(Exception ex, DownloadState state)
        {
            if (OnExceptionOccuredEvent != null)
            {
                OnExceptionOccuredEvent(this, new DownloadEventArgs(ex.Message));
            }
            RaiseState(state);
            if (pauseRequested)
            {
                // The row stops itself when told of the failure: it ends paused, and Start tries again.
                RaiseState(DownloadState.DownloadPaused);
            }
        }

        private void RaiseState(DownloadState state)
        {
            if (OnDownloadStateChangedEvent != null)
            {
                OnDownloadStateChangedEvent(this, new DownloadEventArgs(state));
            }
        }
    }
}
