/*
 * Wraps file and registry reads so that failures are logged through the shared Logger and come
 * back as a return value, not an exception. The delete and read helpers report failure as false or
 * null. The registry lookup turns a root name into a hive, reads a string value under a subkey,
 * and rewrites some known entries into a command line to run. Nothing is cached, so each call goes
 * to the disk or the registry again.
 */
using Ionic.Zip;
using Evritra.Portal.Log;
using Evritra.Portal.Settings;
using Microsoft.Win32;
using System;
using System.IO;
using System.Security.Cryptography;
using System.Security.Principal;
using System.Text;

namespace Evritra.Portal
{
    public static class FileHelper
    {
        /// <summary>
        /// Success means the file is gone afterwards: an empty name or a missing file also returns
        /// true, and only a delete that throws returns false.
        /// </summary>
        public static bool TryDeleteFile(string file)
        {
            try
            {
                if (!string.IsNullOrEmpty(file) && File.Exists(file))
                {
                    File.Delete(file);
                }
                return true;
            }
            catch (Exception ex)
            {
                Logger.GetInstance().WriteLog(LogType.Error, "删除文件{0}错误:{1}", file, ex.ToString());
                return false;
            }
        }

        /// <summary>
        /// Null, not an empty string, marks a failed read, so a caller can tell an empty file from
        /// an unreadable one.
        /// </summary>
        public static string TryReadFileAllText(string file)
        {
            try
            {
                return File.ReadAllText(file, Encoding.UTF8);
            }
            catch (Exception ex)
            {
                Logger.GetInstance().WriteLog(LogType.Error, "读取文件全部文本{0}错误:{1}", file, ex.ToString());
                return null;
            }
        }

        /// <summary>
        /// Returns null when the root name is not a RegistryRootType value, matched without regard
        /// to case.
        /// </summary>
        public static string GetFileNameFromRegistry(string registryRoot, string registryPath, string registryName)
        {
            try
            {
                // A numeric string also parses here. A number that no case of the switch below
                // handles ends in null, through the logged exception.
                var type = (RegistryRootType)Enum.Parse(typeof(RegistryRootType), registryRoot, true);
                return GetFileNameFromRegistry(type, registryPath, registryName);
            }
            catch
            {
                return null;
            }
        }
        public static string GetFileNameFromRegistry(RegistryRootType registryRootType, string registryPath, string registryName)
        {
            try
            {
                RegistryKey rootKey = null;
                switch (registryRootType)
                {
                    case RegistryRootType.HKEY_CLASSES_ROOT: rootKey = Registry.ClassesRoot; break;
                    case RegistryRootType.HKEY_CURRENT_USER: rootKey = Registry.CurrentUser; break;
                    case RegistryRootType.HKEY_LOCAL_MACHINE: rootKey = Registry.LocalMachine; break;
                    case RegistryRootType.HKEY_USERS: rootKey = Registry.Users; break;
                    case RegistryRootType.HKEY_CURRENT_CONFIG: rootKey = Registry.CurrentConfig; break;
                }

                // A missing subkey leaves this empty string as the result. A missing value makes
                // GetValue return null, so the caller gets null in that case.
                string fileName = string.Empty;
                // An unrecognised root type leaves rootKey null; the resulting exception is logged
                // and null is returned.
                RegistryKey subKey = rootKey.OpenSubKey(registryPath, RegistryKeyPermissionCheck.ReadSubTree);
                if (subKey != null)
                {
                    // The value is cast to string, so a value of another registry type throws and
                    // leads to null.
                    fileName = (string)subKey.GetValue(registryName);
                    subKey.Close();
                }

                // Some entries hold a folder or an agent path, which is rewritten here into the
                // command line to run.
                if (!string.IsNullOrEmpty(fileName))
                {
                    // These rewrites are checked in turn and are not exclusive. For example, a
                    // quoted value "C:\R\UfSeAgnt.exe" becomes C:\R\UfNavi.exe /a UfMNavi.ini.
                    if (fileName.IndexOf("UfSeAgnt.exe") != -1)
                    {
                        // OneKeyRecovery
                        fileName = fileName.Replace("\"", "").Replace("UfSeAgnt.exe", "UfNavi.exe /a UfMNavi.ini");
                    }
                    // With the folder value C:\MR, this yields C:\MR\multiface.exe /backup.
                    if (string.Compare(registryPath, "software\\evritra\\multirecover", true) == 0)
                    {
                        // OneKeyRecovery
                        fileName = Path.Combine(fileName, "multiface.exe");
                        fileName += " /backup";
                    }
                    // For any path containing Kingsoft, in any case, the value is taken as a
                    // folder and kav32.exe is appended.
                    if (registryPath.IndexOf("Kingsoft", StringComparison.InvariantCultureIgnoreCase) >= 0)
                    {
                        fileName = Path.Combine(fileName, "kav32.exe");
                    }
                }

                return fileName;
            }
            catch (Exception ex)
            {
                Logger.GetInstance().WriteLog(LogType.Error, ex.ToString());
                return null;
            }
        }
    }
}
