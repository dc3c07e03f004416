/*
 * Rotates cached HTML ads on a timer and periodically syncs the local ad folder with a server file
 * list. The constructor loads each .html or .htm file that has a same-named .swf from the adfiles
 * folder under the application data folder, and starts the update timer. The change timer steps
 * through that list, showing the default ad between rounds, and raises AdItemChanging. Each update
 * stops both timers, compares local and server file names, downloads missing files, deletes
 * expired ones, reloads the list from disk and raises AdListChanging and AdListChanged around the
 * deletion, then restarts the timers. Both handlers run on System.Timers thread-pool threads and
 * share _adItems and _currentAdIndex.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Timers;
using System.Threading;
using System.IO;
using Evritra.Portal.Download;
using Evritra.Portal.Log;
namespace Evritra.Portal.Controlers
{
    /// <summary>
    /// 广告控制器
    /// </summary>
    public class AdController
    {
        /// <summary>
        /// 更新广告之前执行的行为
        /// </summary>
        public event EventHandler AdListChanging;
        /// <summary>
        /// 更新广告之后执行的行为
        /// </summary>
        public event EventHandler AdListChanged;
        /// <summary>
        /// 更新当前图片之后执行的行为
        /// </summary>
        public event EventHandler AdItemChanging;

        /// <summary>
        /// 默认广告
        /// </summary>
        public static string DefaultAd
        {
            get { return Evritra.Portal.Settings.AppSetting.DefaultAd; }
        }

        /// <summary>
        /// 当前显示的广告
        /// </summary>
        public string CurrentAdItem { get; set; }

        /// <summary>
        /// 广告文件文件夹
        /// </summary>
        private string _adFilesDir;
        /// <summary>
        /// 广告更新时间
        /// </summary>
        private System.Timers.Timer _updateTimer;
        /// <summary>
        /// 广告切换时间
        /// </summary>
        private System.Timers.Timer _changeAdTimer;
        /// <summary>
        /// 广告列表
        /// </summary>
        private List<string> _adItems;
        
        /// <summary>
        /// 当前的adItem索引
        /// </summary>
        private int _currentAdIndex = -1;

        /// <summary>
        /// 构造函数
        /// </summary>
        public AdController()
        {
            // The update timer is started here, before _adFilesDir and _adItems are set, while the
            // change timer is only created in a stopped state and is enabled below once the cached
            // list is known.
            InitUpdateTimer();
            InitChangeAdTimer();

            _adFilesDir = System.IO.Path.Combine(AppHelper.ApplicationData, "adfiles");
            _adItems = GetCacheList();
            // With no html/swf pair cached, rotation stays off and this class does not set
            // CurrentAdItem until an update loads some.
            _changeAdTimer.Enabled = _adItems.Count > 0;
        }

        #region Timers
        /// <summary>
        /// 初始化广告切换定时器
        /// </summary>
        private void InitChangeAdTimer()
        {
            // The value is used as the Timer interval in milliseconds; System.Timers.Timer rejects
            // an interval of zero or less.
            int switchInterval = Evritra.Portal.Settings.AppSetting.FlashSwitchInterval;
            _changeAdTimer = new System.Timers.Timer();
            _changeAdTimer.Interval = switchInterval;
            _changeAdTimer.Elapsed += new ElapsedEventHandler(ChangeAdTimer_Elapsed);
            // The timer is created stopped; the constructor and the update handler enable it only
            // when _adItems is non-empty.
            _changeAdTimer.Stop();
        }
        /// <summary>
        /// 切换广告
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ChangeAdTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            // Stopping first keeps further ticks from firing while AdItemChanging subscribers run,
            // and the timer restarts only after they return, so each ad stays up for the interval
            // plus handler time.
            _changeAdTimer.Stop();
            // The index walks 0..Count-1, then -1 for one tick showing DefaultAd, then wraps to 0.
            // With three ads and a start of -1, the order is ad0, ad1, ad2, default, ad0. If an
            // update shrank the list below the old index, this test is false and the index resets
            // to -1 instead of going out of range.
            if (_currentAdIndex < _adItems.Count - 1)
            {
                _currentAdIndex++;
            }
            else
            {
                _currentAdIndex = -1;
            }
            if (_currentAdIndex >= 0)
            {
                CurrentAdItem = _adItems[_currentAdIndex];
            }
            else
            {
                CurrentAdItem = DefaultAd;
            }
            // Subscribers get no payload and must read CurrentAdItem; they run on the timer's
            // thread-pool thread.
            if (AdItemChanging != null)
            {
                AdItemChanging(this, new EventArgs());
            }
            _changeAdTimer.Start();
        }
        /// <summary>
        /// 设置更新广告定时器
        /// </summary>
        private void InitUpdateTimer()
        {
            int minimumInterval, maxInterval;
            // Random.Next excludes the upper bound, so a range of 60000 and 120000 gives
            // 60000..119999 ms. The value is drawn once, and every later restart of the update
            // timer reuses it. Next throws if the minimum exceeds the maximum.
            Evritra.Portal.Settings.AppSetting.AdUpdateIntervalRange(out minimumInterval, out maxInterval);
            Random rand = new Random();
            int interval = rand.Next(minimumInterval, maxInterval);

            _updateTimer = new System.Timers.Timer();
            _updateTimer.Interval = interval;
            _updateTimer.Elapsed += new ElapsedEventHandler(UpdateTimer_Elapsed);
            _updateTimer.Start();
        }
        #endregion

        /// <summary>
        /// 更新广告
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void UpdateTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            Logger.GetInstance().WriteLog(LogType.Info, "开始更新广告...");
            // Both timers stop, so no ad switch and no second update run against _adItems while
            // files are compared, downloaded and deleted.
            _updateTimer.Stop();
            _changeAdTimer.Stop();
            try
            {
                List<string> serverFileList = ServiceVisitor.GetAdServerFileList();
                // An empty or missing server list leaves the local files untouched instead of
                // marking all of them expired; the finally block still restarts the timers.
                if (serverFileList == null || serverFileList.Count == 0)
                {
                    Logger.GetInstance().WriteLog(LogType.Info, "服务器广告列表不存在或者为空。");
                    return;
                }

                List<string> expireFileList, newFileList;
                CompareFileList(serverFileList, out expireFileList, out newFileList);
                // Downloads finish before any event is raised, so the list reloaded below can
                // already include the new files.
                DownloadNewFiles(newFileList);

                bool expireFileChanged = expireFileList != null && expireFileList.Count > 0;
                bool newFileChanged = newFileList != null && newFileList.Count > 0;
                if (expireFileChanged || newFileChanged)
                {
                    // AdListChanging runs before expired files are deleted, and AdListChanged runs
                    // after _adItems is reloaded from disk.
                    if (AdListChanging != null)
                    {
                        AdListChanging(this, new EventArgs());
                    }
                    DeleteFiles(expireFileList);

                    // The list is rebuilt from the folder, not from the server list, so a new ad
                    // appears only once both its .html and its .swf exist locally; if one download
                    // failed, its partner is left out.
                    _adItems = GetCacheList();
                    _changeAdTimer.Enabled = _adItems.Count > 0;

                    if (AdListChanged != null)
                    {
                        AdListChanged(this, new EventArgs());
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.GetInstance().WriteLog(LogType.Error, "广告更新时发生错误:{0}", new object[] { ex.ToString() });
            }
            finally
            {
                // Runs on every path, including errors and the early return, so rotation resumes
                // whenever cached ads remain and the next update is scheduled.
                _changeAdTimer.Enabled = _adItems != null && _adItems.Count > 0;
                _updateTimer.Start();
                Logger.GetInstance().WriteLog(LogType.Info, "广告更新结束。");
            }
        }
        /// <summary>
        /// 删除文件
        /// </summary>
        /// <param name="fileList"></param>
        private void DeleteFiles(List<string> fileList)
        {
            if (fileList == null || fileList.Count == 0)
            {
                return;
            }
            foreach (string file in fileList)
            {
                try
                {
                    // Each delete is preceded by a 200 ms pause. A failure on one file is logged
                    // and the remaining files are still tried; File.Delete does not throw for a
                    // path that no longer exists.
                    Thread.Sleep(200);
                    System.IO.File.Delete(file);
                }
                catch (Exception err)
                {
                    Logger.GetInstance().WriteLog(LogType.Error, err.ToString());
                }
            }
        }
        /// <summary>
        /// 比较文件
        /// </summary>
        /// <param name="serverFileList"></param>
        /// <param name="expireFileList"></param>
        /// <param name="newFileList"></param>
        private void CompareFileList(List<string> serverFileList, out List<string> expireFileList, out List<string> newFileList)
        {
            expireFileList = new List<string>();
            newFileList = new List<string>();

            // Locally only .html, .htm and .swf files take part, and matching is by file name
            // alone. For example, local a.html and b.swf checked against server .../A.HTML and
            // .../c.swf give expired b.swf and new .../c.swf. A server entry with any other
            // extension never matches a local file here, so it is listed as new on every update,
            // and DownloadNewFiles skips it once it exists.
            List<string> localFileList = GetFileList(_adFilesDir, new string[] { ".html", ".htm", ".swf" });
            bool isFind;
            foreach (string lFile in localFileList)
            {
                isFind = false;
                foreach (string serverFile in serverFileList)
                {
                    isFind = CompareServerAndLocalFiles(serverFile, lFile);
                    if (isFind)
                    {
                        break;
                    }
                }
                if (!isFind)
                {
                    expireFileList.Add(lFile);
                    Logger.GetInstance().WriteLog(LogType.Info, "广告文件已过期:{0}", new object[] { lFile });
                }
            }

            foreach (string serverFile in serverFileList)
            {
                isFind = false;
                foreach (string lFile in localFileList)
                {
                    isFind = CompareServerAndLocalFiles(serverFile, lFile);
                    if (isFind)
                    {
                        break;
                    }
                }
                if (!isFind)
                {
                    newFileList.Add(serverFile);
                    Logger.GetInstance().WriteLog(LogType.Info, "广告文件新增:{0}", new object[] { serverFile });
                }
            }
        }
        /// <summary>
        /// 比较两个文件
        /// </summary>
        /// <param name="serverFile"></param>
        /// <param name="localFile"></param>
        /// <returns></returns>
        private bool CompareServerAndLocalFiles(string serverFile, string localFile)
        {
            // Folders and URL paths are dropped and case is ignored under the current culture, so
            // the same name under a different server folder still counts as a match.
            string localFileName = System.IO.Path.GetFileName(localFile);
            string serverFileName = System.IO.Path.GetFileName(serverFile);
            if (string.Compare(localFileName, serverFileName, true) == 0)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// 下载文件
        /// </summary>
        /// <param name="fileList"></param>
        private void DownloadNewFiles(List<string> fileList)
        {
            if (fileList == null || fileList.Count == 0)
            {
                return;
            }

            string savePath;
            string fileName;
            HttpDownloader downloader;
            Exception error;
            bool result;
            string err;
            foreach (string url in fileList)
            {
                // The server entry is treated as a URL whose last segment becomes the local name,
                // so two URLs ending in the same name share one file and only the first is
                // downloaded.
                fileName = System.IO.Path.GetFileName(url);
                savePath = Path.Combine(_adFilesDir, fileName);
                // An existing file is never downloaded again, even if the server copy has changed.
                if (File.Exists(savePath))
                {
                    continue;
                }

                // RetryTimes is left at its default here, so HttpDownloader makes one attempt per
                // file; a failure is logged and the loop moves on to the next URL.
                downloader = new HttpDownloader();
                error = null;
                result = downloader.DownloadFile(url, savePath, out error);
                if (!result)
                {
                    err = error == null ? string.Empty : error.ToString();
                    Logger.GetInstance().WriteLog(LogType.Error, err);
                }
            }
        }
        /// <summary>
        /// 获取文件列表
        /// </summary>
        /// <param name="dir"></param>
        /// <returns></returns>
        private List<string> GetFileList(string dir, params string[] fileExts)
        {
            // Only the top level of dir is read, and a missing folder yields an empty list instead
            // of an exception.
            DirectoryInfo dInfo = new DirectoryInfo(dir);
            if (!dInfo.Exists)
            {
                return new List<string>();
            }
            FileInfo[] fileInfos = dInfo.GetFiles();
            List<string> fileNameList = new List<string>();

            if (fileExts == null || fileExts.Length == 0)
            {
                foreach (FileInfo fInfo in fileInfos)
                {
                    fileNameList.Add(fInfo.FullName);
                }
                return fileNameList;
            }

            bool hasFileExt;
            foreach (FileInfo fInfo in fileInfos)
            {
                hasFileExt = false;
                foreach (string ext in fileExts)
                {
                    // FileInfo.Extension includes the leading dot, so entries in fileExts must
                    // include it too; case is ignored, so A.HTM matches ".htm".
                    if (fInfo.Extension.Equals(ext, StringComparison.InvariantCultureIgnoreCase))
                    {
                        hasFileExt = true;
                        break;
                    }
                }
                if (hasFileExt)
                {
                    fileNameList.Add(fInfo.FullName);
                }
            }
            return fileNameList;
        }
        /// <summary>
        /// 获取广告
        /// 以html文件为准，顺序由大到小排列
        /// </summary>
        /// <returns></returns>
        private List<string> GetCacheList()
        {
            // An .html or .htm file counts as an ad only when an .swf with the same base name
            // exists, for example 1.htm with 1.SWF; the returned entries are the html full paths.
            var htmlNames = GetFileList(_adFilesDir, new string[] { ".html", ".htm" });
            var swfNames = GetFileList(_adFilesDir, new string[] { ".swf" });
            var list = new List<string>();

            string htmlName;
            bool isFind;
            foreach (string name in htmlNames)
            {
                htmlName = System.IO.Path.GetFileNameWithoutExtension(name);
                isFind = false;
                foreach (string swfFile in swfNames)
                {
                    string swfName = Path.GetFileNameWithoutExtension(swfFile);
                    if (string.Compare(htmlName, swfName, true) == 0)
                    {
                        isFind = true;
                        break;
                    }
                }

                if (isFind)
                {
                    list.Add(name);
                }
            }

            // The default string sort followed by Reverse gives descending order by text, not by
            // number: 1.html, 2.html and 10.html come out as 2, 10, 1.
            list.Sort();
            list.Reverse();

            return list;
        }
    }
}
