/*
 * Static helpers for the portal: cached machine id and folder paths, display and logging switches
 * read from the ini "system" section with registry and network fallbacks, skin colour lookup, and
 * removal of title-bar buttons from WPF windows. Cached values are computed on first access and
 * kept in static fields for the process. MachineId, ApplicationData and StartLocation are
 * recomputed while their cached string is still empty. Both display switches hand the "auto" case
 * to IsIntelCpu. IsUserRegisted and EnableUserActionLogger write a positive result back through
 * AppSetting, so later calls stop at the first ini check. Nothing here is synchronised, so first
 * accesses from several threads may each repeat the work.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.IO;

using Microsoft.Win32;

using Evritra.Portal.Settings;
using Evritra.Portal.Commu;
using System.Windows.Interop;
using System.Windows;

namespace Evritra.Portal
{
    public class AppHelper
    {
        #region member variables

        /// <summary>
        /// Cache for StartLocation; empty means not yet computed.
        /// </summary>
        private static String _startLocation;
        private static String _machineId;
        private static String _applicationData;
        /// <summary>
        /// Null until SkinStylesDictionary first builds it from AppSetting.SkinStyles; after that
        /// it is never rebuilt.
        /// </summary>
        private static Dictionary<int, SkinInfo> _skinStyleDictionary;

        #endregion
        
        #region static methods

        public static string MachineId
        {
            get
            {
                // Only a non-empty result is cached, so an empty serial makes every read call
                // MID_GetPSN again.
                if (string.IsNullOrEmpty(_machineId))
                {
                    STRINGPARAM psn = new STRINGPARAM();
                    MidlibWrapper.MID_GetPSN(ref psn);
                    _machineId = psn.StringParam;
                }
                return _machineId;
            }
        }

        /// <summary>
        /// Accepts true, false or auto in any letter case; an absent, empty or unrecognised value
        /// gives false, and auto leaves the decision to IsIntelCpu.
        /// </summary>
        public static bool IsShowWeather()
        {
            string sIsShowWeather = IniSetting.ReadSettingString("system", "IsShowWeather");
            
            if (string.IsNullOrEmpty(sIsShowWeather))
            {
                return false;
            }
            if (String.Compare(sIsShowWeather, "true", StringComparison.OrdinalIgnoreCase) == 0)
            {
                return true;
            }
            if (String.Compare(sIsShowWeather, "false", StringComparison.OrdinalIgnoreCase) == 0)
            {
                return false;
            }
            if (String.Compare(sIsShowWeather, "auto", StringComparison.OrdinalIgnoreCase) == 0)
            {
                return IsIntelCpu();
            }
            return false;
        }

        /// <summary>
        /// Same tri-state parsing as IsShowWeather, read from its own ini key.
        /// </summary>
        public static bool IsShowAlibaba()
        {
            string sIsShowAlibaba = IniSetting.ReadSettingString("system", "IsShowAlibaba");

            if (string.IsNullOrEmpty(sIsShowAlibaba))
            {
                return false;
            }
            if (String.Compare(sIsShowAlibaba, "true", StringComparison.OrdinalIgnoreCase) == 0)
            {
                return true;
            }
            if (String.Compare(sIsShowAlibaba, "false", StringComparison.OrdinalIgnoreCase) == 0)
            {
                return false;
            }
            if (String.Compare(sIsShowAlibaba, "auto", StringComparison.OrdinalIgnoreCase) == 0)
            {
                return IsIntelCpu();
            }
            return false;
        }

        public static bool IsIntelCpu()
        {
            // An empty or "Auto" CpuType means detect: the VendorIdentifier of processor 0 in the
            // registry is compared, ignoring case, with a fixed vendor string, and a missing value
            // gives false.
            if (string.IsNullOrEmpty(AppSetting.CpuType) || string.Compare(AppSetting.CpuType, "Auto", true) == 0)
            {
                string vendorType = RegistrySetting.ReadKeyString(RegistryRootType.HKEY_LOCAL_MACHINE,
                    @"Hardware\Description\System\CentralProcessor\0", "VendorIdentifier");
                if (string.Compare(vendorType, "GenuineIntel", true) == 0)
                {
                    return true;
                }
                return false;
            }
            // Any other CpuType is an override that gives true only for this one name.
            if (string.Compare(AppSetting.CpuType, "Intel", true) == 0)
            {
                return true;
            }
            return false;
        }

        public static bool IsYangtian()
        {
            string machineType = RegistrySetting.ReadKeyString(RegistryRootType.HKEY_LOCAL_MACHINE, @"Software\Evritra", "MachineType");
            // Compares ignoring case, so any spelling of the name in MachineType matches; a
            // missing value gives false.
            return (string.Compare("yangtian", machineType, true) == 0);
        }

        /// <summary>
        /// Checks the ini flag, then the registry, then a network query, and stops at the first
        /// success. A registry or network success is stored in AppSetting.RegistFlag, so later
        /// calls return at the first check. A negative result is never stored, so every negative
        /// call repeats the registry read and, when online, the remote query.
        /// </summary>
        public static bool IsUserRegisted()
        {
            if (AppSetting.RegistFlag) return true;

            string val = RegistrySetting.ReadKeyString(RegistryRootType.HKEY_LOCAL_MACHINE, @"Software\Evritra\Yangtian Service Registration", "RegistFlag");
            if (val == "1")
            {
                AppSetting.RegistFlag = true;
                return true;
            }

            // The remote check runs only when NetworkChecker reports a network, because && stops
            // at a false first operand.
            if (NetworkChecker.IsNetworkAvailable() && NSP.NspHelper.IsUserRegisted(3000))
            {
                AppSetting.RegistFlag = true;
                return true;
            }

            return false;
        }

        public static bool EnableUserActionLogger()
        {
            if (AppSetting.EnableUserActionLogger)
                return true;

            string hasRegister = RegistrySetting.ReadKeyString(RegistryRootType.HKEY_LOCAL_MACHINE, @"Software\Evritra\Yangtian Service Registration", "RegistFlag");
            string collectInfo = RegistrySetting.ReadKeyString(RegistryRootType.HKEY_LOCAL_MACHINE, @"Software\Evritra\Yangtian Service Registration", "CollectInformation");

            // Either registry value set to "1" enables logging, and the result is persisted so
            // later calls stop at the ini check.
            if (hasRegister == "1" || collectInfo == "1")
            {
                AppSetting.EnableUserActionLogger = true;
                return true;
            }

            return false;
        }

        /// <summary>
        /// A folder under the all-users application data directory, created on first access.
        /// AppSetting builds its downloaded and generated file paths below it. If CreateDirectory
        /// cannot create the folder, its exception reaches the caller of this getter.
        /// </summary>
        public static string ApplicationData
        {
            get
            {
                if (string.IsNullOrEmpty(_applicationData))
                {
                    string commonApplicationData = System.Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
                    _applicationData = Path.Combine(commonApplicationData, @"Evritra\Evritra Trust Technology");
                    if (!Directory.Exists(_applicationData))
                    {
                        Directory.CreateDirectory(_applicationData);
                    }
                }
                return _applicationData;
            }
        }

        /// <summary>
        /// The directory of the assembly that contains this code. AppSetting uses it as the base
        /// for files installed with the program.
        /// </summary>
        public static string StartLocation
        {
            get
            {
                if (String.IsNullOrEmpty(_startLocation))
                {
                    string strFullPath = System.Reflection.Assembly.GetExecutingAssembly().Location;
                    _startLocation = Path.GetDirectoryName(strFullPath);
                }
                return _startLocation;
            }
        }

        /// <summary>
        /// Parses entries of the form "index-r,g,b" separated by ';'. For example,
        /// "1-0,40,120;2-200,10,10" gives key 1 → (0,40,120) and key 2 → (200,10,10). An empty
        /// SkinStyles leaves the table empty.
        /// </summary>
        private static Dictionary<int, SkinInfo> SkinStylesDictionary
        {
            get
            {
                if (_skinStyleDictionary == null)
                {
                    _skinStyleDictionary = new Dictionary<int, SkinInfo>();
                    if (!string.IsNullOrEmpty(AppSetting.SkinStyles))
                    {
                        //默认参数
                        string[] styles = AppSetting.SkinStyles.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
                        foreach (var style in styles)
                        {
                            // Splits at the first dash only. An entry with no dash makes IndexOf
                            // return -1, and Substring then throws.
                            int firstDashIndex = style.Trim().IndexOf('-');
                            string index = style.Trim().Substring(0, firstDashIndex);
                            string rgb = style.Trim().Substring(firstDashIndex + 1);
                            // An entry with fewer than three numbers throws
                            // IndexOutOfRangeException, and a number outside 0–65535 throws
                            // OverflowException from Convert.ToUInt16.
                            string[] rgbArray = rgb.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                            SkinInfo skin = default(SkinInfo);
                            skin.Red = Convert.ToUInt16(rgbArray[0]);
                            skin.Green = Convert.ToUInt16(rgbArray[1]);
                            skin.Blue = Convert.ToUInt16(rgbArray[2]);

                            // A repeated index makes Add throw ArgumentException.
                            _skinStyleDictionary.Add(Convert.ToInt32(index), skin);
                        }
                    }
                }
                return _skinStyleDictionary;
            }
        }

        /// <summary>
        /// An unknown index falls back to red 0, green 40, blue 120; when SkinStyles is empty,
        /// every index does.
        /// </summary>
        public static SkinInfo GetSkinInfo(int styleIndex)
        {
            if (SkinStylesDictionary.ContainsKey(styleIndex))
            {
                return SkinStylesDictionary[styleIndex];
            }
            return new SkinInfo() { Red = 0, Green = 40, Blue = 120 };
        }

        /// <summary>
        /// Zero-pads each channel to three digits, so (0, 40, 120) gives "000040120". A channel
        /// above 999 adds digits and breaks the fixed nine-character width.
        /// </summary>
        public static string GetSkinInfoString(SkinInfo skinInfo)
        {
            return string.Format("{0:000}{1:000}{2:000}", skinInfo.Red, skinInfo.Green, skinInfo.Blue);
        }

        /// <summary>
        /// 删除标题栏上最大化，最小化按纽
        /// </summary>
        /// <param name="window"></param>
        public static void DisableMaxMinFeatures(Window window)
        {
            // The handle exists only after the WPF window has created its HWND. Before that,
            // Handle is zero and both style calls change nothing. Any exception is swallowed, so
            // the window silently keeps its buttons.
            try
            {
                WindowInteropHelper hwndSourceH = new WindowInteropHelper(window);

                //获取设置的窗体样式
                int winLong = Win32Api.GetWindowLong(hwndSourceH.Handle, (int)Win32Api.GetWindowLongType.GWL_STYLE);

                //重新设置窗体样式
                winLong &= ~(int)Win32Api.GetWindowLongExStyle.WS_MAXIMIZEBOX;
                // Each bit is cleared with AND NOT, so every other style bit read above is written
                // back unchanged.
                winLong &= ~(int)Win32Api.GetWindowLongExStyle.WS_MINIMIZEBOX;

                Win32Api.SetWindowLong(hwndSourceH.Handle, (int)Win32Api.GetWindowLongType.GWL_STYLE, (IntPtr)winLong);
            }
            catch
            {
            }
        }

        /// <summary>
        /// 删除标题栏上最大化按纽
        /// </summary>
        /// <param name="window"></param>
        public static void DisableMaxFeatures(Window window)
        {
            // Same steps as DisableMaxMinFeatures, but only the maximize bit is cleared and the
            // minimize button stays.
            try
            {
                WindowInteropHelper hwndSourceH = new WindowInteropHelper(window);

                //获取设置的窗体样式
                int winLong = Win32Api.GetWindowLong(hwndSourceH.Handle, (int)Win32Api.GetWindowLongType.GWL_STYLE);

                //重新设置窗体样式
                winLong &= ~(int)Win32Api.GetWindowLongExStyle.WS_MAXIMIZEBOX;

                Win32Api.SetWindowLong(hwndSourceH.Handle, (int)Win32Api.GetWindowLongType.GWL_STYLE, (IntPtr)winLong);
            }
            catch
            {
            }
        }

        #endregion
    }
}
