/*
 * Holds the fields of an XML "Request" document read by XmlSerializer and turns them into a
 * CmdLineParameters value. The serializer creates the object through the constructor, which gives
 * every private field its default, and then assigns each element that is present through its
 * setter. The Type and ForcedOfflineType setters convert their text to enums at once, and the
 * ConfigFile setter stores an absolute path. Reading Valid runs the per-action checks and
 * refreshes the validity flag, the two config-file flags and LastError. Parameters copies the
 * current state, so read Valid first; otherwise the copied Valid, ConfigFileExists and
 * ConfigFileNeeded keep their defaults or the results of an earlier check.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
using System.IO;
using Rendazo.LansaLin;

namespace Rendazo.LorleVan
{
	/// <summary>
	/// This class defines all xml command line options
	/// </summary>
	[Serializable()]
	[XmlRoot("Request")]
	public class CmdXmlHandler
	{
		/// <summary>
		/// Empty until IsValid finds a problem; IsValid clears it at the start of each check.
		/// </summary>
		private string m_lastError;
		/// <summary>
		/// Set only by IsValid, so it stays false until Valid has been read.
		/// </summary>
		private bool m_valid;

		private string m_typeStr;
		private ActionTypeEnum m_actionType;
		private string m_productlineID;
		private string m_drmParam;
		private string m_configFile;
		private string m_progKey;
		private startpage m_startPage;
		private string m_action;
		/// <summary>
		/// Both flags are recomputed on every IsValid call and copied into the result by
		/// GetParameters.
		/// </summary>
		private bool m_configfileNeeded;
		private bool m_configFileExists;
		private string m_updateModule;
		private string m_serialExtension;
		private string m_clientValue;
		private string m_importRegistration;
		private string m_importRegistrationSignature;
		private ForcedOfflineTypeEnum m_forcedOfflineType;
		private string m_forcedOfflineTypeStr;


		/// <summary>
		/// Constructor
		/// </summary>
		public CmdXmlHandler()
		{
			// Defaults are in place before the serializer assigns elements, so an element missing
			// from the XML leaves its field empty, NoAction or Ignore instead of null; only the
			// start page stays null.
			Reset();
		}


		/// <summary>
		/// Reset all fields and properties
		/// </summary>
		private void Reset()
		{
			this.m_lastError = string.Empty;
			this.m_valid = false;

			this.m_typeStr = string.Empty;
			this.m_actionType = ActionTypeEnum.NoAction;
			this.m_productlineID = string.Empty;
			this.m_drmParam = string.Empty;
			this.m_configFile = string.Empty;
			this.m_progKey = string.Empty;
			this.m_startPage = null;
			this.m_action = string.Empty;
			this.m_configFileExists = false;
			this.m_configfileNeeded = false;
			this.m_updateModule = string.Empty;
			this.m_serialExtension = string.Empty;
			this.m_clientValue = string.Empty;
			this.m_importRegistration = string.Empty;
			this.m_importRegistrationSignature = string.Empty;
			this.m_forcedOfflineType = ForcedOfflineTypeEnum.Ignore;
			this.m_forcedOfflineTypeStr = string.Empty;
		}


		/// <summary>
		/// Convert a ActionType string to enum
		/// </summary>
		/// <param name="typeStr">ActionType string to convert</param>
		/// <param name="ignoreCase">Ignore case</param>
		/// <returns>The ActionTypeEnum</returns>
		private ActionTypeEnum GetActionTypeByString(string typeStr, bool ignoreCase)
		{
			// Counts the position of name in the list returned by GetNames, and that position is
			// cast to the enum, so the result equals the named member only when the members'
			// values run 0, 1, 2 and so on in that order.
			int counter = 0;
			bool found = false;

			foreach(string name in Enum.GetNames(typeof(ActionTypeEnum)))
			{
				// With ignoreCase both sides are lowered, so "doupgrade" matches DoUpgrade.
				if(ignoreCase)
					found = typeStr.ToLower() == name.ToLower();
				else
					found = typeStr == name;

				if(found)
				{
					return (ActionTypeEnum)counter;
				}

				counter++;
			}

			// No name matched, so unknown text maps to NoAction, which IsValid sends to its
			// default case.
			return ActionTypeEnum.NoAction;
		}


		/// <summary>
		/// Convert ForcedOfflineType string to enum
		/// </summary>
		/// <param name="typeStr">ForcedOfflineType as string</param>
		/// <param name="ignoreCase">Ignore case</param>
		/// <returns>ForcedOfflineType enum</returns>
		private ForcedOfflineTypeEnum GetForcedOfflineTypeByString(string typeStr, bool ignoreCase)
		{
			// Null or empty text, such as an empty ForcedOfflineType element, keeps the Ignore
			// default.
			if(String.IsNullOrEmpty(typeStr))
			{
				return ForcedOfflineTypeEnum.Ignore;
			}

			// Perhaps we have a number
			uint temp = 0;
			if(uint.TryParse(typeStr, out temp))
			{
				// We gave this a number. Is that within the enum range?
				uint[] values = (uint[])Enum.GetValues(typeof(ForcedOfflineTypeEnum));
				// GetValues returns the values sorted by magnitude, so the last element is the
				// largest, and the cast to uint[] needs the enum's underlying type to be uint.
				// Example: with a largest value of 2, "1" maps to value 1 and "5" falls back to
				// Ignore. Any number up to the largest is cast, whether or not a member has that
				// value.
				uint maxValue = values[values.GetUpperBound(0)];

				if(temp <= maxValue)
				{
					// Is within, let's use it
					return (ForcedOfflineTypeEnum)temp;
				}
				else
				{
					return ForcedOfflineTypeEnum.Ignore;
				}
			}

			// Text that is not an unsigned number, such as "-1" or a member name, is matched
			// against the member names here; no match gives Ignore.
			foreach(string name in Enum.GetNames(typeof(ForcedOfflineTypeEnum)))
			{
				if(ignoreCase)
				{
					if(name.ToLower() == typeStr.ToLower())
					{
						// Enum.Parse on the matched name yields the member's declared value,
						// whatever its position in the list.
						return (ForcedOfflineTypeEnum)Enum.Parse(typeof(ForcedOfflineTypeEnum), name);
					}
				}
				else
				{
					if(name == typeStr)
					{
						return (ForcedOfflineTypeEnum)Enum.Parse(typeof(ForcedOfflineTypeEnum), name);
					}
				}
			}

			return ForcedOfflineTypeEnum.Ignore;
		}


		/// <summary>
		/// Check if the parameters are valid
		/// </summary>
		/// <returns>True/False</returns>
		private bool IsValid()
		{
			// Flags are cleared first so that the outcome of an earlier call does not carry into
			// this one.
			this.m_valid = false;
			this.m_configfileNeeded = false;
			
			if ( this.m_configFile != string.Empty )
			{
				// The setter has already resolved this path, and resolving an absolute path again
				// leaves it unchanged.
				this.m_configFile = Path.GetFullPath( this.m_configFile );
			}
			
			m_lastError = string.Empty;
			// File.Exists returns false for an empty path, so an unset config file counts as
			// missing.
			this.m_configFileExists = File.Exists( this.m_configFile );

			
			switch(this.m_actionType)
			{
				// Most action types need an existing config file plus a non-empty ProgKey and
				// ProductlineID; the cases that differ are marked below.
				case ActionTypeEnum.DoUpgrade:
					this.m_configfileNeeded = true;
					this.m_valid = (this.m_configFileExists && 
						(this.m_progKey != string.Empty ) && 
						(this.m_productlineID != string.Empty) 
						);
				break;

				case ActionTypeEnum.GetActivation:
					this.m_configfileNeeded = true;
					this.m_valid = (this.m_configFileExists && 
						(this.m_progKey != string.Empty ) && 
						(this.m_productlineID != string.Empty) 
						);
				break;

				case ActionTypeEnum.DoActivation:
					this.m_configfileNeeded = true;
					this.m_valid = (this.m_configFileExists && 
						(this.m_progKey != string.Empty ) && 
						(this.m_productlineID != string.Empty) 
						);
				break;

				case ActionTypeEnum.DoRegistration:
					this.m_configfileNeeded = true;
					this.m_valid = (this.m_configFileExists && 
						(this.m_progKey != string.Empty ) && 
						(this.m_productlineID != string.Empty) 
						);
				break;

				case ActionTypeEnum.DoUnlock:
					this.m_configfileNeeded = true;
					this.m_valid = (this.m_configFileExists && 
						(this.m_progKey != string.Empty ) && 
						(this.m_productlineID != string.Empty) 
						);
				break;

				case ActionTypeEnum.DoPremRegistration:
					this.m_configfileNeeded = true;
					this.m_valid = (this.m_configFileExists && 
						(this.m_progKey != string.Empty ) && 
						(this.m_productlineID != string.Empty) 
						);
				break;

				case ActionTypeEnum.CheckUpdate:
					this.m_configfileNeeded = true;
					this.m_valid = (this.m_configFileExists && 
						(this.m_progKey != string.Empty ) && 
						(this.m_productlineID != string.Empty) 
						);
					break;

				// Leaves m_configfileNeeded false and does not look at the file, so only ProgKey
				// and ProductlineID decide validity.
				case ActionTypeEnum.CheckUpdateDRM:
					this.m_valid = ((this.m_progKey != string.Empty ) && 
						 (this.m_productlineID != string.Empty) 
						 );
					break;

				// Marks the file as needed, but validity does not test whether it exists; the flag
				// still steers the error message chosen after the switch.
				case ActionTypeEnum.GetUser:
					this.m_configfileNeeded = true;
					this.m_valid = ((this.m_progKey != string.Empty ) && 
						(this.m_productlineID != string.Empty) 
						);
					break;

				// Also needs both the registration data and its signature to be non-empty.
				case ActionTypeEnum.ImportRegistration:
					this.m_configfileNeeded = true;
					this.m_valid = ((this.m_configFileExists) && 
						((this.m_progKey != string.Empty ) && 
						(this.m_productlineID != string.Empty) &&
                        (this.m_importRegistration != String.Empty) &&
                        (this.m_importRegistrationSignature != String.Empty)
						));
					break;
				
				case ActionTypeEnum.ExportRegistration:
					this.m_configfileNeeded = true;
					this.m_valid = (this.m_configFileExists && 
						(this.m_progKey != string.Empty ) && 
						(this.m_productlineID != string.Empty) 
						);
					break;
				
				case ActionTypeEnum.HandleRegistration:
					this.m_configfileNeeded = true;
					this.m_valid = (this.m_configFileExists && 
						(this.m_progKey != string.Empty ) && 
						(this.m_productlineID != string.Empty) 
						);
					break;

				default:
					// Reached for NoAction, which is what unknown or missing Type text becomes;
					// setting the message here keeps the generic messages below from replacing it.
					m_lastError = "Commandline xml parameter error. No or invalid action type";
					break;

			}
			if(!m_valid && m_lastError == string.Empty)
			{
				// A needed file that is missing wins over empty parameters. Example: DoUnlock with
				// no config file and an empty ProgKey reports the missing file; with the file
				// present it reports the empty parameter, quoting the Type text as it was given.
				if( !this.m_configFileExists && this.m_configfileNeeded )
					this.m_lastError = string.Format("Config file \"{0}\" missing", this.m_configFile);
				else
					this.m_lastError = string.Format("Parameter for action type \"{0}\" empty or missing", this.m_typeStr);
			}

			return m_valid;
		}

		/// <summary>
		/// Fill CmdLineParameter struct with values
		/// </summary>
		private CmdLineParameters GetParameters()
		{
			// A new instance is filled on each call, so fields reassigned on the handler
			// afterwards do not change a value already returned.
			CmdLineParameters par = new CmdLineParameters();
			
			par.TypeStr = this.m_typeStr;
			par.ActionType = this.m_actionType;
			par.ProductlineID = this.m_productlineID;
			par.DrmParam = this.m_drmParam;
			par.ConfigFile = this.m_configFile;
			// These three values come from the last IsValid run, not from a fresh check.
			par.ConfigFileExists = this.m_configFileExists;
			par.ConfigFileNeeded = this.m_configfileNeeded;
			par.ProgKey = this.m_progKey;
			par.Action = this.m_action;
			par.ForcedOfflineType = this.m_forcedOfflineType;
			
			if(this.m_startPage != null)
			{
				// A new startpage is built from the four values so the result does not share the
				// deserialized object.
				par.StartPage = new startpage( this.m_startPage.Location, this.m_startPage.Width, 
					this.m_startPage.Height, this.m_startPage.ScrollBars );
			}
			else
				par.StartPage = null;

			par.UpdateModulename = this.m_updateModule;
			par.SerialExtension = this.m_serialExtension;
			par.ClientValue = this.m_clientValue;
			par.ImportRegistration = this.m_importRegistration;
			par.ImportRegistrationSignature = this.m_importRegistrationSignature;
			// The serializer leaves the public fields below null when their elements are absent,
			// so they are turned into empty strings here.
			par.Value = this.Value ?? string.Empty;
			par.ValueSwitch = this.ValueSwitch ?? string.Empty;
			par.Page = this.Page ?? string.Empty;
			par.Parameter = this.Parameter ?? string.Empty;
			par.Autostart = this.Autostart ?? string.Empty;
			par.PostUrl = this.PostUrl ?? string.Empty;

			par.Valid = this.m_valid;

			// Always true for a value built here, whether or not the request was valid.
			par.DataAvailable = true;

			return par;
		}


		#region Properties

		/// <summary>
		/// Get last occured error
		/// </summary>
		[XmlIgnore]
		public string LastError
		{
			// Meaningful only after Valid has been read.
			get{ return m_lastError; }
		}

		/// <summary>
		/// Get commandline parameters
		/// </summary>
		[XmlIgnore]
		public CmdLineParameters Parameters
		{
			// Builds a fresh value on every read; read Valid first so that the validity fields are
			// current.
			get{ return GetParameters(); }
		}

		/// <summary>
		/// Get selected action type
		/// </summary>
		[XmlIgnore]
		public ActionTypeEnum ActionType
		{
			// Reflects the last text assigned to ActionTypeStr, or NoAction if none was assigned.
			get{ return m_actionType; }
		}

		/// <summary>
		/// Are the parameters valid? Returns false if parameters invalid
		/// </summary>
		[XmlIgnore]
		public bool Valid
		{
			// Runs the full check on every read, including the file-system lookup, and updates
			// LastError.
			get{ return IsValid(); }
		}


		// Xml serialize these
		
		/// <summary>
		/// Type as string. For xml 
		/// </summary>
		[XmlElement("Type")]
		public string ActionTypeStr
		{
			set
			{
				// The raw text is kept for error messages, while the enum is derived right away
				// and ignores case.
				this.m_typeStr = value;
				this.m_actionType = GetActionTypeByString(m_typeStr, true);
			}
			get{ return m_typeStr; }
		}
		
		/// <summary>
		/// Xml Productline id
		/// </summary>
		[XmlElement("ProductlineID")]
		public string ProductlineID
		{
			set{ this.m_productlineID = value; }
			get{ return m_productlineID; }
		}


		/// <summary>
		/// Xml Drm Parameters
		/// </summary>
		[XmlElement("DrmParam")]
		public string DrmParam
		{
			get{ return m_drmParam; }
			set{ this.m_drmParam = value; }
		}

		
		/// <summary>
		/// Xml Program key
		/// </summary>
		[XmlElement("ProgKey")]
		public string ProgKey
		{
			set{ this.m_progKey = value; }
			get{ return m_progKey; }
		}


		/// <summary>
		/// Xml Start page
		/// </summary>
		[XmlElement("StartPage")]
		public startpage StartPage
		{
			set{ this.m_startPage = value; }
			get{ return m_startPage; }
		}

		/// <summary>
		/// Xml Config file
		/// </summary>
		[XmlElement("ConfigFile")]
		public string ConfigFile
		{
			set
			{
				// A relative path is resolved against the process's current directory at the
				// moment the element is deserialized.
				if ( value != string.Empty ) 
				{
					this.m_configFile = Path.GetFullPath( value );
				}
				else
				{
					this.m_configFile = string.Empty;
				}
			}
		
			get{ return m_configFile; }
		}


		/// <summary>
		/// Updatemodulename
		/// </summary>
		[XmlElement("UpdateModule")]
		public string UpdateModule
		{
			get{ return m_updateModule; }
			set{ m_updateModule = value; }
		}


		/// <summary>
		/// Extensions for serial number
		/// </summary>
		[XmlElement("SerialExtension")]
		public string SerialExtension
		{
			get{ return m_serialExtension; }
			set{ m_serialExtension = value; }
		}


		/// <summary>
		/// ClientValue
		/// </summary>
		[XmlElement("ClientValue")]
		public string ClientValue
		{
			get{ return m_clientValue; }
			set{ m_clientValue = value; }
		}


		/// <summary>
		/// Action paramerer. This is the action for DRM
		/// action
		/// </summary>
		[XmlElement("Action")]
		public string Action
		{
			get{ return m_action; }
			set{ m_action = value; }
		}


		/// <summary>
		/// Import registration data
		/// </summary>
		[XmlElement("ImportRegistration")]
		public string ImportRegistration
		{
			get{ return m_importRegistration; }
			set{ m_importRegistration = value; }
		}
        
        
		/// <summary>
        /// Import registration signature
		/// </summary>
        [XmlElement("ImportRegistrationSignature")]
		public string ImportRegistrationSignature
		{
			get{ return m_importRegistrationSignature; }
			set{ m_importRegistrationSignature = value; }
		}


		/// <summary>
		/// Used for forcing offline state
		/// </summary>
		[XmlIgnore]
		public ForcedOfflineTypeEnum ForcedOfflineType
		{
			// Derived from ForcedOfflineTypeStr and skipped by the serializer, so only the text
			// form is read from XML.
			get { return this.m_forcedOfflineType; }
		}


		/// <summary>
		/// Used for forcing offline state
		/// </summary>
		[XmlElement("ForcedOfflineType")]
		public string ForcedOfflineTypeStr
		{
			get { return this.m_forcedOfflineTypeStr; }
			set 
			{
				this.m_forcedOfflineTypeStr = value;
				// Accepts a member name in any case or an unsigned number; anything else becomes
				// Ignore.
				this.m_forcedOfflineType = GetForcedOfflineTypeByString(this.m_forcedOfflineTypeStr, true);
			}
		}

		/// <summary>
		/// Menu entry value, its switch, page and old parameter of a start from the menu
		/// </summary>
		[XmlElement("Value")]
		public string Value;

		/// <summary>
		/// Like Value, these public fields are filled directly from their elements with no
		/// conversion.
		/// </summary>
		[XmlElement("ValueSwitch")]
		public string ValueSwitch;

		[XmlElement("Page")]
		public string Page;

		[XmlElement("Parameter")]
		public string Parameter;

		/// <summary>
		/// Autostart flag ("1"/"true") of the request
		/// </summary>
		[XmlElement("Autostart")]
		public string Autostart;

		/// <summary>
		/// Post target for the page's form
		/// </summary>
		[XmlElement("PostUrl")]
		public string PostUrl;

		#endregion
	}
}
