/*
 * Keeps the tool list from ToolList.xml in the application data folder in memory, as one shared
 * instance, and writes it back on save. On first use, the constructor copies the user file to
 * ToolList.Default.xml if no default exists, then loads the entries and fills empty file names
 * from the registry. RestoreToDefaultSetting copies the default back over the user file and
 * reloads it; Save adds an unknown entry and then rewrites the whole file from Items.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Evritra.Portal.Models;
using Evritra.Portal.Log;
using System.Xml;
using System.IO;
namespace Evritra.Portal.Controlers
{
    public class ToolController
    {
        private const string UserSettingName = "ToolList.xml";
        /// <summary>
        /// 默认配置文件
        /// 默认从UserSetting复制而来
        /// 供恢复缺省使用
        /// </summary>
        private const string DefaultSettingName = "ToolList.Default.xml";

        /// <summary>
        /// 工具数目
        /// </summary>
        public const int ItemCount = 6;

        private static ToolController _controller = null;

        private string _userSettingFullPath;
        private string _defaultSettingFullPath;

        private static object _objLock = new object();

        /// <summary>
        /// Double-checked locking: the outer null check skips the lock once the instance exists,
        /// and the inner check stops two threads that both saw null from each building an instance.
        /// </summary>
        public static ToolController GetInstance()
        {
            if (_controller == null)
            {
                lock (_objLock)
                {
                    if(_controller == null)
                    {
                        _controller = new ToolController();
                    }
                }
            }
            return _controller;
        }

        private ToolController()
        {
            _userSettingFullPath = System.IO.Path.Combine(AppHelper.ApplicationData,UserSettingName);
            _defaultSettingFullPath = System.IO.Path.Combine(AppHelper.ApplicationData,DefaultSettingName);

            // Without a user file the list starts empty and no default copy is made, so
            // RestoreToDefaultSetting finds a default only if one was already there.
            if (!System.IO.File.Exists(_userSettingFullPath))
            {
                Logger.GetInstance().WriteLog(LogType.Debug, "[常用工具]用户配置文件:{0}不存在。", new object[] { _userSettingFullPath });
                Items = new List<ToolInfo>();
                return;
            }
            if (!System.IO.File.Exists(_defaultSettingFullPath))
            {
                Logger.GetInstance().WriteLog(
                    LogType.Info, "[常用工具]缺省配置文件:{0}不存在，将使用用户配置文件:{1}为缺省配置文件。", 
                    new object[] { _defaultSettingFullPath, _userSettingFullPath });
                // The default is created from the user file only when it is missing; an existing
                // default is never refreshed here.
                System.IO.File.Copy(_userSettingFullPath, _defaultSettingFullPath, true);
            }
            Items = GetUserSetting();
        }

        /// <summary>
        /// 缓存的配置信息清单
        /// </summary>
        public List<ToolInfo> Items { get; set; }

        /// <summary>
        /// 恢复缺省配置
        /// </summary>
        public void RestoreToDefaultSetting()
        {
            // With no default file, Items is cleared in memory only, and the user file on disk is
            // left as it was.
            if (!System.IO.File.Exists(_defaultSettingFullPath))
            {
                Logger.GetInstance().WriteLog(LogType.Debug, "[常用工具]缺省配置文件:{0}不存在。", new object[] { _defaultSettingFullPath });
                Items = new List<ToolInfo>();
                return;
            }

            System.IO.File.Copy(_defaultSettingFullPath, _userSettingFullPath, true);
            Items = GetUserSetting();
            Logger.GetInstance().WriteLog(LogType.Info, "[常用工具]恢复缺省配置成功。");
        }

        /// <summary>
        /// 获取常用工具信息
        /// </summary>
        /// <returns></returns>
        private List<ToolInfo> GetUserSetting()
        {
            ToolInfo[] items = XmlObjectParser.ParseXml<ToolInfo>(_userSettingFullPath);
            List<ToolInfo> list = new List<ToolInfo>();
            for (int i = 0; i < items.Length; i++)
            {
                // An entry with an empty FileName gets it from its three registry fields. The
                // resolved value is written out by the next SaveSetting, so later loads no longer
                // consult the registry for that entry.
                if (string.IsNullOrEmpty(items[i].FileName))
                {
                    items[i].FileName = Evritra.Portal.FileHelper.GetFileNameFromRegistry(items[i].RegistryKey, items[i].RegistryPath, items[i].RegistryName);
                }
                list.Add(items[i]);
            }
            Logger.GetInstance().WriteLog(LogType.Info, "[常用工具]读取用户配置成功，条目总数{0}。", new object[] { list.Count });
            return list;
        }

        /// <summary>
        /// 如果修改完成则保存到文件
        /// 如果是新加入，则加入到Items集合，并保存到文件
        /// </summary>
        /// <param name="toolInfo"></param>
        public void Save(ToolInfo toolInfo)
        {
            // Contains relies on ToolInfo's Equals, so an item taken from Items and edited in
            // place is not added twice; in either case the whole list is saved.
            if (!Items.Contains(toolInfo))
            {
                Items.Add(toolInfo);
            }
            SaveSetting();
        }
        /// <summary>
        /// 保存配置文件到文件
        /// </summary>
        private void SaveSetting()
        {
            // The user file is rewritten from scratch, with one Tool element per item in Items
            // order and each attribute taken directly from its property; Index is formatted with
            // ToString under the current culture.
            XmlTextWriter writer = new XmlTextWriter(this._userSettingFullPath, System.Text.Encoding.UTF8);
            writer.Formatting = Formatting.Indented;
            writer.WriteStartDocument();
            writer.WriteStartElement("Tools");
            foreach (ToolInfo toolInfo in Items)
            {
                writer.WriteStartElement("Tool");
                writer.WriteAttributeString("Index", toolInfo.Index.ToString());
                writer.WriteAttributeString("Name", toolInfo.Name);
                writer.WriteAttributeString("FileName", toolInfo.FileName);
                writer.WriteAttributeString("RegistryKey", toolInfo.RegistryKey);
                writer.WriteAttributeString("RegistryPath", toolInfo.RegistryPath);
                writer.WriteAttributeString("RegistryName", toolInfo.RegistryName);
                writer.WriteAttributeString("Url", toolInfo.Url);
                writer.WriteAttributeString("UrlIconPath", toolInfo.UrlIconPath);
                writer.WriteEndElement();
            }
            writer.WriteEndElement();
            writer.WriteEndDocument();
            writer.Flush();
            writer.Close();
            Logger.GetInstance().WriteLog(LogType.Info, "[常用工具]保存用户配置成功，条目总数{0}。", new object[] { Items.Count });
        }
    }
}
