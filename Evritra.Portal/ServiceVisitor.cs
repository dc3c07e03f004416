/*
 * Exchanges XML replies with the remote `MachineAPI` and `MessagePopAPI` services. It uploads a
 * new key and two kinds of log text, and fetches an ad file list, SP information and popup
 * messages. Every request identifies the machine by `AppHelper.MachineId`, RSA-encoded when
 * `AppSetting.EnableCompressEncrypt` is set; log uploads also GZip and AES the content. Uploads
 * retry only on exceptions, while a reply whose Error text is not "0" ends the call at once.
 * Fetches make a single attempt and log any failure. The class keeps no state beyond its two retry
 * constants.
 */
using System;
using System.Collections.Generic;
using Evritra.Portal.Controlers;
using Evritra.Portal.Log;
using Evritra.Portal.PortalServerServices;
using Evritra.Portal.Settings;
using System.Xml;
using Evritra.Portal.Models;
using System.Threading;
using Evritra.Portal.PortalServerServicesPop;

namespace Evritra.Portal
{
    public static class ServiceVisitor
    {
        /// <summary>
        /// Maximum number of attempts for the upload methods; only thrown exceptions use up an
        /// attempt.
        /// </summary>
        private const int UploadTryTimes = 5;
        /// <summary>
        /// Delay in milliseconds after each failed attempt, including the last. Five failures
        /// therefore block the calling thread for about 5 × 30 s = 150 s plus the call times.
        /// </summary>
        private const int UploadTryInterval = 30 * 1000;

        #region 新密码上传
        /// <summary>
        /// Sends the key exactly as the caller passes it. Returns true only when the reply's Error
        /// text is exactly "0". Any other reply returns false with no retry, and false also comes
        /// back after five attempts that all threw.
        /// </summary>
        public static bool NewKeyUpload(string encryptedNewKey)
        {
            int tryCount = 0;
            while (tryCount < UploadTryTimes)
            {
                try
                {
                    using (MachineAPI service = new MachineAPI())
                    {
                        XmlNode retNode = service.NewKeyUpload(encryptedNewKey);
                        Logger.GetInstance().WriteLog(LogType.Debug, "MessageAPI.NewKeyUpload Result: {0}", retNode.InnerXml);
                        // The "//Error" path searches the whole reply document and takes the first
                        // Error element it finds.
                        XmlNode errNode = retNode.SelectSingleNode("//Error");
                        if (errNode.InnerXml == "0")
                        {
                            return true;
                        }
                        else
                        {
                            return false;
                        }

                    }
                }
                catch (Exception e)
                {
                    Logger.GetInstance().WriteLog(LogType.Error, "第{0}次上传[NewKey]发生错误:{1}", tryCount + 1, e.ToString());
                    tryCount++;
                    Thread.Sleep(UploadTryInterval);
                }
            }
            // Reached only when every attempt threw an exception.
            return false;
        }
        #endregion

        /// <summary>
        /// Returns a flat list that alternates the Address and Flash attribute values of each AD
        /// element. For example, two ads give [A1, F1, A2, F2]. Returns null when the reply is null
        /// or when any exception occurs, including an AD element that lacks either attribute.
        /// </summary>
        public static List<string> GetAdServerFileList()
        {
            // Any CPU that `IsIntelCpu` does not report as Intel is sent as "AMD". The identity
            // string looks like "<MachineId> Intel".
            string cpuType = AppHelper.IsIntelCpu() ? "Intel" : "AMD";
            string soStr = string.Format("{0} {1}", AppHelper.MachineId, cpuType);

            if (AppSetting.EnableCompressEncrypt)
            {
                soStr = CryptoController.GetInstance().RsaEncoding(soStr);
            }

            try
            {
                using (MachineAPI service = new MachineAPI())
                {
                    XmlNode retNode = service.GetUserInfo(soStr);
                    if (retNode == null)
                    {
                        return null;
                    }
                    Logger.GetInstance().WriteLog(LogType.Debug, "MessageAPI.GetUserInfo Result: {0}", retNode.InnerXml);

                    // A relative path, so only AD elements under an AdList child of the reply node
                    // are read. This differs from the document-wide "//Error" searches used
                    // elsewhere.
                    XmlNodeList nodes = retNode.SelectNodes("AdList/AD");
                    string Flash;

                    // Stays empty, not null, when the reply has no AD elements.
                    List<string> cached = new List<string>();

                    foreach (XmlNode node in nodes)
                    {

                        string Address = node.Attributes["Address"].Value;
                         Flash = node.Attributes["Flash"].Value;
                        
                        // Address is added before Flash, so even indexes hold addresses and odd
                        // indexes hold the matching Flash values.
                        cached.Add(Address);
                        cached.Add(Flash);
                    }
                    return cached;
                }
            }
            catch (Exception e)
            {
                Logger.GetInstance().WriteLog(LogType.Error, "获取广告列表失败:{0}", e.ToString());
                return null;
            }

        }


