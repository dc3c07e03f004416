using System;
using ICSharpCode.SharpZipLib.Zip;

namespace Evritra.MelneVo.Common
{
    /// <summary>
    /// 解压缩
    /// </summary>
    public static class GZipHelper
    {
        /// <summary>
        /// Unpacks the zip into the folder; errMessage is empty on success, else the reason.
        /// </summary>
        public static void UnCompressZipFile(string zipFilePath, string unCompressFolderName, out string errMessage)
        {
            try
            {
                new FastZip().ExtractZip(zipFilePath, unCompressFolderName, null);
                errMessage = string.Empty;
            }
            catch (Exception ex)
            {
                errMessage = ex.Message;
            }
        }
    }
}
