/*
 * Collects dated log files from folders registered by other programs and uploads their text,
 * starting when the first GetInstance call creates the single instance and its timer. The timer's
 * delay is drawn at random from the configured range. When it fires, the handler reads the folder
 * list from the registry and lists each folder's dated files, deleting expired ones. It then
 * uploads the rest one at a time through ServiceVisitor. A file is deleted after a successful
 * upload or a content rejection and kept for a later pass on any other result; errors are caught
 * and logged inside the handler.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using Microsoft.Win32;
using System.Text.RegularExpressions;
using Evritra.Portal.Settings;
using System.Timers;

namespace Evritra.Portal.Log {
    public class SoftLogManager {
        private static SoftLogManager _logManager = null;
        private static object _objLock = new object();

        private const string RegexDateFormat = @"(?<date>\d{4}-\d{1,2}-\d{1,2})";

        private System.Timers.Timer _uploadTimer;
        private Regex _regexDate;
        /// <summary>
        /// Captured once, as a date, when the instance is created, and used as the reference for
        /// expiry; the check for today's files uses the current date instead.
        /// </summary>
        private DateTime _now = DateTime.Now.Date;

        private SoftLogManager() {
            _uploadTimer = new System.Timers.Timer();
            _uploadTimer.Elapsed += new ElapsedEventHandler(UploadTimer_Elapsed);

            int start;
            int end;
            AppSetting.SoftLogUploadIntervalRange(out start, out end);
            Random random = new Random();
            // Next returns a value from start up to but not including end, used as a delay in
            // milliseconds; a range of 60000 to 120000 gives between one and two minutes.
            int interval  = random.Next(start, end);
            _uploadTimer.Interval = interval;
            _uploadTimer.Start();
        }

        public static SoftLogManager GetInstance() {
            if (SoftLogManager._logManager == null) {
                lock (_objLock) {
                    if (SoftLogManager._logManager == null) {
                        _logManager = new SoftLogManager();
                    }
                }
            }
            return _logManager;
        }

        private Regex RegexDate {
            get {
                if (_regexDate == null) {
                    _regexDate = new Regex(RegexDateFormat, RegexOptions.IgnoreCase);
                }
                return _regexDate;
            }
        }

        private void UploadTimer_Elapsed(object sender, ElapsedEventArgs e) {
            // Stopping first keeps the timer from starting another pass while this one is still
            // uploading.
            _uploadTimer.Stop();
            try {
                Logger.GetInstance().WriteLog(LogType.Info, "开始[收集软件日志]...");
                List<string> logDirectoryList = this.GetLogDirectoryList();
                if (logDirectoryList == null || logDirectoryList.Count == 0) {
                    Logger.GetInstance().WriteLog(LogType.Info, "[收集软件日志]目录列表为空。");
                    return;
                }
                foreach (string logDirectory in logDirectoryList) {
                    List<string> fileList = this.GetLogFileList(logDirectory);
                    if (fileList == null || fileList.Count == 0) {
                        Logger.GetInstance().WriteLog(LogType.Info, "[收集软件日志]目录{0}下没有有效日志文件。", logDirectory);
                        continue;
                    }
                    foreach (var file in fileList) {
                        string text;
                        try {
                            text = File.ReadAllText(file, Encoding.UTF8);
                        }
                        catch (Exception ex) {
                            // A file that cannot be read is left for a later run.
                            Logger.GetInstance().WriteLog(LogType.Error, "[收集软件日志]读取文件{0}错误:{1}", file, ex.ToString());
                            continue;
                        }
                        ServiceUploadResult result = ServiceVisitor.UploadSoftLogText(text);
                        bool shouldDeleted = false;
                        // Success and ContentError both delete the file; any other result keeps it
                        // so a later pass uploads it again.
                        if (result == ServiceUploadResult.Success) {
                            Logger.GetInstance().WriteLog(LogType.Info, "[收集软件日志]文件{0}上传成功。", file);
                            shouldDeleted = true;
                        }
                        else if (result == ServiceUploadResult.ContentError) {
                            Logger.GetInstance().WriteLog(LogType.Info, "[收集软件日志]文件{0}内容错误。", file);
                            shouldDeleted = true;
                        }
                        else {
                            Logger.GetInstance().WriteLog(LogType.Info, "[收集软件日志]文件{0}上传网络错误或未知错误。", file);
                            shouldDeleted = false;
                        }
                        if (shouldDeleted) {
                            FileHelper.TryDeleteFile(file);
                        }
                    }
                }
            } catch(Exception ex) {
                // An error here, for example from the upload call, ends the whole pass, including
                // the remaining folders; the closing entry in finally is logged even after the
                // early return for an empty list.
                Logger.GetInstance().WriteLog(LogType.Error, "[收集软件日志]或上传时发生错误:{0}", ex.ToString());
            } finally {
                Logger.GetInstance().WriteLog(LogType.Info, "结束[收集软件日志]");
            }
        }

        private List<string> GetLogFileList(string logDirectory) {
            if (!Directory.Exists(logDirectory)) {
                return null;
            }
            string[] fileList = null;
            try {
                // AllDirectories includes nested subfolders, and files of every extension are
                // considered.
                fileList = Directory.GetFiles(logDirectory, "*.*", SearchOption.AllDirectories);
            }
            catch (Exception e) {
                Logger.GetInstance().WriteLog(LogType.Info, "获取[收集软件日志]目录{0}下的日志文件列表时，发生错误:{1}", logDirectory, e.ToString());
                return null;
            }
            // Files with no parseable date in their path are left untouched, and files dated today
            // or later are neither uploaded nor deleted; only earlier, unexpired files are
            // returned.
            DateTime now = DateTime.Now.Date;
            List<string> list = new List<string>();
            foreach (string item in fileList) {
                DateTime dt = this.GetFileDate(item);
                if (dt == DateTime.MinValue) {
                    continue;
                }
                if (dt >= now) {
                    continue;
                }
                if (this.IsExpiredDate(dt, this._now)) {
                    Logger.GetInstance().WriteLog(LogType.Info, "[收集软件日志]日志文件{0}过期，将被删除。", item);
                    FileHelper.TryDeleteFile(item);
                    continue;
                }

                list.Add(item);
                Logger.GetInstance().WriteLog(LogType.Info, "获取到[收集软件日志]目录{0}下文件{1}", logDirectory, item);
            }
            return list;
        }

        private DateTime GetFileDate(string fileName) {

            // The pattern is matched against the full path, so the first year-month-day group
            // anywhere in it, even in a folder name, decides the date; MinValue means no usable
            // date.
            if (!this.RegexDate.IsMatch(fileName)) {
                return DateTime.MinValue;
            }

            Match match = this.RegexDate.Match(fileName);
            string s = match.Groups["date"].Value;
            DateTime result = DateTime.MinValue;
            // TryParse rejects impossible values such as month 13, which also yields MinValue.
            if (DateTime.TryParse(s, out result)) {
                return result;
            }
            return DateTime.MinValue;
        }

        private bool IsExpiredDate(DateTime dtFile, DateTime dtNow) {
            // With 7 expiry days, a file dated D is kept while D+7 is on or after the reference
            // date and expires once the reference reaches D+8; zero or less turns expiry off.
            if (AppSetting.SoftLogExpireDays > 0) {
                if (dtFile.AddDays(AppSetting.SoftLogExpireDays) >= dtNow) {
                    return false;
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Each subkey under HKLM\Software\Evritra names a program whose LogDirectory value gives
        /// the folder to collect from.
        /// </summary>
        private List<string> GetLogDirectoryList() {
            RegistryKey regkey = null;
            try {
                regkey = Registry.LocalMachine.OpenSubKey(@"Software\Evritra", RegistryKeyPermissionCheck.ReadSubTree);
            }
            catch (Exception e) {
                Logger.GetInstance().WriteLog(LogType.Error, "获取需要收集日志软件的日志目录设置时，发生错误:{0}", e.ToString());
                return null;
            }
            // A missing key, or one without subkeys, returns null, which the caller treats like an
            // empty list.
            if (regkey == null || regkey.SubKeyCount == 0) {
                Logger.GetInstance().WriteLog(LogType.Error, "获取需要收集日志软件的日志目录下不存在软件。");
                return null;
            }

            List<string> list = new List<string>();
            // Subkeys without values, or whose LogDirectory is missing, empty or not a string, are
            // skipped, so the list can be empty even when subkeys exist.
            string[] itemList = regkey.GetSubKeyNames();
            foreach (var item in itemList) {
                RegistryKey subKey = regkey.OpenSubKey(item);
                if (subKey != null && subKey.ValueCount > 0) {
                    string value = subKey.GetValue("LogDirectory") as string;
                    if (!string.IsNullOrEmpty(value)) {
                        list.Add(value);
                        Logger.GetInstance().WriteLog(LogType.Info, "[收集软件日志]目录:{0}", value);
                    }
                }
                if (subKey != null) {
                    subKey.Close();
                }
            }
            regkey.Close();
            return list;
        }
    }
}