        /// <summary>
        /// 获取服务器SP的版本
        /// </summary>
        /// <returns></returns>
        public static SpInfo[] GetPortalServerServiceInfoList()
        {
            // Builds the same identity and makes the same `GetUserInfo` call as
            // `GetAdServerFileList`, then maps the reply into `SpInfo` objects instead of ad
            // entries.
            string cpuType = AppHelper.IsIntelCpu() ? "Intel" : "AMD";
            string soStr = string.Format("{0} {1}", AppHelper.MachineId, cpuType);

            if (AppSetting.EnableCompressEncrypt)
            {
                soStr = CryptoController.GetInstance().RsaEncoding(soStr);
            }

            try
            {
                using (MachineAPI service = new MachineAPI())
                {
                    XmlNode retNode = service.GetUserInfo(soStr);
                    // There is no null check on the reply here, so a null reply throws on
                    // `InnerXml` and the catch returns null.
                    Logger.GetInstance().WriteLog(LogType.Debug, "MessageAPI.GetUserInfo Result: {0}", retNode.InnerXml);

                    return XmlObjectParser.ParseXml<SpInfo>(retNode);
                }
            }
            catch (Exception e)
            {
                Logger.GetInstance().WriteLog(LogType.Error, "[SP控制器]获取PortalServer SP列表失败，错误:{0}", e.ToString());
                return null;
            }

        }



        /// <summary>
        /// Returns `UnknownError` without contacting the server when preparation yields an empty
        /// machine id or text. It returns `Success` when Error is "0" and `ContentError` for any
        /// other reply, both with no retry. `NetworkError` comes back only after five attempts that
        /// all threw.
        /// </summary>
        public static ServiceUploadResult UploadSoftLogText(string fileContent)
        {
            string logText = null;
            string machineId = null;

            // Compression and encryption need both the setting and `CanUseEncrypt`. If either is
            // off, the content and machine id go out as plain text.
            if (AppSetting.EnableCompressEncrypt && CryptoController.GetInstance().CanUseEncrypt)
            {
                string logInfoString = GZipCompress.CompressString(fileContent);
                if (string.IsNullOrEmpty(logInfoString))
                {
                    return ServiceUploadResult.UnknownError;
                }
                // Compresses first and then encrypts, so the server must decrypt before it
                // decompresses.
                logText = CryptoController.GetInstance().AesEncoding(logInfoString);
                machineId = CryptoController.GetInstance().RsaEncoding(AppHelper.MachineId);
            }
            else
            {
                logText = fileContent;
                machineId = AppHelper.MachineId;
            }

            // Also rejects an empty `fileContent` in plain mode, or an encoder that returned an
            // empty string.
            if (string.IsNullOrEmpty(machineId) || string.IsNullOrEmpty(logText))
            {
                return ServiceUploadResult.UnknownError;
            }

            int tryCount = 0;
            while (tryCount < UploadTryTimes)
            {
                try
                {
                    using (MachineAPI service = new MachineAPI())
                    {
                        XmlNode retNode = service.SoftLogUpload(machineId, logText);
                        Logger.GetInstance().WriteLog(LogType.Debug,
                                                      "MessageAPI.SoftLogUpload Result: {0}",
                                                      retNode.InnerXml);
                        XmlNode errNode = retNode.SelectSingleNode("//Error");
                        if (errNode.InnerXml == "0")
                        {
                            return ServiceUploadResult.Success;
                        }
                        else
                        {
                            return ServiceUploadResult.ContentError;
                        }
                        
                    }
                }
                catch (Exception e)
                {
                    Logger.GetInstance().WriteLog(LogType.Error, "第{0}次上传[软件收集日志]发生错误:{1}", tryCount + 1, e.ToString());
                    tryCount++;
                    Thread.Sleep(UploadTryInterval);
                }
            }

            return ServiceUploadResult.NetworkError;
        }

