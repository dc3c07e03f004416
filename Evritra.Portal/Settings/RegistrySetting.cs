/*
 * Reads and writes string and DWORD values under a registry root chosen by enum or by name. The
 * string readers turn any error into the default value, while ReadKeyInt and both writers let
 * exceptions reach the caller. Reads open the sub key with read-only rights; writes open it
 * writable and create it when it is missing.
 */
using System;
using Microsoft.Win32;

namespace Evritra.Portal.Settings
{
	/// <summary>
	/// Registry操作类
	/// </summary>
	public static class RegistrySetting
	{
		public static string ReadKeyString(string registryRoot, string path, string key)
		{
			return ReadKeyString(registryRoot, path, key, null);
		}
		/// <summary>
		/// The root name is parsed ignoring case, so "hkey_local_machine" works; an unknown name
		/// throws in Enum.Parse and ends up returning defaultValue.
		/// </summary>
		public static string ReadKeyString(string registryRoot, string path, string key, string defaultValue)
		{
			try
			{
				RegistryRootType type = GetRegistryRootType(registryRoot);

				return ReadKeyString(type, path, key, defaultValue);
			}
			catch
			{
				return defaultValue;
			}
		}
		public static string ReadKeyString(RegistryRootType registryRootType, string path, string key)
		{
			return ReadKeyString(registryRootType, path, key, null);
		}
		public static string ReadKeyString(RegistryRootType registryRootType, string path, string key, string defaultValue)
		{
			try
			{
				RegistryKey rootKey = GetRegistryRoot(registryRootType);

				RegistryKey subKey = rootKey.OpenSubKey(path,
					RegistryKeyPermissionCheck.ReadSubTree,
					System.Security.AccessControl.RegistryRights.ExecuteKey);

				if (subKey == null)
					return defaultValue;
				// GetValue returns defaultValue only when the value is missing; a value of another
				// kind, such as a DWORD, is not a string and gives null.
				string value = subKey.GetValue(key, defaultValue) as string;
				subKey.Close();
				rootKey.Close();

				return value;
			}
			catch
			{
				return defaultValue;
			}
		}
		public static int ReadKeyInt(RegistryRootType registryRootType, string path, string key)
		{
			return ReadKeyInt(registryRootType, path, key, 0);
		}
		public static int ReadKeyInt(RegistryRootType registryRootType, string path, string key, int defaultValue)
		{
			RegistryKey rootKey = GetRegistryRoot(registryRootType);

			RegistryKey subKey = rootKey.OpenSubKey(path,
				RegistryKeyPermissionCheck.ReadSubTree,
				System.Security.AccessControl.RegistryRights.ExecuteKey);

			// A missing sub key gives defaultValue without an exception.
			if (subKey == null)
				return defaultValue;

            // The cast only succeeds for a DWord value; a string or QWord value stored under the
            // key throws InvalidCastException, after the sub key is closed.
            int value;
			try
			{
				value = (int)subKey.GetValue(key, defaultValue);
			}
			finally
			{
				subKey.Close();
			}
			rootKey.Close();

			return value;
		}
		public static void WriteKeyString(RegistryRootType registryRootType, string path, string key, object value)
		{
			RegistryKey rootKey = GetRegistryRoot(registryRootType);

			RegistryKey subKey = rootKey.OpenSubKey(path,
				RegistryKeyPermissionCheck.ReadWriteSubTree,
				System.Security.AccessControl.RegistryRights.WriteKey);

			// CreateSubKey also creates any missing parent keys along path.
			if (subKey == null)
				subKey = rootKey.CreateSubKey(path);

			// Stored as REG_SZ, so a non-string value is written as its ToString text.
			subKey.SetValue(key, value, RegistryValueKind.String);
			subKey.Close();
		}
		public static void WriteKeyInt(RegistryRootType registryRootType, string path, string key, int value)
		{
			RegistryKey rootKey = GetRegistryRoot(registryRootType);

			RegistryKey subKey = rootKey.OpenSubKey(path,
				RegistryKeyPermissionCheck.ReadWriteSubTree,
				System.Security.AccessControl.RegistryRights.WriteKey);

			if (subKey == null)
				subKey = rootKey.CreateSubKey(path);

            subKey.SetValue(key, value, RegistryValueKind.DWord);
			subKey.Close();
		}
		private static RegistryRootType GetRegistryRootType(string type)
		{
			// Enum.Parse also accepts a numeric string that matches a member's value.
			return (RegistryRootType)Enum.Parse(typeof(RegistryRootType), type, true);
		}
		private static RegistryKey GetRegistryRoot(RegistryRootType type)
		{
			switch (type)
			{
				case RegistryRootType.HKEY_CLASSES_ROOT:
					return Registry.ClassesRoot;
				case RegistryRootType.HKEY_CURRENT_USER:
					return Registry.CurrentUser;
				case RegistryRootType.HKEY_LOCAL_MACHINE:
					return Registry.LocalMachine;
				case RegistryRootType.HKEY_USERS:
					return Registry.Users;
				case RegistryRootType.HKEY_CURRENT_CONFIG:
					return Registry.CurrentConfig;
				// Any other value, such as an integer cast to the enum, throws
				// NotSupportedException.
				default:
					throw new NotSupportedException();
			}
		}
	}
}
