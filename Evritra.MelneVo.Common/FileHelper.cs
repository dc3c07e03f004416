/*
 * Groups static file helpers for downloads and installs. They build temporary save paths under the
 * current user's download folder and pick free "(n)" names when a target already exists. They also
 * hand archives to GZipHelper for unpacking into a sibling folder, measure download progress, and
 * read install and uninstall result codes from INI-format logs through the Windows profile API.
 * Rename, delete and folder-delete failures go to ExceptionHandler and are not rethrown.
 */
namespace Evritra.MelneVo.Common
{
    using ICSharpCode.SharpZipLib.Zip;
    using Evritra.MelneVo.Common.GlobleVariables;
    using Evritra.MelneVo.Entity;
    using Evritra.MelneVo.Entity.Enum;
    using Evritra.MelneVo.ServiceProxy;
    using System;
    using System.IO;
    using System.Runtime.InteropServices;

    public class FileHelper
    {
        /// <summary>
        /// Win32 call that returns the integer stored under the key in the given section of an
        /// INI-format file, or def when the key or file is missing.
        /// </summary>
        [DllImport("kernel32.dll")]
        public static extern int GetPrivateProfileInt(string section, string key, int def, string filePath);
        /// <summary>
        /// Asks the service for the user's downloaded-software record as XML, converts it to an
        /// entity and returns its URL.
        /// </summary>
        public static string GetSoftURL(string softId)
        {
            ServiceProxy proxy = new ServiceProxy();
            string xmlContent = proxy.GetUserDownloaded(softId);
            DownloadedSoftware item = DownloadedSoftXMLHelper.XMLToEntityDownloadedSoft(xmlContent);
            return item.SoftwareURL;
        }

        /// <summary>
        /// Finds the first free name by inserting "(index)" before the extension, recursing with
        /// the next index while that name exists. Example: report.zip with report(1).zip already
        /// taken yields report(2).zip. When destFileName itself does not exist, the result is an
        /// empty string.
        /// </summary>
        private static void GetNewFileName(string destFileName, out string newFileName, int index)
        {
            newFileName = string.Empty;
            if (File.Exists(destFileName))
            {
                string directoryPath = Path.GetDirectoryName(destFileName);
                string fileName = Path.GetFileNameWithoutExtension(destFileName);
                string fileExtension = Path.GetExtension(destFileName);
                fileName = string.Format(fileName + "({0})" + fileExtension, index);
                string name = Path.Combine(directoryPath, fileName);
                if (File.Exists(name))
                {
                    GetNewFileName(destFileName, out newFileName, ++index);
                }
                else
                {
                    newFileName = name;
                }
            }
        }

        /// <summary>
        /// Uses the same search but strips two extensions, so the number goes before both. Example:
        /// app.exe.temp becomes app(1).exe.temp rather than app.exe(1).temp, and app.temp becomes
        /// app(1).temp.
        /// </summary>
        private static void GetNewSavePath(string sourceSavePath, out string newSavePath, int index)
        {
            newSavePath = string.Empty;
            if (File.Exists(sourceSavePath))
            {
                string directoryPath = Path.GetDirectoryName(sourceSavePath);
                string fileName = Path.GetFileNameWithoutExtension(sourceSavePath);
                string fileExtension = Path.GetExtension(sourceSavePath);
                fileExtension = Path.GetExtension(fileName) + fileExtension;
                fileName = Path.GetFileNameWithoutExtension(fileName);
                fileName = string.Format(fileName + "({0})" + fileExtension, index);
                string name = Path.Combine(directoryPath, fileName);
                if (File.Exists(name))
                {
                    GetNewSavePath(sourceSavePath, out newSavePath, ++index);
                }
                else
                {
                    newSavePath = name;
                }
            }
        }

        public static string GetSavePath(string url)
        {
            return GetSavePath(url, false);
        }

