using System;
using System.Collections.Generic;
using Microsoft.Win32;

namespace Rendazo.LorleVan {
	/// <summary>
	/// Class with handling functionality to work 
	/// with the windows registry
	/// </summary>
	public static class RegHandler {

		/// <summary>
		/// Paths are relative to HKEY_CURRENT_USER; the trailing backslash lets sub key names be
		/// appended directly.
		/// </summary>
		public static readonly string DEFAULT_RENDAZO_REG_PATH = @"Software\Rendazo Data Service\";
		public static readonly string DEFAULT_PRODUCT_REG_PATH = @"Software\Rendazo Data Service\Registrierung\";

		/// <summary>
		/// get all registry keys from reg path
		/// </summary>
		public static List<string> GetRegSubKeys(string regRootPath) {
			RegistryKey key = Microsoft.Win32.Registry.CurrentUser;
			key = key.OpenSubKey(regRootPath, false);
			// Returns null rather than an empty list when the key is missing or has no sub keys.
			if(key == null || key.SubKeyCount == 0) return null;
			string[] subkeys = key.GetSubKeyNames();
			List<string> keyList = new List<string>();
			keyList.AddRange(subkeys);
			return keyList;
		}
		/// <summary>
		/// Gets all string value pairs from reg path
		/// </summary>
		public static List<string> GetStrValuesFromReg(string regKeyPath) {
			RegistryKey key = Microsoft.Win32.Registry.CurrentUser;
			key = key.OpenSubKey(regKeyPath, false);
			// Null for a missing key or one without values, so callers must check for null as well
			// as empty.
			if(key == null || key.ValueCount == 0) return null;
			string[] keyNames = key.GetValueNames();
			if(keyNames.Length > 0) {
				List<string> keyList = new List<string>();
				foreach(string s in keyNames) {
					// Each entry is "name=value"; a value containing '=' will not split back
					// cleanly in SaveStrValuesToReg.
					keyList.Add(s + "=" + key.GetValue(s).ToString());
				}
				return keyList;
			}
			return null;
		}
		/// <summary>
		/// gets all objects from the reg path
		/// </summary>
		public static SortedList<string,object> GetValuesFromReg(string regKeyPath) {
			RegistryKey key = Microsoft.Win32.Registry.CurrentUser;
			key = key.OpenSubKey(regKeyPath, false);
			// Sorted by value name; the SortedList keys are unique like registry value names.
			if(key == null || key.ValueCount == 0) return null;
			string[] keyNames = key.GetValueNames();
			if(keyNames.Length > 0) {
				SortedList<string,object> keyList = new SortedList<string,object>();
				foreach(string s in keyNames) {
					keyList.Add(s,key.GetValue(s));
				}
				return keyList;
			}
			return null;
		}
		/// <summary>
		/// Inserts the string values from param into the registry
		/// </summary>
		public static void SaveStrValuesToReg(string regKeyPath,string subKey, string[] keyValData) {
			RegistryKey key = Microsoft.Win32.Registry.CurrentUser;
			// Nothing is written when the parent key does not already exist; only the sub key is
			// created.
			key = key.OpenSubKey(regKeyPath, true);
			if(key != null) {
				RegistryKey subKeyPath = key.CreateSubKey(subKey);
				if(subKeyPath != null) {
					foreach(string s in keyValData) {
						// Each entry must contain '=', and text after a second '=' is dropped.
						string[] kv = s.Split('=');
						subKeyPath.SetValue(kv[0], kv[1]);
					}
				}
			}
		}
		/// <summary>
		/// inserts the vlaues from param into the reg path key
		/// </summary>
		public static void SaveValuesToReg(string regKeyPath,string subKey, SortedList<string, object> valueList) {
			RegistryKey key = Microsoft.Win32.Registry.CurrentUser;
			key = key.OpenSubKey(regKeyPath, true);
			if(key != null) {
				RegistryKey subKeyPath = key.CreateSubKey(subKey);
				if(subKeyPath != null) {
					foreach(KeyValuePair<string,object> keyV in valueList) {
						subKeyPath.SetValue(keyV.Key, keyV.Value);
					}
				}
			}
		}
		/// <summary>
		/// deprecated from rendazo4U 3.8.3 onwards
		/// </summary>
		public static List<string> GetUserDataFromReg() {
			return GetStrValuesFromReg(DEFAULT_RENDAZO_REG_PATH + "UserData");
		}

		public static List<string> GetRendazoRegistrationsFromReg() {
			List<string> registrations = RegHandler.GetRegSubKeys(DEFAULT_PRODUCT_REG_PATH);
			return registrations;
		}
		/// <summary>
		/// gets all information about a concrete product-id
		/// regpath+productid
		/// </summary>
		public static List<string> GetRendazoProductInfoFromReg(string productKey) {
			List<string> registrationList = GetRendazoRegistrationsFromReg();
			if(registrationList == null || registrationList.Count == 0) return null;
			// Registry key names are case-insensitive (Mono's registry hands them back in lower case).
			if(registrationList.FindIndex(k => string.Equals(k, productKey, StringComparison.OrdinalIgnoreCase)) > -1) {
				return GetStrValuesFromReg(DEFAULT_PRODUCT_REG_PATH + productKey);
			}
			return null;
		}
	}
}
