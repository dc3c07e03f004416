using System;
using System.Xml;
using Evritra.MelneVo.Common;

namespace Evritra.MelneVo.ServiceProxy
{
    /// <summary>
    /// 安装报告参数
    /// </summary>
    public static class ParameterXmlHelper
    {
        /// <summary>
        /// The install report: who installed which software on which machine, and when.
        /// </summary>
        public static string GetParameterXml(string userId, string softwareId)
        {
            XmlDocument doc = new XmlDocument();
            XmlElement root = doc.CreateElement("Parameter");
            doc.AppendChild(root);
            Add(root, "UserID", userId);
            Add(root, "SoftwareID", softwareId);
            Add(root, "HardwareID", HardwareHelper.GetLocalMac());
            Add(root, "InstallTime", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
            return doc.OuterXml;
        }

        private static void Add(XmlElement parent, string name, string value)
        {
            parent.AppendChild(parent.OwnerDocument.CreateElement(name)).InnerText = value ?? string.Empty;
        }
    }
}
