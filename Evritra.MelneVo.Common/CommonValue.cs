/*
 * Holds process-wide settings as static members, so every caller shares the same values. Two
 * folder paths under the application's base directory are created on demand whenever they are
 * read. A set of URLs and a version string are fetched from application settings through
 * ConfigAppSettingsHelper on every read. A writable area code starts as "zh-CN", and the remaining
 * members are fixed constants for XML node paths, file names, registry key paths, command
 * switches, limits and timeouts.
 */
using System;
using System.IO;
using Evritra.MelneVo.Entity.Enum;
using Evritra.MelneVo.Entity;


namespace Evritra.MelneVo.Common
{
    /// <summary>
    /// Common variable
    /// </summary>
    public class CommonValue
    {
        /// <summary>
        /// Image save path
        /// </summary>
        public static string DownloadImagePath
        {
            get
            {
                // The path is rebuilt from the base directory on each read and is not cached.
                string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SoftIcons");

                // Creating the folder inside the getter means callers can save files straight into
                // the returned path. A folder that already exists is left untouched.
                if (!Directory.Exists(path))
                {
                    Directory.CreateDirectory(path);
                }
                return path;
            }
        }

        /// <summary>
        /// AreaCode
        /// </summary>
        /// <value>The area code.</value>
        public static string AreaCode
        {
            get
            {
                // Reads and writes go to the shared static field below, so a change made anywhere
                // is seen by every later reader in the process.
                return CommonValue.areaCode;
            }
            set
            {
                CommonValue.areaCode = value;
            }
        }

        /// <summary>
        /// Each URL getter asks ConfigAppSettingsHelper again on every access, so a setting changed
        /// in configuration is picked up without caching.
        /// </summary>
        public static string HomeURL
        {
            get
            {
                return ConfigAppSettingsHelper.GetValue("HomeURL");
            }
        }

        public static string TopURL
        {
            get
            {
                return ConfigAppSettingsHelper.GetValue("TopURL");
            }
        }

        public static string SearchURL
        {
            get
            {
                return ConfigAppSettingsHelper.GetValue("SearchURL");
            }
        }

        public static string CategoryURL
        {
            get 
            {
                return ConfigAppSettingsHelper.GetValue("CategoryURL");
            }
        }

        public static string CurrentVersoin
        {
            get
            {
                return ConfigAppSettingsHelper.GetValue("CurrentVersoin");
            }
        }

        public static string ButtonImagePath
        {
            get
            {
                // Resolves to the Resources and Images folders under the base directory. The
                // button and close images in the message window are loaded from here, and the
                // folder is created if missing, just like DownloadImagePath.
                string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Resources", "Images");

                if (!Directory.Exists(path))
                {
                    Directory.CreateDirectory(path);
                }
                return path;
            }
        }

        public static string LoginURL
        {
            get
            {
                return ConfigAppSettingsHelper.GetValue("LoginURL");
            }
        }

        public static string LogoutURL
        {
            get
            {
                return ConfigAppSettingsHelper.GetValue("LogoutURL");
            }
        }

        public static string RegURL
        {
            get
            {
                return ConfigAppSettingsHelper.GetValue("RegURL");
            }
        }

        public static string LogoutGoBackUrl
        {
            get
            {
                return ConfigAppSettingsHelper.GetValue("LogoutGoBackUrl");
            }
        }


        /// <summary>
        /// Initial value returned by AreaCode until something assigns a different one.
        /// </summary>
        private static string areaCode = "zh-CN";
        /// <summary>
        /// News XML file path
        /// </summary>
        public const string XML_PATH = "Root/Items/Item";

        /// <summary>
        /// Software xml file path
        /// </summary>
        public const string DOWNLOADSOFTWARE_PATH = "root/UserDownloadedSoftware/SoftwareList/Software";
        /// <summary>
        /// Downloaded software list save path
        /// </summary>
        public const string DOWNLOADEDSOFTWARELISTSAVEPATH = "Resources\\DownloadedSoftware.xml";
        /// <summary>
        /// Menu XML File Path
        /// </summary>
        public const string MENUXMLFILE = "Resources\\MenuXMLFile_{0}.xml";
        /// <summary>
        /// Max connections
        /// </summary>
        public const int MAX_CONNCECTIONS_ALLOWED =100;
       
        /// <summary>
        /// Max history value
        /// </summary>
        public const int MAX_HISTORYSTEP = 10;
        /// <summary>
        /// Registry subkey paths are given relative to a hive, and the hive is chosen by the code
        /// that opens them.
        /// </summary>
        public const string INSTALLED_REGISTRYKEY = @"SOFTWARE\INPSDK";
        public const string INSTALLED_WIDGET_REGISTRYKEY = @"SOFTWARE\Evritra\MelneVo\Widget";      
        public const string INSTALLED_EVRITRA_REGISTRYKEY = @"SOFTWARE\Evritra";
        public const string APPSHOP = "APPSHOP";
        /// <summary>
        /// Batch file name paired with the install, remove and widget switches below.
        /// </summary>
        public const string BATCHFILE = "setupq.bat";
        public const string SETUP_COMMAND = "/i";       
        public const string REMOVE_COMMAND = "/u";        
        public const string WIDGET_SETUP = "-s";


        public const int COLOR_BACKGROUND = 247;
      

            
        public const string APP_NAME = "AppShop";
                  
        public const string ALLUSER = "AllUser";

        /// <summary>
        /// The connection timeout is twice the read/write timeout: 30000 against 15000.
        /// </summary>
        public const int CONNECTION_TIMEOUT = 30000;
        public const int READWRITE_TIMEOUT = 15000;

        /// <summary>
        /// Name of a cookie, held here so readers and writers use the same string.
        /// </summary>
        public const string COOKNAME = "net.melnevo.area";

        public const int UM_SHOWWINDOW = 0x0042;
    }
}
