using Evritra.Portal;

namespace Evritra.Portal.Settings
{
	/// <summary>
	/// Each value is read from the "nsp" section of the INI settings on every access; nothing is
	/// cached here.
	/// </summary>
	public static class NspSetting
	{
		public static string ServerUrl
		{
			get
			{
				string str = IniSetting.ReadSettingString("nsp", "ServerURL");

				return str;
			}
		}
		public static string ClientType
		{
			get
			{
				string str = IniSetting.ReadSettingString("nsp", "ClientType");

				return str;
			}
		}
		public static string ClientVersion
		{
			get
			{
				string str = IniSetting.ReadSettingString("nsp", "ClientVersion");

				return str;
			}
		}
	}
}
