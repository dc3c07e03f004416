/*
 * Appends one comma-separated line per user action to a daily file Actions\Actions_<yyyyMMdd>.db
 * under the application data folder, through a single shared instance. Each WriteLog takes a lock,
 * then GetStreamWriter checks whether the file has reached AppSetting.UserActionLimitSize or the
 * day has changed. If so, it closes the writer and renames the file aside with a (n) suffix; on a
 * new day, LogFile then builds the new name. The writer stays open between calls and is flushed
 * after every line.
 */
using System;
using System.IO;
using System.Text;
using Evritra.Portal.Settings;
using System.Globalization;

namespace Evritra.Portal.Log
{
	public class UserActionLogger : IUserActionLogger, IDisposable
	{
		public const string DateInFileNameFormat = "yyyyMMdd";
        private static UserActionLogger _logger = null;
        private static object _objlock = new object();

        private StreamWriter _stream;
        private string _logFile;
        /// <summary>
        /// Stays MinValue until LogFile first builds a name. LogFile is read at the start of
        /// GetStreamWriter, so the first check already sees today's date.
        /// </summary>
        private DateTime _dayCurrent = DateTime.MinValue;
        private object _lockWrite = new object();

        protected UserActionLogger()
        {
        }
        public static UserActionLogger GetInstance()
        {
            if (_logger == null)
            {
                lock (_objlock)
                {
                    if (_logger == null)
                    {
                        _logger = new UserActionLogger();
                        return _logger;
                    }
                }
            }
            return _logger;
        }
		private StreamWriter GetStreamWriter()
		{
			FileInfo file = new FileInfo(LogFile);

			bool overload = (file.Exists) && (file.Length >= AppSetting.UserActionLimitSize);
			bool differDay = !_dayCurrent.Equals(DateTime.Now.Date);
			if (overload || differDay)
			{
				if (_stream != null)
				{
					_stream.Close();
					_stream.Dispose();
					_stream = null;
				}

				// On a size or day change the current file is renamed aside, e.g.
				// Actions_20240105(2).db, then (3) and so on. A file that is missing or locked
				// stays where it is.
				try
				{
					BackupLogFile();
				}
				catch (Exception e)
				{
					Logger.GetInstance().WriteLog(LogType.Error, "[用户行为日志采集]备份文件{0}错误:{1}。", LogFile, e.ToString());
				}

				// After a size rollover the name is kept, so File.Open below creates a fresh file
				// under the same name.
				if (differDay)
				{
					_logFile = null;
				}
			}
			if (_stream == null)
			{
				try
				{
					// FileShare.ReadWrite lets other readers and writers open the file while this
					// writer holds it.
					FileStream fs = File.Open(LogFile, FileMode.Append, FileAccess.Write, FileShare.ReadWrite);
					_stream = new StreamWriter(fs, Encoding.UTF8);
				}
				catch (IOException e)
				{
					Logger.GetInstance().WriteLog(LogType.Error, "[用户行为日志采集]打开文件{0}错误:{1}。系统将强行删除文件，然后重新创建。", LogFile, e.ToString());
					try
					{
						// Falls back to deleting and recreating the file; if that fails too, null
						// is returned and WriteLog drops the line.
						File.Delete(LogFile);
						FileStream fs = File.Open(LogFile, FileMode.Append, FileAccess.Write, FileShare.ReadWrite);
						_stream = new StreamWriter(fs, Encoding.UTF8);
					}
					catch(Exception ex)
					{
						Logger.GetInstance().WriteLog(LogType.Error, "[用户行为日志采集]系统将强行删除文件{0}错误:{1}。日志将无法记录。", LogFile, ex.ToString());
						return null;
					}
				}
			}
			return _stream;
		}
		private void BackupLogFile()
		{
			string dir = Path.GetDirectoryName(LogFile);
			string name = Path.GetFileNameWithoutExtension(LogFile);
			string ext = Path.GetExtension(LogFile);
			string dstFile = null;
			// Starts at 2 and takes the first unused number, so existing backups are never
			// overwritten.
			int index = 2;
			do
			{
				string fileName = string.Format("{0}({1}){2}", name, index, ext);
				dstFile = Path.Combine(dir, fileName);
				index++;
			} while (File.Exists(dstFile));

			File.Move(LogFile, dstFile);
		}
		#region IUserActionLogger 成员
		private string LogFile
		{
			get
			{
				// Clearing _logFile is how a new day's name gets built; the date is captured here
				// once, not on each call.
				if (string.IsNullOrEmpty(_logFile))
				{
					_dayCurrent = DateTime.Now.Date;
					string logFileName = string.Format("Actions\\Actions_{0}.db", _dayCurrent.ToString(DateInFileNameFormat));
					_logFile = Path.Combine(AppHelper.ApplicationData, logFileName);
				}

				// The Actions folder is recreated on any access if it has been removed.
				string dir = Path.GetDirectoryName(_logFile);
				if (!Directory.Exists(dir))
				{
					Directory.CreateDirectory(dir);
				}

				return _logFile;
			}
		}
		public void WriteLog(string category, string text)
		{
			WriteLog(category, null, null, text);
		}
		public void WriteLog(string category, string subCategory, string text)
		{
			WriteLog(category, subCategory, null, text);
		}
		/// <summary>
		/// Null parts become empty fields, so WriteLog("A", "t") writes "&lt;time&gt;,A,,,t".
		/// </summary>
		public void WriteLog(string category, string subCategory, string name, string text)
		{
			lock (_lockWrite)
			{
                // When this is disabled, no file is opened or written.
                if (AppHelper.EnableUserActionLogger())
                {
                    string str = string.Format("{0},{1},{2},{3},{4}"
                                , DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss", DateTimeFormatInfo.InvariantInfo)
                                , category, subCategory, name, text);

                    StreamWriter sw = GetStreamWriter();

                    if (sw != null)
                    {
                        sw.WriteLine(str);
                        sw.Flush();
                    }
                }
			}
		}
		#endregion

        #region IDisposable 成员
        public void Dispose()
        {
            if (_stream != null)
            {
                _stream.Close();
                _stream.Dispose();
                _stream = null;
            }
        }
        #endregion
    }
}
