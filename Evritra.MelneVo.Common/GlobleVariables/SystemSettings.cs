/*
 * Holds application-wide settings as static members. The static constructor loads the default and
 * download folder paths and two flags from app settings once, repairing the paths before first
 * use. The properties expose those values along with machine facts such as IP, MAC address, OS and
 * UI culture. DownloadUserPath joins the download folder with the current user's ID and is empty
 * when no download folder is set.
 */
namespace Evritra.MelneVo.Common.GlobleVariables
{
    using Evritra.MelneVo.Common;
    using Evritra.MelneVo.Common.CommonWindows;
    using Evritra.MelneVo.Entity;
    using Evritra.MelneVo.Entity.Enum;
    using System;
    using System.Globalization;
    using System.IO;
    using System.Windows.Forms;

    public class SystemSettings
    {
        private static string defaultFilePath;
        private static string downloadPath;

        /// <summary>
        /// Runs once before first access to the class. If the download folder's drive is missing,
        /// the user is asked whether to switch to the default folder: Yes saves that path to
        /// settings, and No clears the download path. The folder is then created when it is set but
        /// absent.
        /// </summary>
        static SystemSettings()
        {
            defaultFilePath = ConfigAppSettingsHelper.GetValue("defultFilePath");
            downloadPath = ConfigAppSettingsHelper.GetValue("filePath");
            if (!Directory.Exists(GerDriverName(defaultFilePath)))
            {
                // Replaces the first two characters with the system drive. Example: D:\Apps\Data
                // with no D: drive and the system on C: becomes C:\Apps\Data.
                defaultFilePath = SystemDriver + defaultFilePath.Substring(2);
            }
            while (!string.IsNullOrEmpty(downloadPath) && !ExistDriver(downloadPath))
            {
                PromptMessageWindow window = new PromptMessageWindow(LanguageHelper.RetrieveValue("System_ErrorMessage_ChangePath"), PromptMessageMode.WarnYesNo);
                DialogResult result = window.ShowDialog();
                if (result == DialogResult.Yes)
                {
                    downloadPath = defaultFilePath;
                    ConfigAppSettingsHelper.SetValue("filePath", downloadPath);
                }
                else
                {
                    downloadPath = string.Empty;
                }
            }
            if (!string.IsNullOrEmpty(downloadPath) && !Directory.Exists(downloadPath))
            {
                Directory.CreateDirectory(downloadPath);
            }
            // The close setting is tested for null or empty before conversion, so either gives
            // false.
            IsAutoStart = Convert.ToBoolean(ConfigAppSettingsHelper.GetValue("autoStart"));
            IsClose = !string.IsNullOrEmpty(ConfigAppSettingsHelper.GetValue("close")) ? Convert.ToBoolean(ConfigAppSettingsHelper.GetValue("close")) : false;
        }

        /// <summary>
        /// Takes the text before the first backslash, such as E: from E:\Downloads, and checks that
        /// it exists as a directory.
        /// </summary>
        private static bool ExistDriver(string path)
        {
            string driverName = path.Split(new char[] { '\\' })[0];
            return Directory.Exists(driverName);
        }

        /// <summary>
        /// Returns the text before the first backslash, or the whole string when it has none.
        /// </summary>
        public static string GerDriverName(string path)
        {
            return path.Split(new char[] { '\\' })[0];
        }

        /// <summary>
        /// Keyed on the installed OS UI culture, not the current thread culture.
        /// </summary>
        public static int ControlHeight
        {
            get
            {
                // 53 is the height for other cultures. en-US uses 50 and zh-CN uses 48.
                int controlHeight = 53;
                if (SystemLanguage != null)
                {
                    if ("en-US" == SystemLanguage)
                    {
                        controlHeight = 50;
                        return controlHeight;
                    }
                    if ("zh-CN" == SystemLanguage)
                    {
                        controlHeight = 48;
                    }
                }
                return controlHeight;
            }
        }

        public static string DownloadPath
        {
            get
            {
                return downloadPath;
            }
            set
            {
                downloadPath = value;
            }
        }

        public static string DownloadUserPath
        {
            get
            {
                if (!string.IsNullOrEmpty(DownloadPath))
                {
                    return Path.Combine(DownloadPath, User.CurrentUser.ID);
                }
                return string.Empty;
            }
        }

        public static bool IsAutoStart { get; set; }

        public static bool IsClose { get; set; }

        public static string LocalIP
        {
            get
            {
                return HardwareHelper.GetLocalIp();
            }
        }

        public static string MacAddress
        {
            get
            {
                return HardwareHelper.GetLocalMac();
            }
        }

        public static string MachineUser
        {
            get
            {
                return Environment.UserName;
            }
        }

        public static string OSName
        {
            get
            {
                // Takes the value column of the first row that HardwareHelper returns, and queries
                // again on every read.
                return HardwareHelper.GetOperatingSystem().Rows[0]["value"].ToString();
            }
        }

        public static string OSType
        {
            get
            {
                return HardwareHelper.Detect3264();
            }
        }

        public static string SystemDriver
        {
            get
            {
                return GerDriverName(Environment.SystemDirectory);
            }
        }

        public static string SystemLanguage
        {
            get
            {
                // InstalledUICulture is the culture of the OS installation, so it does not follow
                // later display-language changes.
                return CultureInfo.InstalledUICulture.Name;
            }
        }
    }
}
