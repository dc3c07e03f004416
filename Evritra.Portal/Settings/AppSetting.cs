/*
 * Gives typed access to the portal's configuration, almost all of it in the "system" section of
 * the ini handled by IniSetting. Each property calls IniSetting on every access and keeps no copy
 * of its own. File settings are stored as names. They are combined with AppHelper.ApplicationData
 * for downloaded or generated data, or with AppHelper.StartLocation for files installed beside the
 * program. AutoStartRegisterProgram is the exception: it lives in its own small file under
 * ApplicationData and is cached in a static field after its first read or write.
 */
using System;
using System.Text;
using System.IO;

using Evritra.Portal.Settings;
using Evritra.Portal.Log;
namespace Evritra.Portal.Settings
{
    /// <summary>
    /// Application configuration settings
    /// </summary>
    public static class AppSetting
    {
        #region Private members

        /// <summary>
        /// Name of the file that holds the AutoRun flag, resolved against AppHelper.ApplicationData
        /// on each use.
        /// </summary>
        private const string RegisterProgramFile = "RegisterProgram.ini";
        /// <summary>
        /// Null until the first get or set; after that, the getter returns this value without
        /// reading the file again.
        /// </summary>
        private static bool? _autoStartRegisterProgram = null;

        #endregion

        #region public methods

        /// <summary>
        /// AppHelper.IsUserRegisted sets this to true once registration is confirmed from the
        /// registry or the network.
        /// </summary>
        public static bool RegistFlag
        {
            get { return IniSetting.ReadSettingBoolean("system", "RegistFlag"); }
            set { IniSetting.WriteSetting("system", "RegistFlag", value); }
        }

        public static bool ExitPrompt
        {
            get { return IniSetting.ReadSettingBoolean("system", "ExitPrompt"); }
            set { IniSetting.WriteSetting("system", "ExitPrompt", value); }
        }

        public static void SpListUpdateIntervalRange(out int min, out int max)
        {
            // ReadSettingTimeRange fills both bounds, and callers use them as given.
            IniSetting.ReadSettingTimeRange("system", "SpListUpdateIntervalRange", out min, out max);
        }

        public static void AdUpdateIntervalRange(out int min, out int max)
        {
            IniSetting.ReadSettingTimeRange("system", "AdUpdateIntervalRange", out min, out max);
        }

        public static string Mode
        {
            get { return IniSetting.ReadSettingString("system", "Mode"); }
        }

        /// <summary>
        /// WanlikaController passes these bounds to Random.Next as a timer delay, so min must not
        /// exceed max and the drawn value must be positive.
        /// </summary>
        public static void WanlikaUpdateIntervalRange(out int min, out int max)
        {
            IniSetting.ReadSettingTimeRange("system", "WanlikaUpdateIntervalRange", out min, out max);
        }

        public static string WanlikaMain
        {
            get
            {
                string wanlikaDataFile = IniSetting.ReadSettingString("system", "WanlikaMain");
                // Stored as a file name relative to ApplicationData. Path.Combine returns an
                // absolute path from the ini unchanged, and throws if the value is null.
                return Path.Combine(AppHelper.ApplicationData, wanlikaDataFile);
            }
        }

        public static string WanlikaIntroduce
        {
            get
            {
                string wanlikaIntroduceFile = IniSetting.ReadSettingString("system", "WanlikaIntroduce");
                return Path.Combine(AppHelper.ApplicationData, wanlikaIntroduceFile);
            }
        }

        /// <summary>
        /// Base that WanlikaController joins directly to the settings file name and to each
        /// FileUrl. No separator is added, so the slash must be in one of the joined strings.
        /// </summary>
        public static string WanlikaServer
        {
            get { return IniSetting.ReadSettingString("system", "WanlikaServer"); }
        }

        public static string WanlikaServerSetting
        {
            get { return IniSetting.ReadSettingString("system", "WanlikaServerSetting"); }
        }

        public static string WanlikaServerCache
        {
            // Download target for the server settings. After an update, WanlikaController moves it
            // onto WanlikaClientSetting, so the two names must differ.
            get { return Path.Combine(AppHelper.ApplicationData, IniSetting.ReadSettingString("system", "WanlikaServerCache")); }
        }

        public static string WanlikaClientSetting
        {
            // Local settings file whose FileVersion decides whether a downloaded copy is newer.
            get { return Path.Combine(AppHelper.ApplicationData, IniSetting.ReadSettingString("system", "WanlikaClientSetting")); }
        }

        public static string WanlikaAppFlag
        {
            // The third argument is a default value passed to IniSetting.
            get { return IniSetting.ReadSettingString("system", "WanlikaAppFlag", "app:vipinone"); }
        }

        public static string WanlikaAppPath
        {
            // WanlikaController.WanlikaAppFullPath expands the %HOMEDRIVE% token; this getter does
            // not.
            get { return IniSetting.ReadSettingString("system", "WanlikaAppPath", @"%HOMEDRIVE%\Program Files\Evritra\VipInOne\VipInOne.exe"); }
        }

