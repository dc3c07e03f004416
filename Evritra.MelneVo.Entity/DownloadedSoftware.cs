using System;
using System.Xml.Serialization;
using Evritra.MelneVo.Entity.Enum;

namespace Evritra.MelneVo.Entity
{
    /// <summary>
    /// The XML element is named "Software", not the class name, so stored records depend on this
    /// root name staying unchanged.
    /// </summary>
    [XmlRoot("Software")]
    public class DownloadedSoftware
    {
        /// <summary>
        /// Written only by the IsNeedUpdate setter and read nowhere in this class.
        /// </summary>
        private bool isNeedUpdate;
        /// <summary>
        /// Left at its default of 0 (BaseStatus) until assigned.
        /// </summary>
        private SoftStatus softStatus;
        private SoftStatus updateSoftStatus;
        /// <summary>
        /// 软件ID
        /// </summary>
        public string SoftwareID { get; set; }
        
        /// <summary>
        /// 用户ID
        /// </summary>
        public string UserID { get; set; }
        
        /// <summary>
        /// 机器ID
        /// </summary>
        public string HardwareID { get; set; }
        
        /// <summary>
        /// 软件名称
        /// </summary>
        public string SoftwareName { get; set; }
        
        /// <summary>
        /// 图片链接路径
        /// </summary>
        public string IconPath { get; set; }
        
        /// <summary>
        /// 本地图标路径
        /// </summary>
        public string IconLocalPath { get; set; }
                
        /// <summary>
        /// 软件安装日期
        /// </summary>
        public string DownloadTime { get; set; }
        
        /// <summary>
        /// 获取或设置软件的下载url
        /// </summary>
        public string SoftwareURL { get; set; }
        
        /// <summary>
        /// 获取或设置下载软件产生的流ID
        /// </summary>
        public string FlowId { get; set; }
        
        /// <summary>
        /// 获取或设置指示是否需要更新状态
        /// </summary>
        [XmlIgnore]
        public bool IsNeedUpdate
        {
            // Returns true whenever the two version strings differ by ordinal comparison, so a
            // local version newer than LatestVersion also reads as needing an update; two nulls
            // compare equal and give false.
            get { return !string.Equals(Version, LatestVersion); }
            // The stored value is never read by the getter, so assigning true or false has no
            // effect on what IsNeedUpdate returns.
            set { isNeedUpdate = value; }
        }
        
        /// <summary>
        /// 当前版本
        /// </summary>
        public string Version { get; set; }
        
        /// <summary>
        /// 最新版本  
        /// </summary>
        public string LatestVersion { get; set; }
        
        /// <summary>
        /// 获取或设置软件文件大小
        /// </summary>
        [XmlIgnore]
        public double TotalSize { get; set; }

        /// <summary>
        /// 获取或设置保存文件的路径
        /// </summary>
        public string SavePath { get; set; }
        
        /// <summary>
        /// 获取或设置下载软件的状态，通过xml的序列化方式存储
        /// </summary>
        public SoftStatus SoftStatus
        {
            get { return softStatus; }
            set 
            { 
                softStatus = value;
            }
        }

        /// <summary>
        /// 获取或设置软件类别
        /// </summary>
        public string SoftwareType { get; set; }

        /// <summary>
        /// 获取或设置更新时的状态
        /// </summary>
        public SoftStatus UpdateSoftStatues
        {
            // Serialized like SoftStatus, so an update state survives saving.
            get { return updateSoftStatus; }
            set { updateSoftStatus = value; }
        }

        /// <summary>
        /// 获取或设置软件包大小
        /// </summary>
        public string SoftwareSize { get; set; }

        /// <summary>
        /// 获取或设置软件是否收费(付费)，0位不收费，1位收费
        /// </summary>
        public string IsPay { get; set; }

        /// <summary>
        /// 获取或设置软件服务端语言类型
        /// </summary>
        public string SoftwareLanguage { get; set; }

        /// <summary>
        /// 获取或设置软件详细描述
        /// </summary>
        public string SoftwareDescription { get; set; }

        /// <summary>
        /// 获取或设置软件列表项的GUID
        /// </summary>
        public string SoftwareGuid { get; set; }
    }
}
