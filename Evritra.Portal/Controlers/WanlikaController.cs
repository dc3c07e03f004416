/*
 * Keeps a local settings XML for a portal service in step with a server copy. The constructor
 * starts a timer with a random delay taken from the configured range. When the timer fires, the
 * handler downloads the server settings to a cache file and compares its FileVersion with the
 * client copy. It then downloads each file the cache lists under AppHelper.ApplicationData,
 * replaces the client file with the cache and raises SettingChanged. Only a failed settings
 * download restarts the timer, and only up to three attempts. WanlikaAppFullPath separately
 * resolves the configured program path.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using System.Xml;

using Evritra.Portal.Log;
using Evritra.Portal.Settings;
using Evritra.Portal.Download;

namespace Evritra.Portal.Controlers
{
    public class WanlikaController
    {
        #region constants

        /// <summary>
        /// Fixed service id. AppSetting.WanlikaServiceId reads a configurable value with the same
        /// default, but the two are not linked.
        /// </summary>
        public const string ServiceId = "25";

        /// <summary>
        /// Total number of settings-download attempts, counting the first.
        /// </summary>
        private const int RetryTimes = 3;

        #endregion

        #region member variables

        private System.Timers.Timer _updateTimer;
        /// <summary>
        /// Counts settings-download attempts across timer firings and is never reset, so the retry
        /// budget covers the whole life of the controller.
        /// </summary>
        private int _tryTimes;

        #endregion

        #region public events

        /// <summary>
        /// 万里卡设置变更事件
        /// </summary>

        public event EventHandler SettingChanged;

        #endregion

        #region constructor

        public WanlikaController()
        {
            Logger.GetInstance().WriteLog(LogType.Info, "初始化[万利卡]控制器");
            InitTimer();
        }

        #endregion

        #region properties

        /// <summary>
        /// Expands only the first %NAME% token. For example, "%HOMEDRIVE%\app.exe" with
        /// HOMEDRIVE=C: gives "C:\app.exe". Any later token is left as is. An undefined variable
        /// makes GetEnvironmentVariable return null, and Replace then drops the token. Any
        /// exception, including a null configured path reaching the regex, is logged and yields
        /// null.
        /// </summary>
        public static string WanlikaAppFullPath
        {
            get
            {
                try
                {
                    string appFile = AppSetting.WanlikaAppPath;
                    Regex r = new Regex(@"%(?<var>[a-zA-Z0-9\.]+)%");
                    if (r.IsMatch(appFile))
                    {
                        Match m = r.Match(appFile);
                        
                        string varName = m.Groups["var"].Value;
                        string varValue = System.Environment.GetEnvironmentVariable(varName);
                        appFile = appFile.Replace("%" + varName + "%", varValue);
                    }
                    return appFile;
                }
                catch (Exception ex)
                {
                    Logger.GetInstance().WriteLog(LogType.Error, "获取或解析万利卡程序{0}错误:{1}", AppSetting.WanlikaAppPath, ex.ToString());
                    return null;
                }
            }
        }

        #endregion

        #region private methods

        private void InitTimer()
        {
            int min = 0;
            int max = 0;
            AppSetting.WanlikaUpdateIntervalRange(out min, out max);
            Random random = new Random();
            // Random.Next excludes max, so the delay falls in [min, max). If min is greater than
            // max, Random.Next throws. If the drawn delay is zero, the Timer.Interval setter
            // throws. Both exceptions escape the constructor.
            int interval = random.Next(min, max);
            Logger.GetInstance().WriteLog(LogType.Info, "[万利卡] 更新时间范围{0}ms-{1}ms，随机设定为{2}ms", min, max, interval);

            _updateTimer = new System.Timers.Timer();
            _updateTimer.Interval = interval;
            _updateTimer.Elapsed += new System.Timers.ElapsedEventHandler(UpdateTimer_Elapsed);
            _updateTimer.Start();
        }

        /// <summary>
        /// Runs on a thread-pool thread, so SettingChanged handlers are called off the UI thread.
        /// The timer is stopped first so it does not fire again while this update runs.
        /// </summary>
        void UpdateTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            _updateTimer.Stop();
            try
            {
                if (!DownloadServerSetting())
                    return;

                if (!IsNeedUpdate()) return;

                if (!DownloadNewFiles(AppSetting.WanlikaServerCache)) return;

                // File.Move fails when the target exists, so the client file is deleted first;
                // File.Delete does nothing if the file is already missing.
                File.Delete(AppSetting.WanlikaClientSetting);
                Logger.GetInstance().WriteLog(LogType.Info, "删除[万利卡]客户端设置文件, file: {0}", AppSetting.WanlikaClientSetting);

                File.Move(AppSetting.WanlikaServerCache, AppSetting.WanlikaClientSetting);
                Logger.GetInstance().WriteLog(LogType.Info, "复制[万利卡]设置文件成功。从 {0} 到 {1}",
                    AppSetting.WanlikaServerCache,
                    AppSetting.WanlikaClientSetting);

                if (SettingChanged != null)
                {
                    SettingChanged(this, EventArgs.Empty);
                }

                Logger.GetInstance().WriteLog(LogType.Info, "[万利卡]更新成功。");
            }
            catch (Exception ex)
            {
                Logger.GetInstance().WriteLog(LogType.Error, "[万利卡]更新失败, 错误: " + ex.ToString());
            }
        }

        /// <summary>
        /// For each &lt;Server&gt; entry, FileUrl is appended to WanlikaServer to form the URL and
        /// combined with ApplicationData to form the target. The loop stops at the first entry
        /// whose target resolves outside that folder or whose download fails, and files already
        /// fetched stay in place. An entry without FileUrl throws NullReferenceException, which the
        /// timer handler logs.
        /// </summary>
        private bool DownloadNewFiles(string xmlFile)
        {
            XmlDocument xmlDoc = new XmlDocument();
            // With no resolver, external DTDs or entities named in the downloaded XML are not
            // fetched.
            xmlDoc.XmlResolver = null;
            xmlDoc.Load(xmlFile);
            XmlNodeList serverNodes = xmlDoc.SelectNodes("//Server");
            foreach (XmlNode serverNode in serverNodes)
            {
                string fileUrl = serverNode.Attributes["FileUrl"].Value;
                string downloadUrl = AppSetting.WanlikaServer + fileUrl;
                // Path.Combine returns an absolute FileUrl unchanged, and GetFullPath resolves any
                // ".." segments, so the check below sees the final location.
                string fullname = Path.GetFullPath(Path.Combine(AppHelper.ApplicationData, fileUrl));
                if (!IsInsideApplicationData(fullname))
                {
                    Logger.GetInstance().WriteLog(LogType.Error, "[万利卡]文件路径不在数据目录内, file: {0}", fileUrl);
                    return false;
                }

                HttpDownloader dl = new HttpDownloader();
                Exception error = null;
                bool success = dl.DownloadFile(downloadUrl, fullname, out error);
                if (!success)
                {
                    Logger.GetInstance().WriteLog(LogType.Error, error == null ? string.Empty : error.ToString());
                    return false;
                }
            }
            return true;
        }

        private static bool IsInsideApplicationData(string fullname)
        {
            string basePath = Path.GetFullPath(AppHelper.ApplicationData);
            // A trailing separator is added before the prefix test, so a sibling folder such as
            // "...Technology2\x" is not counted as inside "...Technology". Case is ignored.
            if (!basePath.EndsWith(Path.DirectorySeparatorChar.ToString()))
            {
                basePath += Path.DirectorySeparatorChar;
            }
            return fullname.StartsWith(basePath, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// A missing client file forces an update, and a missing cache keeps the client file.
        /// </summary>
        private bool IsNeedUpdate()
        {
            if (!File.Exists(AppSetting.WanlikaClientSetting))
            {
                Logger.GetInstance().WriteLog(LogType.Info, "[万利卡]客户端设置文件不存在，将升级为服务器设置文件。");
                return true;
            }

            if (!File.Exists(AppSetting.WanlikaServerCache))
            {
                Logger.GetInstance().WriteLog(LogType.Info, "[万利卡]服务器文件不存在，继续使用客户端设置文件。");
                return false;
            }

            string clientSettingVersion = GetFileVersion(AppSetting.WanlikaClientSetting);
            string serverSettingVersion = GetFileVersion(AppSetting.WanlikaServerCache);

            // Each run of digits is padded to ten places before the text comparison, so "10" sorts
            // after "9". A null version sorts lowest.
            Func<string, string> padded = version => version == null ? null : Regex.Replace(version, @"\d+", m => m.Value.PadLeft(10, '0'));
            // Only a strictly greater server version triggers an update; equal versions leave the
            // client file alone.
            bool isUpdate = string.Compare(padded(serverSettingVersion), padded(clientSettingVersion)) > 0;
            Logger.GetInstance().WriteLog(LogType.Info, "[万利卡]服务器设置文件版本: {0}, 客户端设置文件版本: {1}, 是否更新:{2}", serverSettingVersion, clientSettingVersion, isUpdate);
            return isUpdate;
        }

        /// <summary>
        /// Returns the FileVersion of the first &lt;Server&gt; element, or null when there is no
        /// such element or attribute. A file that is not well-formed XML throws to the caller.
        /// </summary>
        private string GetFileVersion(string filename)
        {
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.XmlResolver = null;
            xmlDoc.Load(filename);
            XmlNode serverNode = xmlDoc.SelectSingleNode("//Server");
            if (serverNode != null)
            {
                XmlAttribute versionAttribute = serverNode.Attributes["FileVersion"];
                if (versionAttribute != null)
                {
                    return versionAttribute.Value;
                }
            }
            return null;
        }

        private bool DownloadServerSetting()
        {
            string urlFormat = "{0}{1}?datetime={2}";
            string remoteUrl = AppSetting.WanlikaServer;
            string fileName = AppSetting.WanlikaServerSetting;

            string downloadUrl;
            HttpDownloader dl;
            Exception error;
            bool success;

            DateTime dt = DateTime.Now;
            // The query carries the local time to the second, so successive attempts request
            // different URLs. Root and file name are joined with no separator added.
            downloadUrl = string.Format(urlFormat, remoteUrl, fileName, dt.ToString("yyyyMMddHHmmss"));

            dl = new HttpDownloader();
            error = null;
            success = dl.DownloadFile(downloadUrl, AppSetting.WanlikaServerCache, out error);

            // Counted before the result is checked, so the first attempt logs 1/3. The timer is
            // restarted only while fewer than three attempts have been made.
            _tryTimes++;
            if (!success)
            {
                if (_tryTimes < RetryTimes)
                {
                    _updateTimer.Start();
                }
                Logger.GetInstance().WriteLog(LogType.Error, "[万利卡]下载服务器设置失败, 下载次数{0}/{1}, 错误:{2}", 
                    _tryTimes,
                    RetryTimes,
                    error == null ? "" : error.ToString());
                return false;
            }
            
            Logger.GetInstance().WriteLog(LogType.Info, "[万利卡]下载服务器设置成功，下载次数{0}/{1}", 
                _tryTimes,
                RetryTimes);
            return true;
        }

        #endregion
    }

}
