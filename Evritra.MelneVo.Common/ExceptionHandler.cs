/*
 * Logs the class name and exception message, then hands the exception to the Enterprise Library
 * ExceptionPolicy under the given policy name. If logging or the policy throws, a localized
 * message naming the policy plus the failure details is written to Trace instead.
 */
using System;
using System.Windows.Forms;
using Microsoft.Practices.EnterpriseLibrary.ExceptionHandling;

namespace Evritra.MelneVo.Common
{
    public class ExceptionHandler
    {

        /// <summary>
        /// The names must match policies configured for Enterprise Library. PromptMessageWindow
        /// passes the literal "UI Policy", which equals UIPolicy.
        /// </summary>
        public struct Policy
        {
            public const string UIPolicy = "UI Policy";
            public const string UnhandledPolicy = "Unhandled Policy";           
        }
        public static  void HandleException(string className,Exception ex, string policy)
        {
            bool rethrow = false;

            try
            {

                Logging.WriteLog(className + "  " + ex.Message);

                rethrow = ExceptionPolicy.HandleException(ex, policy);
            }
            catch (Exception handlingException)
            {
                string message = LanguageHelper.RetrieveValue("System_ErrorMessage_UnhandledExpMessage") + policy + "'. ";
                message += Environment.NewLine + handlingException.ToString();
                System.Diagnostics.Trace.WriteLine(message);
            }
            
        }
    }
}
