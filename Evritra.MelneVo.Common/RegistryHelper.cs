/*
 * Reads product entries from the local machine registry and manages a program's value under the
 * machine-wide Run key. GetInstalledSoftWare turns subkeys into RegistrySoftwareInfo items.
 * SetAutoStart writes or deletes a Run value, and GetAutoStart tests whether one exists. Failures
 * in all three go to ExceptionHandler, so callers see a partial list or false instead of an
 * exception.
 */
using System;
using System.Collections.Generic;
using Microsoft.Win32;
using Evritra.MelneVo.Entity;

namespace Evritra.MelneVo.Common
{
    public class RegistryHelper
    {
        /// <summary>
        /// Reads three HKLM roots in a fixed order: INPSDK, then Widget, then Evritra. Each subkey
        /// becomes one entry. On any exception it returns what was collected so far, never null.
        /// </summary>
        public static List<RegistrySoftwareInfo> GetInstalledSoftWare()
        {            
            List<RegistrySoftwareInfo> list = new List<RegistrySoftwareInfo>();
            // These HKLM\SOFTWARE paths follow the registry view of the process, so a 32-bit
            // process on 64-bit Windows reads the WOW6432Node copies.
            try
            {
                //LocalMachine\SOFTWARE\INPSDK
                RegistryKey inpsdkKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey("SOFTWARE\\INPSDK");
                //LocalMachine\SOFTWARE\Evritra\MelneVo\Widget
                RegistryKey widgetKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey("SOFTWARE\\Evritra\\MelneVo\\Widget");
                //LocalMachine\SOFTWARE\Evritra\
                RegistryKey evritraKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey("SOFTWARE\\Evritra");


                // OpenSubKey returns null for an absent root, so that root adds nothing and the
                // next one is still read.
                if (inpsdkKey != null)
                {
                    string[] subKeyName = inpsdkKey.GetSubKeyNames();
                    foreach (string item in subKeyName)
                    {
                        RegistrySoftwareInfo softwareInfo = new RegistrySoftwareInfo();
                        // The subkey name is stored as it is, whether or not it looks like a GUID.
                        softwareInfo.SoftwareGuid = item;
                        RegistryKey subKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey("SOFTWARE\\INPSDK\\" + item);

                        // Each value is read on its own, so a subkey with DisplayName "X" but no
                        // DisplayVersion still yields an entry, with the version left at its
                        // default.
                        if (subKey != null && subKey.GetValue("DisplayName") != null)
                        {
                            softwareInfo.DisplayName = subKey.GetValue("DisplayName").ToString();
                        }
                        if (subKey != null && subKey.GetValue("DisplayVersion") != null)
                        {
                            softwareInfo.DisplayVersion = subKey.GetValue("DisplayVersion").ToString();
                        }
                        list.Add(softwareInfo);
                    }
                }
                if (widgetKey != null)
                {
                    string[] subKeyName = widgetKey.GetSubKeyNames();
                    foreach (string item in subKeyName)
                    {
                        RegistrySoftwareInfo softwareInfo = new RegistrySoftwareInfo();
                        softwareInfo.SoftwareGuid = item;
                        // Each subkey is reopened by its full path from the root rather than
                        // through widgetKey.
                        RegistryKey subKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey("SOFTWARE\\Evritra\\MelneVo\\Widget\\" + item);

                        if (subKey != null && subKey.GetValue("DisplayName") != null)
                        {
                            softwareInfo.DisplayName = subKey.GetValue("DisplayName").ToString();
                        }
                        if (subKey != null && subKey.GetValue("DisplayVersion") != null)
                        {
                            softwareInfo.DisplayVersion = subKey.GetValue("DisplayVersion").ToString();
                        }
                        list.Add(softwareInfo);
                    }
                }
                // Lists every direct subkey of SOFTWARE\Evritra, including MelneVo when present.
                // Nothing removes duplicates across the three roots.
                if (evritraKey != null)
                {
                    string[] subKeyName = evritraKey.GetSubKeyNames();
                    foreach (string item in subKeyName)
                    {
                        RegistrySoftwareInfo softwareInfo = new RegistrySoftwareInfo();
                        softwareInfo.SoftwareGuid = item;
                        RegistryKey subKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey("SOFTWARE\\Evritra\\" + item);

                        if (subKey != null && subKey.GetValue("DisplayName") != null)
                        {
                            softwareInfo.DisplayName = subKey.GetValue("DisplayName").ToString();
                        }
                        if (subKey != null && subKey.GetValue("DisplayVersion") != null)
                        {
                            softwareInfo.DisplayVersion = subKey.GetValue("DisplayVersion").ToString();
                        }
                        list.Add(softwareInfo);
                    }
                }

                return list;



            }
            catch (Exception ex)
            {
                // Exceptions such as a security error on opening a key are logged, and entries
                // already added stay in the result.
                ExceptionHandler.HandleException("GetInstalledSoftWare", ex, "UI Policy");
                return list;
            }
        }

        /// <summary>
        /// Set software start up with computer or not by modify registry
        /// </summary>
        /// <param name="isAutoStart">isAutoStart</param>
        /// <param name="fileName">file name</param>
        /// <param name="fullPath">full path</param>
        /// <returns>success or failed</returns>
        public static bool SetAutoStart(bool isAutoStart, string fileName, string fullPath)
        {
            // Declared outside the try so the finally block can close it on every path.
            RegistryKey rk = null;
            try
            {
                // LOCAL_MACHINE\SOFTWARE\Microsoft\Windows\CurrentVersion\Run
                rk = Registry.LocalMachine.OpenSubKey("SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Run", true);
                // OpenSubKey with writable true returns null when the key is missing, and
                // CreateSubKey then creates it and opens it for writing. Lacking rights to HKLM
                // throws, which ends in false.
                if (rk == null)
                {
                    rk = Registry.LocalMachine.CreateSubKey("SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Run");
                }
                if (isAutoStart)
                {
                    // The value name is fileName and its data is fullPath. An existing value with
                    // that name is overwritten.
                    rk.SetValue(fileName, fullPath);
                }
                else
                {
                    // DeleteValue without a second argument throws ArgumentException when the
                    // value is absent, so turning off an entry that is not there returns false.
                    rk.DeleteValue(fileName);
                }
                rk.Close();
            }
            catch (Exception ex)
            {

                ExceptionHandler.HandleException("SetAutoStart", ex, "UI Policy");
                return false;
            }
            finally
            {
                if (rk != null)
                {
                    rk.Close();
                }
            }
            // true means the write or delete finished without an exception.
            return true;
        }

        /// <summary>
        /// get is widget autostart
        /// </summary>
        /// <returns>when has the value return true ,else return false</returns>
        public static bool GetAutoStart(string keyName)
        {
            RegistryKey rk = null;
            try
            {
                bool result = false;
                // LOCAL_MACHINE\SOFTWARE\Microsoft\Windows\CurrentVersion\Run
                rk = Registry.LocalMachine.OpenSubKey("SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Run", false);
                // A missing Run key means nothing is registered, so the result is false.
                if (rk == null)
                {
                    return result;
                }
                // Only the presence of the value counts, and its data is not compared with any
                // path.
                if (rk.GetValue(keyName) != null)
                {
                    result = true;
                }

                rk.Close();
                return result;

            }
            catch (Exception ex)
            {
                // A failure also yields false, so callers cannot tell it apart from not
                // registered.
                ExceptionHandler.HandleException("GetAutoStart", ex, "UI Policy");
                return false;
            }
            finally
            {
                if (rk != null)
                {
                    rk.Close();
                }
            }
        }
    }
}
