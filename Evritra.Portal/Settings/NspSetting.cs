/*
 * Exposes the NSP server URL, client type and client version, each read from the "nsp" section
 * through IniSetting on every access, with no caching.
 */
using Evritra.Portal;

namespace Evritra.Portal.Settings
{
	public static class NspSetting
	{
		public static string ServerUrl
		{
			get
			{
				return IniSetting.ReadSettingString("nsp", "ServerURL");
			}
		}
		public static string ClientType
		{
			get
			{
				return IniSetting.ReadSettingString("nsp", "ClientType");
			}
		}
		public static string ClientVersion
		{
			get
			{
				return IniSetting.ReadSettingString("nsp", "ClientVersion");
			}
		}
	}
}
