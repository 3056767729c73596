namespace Rendazo.LorleVan
{
	using System;
	using System.Security;
	using System.IO;
	using System.Collections.Generic;
	using Microsoft.Win32;
	using Rendazo.LansaLin;

    /// <summary>
    /// helper class to handle the INI file functions
    /// </summary>
	public static class IniHandler
	{
		#region Fields

		/// <summary>
		/// Default location for the ini file
		/// </summary>
		public static readonly string DEFAULTINILOCATION = System.Environment.GetEnvironmentVariable("Windir") + @"\Rendazo.ini";

		#endregion

		#region Methods


		/// <summary>
		/// map the Adresse-Section to the old Userdata - used in Rendazo_BDMSC 1.x
		/// </summary>
		public static SortedList<string, string> MapUserdataToOldNames( SortedList<string, string> userData ) 
		{
			// A null or empty input gives null, not an empty list, so callers must check for null
			// before using the result.
			if ( userData == null || userData.Count == 0 )
				return null;

			// Only keys present in the input are copied; missing fields are left out rather than
			// written as empty values.
			SortedList<string, string> res = new System.Collections.Generic.SortedList<string,string>();
			if ( userData.ContainsKey("Salutation") )
				res.Add("anrede", userData["Salutation"].ToString() );

			if ( userData.ContainsKey("Firstname") )
				res.Add("vorname", userData["Firstname"].ToString() );

			if ( userData.ContainsKey("Lastname") )
				res.Add("nachname", userData["Lastname"].ToString() );

			if ( userData.ContainsKey("PostalCode") )
				res.Add("plz", userData["PostalCode"].ToString() );

			if ( userData.ContainsKey("City") )
				res.Add("ort", userData["City"].ToString() );

			if ( userData.ContainsKey("Street") )
				res.Add("strasse", userData["Street"].ToString() );

			if ( userData.ContainsKey("HouseNumber") )
				res.Add("hausnr", userData["HouseNumber"].ToString() );

			if ( userData.ContainsKey("CustomerNumber") )
				res.Add("kundennr", userData["CustomerNumber"].ToString() );

			if ( userData.ContainsKey("Email") )
				res.Add("email", userData["Email"].ToString() );

			if ( userData.ContainsKey("Phone") )
				res.Add("telefon", userData["Phone"].ToString() );

			if ( userData.ContainsKey("Fax") )
				res.Add("fax", userData["Fax"].ToString() );

			if ( userData.ContainsKey("BankCode") )
				res.Add("blz", userData["BankCode"].ToString() );

			if ( userData.ContainsKey("AccountNumber") )
				res.Add("kontonr", userData["AccountNumber"].ToString() );

			if ( userData.ContainsKey("Birthday") )
				res.Add("geburtsdatum", userData["Birthday"].ToString() );

			return res;

		}


		/// <summary>
		/// map the old Userdata - used in Rendazo_BDMSC 1.x - to the Adresse-Section
		/// </summary>
		public static SortedList<string, string> MapUserdataFromOldNames(SortedList<string, string> userData)
		{
			// A null or empty input gives null; any non-empty input always yields all fourteen
			// keys.
			if (userData == null || userData.Count == 0)
				return null;

			SortedList<string, string> res = new System.Collections.Generic.SortedList<string, string>();

			// A missing salutation defaults to "Herr"; every other missing field defaults to an
			// empty string.
			String value = userData.ContainsKey("anrede") ?
					userData["anrede"].ToString() : "Herr";
			res.Add("Salutation", value);
			
			value = userData.ContainsKey("vorname") ?
					userData["vorname"].ToString() : "";
			res.Add("Firstname", value);
			
			value = userData.ContainsKey("nachname") ?
					userData["nachname"].ToString() : "";
			res.Add("Lastname", value);
			
			value = userData.ContainsKey("plz") ?
					userData["plz"].ToString() : "";
			res.Add("PostalCode", value);
			
			value = userData.ContainsKey("ort") ?
					userData["ort"].ToString() : "";
			res.Add("City", value);

			value = userData.ContainsKey("strasse") ?
					userData["strasse"].ToString() : "";
			res.Add("Street", value);
			
			value = userData.ContainsKey("hausnr") ?
					userData["hausnr"].ToString() : "";
			res.Add("HouseNumber", value);
			
			value = userData.ContainsKey("kundennr") ?
					userData["kundennr"].ToString() : "";
			res.Add("CustomerNumber", value);
			
			value = userData.ContainsKey("email") ?
					userData["email"].ToString() : "";
			res.Add("Email", value);
			
			value = userData.ContainsKey("telefon") ?
					userData["telefon"].ToString() : "";
			res.Add("Phone", value);

			value = userData.ContainsKey("fax") ?
					userData["fax"].ToString() : "";
			res.Add("Fax", value);
			
			value = userData.ContainsKey("blz") ?
					userData["blz"].ToString() : "";
			res.Add("BankCode", value);

			value = userData.ContainsKey("kontonr") ?
					userData["kontonr"].ToString() : "";
			res.Add("AccountNumber", value);
			
			value = userData.ContainsKey("geburtsdatum") ?
					userData["geburtsdatum"].ToString() : "";
			res.Add("Birthday", value);

			return res;

		}

		/// <summary>
		/// Wrapper method, gets data from a given ini file and by given sectionName
		/// </summary>
		/// <param name="iniLocation">ini file location</param>
		/// <param name="sectionName">sectionname</param>
		public static string[] GetDataFromIni(string iniLocation, string sectionName)
		{
			return IniStructure.GetDataFromIni(iniLocation, sectionName);
		}

		/// <summary>
		/// saves the userdata to the given inifile
		/// </summary>
		public static void SaveUserDataToIni(string iniLocation, SortedList<string, string> data)
		{
			// A null path throws here, since Trim is called before any check; a blank path falls
			// back to the default location.
			if( iniLocation.Trim() == String.Empty )
				iniLocation = DEFAULTINILOCATION;
			else
				iniLocation = iniLocation = ZalbenixHelper.ExtractSpecialPath(iniLocation);

			int i = 0;
			
			// With an empty list nothing is written, so the section keeps whatever it held before.
			if( data.Count > 0 )
			{
				string[] mainData = new string[data.Count];

				// Keys are written as given, so callers pass the old lowercase names from
				// MapUserdataToOldNames when the file should hold the legacy field names.
				foreach( KeyValuePair<string, string> k in data )
				{
					// The birthday is reformatted to day.month.year, e.g. "1970-03-05" becomes
					// "05.03.1970", and read in that same German form; a value that cannot be parsed
					// as a date throws and nothing is saved.
					if( k.Key.ToLower() == "geburtsdatum" )
						mainData[i] = k.Key + "=" + Convert.ToDateTime( data[k.Key], new System.Globalization.CultureInfo("de-DE") ).ToString("dd.MM.yyyy");
					else
						mainData[i] = k.Key + "=" + data[k.Key];

					i++;
				}
				
				SaveDataToIni(iniLocation, "Adresse", mainData);
			}
		}

		/// <summary>
		/// saves the given string array to the ini file in the given section
		/// if the sectionname is empty, the content is added to the end of the file
		/// if the sectionname is provided and it not exists, a new section is created
		/// </summary>
		/// <param name="iniLocation">ini file location</param>
		/// <param name="sectionName">the sectionname</param>
		/// <param name="values">values</param>
		public static void SaveDataToIni(string iniLocation, string sectionName, string[] values)
		{
			IniStructure.SaveDataToIni(iniLocation, sectionName, values);
		}

    /// <summary>
    /// gets more user data from the ini
    /// </summary>
    /// <param name="iniLocation">ini location</param>
    /// <param name="userdata">key for data is the field name in the ini</param>
    /// <returns>true, if ini available, otherwise false</returns>
		public static bool GetUserDataFromIni(string iniLocation, SortedList<string, string> userdata)
		{
			// A null path throws here, since Trim is called before any check; a blank path uses
			// the default location.
			if( iniLocation.Trim() == String.Empty )
				iniLocation = IniHandler.DEFAULTINILOCATION;
			else
				iniLocation = ZalbenixHelper.ExtractSpecialPath(iniLocation);

			if( File.Exists(iniLocation) )
			{
                string[] data = IniHandler.GetDataFromIni(iniLocation, "Adresse");
                if (data == null || data.Length == 0) return false;

				foreach (string s in data)
				{
					// Each line is split on every '=', so a value that itself contains '=' keeps
					// only the part before the second '='; a line without '=' throws on sp[1].
					string[] sp = s.Split('=');
					// Keys are lowercased so they match the legacy names; a key already in the
					// list, or one repeated in the file, makes Add throw.
					userdata.Add(sp[0].ToLower(), sp[1].ToString());
				}
				
                // Entries already in the list before the call also count, so true does not prove
                // that the file added anything.
                return userdata.Count > 0;
			}
			else return false;
		}

		#endregion

	}

}