        /// <summary>
        /// Appends the url's last path segment plus ".temp", or ".upgrade" for upgrades, to
        /// DownloadUserPath. Example: a url ending in tool.zip gives tool.zip.temp inside the
        /// user's download folder. An empty url or an unset download folder gives an empty string.
        /// </summary>
        private static string GetSavePath(string url, bool isUpgrade)
        {
            if (!string.IsNullOrEmpty(url))
            {
                string fileName = Path.GetFileName(url);
                string downloadUserPath = SystemSettings.DownloadUserPath;
                if (string.IsNullOrEmpty(downloadUserPath))
                {
                    return string.Empty;
                }
                if (isUpgrade)
                {
                    return Path.Combine(downloadUserPath, fileName + ".upgrade");
                }
                return Path.Combine(downloadUserPath, fileName + ".temp");
            }
            return string.Empty;
        }

        public static string GetSavePathForUpgrade(string url)
        {
            return GetSavePath(url, true);
        }

        [DllImport("kernel32.dll")]
        public static extern int WritePrivateProfileString(string lpApplicationName, string lpKeyName, string lpString, string lpFileName);

        /// <summary>
        /// Moves the source, file or directory, to destFileName, or to its first free "(n)" variant
        /// when that name exists, and returns the path used. Any failure is reported and yields an
        /// empty string.
        /// </summary>
        public static string RenameFile(string sourceFileName, string destFileName)
        {
            try
            {
                if (File.Exists(destFileName))
                {
                    GetNewFileName(destFileName, out destFileName, 1);
                }
                Directory.Move(sourceFileName, destFileName);
                return destFileName;
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException("RenameFile", ex, "UI Policy");
                return string.Empty;
            }
        }

        public static string RenameSavePath(string url)
        {
            string newSavePath = string.Empty;
            // Returns the first free "(n)" variant of the url's .temp save path when that path
            // exists, otherwise an empty string; nothing is renamed here.
            string sourceSavePath = GetSavePath(url);
            if (File.Exists(sourceSavePath))
            {
                GetNewSavePath(sourceSavePath, out newSavePath, 1);
            }
            return newSavePath;
        }

        /// <summary>
        /// Success means GZipHelper reported an empty message; any other message is returned
        /// through errMsg together with false.
        /// </summary>
        public static bool UnCompressZipFile(string zipFilePath, out string errMsg)
        {
            string errMessage = string.Empty;
            string unCompressFolderName = GetDirectoryPath(zipFilePath);
            GZipHelper.UnCompressZipFile(zipFilePath, unCompressFolderName, out errMessage);
            if (errMessage != string.Empty)
            {
                errMsg = errMessage;
                return false;
            }
            errMsg = string.Empty;
            return true;
        }

        /// <summary>
        /// Turns a file path into a sibling folder path named after the file without its extension.
        /// Example: C:\d\pkg.zip gives C:\d\pkg. A relative path is resolved against the current
        /// directory first.
        /// </summary>
        public static string GetDirectoryPath(string fileName)
        {
            string full = Path.GetFullPath(fileName);
            return Path.Combine(Path.GetDirectoryName(full), Path.GetFileNameWithoutExtension(fileName));
        }

        /// <summary>
        /// Icons are stored flat under DownloadImagePath by the url's last path segment, so two
        /// urls ending in the same file name share one path.
        /// </summary>
        public static string GetDownloadIconPath(string url)
        {
            return Path.Combine(CommonValue.DownloadImagePath, Path.GetFileName(url));
        }

        /// <summary>
        /// Returns the truncated percentage of totalFileSize, a numeric string, that already exists
        /// locally. Example: 2,499,999 bytes of "10000000" gives 24. A missing file, or a total
        /// that fails to parse or is zero, gives 0. A local file larger than the total also reports
        /// 0 instead of a value over 100.
        /// </summary>
        public static int CalculateProgress(string localFileName, string totalFileSize)
        {
            int progressValue = 0;
            if (File.Exists(localFileName))
            {
                long localFileSize = 0L;
                double totalSize = 0.0;
                FileStream resumeFileStream = File.OpenRead(localFileName);
                localFileSize = resumeFileStream.Length;
                if (double.TryParse(totalFileSize, out totalSize))
                {
                    if (totalSize == 0.0)
                    {
                        resumeFileStream.Close();
                        return progressValue;
                    }
                    progressValue = (int)((localFileSize / totalSize) * 100.0);
                    if (progressValue > 100)
                    {
                        progressValue = 0;
                    }
                }
                resumeFileStream.Close();
            }
            return progressValue;
        }