        /// <summary>
        /// Follows the same preparation, retry and result rules as `UploadSoftLogText`. It sends to
        /// `LogInfoUpload` instead of `SoftLogUpload`.
        /// </summary>
        public static ServiceUploadResult UploadUserActionText(string fileContent)
        {
            string logText = null;
            string machineId = null;

            if (AppSetting.EnableCompressEncrypt && CryptoController.GetInstance().CanUseEncrypt)
            {
                string logInfoString = GZipCompress.CompressString(fileContent);
                if (string.IsNullOrEmpty(logInfoString))
                {
                    return ServiceUploadResult.UnknownError;
                }
                logText = CryptoController.GetInstance().AesEncoding(logInfoString);
                machineId = CryptoController.GetInstance().RsaEncoding(AppHelper.MachineId);
            }
            else
            {
                logText = fileContent;
                machineId = AppHelper.MachineId;
            }

            if (string.IsNullOrEmpty(machineId) || string.IsNullOrEmpty(logText))
            {
                return ServiceUploadResult.UnknownError;
            }
            int tryCount = 0;
            while (tryCount < UploadTryTimes)
            {
                try
                {
                    using (MachineAPI service = new MachineAPI())
                    {
                        XmlNode retNode = service.LogInfoUpload(machineId, logText);
                        Logger.GetInstance().WriteLog(LogType.Debug,
                                                      "MessageAPI.LogInfoUpload Result: {0}",
                                                      retNode.InnerXml);
                        XmlNode errNode = retNode.SelectSingleNode("//Error");
                        if (errNode.InnerXml == "0")
                        {
                            return ServiceUploadResult.Success;
                        }
                        else
                        {
                            return ServiceUploadResult.ContentError;
                        }
                    }
                }
                catch (Exception e)
                {
                    Logger.GetInstance().WriteLog(LogType.Error, "第{0}次[上传用户行为日志]发生错误:{1}", tryCount + 1, e.ToString());
                    tryCount++;
                    Thread.Sleep(UploadTryInterval);
                }
            }

            return ServiceUploadResult.NetworkError;
        }

        #region 获取推送消息
        /// <summary>
        /// Both outputs are assigned before any network work, so a failure leaves the caller with
        /// an empty or partly filled list and a `timechange` of 0. The machine id is RSA-encoded
        /// whenever the setting is on; `CanUseEncrypt` is not checked here.
        /// </summary>
        public static void GetMessages(out List<PopupMessage> messageList, out int timechange)
        {
            messageList = new List<PopupMessage>();
            timechange = 0;

            string machineId = null;

            if (AppSetting.EnableCompressEncrypt)
            {
                machineId = CryptoController.GetInstance().RsaEncoding(AppHelper.MachineId);
            }
            else
            {
                machineId = AppHelper.MachineId;
            }
            try
            {
                using (MessagePopAPI service = new MessagePopAPI())
                {

                    XmlNode retNode = service.GetMessage(machineId);

                    Logger.GetInstance().WriteLog(LogType.Debug,
                                                  "MessagePopAPI.GetMessage Result: {0}",
                                                  retNode.InnerXml);


                    // Collects Message elements under any Messages element anywhere in the reply.
                    XmlNodeList nodes = retNode.SelectNodes("//Messages/Message");

                    foreach (XmlNode node in nodes)
                    {
                        PopupMessage currentMessage = new PopupMessage();


                        currentMessage.MessageId = node.Attributes["Id"].Value;
                        // `Convert.ToDateTime` parses PopTime using the current culture's date
                        // format.
                        currentMessage.PopupTime = Convert.ToDateTime(node.Attributes["PopTime"].Value);
                        currentMessage.Value = node.Attributes["Value"].Value;
                        // An empty CloseType maps to 0. For example, CloseType="" gives 0 and "2"
                        // gives 2.
                        if (!string.IsNullOrEmpty(node.Attributes["CloseType"].Value))
                        {
                            currentMessage.CloseType = Convert.ToInt32(node.Attributes["CloseType"].Value);
                        }
                        else
                        {
                            currentMessage.CloseType = 0;
                        }

                        messageList.Add(currentMessage);
                    }
                    {
                        // Read only after all messages are parsed. If this step throws, the
                        // messages already added stay in the list and `timechange` stays 0.
                        XmlNode retTimeNode = retNode.SelectSingleNode("//TimeChange");
                        timechange = Convert.ToInt32(retTimeNode.InnerXml);
                    }
                }
            }
            catch (Exception e)
            {
                Logger.GetInstance().WriteLog(LogType.Error, "获取Lenovo推送消息错误:{0}", e.ToString());
            }
        }
        #endregion
    }
}
