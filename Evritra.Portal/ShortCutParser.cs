/*
 * Finds the localized display name of a shortcut from the Desktop.ini file in its folder. An entry
 * such as "@%SystemRoot%\x.dll,-123" becomes a module path, with '@' removed and variables
 * expanded, and the id 123. The string is then loaded from that module. Modules are loaded without
 * resolving their references and cached by lowercase path until `Dispose` frees them. Each failed
 * step falls back to the file name without its extension.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using System.Security.Permissions;
using System.Runtime.CompilerServices;
using System.IO;
namespace Evritra.Portal
{
    public class ShortCutParser : IDisposable
    {
        private const string DesktopFileName = "Desktop.ini";
        private const int MAX_PATH = 260;
        private const uint DONT_RESOLVE_DLL_REFERENCES = 2;

        /// <summary>
        /// Matches %NAME% tokens made of letters, digits, underscore or hyphen, capturing NAME in
        /// the "var" group.
        /// </summary>
        private readonly Regex ReEnvVar = new Regex(@"%(?<var>[a-zA-Z0-9_-]+)%", RegexOptions.IgnoreCase);

        //原理本地化文件名
        public string GetLocalizedFileName(string shortCutFile)
        {
            string desktopFile = GetDesktopFile(shortCutFile);
            if(!File.Exists(desktopFile))
                return Path.GetFileNameWithoutExtension(shortCutFile);

            string fileName = Path.GetFileName(shortCutFile);
            StringBuilder sb = new StringBuilder(MAX_PATH);


            // Looks up the shortcut's file name, with extension, in the LocalizedFileNames
            // section. An empty default means no entry, and values longer than the 260-character
            // buffer are cut short.
            Win32Api.GetPrivateProfileString("LocalizedFileNames", fileName, string.Empty, sb, (uint)sb.Capacity, desktopFile);       

            if (string.IsNullOrEmpty(sb.ToString()))
                return Path.GetFileNameWithoutExtension(shortCutFile);

            string resFile;
            int resId;
            ParseResourceValue(sb.ToString(), out resFile, out resId);
            if (string.IsNullOrEmpty(resFile)||!File.Exists(resFile))
                return Path.GetFileNameWithoutExtension(shortCutFile);

            string resString= GetResourceString(resFile, resId);

            return string.IsNullOrEmpty(resString) ? Path.GetFileNameWithoutExtension(shortCutFile) : resString;


        }

        /// <summary>
        /// Maps each lowercase module path to its loaded handle. A zero handle from a failed load
        /// is stored too, so that path is not loaded again.
        /// </summary>
        private Dictionary<string, IntPtr> _filePtrDictionary = new Dictionary<string, IntPtr>();
        
        private string GetResourceString(string resFile, int resId)
        {
            string key = resFile.ToLowerInvariant();
            IntPtr filePtr = IntPtr.Zero;
            if (_filePtrDictionary.ContainsKey(key))
            {
                filePtr = _filePtrDictionary[key];
            }
            else
            {
                filePtr = Win32Api.LoadLibraryEx(resFile, IntPtr.Zero, DONT_RESOLVE_DLL_REFERENCES);
                _filePtrDictionary.Add(key, filePtr);
            }


            StringBuilder sb = new StringBuilder(255);
            // Reads at most 255 characters. An empty result makes `GetLocalizedFileName` fall back
            // to the plain file name.
            Win32Api.LoadString(filePtr, resId, sb, sb.Capacity);
            return sb.ToString();
        }

        private void ParseResourceValue(string resText, out string resFile, out int resId)
        {
            try
            {
                // Splits on commas. A value with fewer than two parts throws on `values[1]`, and
                // the catch then returns a null file and id 0.
                string[] values = resText.Trim().Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                resFile = values[0];
                resFile = resFile.Replace("@", "");
                resFile = ExpandEnvVarInPath(resFile);
                // Strips every '-', so "-123" and "123" both give 123.
                resId = Convert.ToInt32(values[1].Replace("-", ""));
            }
            catch
            {
                resFile = null;
                resId = 0;
            }
        }
     
        private string ExpandEnvVarInPath(string path)
        {
            string result = path;
            if (ReEnvVar.IsMatch(result))
            {
                MatchCollection mc = ReEnvVar.Matches(result);
                foreach (Match m in mc)
                {
                    string envVar = Environment.GetEnvironmentVariable(m.Groups["var"].Value);
                    // An undefined variable returns null, and replacing with null removes the
                    // token from the path.
                    result = result.Replace(m.Value, envVar);

                }
            }
            return result;
        }

        private string GetDesktopFile(string shortCutFile)
        {
            string dir = Path.GetDirectoryName(shortCutFile);
            return Path.Combine(dir, DesktopFileName);
        }

        #region IDisposable Members

        public void Dispose()
        {

            // Frees every cached handle and ignores any exception from freeing. The dictionary
            // itself is left unchanged.
            foreach (var item in _filePtrDictionary)
            {
                try
                {
                    Win32Api.FreeLibrary(item.Value);
                }
                catch
                {
                }
            }


        }

        #endregion
    }
}