        public static string WanlikaIntroduceFlag
        {
            get { return IniSetting.ReadSettingString("system", "WanlikaIntroduceFlag", "dh.html"); }
        }

        public static int LimitSize
        {
            get { return IniSetting.ReadSettingFileLength("system", "LogLimitSize"); }
        }

        public static int UserActionLimitSize
        {
            get { return IniSetting.ReadSettingFileLength("system", "UserActionLimitSize"); }
        }

        public static LogLevel LogLevel
        {
            get
            {
                string logLevelStr = IniSetting.ReadSettingString("system", "LogLevel", "Info");
                // Parsed by member name, ignoring case. A value that names no LogLevel member
                // makes Enum.Parse throw ArgumentException out of this getter.
                return (LogLevel)Enum.Parse(typeof(LogLevel), logLevelStr, true);
            }
        }

        public static int UserActionExpireDays
        {
            // 7 is passed to IniSetting as the default.
            get { return IniSetting.ReadSettingInt("system", "UserActionExpireDays", 7); }
        }

        public static int SoftLogExpireDays
        {
            get { return IniSetting.ReadSettingInt("system", "SoftLogExpireDays", 7); }
        }

        public static void UserActionUploadIntervalRange(out int min, out int max)
        {
            IniSetting.ReadSettingTimeRange("system", "UserActionUploadIntervalRange", out min, out max);
        }

        public static void SoftLogUploadIntervalRange(out int min, out int max)
        {
            IniSetting.ReadSettingTimeRange("system", "SoftLogUploadIntervalRange", out min, out max);
        }

        public static bool EnableUserActionLogger
        {
            // AppHelper.EnableUserActionLogger sets this to true when either registration registry
            // value is "1".
            get { return IniSetting.ReadSettingBoolean("system", "EnableUserActionLogger"); }
            set { IniSetting.WriteSetting("system", "EnableUserActionLogger", value); }
        }

        public static string FlashClockFile
        {
            get { return IniSetting.ReadSettingString("system", "FlashClockFile"); }
        }

        public static string WeatherToday
        {
            get { return IniSetting.ReadSettingString("system", "WeatherToday"); }
        }

        public static string WeatherRecent
        {
            get { return IniSetting.ReadSettingString("system", "WeatherRecent"); }
        }

        public static string WeatherOffline
        {
            get
            {
                string val = IniSetting.ReadSettingString("system", "WeatherOffline");
                // Relative to StartLocation, the program folder, unlike the downloaded files under
                // ApplicationData. The same holds for the other StartLocation-based paths below.
                return Path.Combine(AppHelper.StartLocation, val);
            }
        }

        public static string WeatherAmd
        {
            get
            {
                string val = IniSetting.ReadSettingString("system", "WeatherAMD");
                return Path.Combine(AppHelper.StartLocation, val);
            }
        }

        public static string PreviousServiceId
        {
            get { return IniSetting.ReadSettingString("system", "PreviousServiceId"); }
            set { IniSetting.WriteSetting("system", "PreviousServiceId", value); }
        }

        public static string FlashPageLoading
        {
            get
            {
                string val = IniSetting.ReadSettingString("system", "FlashPageLoading");
                return Path.Combine(AppHelper.StartLocation, val);
            }
        }

        public static string DefaultAd
        {
            get
            {
                string val = IniSetting.ReadSettingString("system", "DefaultAd");
                return Path.Combine(AppHelper.StartLocation, val);
            }
        }

        public static int FlashSwitchInterval
        {
            get { return IniSetting.ReadSettingTimeInterval("system", "FlashSwitchInterval"); }
        }

        public static string YangtianHomePage
        {
            get { return IniSetting.ReadSettingString("system", "YangtianHomePage", "homepage.example"); }
        }

        public static string YangtianAppServiceId
        {
            get
            {
                return IniSetting.ReadSettingString("system", "YangtianAppServiceId", "0");
            }
        }

        public static string WanlikaServiceId
        {
            get
            {
                // Same default as WanlikaController.ServiceId, but read from the ini; the constant
                // there does not follow this value.
                return IniSetting.ReadSettingString("system", "WanliakServiceId", "25");
            }
        }

        public static int PopupAutoCloseWaiting
        {
            get { return IniSetting.ReadSettingTimeInterval("system", "PopupAutoCloseWaiting"); }
        }

        public static int PopupMessageCheckInterval
        {
            get { return IniSetting.ReadSettingInt("system", "PopupMessageCheckInterval"); }
            set { IniSetting.WriteSetting("system", "PopupMessageCheckInterval", value); }
        }

        public static int PopupServerMessageInterval
        {
            get { return IniSetting.ReadSettingTimeInterval("system", "PopupServerMessageInterval"); }
            set { IniSetting.WriteSetting("system", "PopupServerMessageInterval", value); }
        }

        public static string PortalServerRoot
        {
            get { return IniSetting.ReadSettingString("system", "PortalServerRoot"); }
        }

