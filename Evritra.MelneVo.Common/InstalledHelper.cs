/*
 * Checks whether a downloaded item shows up among the programs listed by
 * RegistryHelper.GetInstalledSoftWare. The check matches by GUID when the item has one and by
 * display name when it does not.
 */
using Evritra.MelneVo.Entity;
using System.Collections.Generic;

namespace Evritra.MelneVo.Common
{
    public class InstalledHelper
    {
        /// <summary>
        /// 获取本机已经安装的软件列表
        /// </summary>
        /// <returns></returns>
        public static List<RegistrySoftwareInfo> GetInstallSoftwareList()
        {
            return RegistryHelper.GetInstalledSoftWare();
        }

        /// <summary>
        /// 是否已经安装
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        public static bool IntallOrNot(DownloadedSoftware item)
        {
            bool installed = false;
            // The list is fetched again on every call and is not cached, so each check sees the
            // current set of installed programs.
            List<RegistrySoftwareInfo> installedList = InstalledHelper.GetInstallSoftwareList();
            foreach (RegistrySoftwareInfo info in installedList)
            {
                // A null or empty SoftwareGuid switches matching to an exact, case-sensitive
                // comparison of DisplayName with SoftwareName. Otherwise only the GUID strings are
                // compared, also exactly.
                if (string.IsNullOrEmpty(item.SoftwareGuid))
                {
                    if (info.DisplayName != item.SoftwareName)
                    {
                        continue;
                    }

                    installed = true;
                    break;
                }
                else
                {
                    if (info.SoftwareGuid != item.SoftwareGuid)
                    {
                        continue;
                    }

                    installed = true;
                    break;
                }
            }

            // The result is false for an empty list or when no entry matches. The first match ends
            // the loop.
            return installed;
        }
    }
}