        /// <summary>
        /// Reads ResultCode from the ResponseResult section of Setup.log in the install folder.
        /// Only 0 means Succeed; a missing log or key gives the default 1, which maps to Failed.
        /// </summary>
        public static InstallResult CheckInstalled(string installPath)
        {
            InstallResult result = InstallResult.Failed;
            string installLogPath = Path.Combine(installPath, "Setup.log");
            int code = GetPrivateProfileInt("ResponseResult", "ResultCode", 1, installLogPath);
            switch (code)
            {
                case 0:
                    result = InstallResult.Succeed;
                    break;
            }
            return result;
        }

        /// <summary>
        /// Tests only that Setup.log exists, not what it contains.
        /// </summary>
        public static bool CheckLog(string installPath)
        {
            string installLogPath = Path.Combine(installPath, "Setup.log");
            return File.Exists(installLogPath);
        }

        /// <summary>
        /// Applies the same check to uninstall.log: true only for ResultCode 0, and false when the
        /// file or key is missing.
        /// </summary>
        public static bool CheckUnInstalled(string installPath)
        {
            bool isSuccess = false;
            string installLogPath = Path.Combine(installPath, "uninstall.log");
            int code = GetPrivateProfileInt("ResponseResult", "ResultCode", 1, installLogPath);
            switch (code)
            {
                case 0:
                    isSuccess = true;
                    break;
            }
            return isSuccess;
        }

        public static void DeleteFile(string fileName)
        {
            try
            {
                if (File.Exists(fileName))
                {
                    // Clearing attributes first lets a read-only file be deleted.
                    File.SetAttributes(fileName, FileAttributes.Normal);
                    File.Delete(fileName);
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException("DeleteFile", ex, "UI Policy");
            }
        }

        /// <summary>
        /// Deletes the files directly inside the folder, then the folder itself. Subfolders are not
        /// removed, so a folder that has any makes Directory.Delete throw, and that error is
        /// reported and swallowed.
        /// </summary>
        public static void DeleteFolder(string directory)
        {
            try
            {
                if (Directory.Exists(directory))
                {
                    string[] fileList = Directory.GetFiles(directory);
                    foreach (string file in fileList)
                    {
                        File.Delete(file);
                    }
                    Directory.Delete(directory);
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException("DeleteFolder", ex, "UI Policy");
            }
        }

        /// <summary>
        /// Writes the first two bytes as their decimal values joined into one string and compares
        /// it with a fixed set of signatures. A file shorter than two bytes, an unreadable path or
        /// any other error returns false.
        /// </summary>
        public static bool IsPicture(string filePath)
        {
            try
            {
                FileStream fs = new FileStream(filePath, FileMode.Open, FileAccess.Read);
                BinaryReader r = new BinaryReader(fs);
                string bx;
                byte buffer = r.ReadByte();
                bx = buffer.ToString();
                buffer = r.ReadByte();
                bx = bx + buffer.ToString();
                r.Close();
                fs.Close();
                if (bx == "255216" || bx == "7173" || bx == "6677" || bx == "13780")
                {
                    return true;
                }
                return false;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// A widgetinfo.xml in the folder overrides the given category with the Widget enum value
        /// as a number string. Otherwise the given category is returned, or an empty string when it
        /// is null or empty.
        /// </summary>
        public static string CheckType(string path, string categoryType)
        {
            string xmlPath = Path.Combine(path, "widgetinfo.xml");
            if (File.Exists(xmlPath))
            {
                return ((int)CategoryType.Widget).ToString();
            }
            if (!string.IsNullOrEmpty(categoryType))
            {
                return categoryType;
            }
            return string.Empty;
        }
    }
}
