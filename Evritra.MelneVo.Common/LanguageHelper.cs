/*
 * A lazily loaded string table for localized UI text. The first access to LanguageResource chooses
 * en-US or zh-CN from the current culture. It then reads the matching embedded XML resource and
 * stores each child element of the root Language element under its element name. The table is kept
 * for the life of the process, so a later culture change has no effect. RetrieveValue looks up
 * keys and throws when one is missing.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Xml;
using Evritra.MelneVo.Entity;
using Evritra.MelneVo.Entity.Enum;
using System.Globalization;
using System.IO;
namespace Evritra.MelneVo.Common
{
    public class LanguageHelper
    {
        private static Dictionary<string, string> languageResource;

        /// <summary>
        /// The resource get.
        /// </summary>
        private static Dictionary<string, string> LanguageResource
        {
            get
            {
                if (null == LanguageHelper.languageResource)
                {
                    // Runs first so that LocalCodeInfo.LocalLanguage is set before the resource
                    // name is formed, e.g. "Evritra.MelneVo.Common.Languages.zh-CN.xml".
                    LoadLanguage();
                    // The field is assigned before loading, so a failure leaves an empty or partly
                    // filled table. That table is never reloaded, and later lookups of the missing
                    // keys throw from RetrieveValue.
                    LanguageHelper.languageResource = new Dictionary<string, string>();
                    try
                    {
                        Assembly assembly = Assembly.GetExecutingAssembly();
                        // If no resource has this name, stream is null, doc.Load throws, and the
                        // catch below logs the failure.
                        Stream stream = assembly.GetManifestResourceStream("Evritra.MelneVo.Common.Languages." + LocalCodeInfo.LocalLanguage + ".xml");
                        XmlDocument doc = new XmlDocument();
                        // With no resolver, external DTDs and entities referenced by the XML are
                        // not fetched.
                        doc.XmlResolver = null;
                        using (stream)
                        {
                            doc.Load(stream);
                        }
                        XmlNodeList nodes = doc.SelectSingleNode("Language").ChildNodes;
                        foreach (XmlNode node in nodes)
                        {
                            // A duplicate element name makes Add throw, which ends loading with
                            // the earlier entries kept.
                            languageResource.Add(node.Name, node.InnerText);
                        }
                    }
                    catch (Exception exception)
                    {
                        ExceptionHandler.HandleException("LanguageResource", exception, ExceptionHandler.Policy.UIPolicy);
                    }
                }

                return LanguageHelper.languageResource;
            }
        }

        /// <summary>
        /// Return language code.
        /// </summary>
        /// <param name="resourceName"></param>
        /// <returns></returns>
        public static string RetrieveValue(string resourceName)
        {
            if (LanguageResource.ContainsKey(resourceName))
            {
                return LanguageResource[resourceName];
            }
            else
            {
                // This guard ends the recursion below. If the error-message key is itself missing,
                // the key name becomes the exception text.
                if (resourceName == "System_ErrorMessage_CannotResource")
                {
                    throw new Exception(resourceName);
                }
                // Looks up the localized "cannot find resource" text and throws it. The requested
                // name does not appear in the message.
                throw new Exception(LanguageHelper.RetrieveValue("System_ErrorMessage_CannotResource"));
            }
        }
        /// <summary>
        /// LoadLanguage
        /// </summary>
        public static void LoadLanguage()
        {
            // Any culture other than LCID 1033 (US English) or 2052 (Simplified Chinese, PRC)
            // falls back to en-US.
            string tempLanguage = "en-US"; 

            if (CultureInfo.CurrentCulture.LCID == 1033)
            {
                tempLanguage = "en-US";
            }
            else if (CultureInfo.CurrentCulture.LCID == 2052)
            {
                tempLanguage = "zh-CN";
            }

            LocalCodeInfo.LocalLanguage = tempLanguage;
        }
    }
}