        public static int CurrentSkinStyle
        {
            get { return IniSetting.ReadSettingInt("system", "CurrentSkinStyle"); }
            set { IniSetting.WriteSetting("system", "CurrentSkinStyle", value); }
        }

        public static string CurrentSkinImage
        {
            get { return IniSetting.ReadSettingString("system", "CurrentSkinImage"); }
            set { IniSetting.WriteSetting("system", "CurrentSkinImage", value); }
        }

        /// <summary>
        /// A list of "index-r,g,b" entries separated by ';'. AppHelper parses it once per process
        /// into its skin table, so a value written here later is not seen by AppHelper.GetSkinInfo
        /// in that process.
        /// </summary>
        public static string SkinStyles
        {
            get { return IniSetting.ReadSettingString("system", "SkinStyles"); }
            set { IniSetting.WriteSetting("system", "SkinStyles", value); }
        }

        public static bool AutoRun
        {
            get { return IniSetting.ReadSettingBoolean("system", "AutoRun"); }
            set { IniSetting.WriteSetting("system", "AutoRun", value); }
        }

        /// <summary>
        /// Read from its own file rather than the ini. The getter scans the file once per process,
        /// and after that only the setter changes the cached value.
        /// </summary>
        public static bool AutoStartRegisterProgram
        {
            get
            {
                if (_autoStartRegisterProgram == null)
                {
                    // Set to false before reading, so a missing file, an IO error or an
                    // unparseable value leaves false cached and the file is not read again.
                    _autoStartRegisterProgram = false;
                    try
                    {
                        string registerProgramFile = Path.Combine(AppHelper.ApplicationData, RegisterProgramFile);
                        if (File.Exists(registerProgramFile))
                        {
                            // The true argument lets a byte-order mark in the file override UTF-8.
                            using (StreamReader sr = new StreamReader(registerProgramFile, Encoding.UTF8, true))
                            {
                                string line = null;
                                while ((line = sr.ReadLine()) != null)
                                {
                                    // The first line that contains AutoRun, in any case, and has
                                    // '=' after its first character decides the value.
                                    // Convert.ToBoolean accepts only true or false in any case, so
                                    // "AutoRun=True" gives true, while "AutoRun=1" throws and
                                    // leaves false.
                                    if (line.Trim().IndexOf("AutoRun", StringComparison.InvariantCultureIgnoreCase) != -1)
                                    {
                                        int index = line.Trim().IndexOf('=');
                                        if (index > 0)
                                        {
                                            string autoRunShortcut = line.Trim().Substring(index + 1).Trim();
                                            _autoStartRegisterProgram = Convert.ToBoolean(autoRunShortcut);
                                            break;
                                        }
                                    }
                                }
                                sr.Close();
                            }
                        }
                    }
                    catch
                    {
                        //NOP
                    }
                }
                return _autoStartRegisterProgram.Value;
            }
            // The cache is updated before the write, so this process sees the new value even if
            // writing the file fails silently.
            set
            {
                _autoStartRegisterProgram = value;
                try
                {
                    string registerProgramFile = Path.Combine(AppHelper.ApplicationData, RegisterProgramFile);
                    using (StreamWriter sw = new StreamWriter(registerProgramFile, false, Encoding.UTF8))
                    {
                        sw.WriteLine("[Settings]");
                        // bool formats as True or False, the form the getter reads back with
                        // Convert.ToBoolean.
                        sw.WriteLine("AutoRun={0}", value);
                        sw.Close();
                    }
                }
                catch
                {
                    //NOP
                }
            }
        }

        public static bool AutoShowCalendar
        {
            get { return IniSetting.ReadSettingBoolean("system", "AutoShowCalendar"); }
            set { IniSetting.WriteSetting("system", "AutoShowCalendar", value); }
        }

        public static string CpuType
        {
            // Read by AppHelper.IsIntelCpu, where an empty or Auto value selects registry
            // detection and any other value is an override.
            get { return IniSetting.ReadSettingString("system", "CpuType"); }
        }

        public static int SpPromptInterval
        {
            get { return IniSetting.ReadSettingTimeInterval("system", "SpPromptInterval"); }
        }

        public static int AutoRunWaitTime
        {
            get { return IniSetting.ReadSettingTimeInterval("system", "AutoRunWaitTime"); }
        }

        public static bool EnableCompressEncrypt
        {
            get { return IniSetting.ReadSettingBoolean("system", "EnableCompressEncrypt"); }
        }

        public static DateTime? AesKeyCreateDate
        {
            get { return IniSetting.ReadSettingDate("system", "AesKeyCreateDate"); }
            set { IniSetting.WriteSetting("system", "AesKeyCreateDate", value); }
        }

        public static string AesKey
        {
            get { return IniSetting.ReadSettingString("system", "AesKey"); }
            set { IniSetting.WriteSetting("system", "AesKey", value); }
        }

        public static int AesKeyExpireDays
        {
            // 7 is passed to IniSetting as the default.
            get { return IniSetting.ReadSettingInt("system", "AesKeyExpireDays", 7); }
        }
        #endregion

    }
}
