/*
 * Encrypts strings by running a helper executable from the application folder and caches each
 * result on disk. Encrypt first looks up the MD5 of the input in an XML-backed list held in memory
 * and in ApplicationData. Only on a miss does it start the helper with the quoted input and a
 * result-file path, then read, delete and cache what the helper wrote. FindInCache loads the list
 * once and always leaves it non-null, which Save relies on.
 */
using Evritra.Portal.Controlers;
using Evritra.Portal.Log;
using Evritra.Portal.Security;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace Evritra.Portal.Cryptography
{
    /// <summary>
    /// One cache entry: Key holds the MD5 hex digest of an input and Value holds its encrypted
    /// text.
    /// </summary>
    public class CryptKeyPair
    {
        public string Key { get; set; }
        public string Value { get; set; }

        public CryptKeyPair()
        {
        }

        public CryptKeyPair(string key, string value)
        {
            this.Key = key;
            this.Value = value;
        }
    }
    public static class AliCryptWrapper
    {
        private const string CacheFileName = "CryptResultCache.xml";

        static string CacheFile
        {
            get
            {
                return Path.Combine(AppHelper.ApplicationData, CacheFileName);
            }
        }

        /// <summary>
        /// Null until the first FindInCache call, which always leaves it non-null.
        /// </summary>
        static List<CryptKeyPair> _cryptResultList = null;

        public static string Encrypt(string input)
        {
            // An empty cached value counts as a miss, but Save is only reached with non-empty
            // results.
            string cachedResult = FindInCache(input);
            if (!string.IsNullOrEmpty(cachedResult))
            {
                return cachedResult;
            }
            var cryptoProgram = Path.Combine(AppHelper.StartLocation, "AlibabaEncryptApp.exe");

            string resultFile = Path.Combine(AppHelper.ApplicationData, "result.txt");
            // A result file left over from an earlier run is removed first so that it cannot be
            // taken for this run's output.
            if (File.Exists(resultFile))
            {
                FileHelper.TryDeleteFile(resultFile);
            }

            ProcessStartInfo psi = new ProcessStartInfo();
            psi.FileName = cryptoProgram;
            psi.CreateNoWindow = true;
            psi.WindowStyle = ProcessWindowStyle.Hidden;
            psi.WorkingDirectory = AppHelper.ApplicationData;
            psi.Arguments = string.Format("{0} {1}", QuoteArgument(input), QuoteArgument(resultFile));

            using (var p = Process.Start(psi))
            {
                // Waits at most 3 seconds for the helper and kills it after that.
                var exited = p.WaitForExit(3000);
                if (!exited)
                {
                    p.Kill();
                }
                // Short-circuit evaluation means ExitCode is read only after a real exit; reading
                // it from a killed process that has not finished would throw. An exit code of 1 or
                // a missing result file yields an empty string, which is not cached.
                if (!exited || p.ExitCode == 1 || !File.Exists(resultFile))
                {
                    return string.Empty;
                }
            }
            var result = File.ReadAllText(resultFile);

            FileHelper.TryDeleteFile(resultFile);

            if (!string.IsNullOrEmpty(result))
            {
                Save(input, result);
            }
            return result;
        }

        /// <summary>
        /// Quotes one argument for the standard Windows command-line parser, where backslashes
        /// matter only before a quote or at the end. A run of n backslashes before a quote becomes
        /// 2n+1 backslashes plus the quote, so a\"b becomes "a\\\"b". Before any other character
        /// the backslashes are kept, and at the end they are doubled so the closing quote is not
        /// escaped, so C:\dir\ becomes "C:\dir\\". Null is treated as empty and gives just a pair
        /// of quotes.
        /// </summary>
        static string QuoteArgument(string value)
        {
            var quoted = new StringBuilder("\"");
            int backslashes = 0;
            foreach (char ch in value ?? string.Empty)
            {
                if (ch == '\\')
                {
                    backslashes++;
                    continue;
                }
                quoted.Append('\\', ch == '"' ? backslashes * 2 + 1 : backslashes);
                backslashes = 0;
                quoted.Append(ch);
            }
            quoted.Append('\\', backslashes * 2);
            quoted.Append('"');
            return quoted.ToString();
        }

        static string FindInCache(string input)
        {
            // The cache file is read only on the first call; a file that cannot be loaded is
            // deleted, so later saves rebuild it.
            if (_cryptResultList == null && File.Exists(CacheFile))
            {
                try
                {
                    _cryptResultList = XmlObjectSerializer.Load<List<CryptKeyPair>>(CacheFile);
                }
                catch
                {
                    FileHelper.TryDeleteFile(CacheFile);
                }
            }

            // With no usable file, an empty list is started and a miss is reported without
            // hashing.
            if (_cryptResultList == null)
            {
                _cryptResultList = new List<CryptKeyPair>();
                return null;
            }

            var md5 = GetMd5String(input);
            foreach (var pair in _cryptResultList)
            {
                // Digests are compared case-insensitively.
                if (string.Compare(pair.Key, md5, true) == 0)
                {
                    return pair.Value;
                }
            }
            return null;
        }

        /// <summary>
        /// Rewrites the whole cache: the old file is deleted first, and if that fails, nothing is
        /// added, not even in memory. A digest already in the list is not added again, but the file
        /// is still rewritten.
        /// </summary>
        static bool Save(string input, string encryptedStr)
        {
            if (!FileHelper.TryDeleteFile(CacheFile))
            {
                return false;
            }

            try
            {
                var md5 = GetMd5String(input);

                bool hasSaved = false;
                foreach (var pair in _cryptResultList)
                {
                    if (string.Compare(pair.Key, md5, true) == 0)
                    {
                        hasSaved = true;
                        break;
                    }
                }
                if (!hasSaved)
                {
                    var keyPair = new CryptKeyPair(md5, encryptedStr);
                    _cryptResultList.Add(keyPair);
                }
                XmlObjectSerializer.Save(CacheFile, _cryptResultList);
                return true;
            }
            catch (Exception ex)
            {
                Logger.GetInstance().WriteLog(LogType.Error, "保存加密缓存错误: {0}", ex.ToString());
                return false;
            }
        }

        /// <summary>
        /// Each byte is formatted with "x", which is lowercase and has no zero padding, so 0x0A
        /// becomes "a"; storing and lookup both use this routine, so the keys stay consistent.
        /// </summary>
        static string GetMd5String(string input)
        {
            var hasher = MD5.Create();
            var output= hasher.ComputeHash(Encoding.UTF8.GetBytes(input));

            StringBuilder strmd5 = new StringBuilder();
            foreach (byte b in output)
            {
                strmd5.Append(b.ToString("x"));
            }
            return strmd5.ToString();
        }
    }
}
