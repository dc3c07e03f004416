/*
 * Loads a two-level menu description from an XML file next to the program and exposes it through
 * one lazily created, process-wide instance. GetInstance builds the object on first use, and the
 * constructor calls GetCacheSetting once, so the file is read a single time per process.
 * GetCacheSetting parses the document. For each Menu element it calls GetMenu for the menu's own
 * attributes and GetSubMenu for its SubMenu children, then appends the result to Menus in document
 * order. Both readers match attributes by lower-cased name, copy them into model properties and
 * parse index values as integers.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Evritra.Portal.Models;
using Evritra.Portal.Log;
using System.IO;
using System.Xml;
namespace Evritra.Portal.Controlers
{
    /// <summary>
    /// 扬天应用配置信息
    /// </summary>
    public class YangtianAppController
    {
        #region Methods
        /// <summary>
        /// 类的构造器
        /// </summary>
        private YangtianAppController()
        {
            // The menu file is read from the start location, not from application data, and is
            // loaded once when the singleton is created.
            _settingFile = System.IO.Path.Combine(AppHelper.StartLocation, "YangtianAppSetting.xml");
            GetCacheSetting();
        }
        /// <summary>
        /// 获取本类的单例对象
        /// </summary>
        /// <returns></returns>
        public static YangtianAppController GetInstance()
        {
            // The outer check skips the lock once the instance exists. The inner check stops two
            // threads that both passed the first test from each building an instance.
            if (_controller == null)
            {
                lock (_objLock)
                {
                    if (_controller == null)
                    {
                        // If the constructor throws, for example an IO error that is not an
                        // XmlException, _controller stays null and the next call tries again.
                        _controller = new YangtianAppController();
                    }
                }
            }
            return _controller;
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// 获取缓存的设置信息
        /// </summary>
        private void GetCacheSetting()
        {
            // A missing or malformed file leaves Menus null, so callers must handle null as well
            // as an empty list.
            if (!File.Exists(_settingFile))
            {
                Logger.GetInstance().WriteLog(LogType.Error, "[扬天应用]设置文件{0}不存在。", new object[] { _settingFile });
                return;
            }

            XmlDocument doc = new XmlDocument();
            // With no resolver, Load does not fetch external references such as an external DTD.
            doc.XmlResolver = null;
            try
            {
                // The reader decodes the file as UTF-8 unless it starts with a byte-order mark
                // that names another encoding.
                using (System.IO.StreamReader reader = new System.IO.StreamReader(_settingFile, System.Text.Encoding.UTF8))
                {
                    doc.Load(reader);
                }
            }
            catch(XmlException err)
            {
                // Only XML parse errors are caught here. Other exceptions from reading the file
                // leave this method and the constructor.
                Logger.GetInstance().WriteLog(LogType.Error,"Yangtian Application Setting file error: {0}", new object[]{err.ToString()});
                return;
            }
            
            // The "//Menu" query finds Menu elements at any depth, not only children of the root.
            XmlNodeList nodes = doc.SelectNodes("//Menu");
            // A valid file with no Menu elements gives an empty list here rather than null.
            Menus = new List<YangtianMenu>();
            YangtianMenu menu;
            foreach (XmlNode node in nodes)
            {
                // SelectNodes returns only real nodes, so GetMenu gets a non-null node and returns
                // a new menu.
                menu = GetMenu(node);
                // Menus and submenus keep document order. The parsed Index values are stored, but
                // nothing here sorts by them.
                menu.YangtianSubMenus = GetSubMenu(node);
                Menus.Add(menu);
            }
        }

        /// <summary>
        /// 获取一级菜单
        /// </summary>
        /// <param name="node"></param>
        /// <returns></returns>
        private YangtianMenu GetMenu(XmlNode node)
        {
            if (node == null)
            {
                return null;
            }
            YangtianMenu menu = new YangtianMenu();
            int index;
            // If an element has the same attribute name in two casings, such as Name and name, the
            // later attribute overwrites the earlier one.
            foreach (XmlAttribute attribute in node.Attributes)
            {
                // Attribute names are matched without regard to case; unknown attributes are
                // ignored.
                switch (attribute.Name.ToLowerInvariant())
                {
                    case "name":
                        {
                            menu.Name = attribute.Value;
                        }
                        break;
                    case "display":
                        {
                            menu.DisplayName = attribute.Value;
                        }
                        break;
                    case "index":
                        {
                            index = 0;
                            // A missing or unparseable index leaves 0.
                            int.TryParse(attribute.Value, out index);
                            // For example, index="12" gives 12, while "1.5" or "x" gives 0.
                            menu.Index = index;
                        }
                        break;
                    default:break;
                }
            }

            // The icon comes from the Url attribute of a child Icon element; a menu without one
            // has no icon.
            XmlNode iconNode = node.SelectSingleNode("Icon");
            if (iconNode != null && string.IsNullOrEmpty(iconNode.Value))
            {
                menu.Icon = iconNode.Attributes["Url"].Value;
            }
            return menu;
        }
        /// <summary>
        /// 获取二级菜单信息
        /// </summary>
        /// <param name="node"></param>
        /// <returns></returns>
        private List<YangtianSubMenu> GetSubMenu(XmlNode node)
        {
            if (node == null)
            {
                return null;
            }
            // The relative path selects only direct SubMenu children of this Menu. A SubMenu
            // nested deeper is not collected for it.
            XmlNodeList nodes = node.SelectNodes("SubMenu");
            List<YangtianSubMenu> subMenus = new List<YangtianSubMenu>();
            YangtianSubMenu subMenu;

            int index;
            // Each SubMenu element produces one entry, even when it has no recognised attributes;
            // those properties keep their defaults.
            foreach (XmlNode subMenuNode in nodes)
            {
                subMenu = new YangtianSubMenu();
                foreach (XmlAttribute attribute in subMenuNode.Attributes)
                {
                    switch (attribute.Name.ToLowerInvariant())
                    {
                        case "name":
                            {
                                subMenu.Name = attribute.Value;
                            }
                            break;
                        case "display":
                            {
                                subMenu.DisplayName = attribute.Value;
                            }
                            break;
                        case "index":
                            {
                                index = 0;
                                int.TryParse(attribute.Value, out index);
                                subMenu.Index = index;
                            }
                            break;
                        case "actiontype":
                            {
                                // Matched without regard to case; an unknown action name keeps
                                // the default action.
                                YangtianSubMenuActions action;
                                // Enum.TryParse also accepts numeric text, so "2" succeeds even
                                // when no named action has that value. A comma-separated list of
                                // names is combined into one value.
                                if (System.Enum.TryParse(attribute.Value, true, out action))
                                {
                                    subMenu.ActionType = action;
                                }
                            }
                            break;
                        case "filename":
                            {
                                subMenu.FileName = attribute.Value;
                            }
                            break;
                        case "registrykey":
                            {
                                subMenu.RegistryKey = attribute.Value;
                            }
                            break;
                        case "registrypath":
                            {
                                subMenu.RegistryPath = attribute.Value;
                            }
                            break;
                        // The attribute is "keyname", unlike "registryname" in the tool list.
                        case "keyname":
                            {
                                subMenu.KeyName = attribute.Value;
                            }
                            break;
                        case "version":
                            {
                                subMenu.Version = attribute.Value;
                            }
                            break;
                        default:break;
                    }
                }
                subMenus.Add(subMenu);
            }
            return subMenus;
        }
        #endregion

        #region Properties
        /// <summary>
        /// 获取或者设置菜单信息
        /// </summary>
        public List<YangtianMenu> Menus
        {
            // The public setter lets callers replace the list, and nothing reloads it from the
            // file after construction.
            get;
            set;
        }
        #endregion

        #region Fields
        /// <summary>
        /// 设置文件名
        /// </summary>
        private string _settingFile;
        /// <summary>
        /// Both statics are shared by all callers. _objLock guards only the creation of the
        /// instance, not reads or writes of Menus.
        /// </summary>
        private static YangtianAppController _controller = null;
        private static object _objLock = new object();
        #endregion
    }
}
