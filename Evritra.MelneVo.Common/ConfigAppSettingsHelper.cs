/*
 * Reads and writes appSettings entries in the running executable's own config file, opening a
 * fresh Configuration object on every call. SetValue adds the key when it is absent or overwrites
 * it, saves only the changed parts, then refreshes the cached section.
 */
using System.Configuration;

namespace Evritra.MelneVo.Common
{
    public class ConfigAppSettingsHelper
    {
        /// <summary>
        /// Set Value
        /// </summary>
        /// <param name="key">key</param>
        /// <param name="value">value</param>
        public static void SetValue(string key, string value)
        {
            Configuration config = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
            if (config.AppSettings.Settings[key] == null)
            {
                config.AppSettings.Settings.Add(key, value);
            }
            else
            {
                config.AppSettings.Settings[key].Value = value;
            }
            config.Save(ConfigurationSaveMode.Modified);
            // Without this refresh, ConfigurationManager.AppSettings keeps serving the value it
            // cached before Save.
            ConfigurationManager.RefreshSection("appSettings");
        }

        /// <summary>
        /// Get Value
        /// </summary>
        /// <param name="key">key</param>
        /// <returns>value</returns>
        public static string GetValue(string key)
        {
            Configuration config = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
            if (config.AppSettings.Settings[key] == null)
            {
                // A missing key gives an empty string rather than null.
                return "";
            }
            return config.AppSettings.Settings[key].Value;
        }
    }
}
