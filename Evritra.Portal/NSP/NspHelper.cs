using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Xml;
using Evritra.Portal.Log;
using Evritra.Portal.Settings;

namespace Evritra.Portal.NSP
{
    /// <summary>
    /// Asks the NSP service named by the [nsp] settings. Each call is a GET of
    /// ServerURL?method=...&amp;machineId=...&amp;clientType=...&amp;clientVersion=... answered by XML whose
    /// Result element holds an NspResult code.
    /// </summary>
    public static class NspHelper
    {
        private const int ServiceListTimeout = 30 * 1000;

        public static bool IsUserRegisted(int timeoutMs)
        {
            XmlDocument doc = Request("IsUserRegisted", timeoutMs);
            return doc != null && GetResult(doc) == NspResult.NSP_SUCCESS;
        }

        /// <summary>
        /// One SERVICE_INFO for each Service element; false when the service fails or answers no success.
        /// </summary>
        public static bool GetServiceInfoList(out List<SERVICE_INFO> serviceInfoList)
        {
            serviceInfoList = new List<SERVICE_INFO>();
            XmlDocument doc = Request("GetServiceInfoList", ServiceListTimeout);
            if (doc == null || GetResult(doc) != NspResult.NSP_SUCCESS)
            {
                return false;
            }
            foreach (XmlNode node in doc.SelectNodes("//Service"))
            {
                SERVICE_INFO serviceInfo = new SERVICE_INFO();
                serviceInfo.ServiceID = node.Attributes["ServiceID"].Value;
                serviceInfo.ServiceName = node.Attributes["ServiceName"].Value;
                serviceInfo.Status = Convert.ToUInt16(node.Attributes["Status"].Value);
                serviceInfoList.Add(serviceInfo);
            }
            return true;
        }

        private static NspResult GetResult(XmlDocument doc)
        {
            XmlNode resultNode = doc.SelectSingleNode("//Result");
            int result;
            if (resultNode == null || !int.TryParse(resultNode.InnerText, out result))
            {
                return NspResult.NSP_FAIL;
            }
            return (NspResult)result;
        }

        private static XmlDocument Request(string method, int timeoutMs)
        {
            try
            {
                string url = string.Format("{0}?method={1}&machineId={2}&clientType={3}&clientVersion={4}",
                    NspSetting.ServerUrl, method, Uri.EscapeDataString(AppHelper.MachineId),
                    Uri.EscapeDataString(NspSetting.ClientType ?? string.Empty),
                    Uri.EscapeDataString(NspSetting.ClientVersion ?? string.Empty));
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
                request.Timeout = timeoutMs;
                using (WebResponse response = request.GetResponse())
                using (Stream stream = response.GetResponseStream())
                {
                    XmlDocument doc = new XmlDocument();
                    doc.XmlResolver = null;
                    doc.Load(stream);
                    return doc;
                }
            }
            catch (Exception ex)
            {
                Logger.GetInstance().WriteLog(LogType.Error, "[NSP]{0}调用失败:{1}", method, ex.ToString());
                return null;
            }
        }
    }
}
