/*
 * A static INI-style settings store. The static constructor loads app.ini from the application
 * data folder into an in-memory list of sections and items once, and every read scans that list,
 * matching section and key names case-insensitively. The typed readers all build on
 * ReadSettingString and convert its text to bool, int, DateTime, milliseconds or bytes.
 * WriteSetting updates the in-memory list and then rewrites the whole file, keeping the comment
 * text captured before each section and item during reading. Read failures are swallowed, leaving
 * an empty or partly filled list, while write failures are logged.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Evritra.Portal.Log;

namespace Evritra.Portal.Settings
{
    public static class IniSetting
    {
        #region Fields
        private static string _iniFile;
        /// <summary>
        /// Holds sections in file order, and WriteFile emits them in this same order.
        /// </summary>
        private static List<IniSection> _sectionList;
        #endregion // Fields

        #region Constructors
        static IniSetting()
        {
            _iniFile = Path.Combine(AppHelper.ApplicationData, "app.ini");
            // Must run after _iniFile is assigned, because ReadFile opens that path.
            ReadFile();
        }
        #endregion // Constructors


        public static string ReadSettingString(string section, string key)
        {
            return ReadSettingString(section, key, null);
        }

        /// <summary>
        /// Missing or empty values give false; any text Convert.ToBoolean cannot parse throws
        /// FormatException.
        /// </summary>
        public static bool ReadSettingBoolean(string section, string key)
        {
            string value = ReadSettingString(section, key);
            if (string.IsNullOrEmpty(value))
            {
                return false;
            }
            return Convert.ToBoolean(value);
        }

        /// <summary>
        /// Only null becomes defaultValue, so a line "Key=" returns an empty string rather than the
        /// default. The break after the first matching section is enough because AddSection merges
        /// same-named headers into one entry.
        /// </summary>
        public static string ReadSettingString(string section, string key, string defaultValue)
        {
            string retval = null;
            foreach (IniSection sn in _sectionList)
            {
                if (string.Compare(sn.Name, section, true) == 0)
                {
                    foreach (IniItem it in sn.Items)
                    {
                        if (string.Compare(it.Key, key, true) == 0)
                        {
                            retval = it.Value;
                            break;
                        }
                    }
                    break;
                }
            }
            return retval == null ? defaultValue : retval;
        }

        /// <summary>
        /// Conversion follows the current culture's date format, and unparseable text throws.
        /// </summary>
        public static DateTime? ReadSettingDate(string section, string key)
        {
            string value = ReadSettingString(section, key, null);
            if(!string.IsNullOrEmpty(value))
            {
                return Convert.ToDateTime(value);
            }
            return null;
        }

        public static int ReadSettingInt(string section, string key)
        {
            return ReadSettingInt(section, key, 0);
        }

        /// <summary>
        /// Unlike the other typed readers, this one never throws: text that is not numeric after
        /// trimming falls back to defaultValue.
        /// </summary>
        public static int ReadSettingInt(string section, string key, int defaultValue)
        {
            string value = ReadSettingString(section, key);
            int result = 0;

            if (!string.IsNullOrEmpty(value) && int.TryParse(value.Trim(), out result))
            {
                return result;
            }
            else
            {
                return defaultValue;
            }
        }

        /// <summary>
        /// Returns milliseconds, so "5m" gives 300000 and an absent key gives 0.
        /// </summary>
        public static int ReadSettingTimeInterval(string section, string key)
        {
            string value = ReadSettingString(section, key);
            if (string.IsNullOrEmpty(value))
            {
                return 0;
            }

            return ParseTimeValue(value);
        }

        public static void ReadSettingTimeRange(string section, string key, out int min, out int max)
        {
            min = 0;
            max = 0;

            string value = ReadSettingString(section, key);
            if (string.IsNullOrEmpty(value))
            {
                return;
            }

            // "10s-2m" gives min 10000 and max 120000. A value with no '-' leaves both at 0, parts
            // after the second are ignored, and negative numbers cannot be written.
            string[] arr = value.Trim().Split('-');
            if (arr.Length < 2)
            {
                return;
            }

            min = ParseTimeValue(arr[0]);
            max = ParseTimeValue(arr[1]);
        }

        /// <summary>
        /// Returns bytes, so "2mb" gives 2097152 and a bare "8" is read as kilobytes, giving 8192.
        /// </summary>
        public static int ReadSettingFileLength(string section, string key)
        {
            string value = ReadSettingString(section, key);
            if (string.IsNullOrEmpty(value))
            {
                return 0;
            }

            return ParseFileLength(value);
        }

        /// <summary>
        /// A null value throws NullReferenceException at ToString. Each call rewrites the entire
        /// file.
        /// </summary>
        public static void WriteSetting(string section, string key, object value)
        {
            AddOrUpdateItem(section, key, value.ToString());
            WriteFile();
        }

        /// <summary>
        /// Suffixes are matched case-insensitively after trimming; text without a suffix is taken
        /// as kilobytes. The scaled result must fit in an int.
        /// </summary>
        private static int ParseFileLength(string value)
        {
            string val = value.Trim();
            if (val.EndsWith("kb", StringComparison.InvariantCultureIgnoreCase))
            {
                string retval = val.Substring(0, val.Length - 2);
                return Convert.ToInt32(retval) * 1024;
            }
            else if (val.EndsWith("k", StringComparison.InvariantCultureIgnoreCase))
            {
                string retval = val.Substring(0, val.Length - 1);
                return Convert.ToInt32(retval) * 1024;
            }
            else if (val.EndsWith("mb", StringComparison.InvariantCultureIgnoreCase))
            {
                string retval = val.Substring(0, val.Length - 2);
                return Convert.ToInt32(retval) * 1024 * 1024;
            }
            else if (val.EndsWith("m", StringComparison.InvariantCultureIgnoreCase))
            {
                string retval = val.Substring(0, val.Length - 1);
                return Convert.ToInt32(retval) * 1024 * 1024;
            }

            return Convert.ToInt32(val) * 1024;
        }

        /// <summary>
        /// Here "m" means minutes, unlike ParseFileLength, where it means megabytes. A bare number
        /// counts as seconds ("30" gives 30000). "500ms" drops only the "s", leaving "500m", and
        /// throws FormatException.
        /// </summary>
        private static int ParseTimeValue(string value)
        {
            string val = value.Trim();
            if (val.EndsWith("s", StringComparison.InvariantCultureIgnoreCase))
            {
                string retval = val.Substring(0, val.Length - 1);
                return Convert.ToInt32(retval) * 1000;
            }
            else if (val.EndsWith("m", StringComparison.InvariantCultureIgnoreCase))
            {
                string retval = val.Substring(0, val.Length - 1);
                return Convert.ToInt32(retval) * 60 * 1000;
            }
            else if (val.EndsWith("h", StringComparison.InvariantCultureIgnoreCase))
            {
                string retval = val.Substring(0, val.Length - 1);
                return Convert.ToInt32(retval) * 60 * 60 * 1000;
            }


            return Convert.ToInt32(val) * 1000;
        }

        /// <summary>
        /// Overwrites the file as UTF-8. Stored comments already end in their own line breaks, so
        /// they are written without WriteLine. An exception is logged but not rethrown, so the
        /// in-memory value stays updated even if the file is not.
        /// </summary>
        private static void WriteFile()
        {
            try
            {
                using (StreamWriter writer = new StreamWriter(_iniFile, false, Encoding.UTF8))
                {
                    foreach (IniSection section in _sectionList)
                    {
                        if (!string.IsNullOrEmpty(section.Comment))
                        {
                            writer.Write(section.Comment);
                        }
                        writer.WriteLine("[{0}]", section.Name);

                        foreach (IniItem item in section.Items)
                        {
                            if (!string.IsNullOrEmpty(item.Comment))
                            {
                                writer.Write(item.Comment);
                            }
                            writer.WriteLine("{0}={1}", item.Key, item.Value);
                        }
                    }
                    writer.Close();
                }
            }
            catch (Exception ex)
            {
                Logger.GetInstance().WriteLog(LogType.Error, ex.ToString());
            }
        }

        private static void ReadFile()
        {
            try
            {
                // The list is created before the file is opened, so a missing or unreadable file
                // leaves it empty and every read returns its default.
                _sectionList = new List<IniSection>();

                using (StreamReader reader = new StreamReader(_iniFile, Encoding.UTF8))
                {
                    string line = null; // 当前行
                    string section = null; // 当前节
                    string comment = string.Empty; // 当前注释

                    while ((line = reader.ReadLine()) != null)
                    {
                        // Comment and blank lines pile up, with their line breaks, until the next
                        // section or item claims them. Lines after the last item are therefore not
                        // written back.
                        if (line.Trim().StartsWith(";") || line.Trim().Length == 0)
                        {
                            comment += (line + "\r\n");
                            continue;
                        }

                        line = line.Trim();
                        // "[]" fails the length check and then has no '=', so it is skipped. Its
                        // pending comment carries on to the next entry.
                        if (line.StartsWith("[") && line.EndsWith("]") && line.Length > 2)
                        {
                            section = line.Substring(1, line.Length - 2);
                            // A repeated header merges into the earlier section and replaces its
                            // comment.
                            AddSection(section, comment);
                            comment = string.Empty;
                        }
                        else
                        {
                            int equalIndex = line.IndexOf('=');
                            // Key lines before any section, lines without '=', and lines starting
                            // with '=' are dropped. The value is everything after the first '=',
                            // so values may contain '='.
                            if (equalIndex > 0 && !string.IsNullOrEmpty(section))
                            {
                                string key = line.Substring(0, equalIndex).Trim();
                                string value = line.Substring(equalIndex + 1).Trim();
                                // A duplicate key within a section overwrites the earlier value,
                                // and its non-null comment replaces the old one.
                                AddOrUpdateItem(section, key, value, comment);
                                comment = string.Empty;
                            }
                        }
                    }

                    reader.Close();
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// 添加节
        /// </summary>
        private static void AddSection(string sectionName, string comment)
        {
            foreach (IniSection sn in _sectionList)
            {
                // Names match case-insensitively, so "[General]" and "[general]" share one entry.
                if (string.Compare(sectionName, sn.Name, true) == 0)
                {
                    sn.Comment = comment;
                    return;
                }
            }

            _sectionList.Add(new IniSection(sectionName, comment));
        }

        /// <summary>
        /// 写入键值对。如果已存在，则更新。
        /// </summary>
        private static void AddOrUpdateItem(string sectionName, string key, string value)
        {
            // Passing null keeps any existing comment on an updated item, since only a non-null
            // comment replaces it.
            AddOrUpdateItem(sectionName, key, value, null);
        }

        /// <summary>
        /// 写入键值对。如果已存在，则更新。
        /// </summary>
        private static void AddOrUpdateItem(string sectionName, string key, string value, string comment)
        {
            // The key is stored under the first section of that name; a section not yet in the file
            // is added.
            foreach (IniSection sn in _sectionList)
            {
                if (string.Compare(sectionName, sn.Name, true) == 0)
                {
                    foreach (IniItem it in sn.Items)
                    {
                        // Keys also match case-insensitively, so the key keeps the spelling it was
                        // first stored with.
                        if (string.Compare(it.Key, key, true) == 0)
                        {
                            it.Value = value;
                            if (comment != null)
                            {
                                it.Comment = comment;
                            }
                            return;
                        }
                    }
                    sn.Items.Add(new IniItem(key, value, comment));
                    return;
                }
            }
            // After the section is added, the recursive call finds it and appends the item, so the
            // recursion goes only one level deep.
            AddSection(sectionName, null);
            AddOrUpdateItem(sectionName, key, value, comment);
        }
    }
}
