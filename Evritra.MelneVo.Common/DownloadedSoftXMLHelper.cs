/*
 * Keeps a record of downloaded software for each user and machine in an XML file beside the
 * executable, and turns XML strings into DownloadedSoftware entities. The file holds a
 * declaration, then a root element. Each child of the root carries UserID and HardwareID
 * attributes and has, as its first child, a list of Software elements keyed by an ID attribute.
 * GetDownloadedSoftListByUserFromLocal reads that tree through AddSoftToList. SynchroLocalXmlFile
 * adds, updates or removes one Software element and uses InsertNode to build new ones. Both public
 * file methods create the file through CreateDownloadSoftFile when it is absent, and loading is
 * serialized on one static lock.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using Evritra.MelneVo.Entity;
using Evritra.MelneVo.Entity.Enum;
using System.IO;
using System.Windows.Forms;

namespace Evritra.MelneVo.Common
{
    public class DownloadedSoftXMLHelper
    {
        /// <summary>
        /// Resolved against the executable's folder, so the file moves with the installation;
        /// XmlDocument.Save needs the Resources folder to exist already.
        /// </summary>
        private static readonly string DOWNLOAD_SOFTWARELIST_SAVEPATH = Path.Combine(Application.StartupPath, "Resources\\DownloadedSoftware.xml");

     
        /// <summary>
        /// Shared by every caller in this process; a lock on it does not coordinate with other
        /// processes that open the same file.
        /// </summary>
        private static object asyncLock = new object();
       
        /// <summary>
        /// 获取下载软件列表
        /// </summary>
        /// <param name="userID"></param>
        /// <returns></returns>
        public static List<DownloadedSoftware> GetDownloadedSoftListByUserFromLocal(string userID,string hardwareID)
        {
            // Returns an empty list when the file is missing, unreadable or has no matching user
            // node; a missing file is created with just the root so later calls find it. Passing
            // "AllUser" as userID drops the user check and gathers every user's records for the
            // given hardwareID.
            List<DownloadedSoftware> softList = new List<DownloadedSoftware>();
             
            if (File.Exists(DOWNLOAD_SOFTWARELIST_SAVEPATH))
            {
                XmlDocument xd = new XmlDocument();
                try
                {
                    // Read under the lock of SynchroLocalXmlFile, so a save in progress is not read.
                    lock (asyncLock)
                    {
                        xd.Load(DOWNLOAD_SOFTWARELIST_SAVEPATH);
                    }
                    // The root is the document's second child because CreateDownloadSoftFile
                    // writes the declaration first; the indexer yields null when there is no
                    // second child, so such a file gives an empty list.
                    if (xd.ChildNodes[1] != null)
                    {
                        foreach (XmlNode node in xd.ChildNodes[1].ChildNodes)
                        {
                            if (userID == "AllUser")
                            {
                                // A user node without a HardwareID or UserID attribute makes the
                                // attribute lookup null and throws, which the general catch below
                                // handles.
                                if (node.Attributes["HardwareID"].Value == hardwareID)
                                {
                                    AddSoftToList(softList, node);
                                }
                            }
                            else
                            {
                                if (node.Attributes["UserID"].Value == userID && node.Attributes["HardwareID"].Value == hardwareID)
                                {
                                    AddSoftToList(softList, node);
                                }
                            }
                        }
                    }
                }
                catch (XmlException)
                {

                    // A file that is not XML is replaced with an empty root.
                    XmlDocument xdl = CreateDownloadSoftFile();
                     
                    // The old contents are overwritten by an empty root, and the caller still gets
                    // the empty list.
                    xdl.Save(DOWNLOAD_SOFTWARELIST_SAVEPATH);
                }
                catch (Exception)
                {
                    // A record that cannot be read ends the list here and leaves the file as it is.
                }
            }
            else
            {
                XmlDocument doc = CreateDownloadSoftFile();
            
                doc.Save(DOWNLOAD_SOFTWARELIST_SAVEPATH);
            }
            return softList;
        }
        /// <summary>
        /// Takes the first child of a user node as its software list and builds one entity per
        /// Software element, copying UserID and HardwareID from the user node and ID from the
        /// element's own attribute. Child elements whose names are not in the switch are ignored,
        /// and fields whose element is absent keep the entity's defaults. An unknown status name
        /// makes Enum.Parse throw, which ends the caller's loop.
        /// </summary>
        private static void AddSoftToList(List<DownloadedSoftware> softList, XmlNode node)
        {
            if (node.ChildNodes[0] != null)
            {

                foreach (XmlNode innerNode in node.ChildNodes[0].ChildNodes)
                {
                    DownloadedSoftware downloadedSoftware = new DownloadedSoftware();

                    downloadedSoftware.SoftwareID = innerNode.Attributes["ID"].Value;
                    downloadedSoftware.UserID = node.Attributes["UserID"].Value; 
                    downloadedSoftware.HardwareID = node.Attributes["HardwareID"].Value;
                    
                    foreach (XmlNode innerNode2 in innerNode)
                    {
                        string strValue = innerNode2.InnerText;
                        switch (innerNode2.Name)
                        {
                            // InsertNode writes no IconPath element, so this case only fills
                            // IconPath for Software elements that already have one.
                            case "IconPath":
                                {
                                    downloadedSoftware.IconPath = strValue;
                                    break;
                                }

                            case "IconLocalPath":
                                {
                                    downloadedSoftware.IconLocalPath = strValue;
                                    break;
                                }

                            case "IsPay":
                                {
                                    downloadedSoftware.IsPay = strValue;
                                    break;
                                }

                            case "DownloadTime":
                                {
                                    downloadedSoftware.DownloadTime = strValue;
                                    break;
                                }
                            case "SoftwareURL":
                                {
                                    downloadedSoftware.SoftwareURL = strValue;
                                    break;
                                }
                            case "SavePath":
                                {
                                    downloadedSoftware.SavePath = strValue;
                                    break;
                                }

                            case "SoftwareSize":
                                {
                                    downloadedSoftware.SoftwareSize = strValue;
                                    break;
                                }
                            case "SoftStatus":
                                {
                                    // Parses the enum name that InsertNode and SynchroLocalXmlFile
                                    // write with ToString; the match is case-sensitive.
                                    downloadedSoftware.SoftStatus = (SoftStatus)Enum.Parse(typeof(SoftStatus), innerNode2.InnerText);
                                    break;
                                }

                            case "UpdateSoftStatus":
                                {
                                    downloadedSoftware.UpdateSoftStatues = (SoftStatus)Enum.Parse(typeof(SoftStatus), innerNode2.InnerText);
                                    break;
                                }

                            case "FlowId":
                                {
                                    downloadedSoftware.FlowId = strValue;
                                    break;
                                }
                            case "SoftwareName":
                                {
                                    downloadedSoftware.SoftwareName = strValue;
                                    break;
                                }
                                case "Version":
                                {
                                    downloadedSoftware.Version = strValue;
                                    break;
                                }
                            
                        }

                    }
                        // Only the first record seen for a SoftwareID is kept. With "AllUser", if
                        // two users on the same machine both hold ID 7, the record in the earlier
                        // user node is kept and the later one is dropped.
                        var item = softList.Find(target => downloadedSoftware.SoftwareID == target.SoftwareID);
                        if (item == null)
                        {
                            softList.Add(downloadedSoftware);
                        }
                }
            }
        }

        /// <summary>
        /// 同步本地软件记录
        /// </summary>
        /// <param name="userID"></param>
        /// <param name="softwareID"></param>
        /// <param name="software"></param>
        public static void SynchroLocalXmlFile(string userID,string hardwareID,string softwareID, DownloadedSoftware software,bool blDel)
        {
            // blUser records whether any node matched this user and machine, and blSoftware
            // whether any of them held softwareID; together they decide whether a new node is
            // appended below. software must be non-null even when deleting, because the update
            // loop still runs over the removed element's children and a null would throw before
            // Save, leaving the file unchanged.
            bool blUser = false;
            bool blSoftware = false;
            XmlDocument doc = new XmlDocument();
            try
            {
                // The existence check, load, edit and save all run under one lock, so two updates
                // in this process cannot interleave and overwrite each other's changes.
                lock (asyncLock)
                {
                    if (!File.Exists(DOWNLOAD_SOFTWARELIST_SAVEPATH))
                    {
                        XmlDocument xd = CreateDownloadSoftFile();
                        xd.Save(DOWNLOAD_SOFTWARELIST_SAVEPATH);
                    }
                    doc.Load(DOWNLOAD_SOFTWARELIST_SAVEPATH);

                    // The root is taken as the second child. A file without a declaration makes
                    // this null, and the resulting NullReferenceException goes to the catch below,
                    // so nothing is saved.
                    foreach (XmlNode nodeUser in doc.ChildNodes[1].ChildNodes)
                    {
                        if (nodeUser.Attributes["UserID"].Value == userID
                            && nodeUser.Attributes["HardwareID"].Value == hardwareID)
                        {
                            blUser = true;

                            // The first child of the user node is taken as its software list; a
                            // user node with no children throws here.
                            foreach (XmlNode nodeSoft in nodeUser.ChildNodes[0].ChildNodes)
                            {
                                if (nodeSoft.Attributes["ID"].Value == softwareID)
                                {
                                    blSoftware = true;
                                    if (blDel)
                                    {
                                        nodeSoft.ParentNode.RemoveChild(nodeSoft);
                                    }

                                    foreach (XmlNode innerNode in nodeSoft)
                                    {
                                        // Starts empty, so any child element whose name is not
                                        // listed below is cleared rather than left as it was.
                                        string strValue = string.Empty;

                                        switch (innerNode.Name)
                                        {
                                            case "IconPath":
                                                {
                                                    strValue = software.IconPath;
                                                    break;
                                                }

                                            case "IconLocalPath":
                                                {
                                                    strValue = software.IconLocalPath;
                                                    break;
                                                }

                                            case "IsPay":
                                                {
                                                    strValue = software.IsPay;
                                                    break;
                                                }

                                            case "DownloadTime":
                                                {
                                                    strValue = software.DownloadTime;
                                                    break;
                                                }
                                            case "SoftwareURL":
                                                {
                                                    strValue = software.SoftwareURL;
                                                    break;
                                                }
                                            case "SavePath":
                                                {
                                                    strValue = software.SavePath;
                                                    break;
                                                }
                                            case "SoftStatus":
                                                {
                                                    strValue = software.SoftStatus.ToString();
                                                    break;
                                                }
                                            case "SoftwareSize":
                                                {
                                                    strValue = software.SoftwareSize;
                                                    break;
                                                }
                                            case "UpdateSoftStatus":
                                                {
                                                    strValue = software.UpdateSoftStatues.ToString();
                                                    break;
                                                }
                                            case "SoftwareName":
                                                {
                                                    strValue = software.SoftwareName;
                                                    break;
                                                }
                                            case "FlowId":
                                                {
                                                    strValue = software.FlowId;
                                                    break;
                                                }
                                            case "Version":
                                                {
                                                    strValue = software.Version; break;
                                                }
                                        }

                                        // Only elements already present are updated; this loop
                                        // does not add a field that has no element in the stored
                                        // record.
                                        innerNode.InnerText = strValue;
                                    }
                                }
                            }

                            // blSoftware is shared across all matching user nodes, so the append
                            // happens only while no earlier matching node held the ID, and never
                            // for a deletion.
                            if (!blSoftware && !blDel)
                            {
                                // The new Software element goes at the end of this user's list.
                                nodeUser.ChildNodes[0].AppendChild(InsertNode(doc, softwareID, software));
                            }
                        }
                    }

                    // When no node exists for this user and machine yet, a new one is built whose
                    // list holds just this record, unless the record is being deleted.
                    if (!blUser && !blDel)
                    {

                        XmlElement xeUser = doc.CreateElement("UserDownloadedSoftware");
                        xeUser.SetAttribute("UserID", userID);
                        xeUser.SetAttribute("HardwareID", hardwareID);

                        XmlElement xeSoftList = doc.CreateElement("SoftwareList");
                        xeSoftList.AppendChild(InsertNode(doc, softwareID, software));

                        xeUser.AppendChild(xeSoftList);

                        doc.ChildNodes[1].AppendChild(xeUser);
                    }

                    // Reached only when every step above succeeded; an exception after the load
                    // leaves the file as it was loaded.
                    doc.Save(DOWNLOAD_SOFTWARELIST_SAVEPATH);
                }
            }
            catch (Exception ex)
            {
                // Errors are passed to ExceptionHandler with this method's name instead of being
                // thrown, so the void return gives callers no sign of whether the change was
                // saved.
                ExceptionHandler.HandleException("SynchroLocalXmlFile", ex, "UI Policy");
            }
        }

        /// <summary>
        /// Builds a Software element keyed by softwareID with eleven child elements in a fixed
        /// order; the element is not yet in the tree, and the caller appends it. Enum fields are
        /// written by name so that AddSoftToList can parse them back. The element names must match
        /// the switch cases in AddSoftToList and SynchroLocalXmlFile, which find fields by name. No
        /// IconPath element is written.
        /// </summary>
        private static XmlElement InsertNode(XmlDocument doc, string softwareID, DownloadedSoftware software)
        {
            XmlElement xeSoft = doc.CreateElement("Software");
            xeSoft.SetAttribute("ID", softwareID);

            XmlElement xeSName = doc.CreateElement("SoftwareName");
            xeSName.InnerText = software.SoftwareName;

            XmlElement xeILocalPath = doc.CreateElement("IconLocalPath");
            xeILocalPath.InnerText = software.IconLocalPath;               

            XmlElement xeIsPay = doc.CreateElement("IsPay");
            xeIsPay.InnerText = software.IsPay;

            XmlElement xeDownTime = doc.CreateElement("DownloadTime");
            xeDownTime.InnerText = software.DownloadTime;

            XmlElement xeSoftStatus = doc.CreateElement("SoftStatus");
            xeSoftStatus.InnerText = software.SoftStatus.ToString();

            XmlElement xeURL = doc.CreateElement("SoftwareURL");
            xeURL.InnerText = software.SoftwareURL;

            XmlElement xeSavePath = doc.CreateElement("SavePath");
            xeSavePath.InnerText = software.SavePath;

            XmlElement xeSoftwareSize = doc.CreateElement("SoftwareSize");
            xeSoftwareSize.InnerText = software.SoftwareSize;

            XmlElement xeUpdateStatus = doc.CreateElement("UpdateSoftStatus");
            xeUpdateStatus.InnerText = software.UpdateSoftStatues.ToString();

            XmlElement xeFlowId = doc.CreateElement("FlowId");
            xeFlowId.InnerText = software.FlowId;

            XmlElement xeVersion = doc.CreateElement("Version");
            xeVersion.InnerText = software.Version;

            xeSoft.AppendChild(xeSName);
            xeSoft.AppendChild(xeILocalPath);
            xeSoft.AppendChild(xeIsPay);
            xeSoft.AppendChild(xeDownTime);
            xeSoft.AppendChild(xeSoftStatus);
            xeSoft.AppendChild(xeURL);
            xeSoft.AppendChild(xeSavePath);
            xeSoft.AppendChild(xeSoftwareSize);
            xeSoft.AppendChild(xeUpdateStatus);
            xeSoft.AppendChild(xeFlowId);
            xeSoft.AppendChild(xeVersion);

            return xeSoft;
        }

        

        /// <summary>
        /// 将xml转换为实体
        /// </summary>
        /// <param name="xml"></param>
        /// <returns></returns>
        public static DownloadedSoftware XMLToEntityDownloadedSoft(string xml)
        {
            // Parses a given XML string, not the saved file. It reads the children of the first
            // child of the second top-level node, which assumes a declaration precedes the root.
            // Its element names differ from the file's: SoftwareID is an element here,
            // SoftwareLanguage, SoftwareType and SoftwareGuid are read, and SoftStatus is not. An
            // empty string returns an entity with default fields. Malformed XML or an unknown
            // UpdateSoftStatus name throws to the caller.
            DownloadedSoftware software = new DownloadedSoftware();
            XmlDocument xd = new XmlDocument();
            // With no resolver set, external DTDs and entities referenced by the string are not
            // fetched.
            xd.XmlResolver = null;
            if (xml != string.Empty)
            {
                xd.LoadXml(xml);
                foreach (XmlNode innerXml in xd.ChildNodes[1].ChildNodes[0].ChildNodes)
                {
                    string strValue = innerXml.InnerText;

                    switch (innerXml.Name)
                    {
                        case "SoftwareID":
                            software.SoftwareID=strValue;
                            break;
                        case "SoftwareSize":
                            software.SoftwareSize = strValue;
                            break;
                        case "SoftwareName":
                            software.SoftwareName=strValue;
                            break;
                        case "SoftwareURL":
                            software.SoftwareURL=strValue;
                            break;
                        case "IconPath":
                            software.IconPath=strValue;
                            break;
                        case "IsPay":
                            software.IsPay=strValue;
                            break;

                        case "Version":
                            software.Version=strValue;
                            break;
                        case "SoftwareLanguage":
                            software.SoftwareLanguage=strValue;
                            break;
                        case "DownloadTime":
                            software.DownloadTime=strValue;
                            break;
                        case "UpdateSoftStatus":
                            software.UpdateSoftStatues=(SoftStatus)Enum.Parse(typeof(SoftStatus), strValue);                           
                            break;
                        case "FlowId":
                            software.FlowId=strValue;
                            break;
                        case "SavePath":
                            software.SavePath=strValue;
                            break;
                        case "SoftwareType":
                            software.SoftwareType=strValue;
                            break;
                        case "SoftwareGuid":
                            software.SoftwareGuid=strValue;
                            break;
                    }

                }
            }
            
            return software;
        }

        /// <summary>
        /// 创建软件下载XML
        /// </summary>
        /// <returns></returns>
        private static XmlDocument CreateDownloadSoftFile()
        {
            // The declaration must come first: the other methods reach the root as ChildNodes[1],
            // and a document holding only the root would give them null there.
            XmlDocument xd = new XmlDocument();
            XmlDeclaration xdl = xd.CreateXmlDeclaration("1.0", "utf-8", string.Empty);
            xd.AppendChild(xdl);

            XmlElement xeRoot = xd.CreateElement("root");
            xd.AppendChild(xeRoot);

            return xd;
        }
    }
}
