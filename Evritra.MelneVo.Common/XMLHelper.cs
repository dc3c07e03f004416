/*
 * Static XML helpers for menus, typed objects and install descriptors. The first group loads a
 * per-language menu file and builds a MenuItemEntity tree by recursing through the children of
 * Item nodes. The second turns XML strings into typed objects with XmlSerializer, one object per
 * node picked by an XPath, and writes objects or lists back out as indented fragments, optionally
 * wrapped in a List root with a declaration. The last two methods read a softinfo.xml or
 * Widgetinfo.xml descriptor from a folder into an info object. Every XmlDocument gets a null
 * XmlResolver before loading, so external DTDs and entities are not fetched.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml.Serialization;
using System.IO;
using Evritra.MelneVo.Entity;
using System.Xml;
using System.Windows.Forms;
using Evritra.MelneVo.Entity.Enum;

namespace Evritra.MelneVo.Common
{
    /// <summary>
    /// XML操作类
    /// </summary>
    public static class XMLHelper
    {
        #region 私有属性
        /// <summary>
        /// 菜单的XML数据文件
        /// </summary>
        private static readonly string MENU_XML_FILE = Path.Combine(Application.StartupPath, @"Resources\MenuXMLFile_{0}.xml");
        #endregion

        /// <summary>
        /// 从XML文档中获取不同的菜单信息，返回到菜单列表
        /// </summary>
        /// <returns></returns>
        public static List<MenuItemEntity> GetEntityListFromDoc()
        {
            // The file is loaded and turned back into a string, which XMLToEntityList then parses
            // again. The path picks only the top-level Item nodes under Root/Items; deeper levels
            // come from the recursion in CreateSubItem.
            string xmlString = GetXMLFromDoc();
            return XMLToEntityList(xmlString, "Root/Items/Item");
        }

        /// <summary>
        /// XML字符串转换为菜单Entity列表
        /// </summary>
        /// <param name="xml"></param>
        /// <param name="selectPath"></param>
        public static List<MenuItemEntity> XMLToEntityList(string xml, string selectPath)
        {
            List<MenuItemEntity> list = new List<MenuItemEntity>();
            // An empty string gives an empty list. A null string throws NullReferenceException
            // here.
            if (xml.Length > 0)
            {
                XmlDocument xDoc = new XmlDocument();
                xDoc.XmlResolver = null;
                //用xml字符串加载XML实例
                xDoc.LoadXml(xml);
                // When no node matches, SelectNodes gives an empty list, and CreateSubItem returns
                // an empty menu list for it.
                XmlNodeList xnList = xDoc.SelectNodes(selectPath);

                list = CreateSubItem(xnList);
            }

            return list;
        }

        /// <summary>
        /// 创建二级菜单
        /// </summary>
        /// <param name="subNodeList"></param>
        /// <returns></returns>
        private static List<MenuItemEntity> CreateSubItem(XmlNodeList subNodeList)
        {
            List<MenuItemEntity> subList = new List<MenuItemEntity>();
            if (subNodeList != null && subNodeList.Count > 0)
            {
                MenuItemEntity itemEntity;
                foreach (XmlNode xmlNode in subNodeList)
                {
                    itemEntity = new MenuItemEntity();
                    // Nodes without attributes, such as text or comment nodes (their Attributes is
                    // null), and elements missing an attribute get an empty string for that field.
                    itemEntity.Name = xmlNode.Attributes != null && xmlNode.Attributes["name"] != null ? xmlNode.Attributes["name"].Value : string.Empty;
                    itemEntity.Url = xmlNode.Attributes != null && xmlNode.Attributes["url"] != null ? xmlNode.Attributes["url"].Value : string.Empty;
                    itemEntity.Title = xmlNode.Attributes != null && xmlNode.Attributes["title"] != null ? xmlNode.Attributes["title"].Value : string.Empty;
                    if (xmlNode.Attributes != null && xmlNode.Attributes["opentype"] != null)
                    {
                        // The opentype value is matched against the MenuItemType names without
                        // regard to case, so "embedded" gives MenuItemType.Embedded. An unknown
                        // value makes Enum.Parse throw ArgumentException, which aborts the whole
                        // menu load.
                        itemEntity.OpenType = (MenuItemType)Enum.Parse(typeof(MenuItemType), xmlNode.Attributes["opentype"].Value, true);
                    }
                    else
                    {
                        itemEntity.OpenType = MenuItemType.Embedded;
                    }
                    // Only nodes named Item recurse. Every child node of an Item becomes an entry,
                    // whatever its name or node type, but SubItem is assigned only for entries
                    // that are themselves named Item.
                    if (xmlNode.Name == "Item")
                    {
                        itemEntity.SubItem = CreateSubItem(xmlNode.ChildNodes);
                    }
                    subList.Add(itemEntity);
                }
            }

            return subList;
        }

        /// <summary>
        /// 从xml文档中获取XML字符串
        /// </summary>
        /// <returns></returns>
        private static string GetXMLFromDoc()
        {
            // The file name comes from LocalCodeInfo.LocalLanguage: a language value of "en" gives
            // Resources\MenuXMLFile_en.xml under the application's startup folder.
            string fileName = string.Format(MENU_XML_FILE, LocalCodeInfo.LocalLanguage);
            XmlDocument xDoc = new XmlDocument();
            xDoc.XmlResolver = null;
            // A missing or malformed file makes Load throw. Nothing catches it here, so
            // GetEntityListFromDoc throws as well.
            xDoc.Load(fileName);

            return xDoc.OuterXml;
        }

        /// <summary>
        /// XML字符串转换成实体类集合
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="xml"></param>
        /// <param name="selectPath"></param>
        /// <returns></returns>
        public static List<T> XMLToEntityList<T>(string xml, string selectPath)
        {
            Type entityType = typeof(T);
            List<T> list = new List<T>();
            if (xml.Length > 0)
            {
                // Each selected node's root element has to match what XmlSerializer expects for T.
                // If it does not, Deserialize throws InvalidOperationException, and this method
                // lets it pass up to the caller.
                XmlSerializer xmlSer = new XmlSerializer(entityType);
                XmlDocument xDoc = new XmlDocument();
                xDoc.XmlResolver = null;
                //用xml字符串加载XML实例
                xDoc.LoadXml(xml);
                XmlNodeList xnList = xDoc.SelectNodes(selectPath);
                foreach (XmlNode xmlNode in xnList)
                {
                    T t = default(T);
                    // Each node is cut out through its OuterXml and deserialized on its own, so
                    // its ancestors and siblings in the document play no part.
                    System.IO.StringReader sr = new System.IO.StringReader(xmlNode.OuterXml);
                    t = (T)xmlSer.Deserialize(sr);
                    sr.Close();

                    list.Add(t);
                }
            }

            return list;
        }

        /// <summary>
        /// XML字符串转换为实体类
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="xml"></param>
        /// <param name="selectPath"></param>
        /// <returns></returns>
        public static T XMLToEntity<T>(string xml, string selectPath)
        {
            Type entityType = typeof(T);
            T t = default(T);
            if (xml.Length > 0)
            {
                XmlSerializer xmlSer = new XmlSerializer(entityType);
                XmlDocument xDoc = new XmlDocument();
                xDoc.XmlResolver = null;
                xDoc.LoadXml(xml);
                // If nothing matches, SelectSingleNode returns null, and reading OuterXml inside
                // the try throws. That exception, and any deserialization failure, is swallowed.
                XmlNode xNode = xDoc.SelectSingleNode(selectPath);
                try
                {
                    System.IO.StringReader sr = new System.IO.StringReader(xNode.OuterXml);
                    t = (T)xmlSer.Deserialize(sr);
                    sr.Close();
                }
                catch (Exception)
                {
                }
            }

            // The result is default(T), null for reference types, when xml is empty, no node
            // matches or deserialization fails.
            return t;
        }

        /// <summary>
        /// 将强类型实体装换成XML字符串
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="t"></param>
        /// <returns></returns>
        public static string EntityToXML<T>(T t)
        {
            string str = string.Empty;
            Type entityType = typeof(T);
            //创建XmlSerializer对象
            XmlSerializer xmlSer = new XmlSerializer(entityType);
            XmlSerializerNamespaces ns = new XmlSerializerNamespaces();
            // Mapping the empty prefix to the empty namespace keeps the serializer from adding
            // xmlns:xsi and xmlns:xsd attributes to the root element.
            ns.Add("", "");

            XmlWriterSettings settings = new XmlWriterSettings();
            // Each fragment is written without a declaration, so fragments can be joined inside
            // the List wrapper, which carries the only declaration.
            settings.OmitXmlDeclaration = true;
            settings.Indent = true;
            StringBuilder xmlString = new StringBuilder();
            using (XmlWriter writer = XmlWriter.Create(xmlString, settings))
            {
                xmlSer.Serialize(writer, t, ns);
            }

            str += xmlString.ToString();

            // Even a single entity is wrapped in a List element. The hand-written declaration
            // claims utf-8 whatever encoding the caller later uses to store the string.
            return @"<?xml version='1.0' encoding='utf-8' ?>
                    <List>" + str + @"
</List>";
        }

        /// <summary>
        /// 将强类型List装换成XML字符串
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="list"></param>
        /// <returns></returns>
        public static string EntityListToXML<T>(List<T> list)
        {
            string str = string.Empty;
            // Elements are serialized one at a time and appended in list order. An empty list
            // gives a List element that holds only whitespace.
            foreach (T t in list)
            {
                Type entityType = typeof(T);
                //创建XmlSerializer对象
                XmlSerializer xmlSer = new XmlSerializer(entityType);
                XmlSerializerNamespaces ns = new XmlSerializerNamespaces();
                ns.Add("", "");

                XmlWriterSettings settings = new XmlWriterSettings();
                settings.OmitXmlDeclaration = true;
                settings.Indent = true;
                //创建序列化对象
                StringBuilder xmlString = new StringBuilder();
                using (XmlWriter writer = XmlWriter.Create(xmlString, settings))
                {
                    xmlSer.Serialize(writer, t, ns);
                }
                str += xmlString.ToString();
            }

            return @"<?xml version='1.0' encoding='utf-8' ?>
                    <List>" + str + @"
</List>";
        }

        /// <summary>
        /// 将强类型实体装换成XML字符串
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="t"></param>
        /// <returns></returns>
        public static string EntityToXML<T>(T t, bool isNeedHead)
        {
            string str = string.Empty;
            Type entityType = typeof(T);
            //创建XmlSerializer对象
            XmlSerializer xmlSer = new XmlSerializer(entityType);
            XmlSerializerNamespaces ns = new XmlSerializerNamespaces();
            ns.Add("", "");

            XmlWriterSettings settings = new XmlWriterSettings();
            settings.OmitXmlDeclaration = true;
            settings.Indent = true;
            StringBuilder xmlString = new StringBuilder();
            using (XmlWriter writer = XmlWriter.Create(xmlString, settings))
            {
                xmlSer.Serialize(writer, t, ns);
            }

            str += xmlString.ToString();

            // With isNeedHead false, the bare fragment comes back with no declaration and no List
            // wrapper.
            if (isNeedHead)
            {
                return @"<?xml version='1.0' encoding='utf-8' ?>
                    <List>" + str + @"
</List>";
            }
            else
            {
                return str;
            }
        }

        /// <summary>
        /// 将强类型List装换成XML字符串
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="list"></param>
        /// <returns></returns>
        public static string EntityListToXML<T>(List<T> list, bool isNeedHead)
        {
            string str = string.Empty;
            foreach (T t in list)
            {
                Type entityType = typeof(T);
                //创建XmlSerializer对象
                XmlSerializer xmlSer = new XmlSerializer(entityType);
                XmlSerializerNamespaces ns = new XmlSerializerNamespaces();
                ns.Add("", "");

                XmlWriterSettings settings = new XmlWriterSettings();
                settings.OmitXmlDeclaration = true;
                settings.Indent = true;
                //创建序列化对象
                StringBuilder xmlString = new StringBuilder();
                using (XmlWriter writer = XmlWriter.Create(xmlString, settings))
                {
                    xmlSer.Serialize(writer, t, ns);
                }
                str += xmlString.ToString();
            }

            // With isNeedHead false, the fragments are joined with no common root. A list of two
            // or more elements therefore yields several top-level elements rather than a single
            // document.
            if (isNeedHead)
            {
                return @"<?xml version='1.0' encoding='utf-8' ?>
                    <List>" + str + @"
</List>";
            }
            else
            {
                return str;
            }
        }

        /// <summary>
        /// Reads softinfo.xml from the folder in file. A missing or unloadable file gives back a
        /// RegistrySoftwareInfo as newly constructed, with none of the six values set here.
        /// </summary>
        public static RegistrySoftwareInfo GetSoftwareInfo(string file)
        {
            string filename = Path.Combine(file, "softinfo.xml");
            RegistrySoftwareInfo info = new RegistrySoftwareInfo();
            if (!File.Exists(filename))
                return info;

            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            try
            {
                doc.Load(filename);
            }
            catch
            {
                return info;
            }

            XmlNodeList nodeList = doc.GetElementsByTagName("reginfo");
            foreach (XmlNode node in nodeList)
            {
                // A reginfo element whose key is one of the six names shown sets the matching
                // property from its value attribute; a missing value attribute throws
                // NullReferenceException. Repeated keys overwrite earlier ones, so the last one
                // wins.
                if (node.Attributes["key"] != null && node.Attributes["key"].Value == "DisplayName")
                    info.DisplayName = node.Attributes["value"].Value;
                if (node.Attributes["key"] != null && node.Attributes["key"].Value == "DisplayVersion")
                    info.DisplayVersion = node.Attributes["value"].Value;
                if (node.Attributes["key"] != null && node.Attributes["key"].Value == "InstallDir")
                    info.InstallDir = node.Attributes["value"].Value;
                if (node.Attributes["key"] != null && node.Attributes["key"].Value == "MainAppName")
                    info.MainAppName = node.Attributes["value"].Value;
                if (node.Attributes["key"] != null && node.Attributes["key"].Value == "MainIcon")
                    info.MainIcon = node.Attributes["value"].Value;
                if (node.Attributes["key"] != null && node.Attributes["key"].Value == "LnkFileName")
                    info.LnkFileName = node.Attributes["value"].Value;
            }

            // If the main executable is not found under InstallDir, the path is moved to the x86
            // program folder, so C:\Program Files\App\ becomes C:\Program Files (x86)\App\. The
            // replacement is not checked for existence, and a path without that segment is left as
            // it is.
            if (!File.Exists(Path.Combine(info.InstallDir, info.MainAppName)))
            {
                info.InstallDir = info.InstallDir.Replace(@"\Program Files\", @"\Program Files (x86)\");
            }

            return info;
        }

        /// <summary>
        /// Reads Widgetinfo.xml from the folder in file. A missing or unloadable file gives back a
        /// WidgetInfo as newly constructed.
        /// </summary>
        public static WidgetInfo GetWidgetInfo(string file)
        {
            string filename = Path.Combine(file, "Widgetinfo.xml");
            WidgetInfo info = new WidgetInfo();
            if (!File.Exists(filename))
                return info;

            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            try
            {
                doc.Load(filename);
            }
            catch
            {
                return info;
            }

            // GetElementsByTagName searches the whole document and is case-sensitive. When several
            // Name elements exist, the last one's text wins; when none exist, Name is left
            // unassigned.
            XmlNodeList nodeList = doc.GetElementsByTagName("Name");
            foreach (XmlNode node in nodeList)
            {
                info.Name = node.InnerText;
            }

            // SetupExeName follows the same rule as Name: the last matching element wins, and with
            // none the property is left unassigned.
            XmlNodeList exeList = doc.GetElementsByTagName("SetupExeName");
            foreach (XmlNode node in exeList)
            {
                info.SetupExeName = node.InnerText;
            }

            return info;
        }
    }
}
