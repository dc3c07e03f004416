namespace Evritra.Portal.Settings
{
	/// <summary>
	/// Read from the "alibaba" section of the INI settings on every access.
	/// </summary>
	public static class AlibabaSetting
	{
		public static string ServiceId
		{
			get
			{
				return IniSetting.ReadSettingString("alibaba", "ServiceId");
			}
		}
	}
}
