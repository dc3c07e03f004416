/*
 * Writes timestamped, level-filtered lines to one UTF-8 log file under the application data
 * folder, through a single lazily created instance. Each write goes through GetStreamWriter, which
 * keeps one appending writer open. Once the file on disk reaches the configured size limit, it
 * closes the writer, renames the file to the first free numbered name and opens a fresh one. One
 * lock serializes writing, rollover and cleanup, and a closed writer is reopened on the next
 * write.
 */
using System;
using System.Linq;
using System.Text;
using System.IO;
using System.Threading;
using Evritra.Portal.Settings;

namespace Evritra.Portal.Log {
    public class Logger : IDisposable {
        private static Logger _logger = null;
        private static object _objlock = new object();
        private StreamWriter _stream;
        private string _logFile;
        private object _lockWrite = new object();

        protected Logger() {

        }

        /// <summary>
        /// Double-checked locking: the lock is taken only while no instance exists, and the second
        /// null check inside it keeps two racing callers from creating two loggers.
        /// </summary>
        public static Logger GetInstance() {
            if (Logger._logger == null) {
                lock (_objlock) {
                    if (Logger._logger == null) {
                        _logger = new Logger();
                        return _logger;
                    }
                }
            }
            return _logger;
        }

        /// <summary>
        /// Read from settings on every write, so a level change applies to the next entry.
        /// </summary>
        private LogLevel Level {
            get {
                return AppSetting.LogLevel;
            }
        }

        private StreamWriter GetStreamWriter() {
            FileInfo fileInfo = new FileInfo(this.LogFile);
            // The writer is closed before the rename because its open handle would block moving
            // the file.
            if (fileInfo.Exists && fileInfo.Length >= AppSetting.LimitSize) {
                if (_stream != null) {
                    _stream.Close();
                    _stream.Dispose();
                    _stream = null;
                }
                this.BackupLogFile();
            }
            if (_stream == null) {
                // Append creates the file if it is missing, and ReadWrite sharing lets others read
                // the log while it is open.
                FileStream fs = File.Open(this.LogFile, FileMode.Append, FileAccess.Write, FileShare.ReadWrite);
                _stream = new StreamWriter(fs, Encoding.UTF8);
            }
            return _stream;
        }

        private void BackupLogFile() {
            string dir = Path.GetDirectoryName(this.LogFile);
            string fileName = Path.GetFileNameWithoutExtension(this.LogFile);
            string ext = Path.GetExtension(this.LogFile);

            string newFile = null;
            // Numbering starts at 2: if app(2).log already exists, app.log becomes app(3).log.
            int index = 2;
            do {
                string item = string.Format("{0}({1}){2}", fileName, index, ext);
                newFile = Path.Combine(dir, item);
                index = index + 1;
            } while (File.Exists(newFile));

            File.Move(this.LogFile, newFile);
        }

        private string LogFile {
            get {
                if (_logFile == null) {
                    _logFile = Path.Combine(Evritra.Portal.AppHelper.ApplicationData, @"log\app.log");
                }
                // The directory is checked on every access, so it is recreated if it is removed
                // after the path was cached.
                string dir = Path.GetDirectoryName(_logFile);
                if (!Directory.Exists(dir)) {
                    Directory.CreateDirectory(dir);
                }
                return _logFile;
            }
        }

        /// <summary>
        /// Writes only when the entry's type is at or below the configured level; all failures are
        /// swallowed so logging never throws to the caller.
        /// </summary>
        public void WriteLog(LogType logType, string log) {
            lock (_lockWrite) {
                try {
                    if ((int)Level >= (int)logType) {
                        // The type name fills a six-character left-aligned column, and the
                        // invariant format keeps the timestamp independent of the machine's
                        // culture.
                        string writeLog = string.Format("{0} {1,-6} {2}", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss", System.Globalization.DateTimeFormatInfo.InvariantInfo), logType, log);
                        StreamWriter fs = this.GetStreamWriter();
                        fs.WriteLine(writeLog);
                        // Flushing each line keeps the on-disk length current for the size check
                        // in GetStreamWriter.
                        fs.Flush();
                    }
                } catch {

                }
            }
        }

        public void WriteLog(LogType logType, string format, params object[] args) {
            this.WriteLog(logType, string.Format(format, args));
        }

        public void CleanLogDirectory() {
            lock (_lockWrite) {
                // Closing the writer first releases app.log so it can be deleted too, and holding
                // the write lock stops a concurrent write from reopening it midway. Only files
                // directly in the log folder are removed, and a file that cannot be deleted is
                // skipped.
                this.Dispose();
                Thread.Sleep(200);
                string dir = Path.GetDirectoryName(this.LogFile);
                DirectoryInfo info = new DirectoryInfo(dir);
                FileInfo[] filelist = info.GetFiles();
                foreach (FileInfo item in filelist) {
                    try {
                        item.Delete();
                    } catch {

                    }
                }
            }
        }

        public void Dispose() {
            if (_stream != null) {
                _stream.Close();
                _stream.Dispose();
                _stream = null;
            }
        }
    }
}
