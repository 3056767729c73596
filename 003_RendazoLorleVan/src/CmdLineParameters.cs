/*
 * Holds the values taken from a command line and turns them into two output forms: an XML Request
 * document, optionally Base64-encoded, and name/value entries added to a caller's sorted list. The
 * constructor calls Reset, which puts every field back to an empty or default value, so a new
 * instance carries no data. BuildCmdLineXml always writes a fixed set of elements, adds the others
 * only when they have a value, and returns an empty string on failure. GetParamsList adds only
 * non-empty values whose keys are not yet in the list, and returns how many it added.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Reflection;
using System.Text;
using System.Xml;
using System.Xml.XPath;

using Rendazo.LansaLin;

namespace Rendazo.LorleVan
{    
    /// <summary>Container for command line parameters
    /// </summary>
    public class CmdLineParameters 
    {        
        public CmdLineHandler Handler;  //how to handle slightly different command line syntax
        public string TypeStr;
        public string CommandLine;
        public ActionTypeEnum ActionType;
        public string ProductlineID;
        public string DrmParam;
        public string ConfigFile; 
        public string ProgKey;
        public startpage StartPage;
        public string Action;
        public bool ConfigFileExists;
        public bool ConfigFileNeeded;
        public bool Valid;
        public List<string> AdditionalParams; //additional params. needed for backwards compatibility.
        public bool DataAvailable; //set to true if the command line has been parsed and params are available
        public string ErrorStr;
        public string UpdateModulename;
        public string SerialExtension;
        public string ClientValue;
        public string ImportRegistration;
        public string ImportRegistrationSignature;
        public ForcedOfflineTypeEnum ForcedOfflineType;
        public string Value;
        public string ValueSwitch;
        public string Page;
        public string Parameter;
        public string Autostart;
        public string PostUrl;

        /// <summary>
        /// the request names an autostart value
        /// </summary>
        public bool HasAutostart
        {
            // True for any non-empty value, including values that AutostartBool treats as false,
            // such as "0" or "no".
            get { return !string.IsNullOrEmpty(Autostart); }
        }

        /// <summary>
        /// the request's autostart value is set ("1" or "true")
        /// </summary>
        public bool AutostartBool
        {
            // "1" must match exactly, while "true" matches in any case, so "TRUE" gives true;
            // "yes", " 1" and null all give false.
            get { return Autostart == "1" || string.Equals(Autostart, "true", StringComparison.OrdinalIgnoreCase); }
        }

        /// <summary>Constructor
        /// </summary>
        public CmdLineParameters()
        {
            Reset();
        }

        /// <summary>
        /// Strings go back to string.Empty rather than null, but Handler, StartPage and
        /// AdditionalParams go back to null, so code reading those three must check for null first.
        /// </summary>
        public void Reset()
        {            
            Handler = null;
            Valid = false;            
            CommandLine = string.Empty;
            DataAvailable = false;
            ErrorStr = string.Empty;

            TypeStr = string.Empty;
            ActionType = ActionTypeEnum.NoAction;
            ProductlineID = string.Empty;
            DrmParam = string.Empty;
            ProgKey = string.Empty;
            StartPage = null;
            ConfigFile = string.Empty;
            Action = string.Empty;
            ConfigFileNeeded = false;
            ConfigFileExists = false;
            CommandLine = string.Empty;
            AdditionalParams = null;
            UpdateModulename = string.Empty;
            SerialExtension = string.Empty;
            ClientValue = string.Empty;
            ImportRegistration = string.Empty;
            ImportRegistrationSignature = string.Empty;
            ForcedOfflineType = ForcedOfflineTypeEnum.Ignore;
            // The chained assignment sets all six fields to string.Empty in one statement.
            Value = ValueSwitch = Page = Parameter = Autostart = PostUrl = string.Empty;
        }        

        /// <summary>Builds xml for the startpage command line (passing command line in the form of xml)
        /// </summary>        
        public string BuildCmdLineXml(bool base64)
        {
            // Declared outside the try so the finally block can close the writer even when a write
            // throws part way through.
            XmlWriter writerXml = null;
            string xmlOutput = string.Empty;

                try
                {
                    XmlWriterSettings settings = new XmlWriterSettings();
                    settings.Encoding = Encoding.UTF8;
                    settings.Indent = true; //enable indent                   
                    // Indented output uses the platform's Environment.NewLine, so line endings in
                    // the result differ between Windows and other systems.
                    settings.NewLineChars = Environment.NewLine;
                    settings.OmitXmlDeclaration = false;
                    settings.Encoding = Encoding.UTF8;

                    StringWriter outputstringwriter = new StringWriter();
                    writerXml = XmlWriter.Create(outputstringwriter, settings);

                    writerXml.WriteStartElement("Request");

                    // These four elements are always written, even when their value is empty,
                    // which produces empty elements; Type uses the enum member's name.
                    writerXml.WriteElementString("ProgKey", ProgKey);
                    writerXml.WriteElementString("Type", ActionType.ToString()); // enum has tacont name, drm etc already
                    writerXml.WriteElementString("ProductlineID", ProductlineID);
                    writerXml.WriteElementString("ConfigFile", ConfigFile);

                    //optional parameters
                    if (!string.IsNullOrEmpty(DrmParam))
                    {
                        writerXml.WriteElementString("DrmParam", DrmParam);
                    }
                    if (!string.IsNullOrEmpty(SerialExtension))
                    {
                        writerXml.WriteElementString("SerialExtension", SerialExtension);
                    }
                    if (!string.IsNullOrEmpty(ClientValue))
                    {
                        writerXml.WriteElementString("ClientValue", ClientValue);
                    }
                    if (!string.IsNullOrEmpty(ImportRegistration))
                    {
                        writerXml.WriteElementString("ImportRegistration", ImportRegistration);
                    }
                    if (!string.IsNullOrEmpty(ImportRegistrationSignature))
                    {
                        writerXml.WriteElementString("ImportRegistrationSignature", ImportRegistrationSignature);
                    }
                    if (!string.IsNullOrEmpty(Action))
                    {
                        writerXml.WriteElementString("Action", Action);
                    }
                    // Module is written only for CheckUpdate requests, and only when
                    // UpdateModulename is non-empty; for other action types it is dropped even if
                    // set.
                    if (ActionType == ActionTypeEnum.CheckUpdate)
                    {
                        if (!string.IsNullOrEmpty(UpdateModulename))
                        {
                            writerXml.WriteElementString("Module", UpdateModulename);
                        }
                    }                

                    // Always written, as the enum's underlying number rather than its name, so the
                    // default Ignore also appears in the output.
                    writerXml.WriteElementString("ForcedOfflineType", ((uint)ForcedOfflineType).ToString());                    

                    // Width and height go in as attributes using their ToString text, and
                    // scrollbars becomes "1" or "0"; Location is a child element.
                    if (StartPage != null)
                    {
                        writerXml.WriteStartElement("StartPage");
                        writerXml.WriteAttributeString("width", StartPage.Width.ToString());
                        writerXml.WriteAttributeString("height", StartPage.Height.ToString());
                        writerXml.WriteAttributeString("scrollbars", StartPage.ScrollBars ? "1" : "0");
                        writerXml.WriteElementString("Location", StartPage.Location); //not adding as attribute in case we want to add e.g. "zoom=0.5" for 1kp in the future
                        writerXml.WriteEndElement();
                    }

                    writerXml.WriteEndElement(); // request
                    // Flush pushes any buffered output into the StringWriter; without it, reading
                    // the string next could miss the end of the document.
                    writerXml.Flush();

                    xmlOutput = outputstringwriter.ToString();                    

                    //the StringWriter makes the declaration say utf-16, so it is patched to utf-8 here
                    System.Text.RegularExpressions.Regex regexp = new System.Text.RegularExpressions.Regex("utf-16", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
                    // The count of 1 replaces only the first match, which lies in the declaration
                    // at the top, so a value containing "utf-16" later in the document keeps its
                    // text.
                    xmlOutput = regexp.Replace(xmlOutput, "utf-8", 1);

                    if (base64)
                    {
                        // Returning from inside the try still runs the finally block, so the
                        // writer is closed on this path too.
                        return ConvertHelper.ConvertStringToBase64(xmlOutput);
                    }
                    else
                    {
                        return xmlOutput;
                    }
                }
                catch (Exception e)
                {
                    // Any exception is only printed to the console, and control falls through to
                    // the final return, so callers see failure only as an empty string.
                    Console.WriteLine(e);
                }
                finally
                {
                    if(writerXml!=null)
                    {
                        writerXml.Close();
                    }                    
                }

            // Reached only after a caught exception, because both successful paths return earlier.
            return string.Empty;
        }

        /// <summary>
        /// Adds ProductLineID, ProgKey, SerialExtension and ClientValue when each is non-empty and
        /// its key is not already in the list, leaving existing entries untouched. For example,
        /// with ProgKey and ProductlineID set and the list already holding ProgKey, only
        /// ProductLineID is added and 1 is returned.
        /// </summary>
        public int GetParamsList(SortedList<string, string> paramList)
        {
            int count = 0;

            if (paramList == null)
            {
                // A null list is the one failure that reaches the caller; other errors are caught
                // below.
                throw new ArgumentNullException("Unassigned list passed to GetParamsList");
            }

            try
            {
                if (!string.IsNullOrEmpty(ProductlineID) && !paramList.ContainsKey("ProductLineID"))
                {
                    paramList.Add("ProductLineID", ProductlineID);
                    ++count;
                }

                if (!string.IsNullOrEmpty(ProgKey) && !paramList.ContainsKey("ProgKey"))
                {
                    paramList.Add("ProgKey", ProgKey);
                    ++count;
                }

                if (!string.IsNullOrEmpty(SerialExtension) && !paramList.ContainsKey("SerialExtension"))
                {
                    paramList.Add("SerialExtension", SerialExtension);
                    ++count;
                }

                if (!string.IsNullOrEmpty(ClientValue) && !paramList.ContainsKey("ClientValue"))
                {
                    paramList.Add("ClientValue", ClientValue);
                    ++count;
                }                

            }
            catch (Exception e)
            {
                // After an exception, entries added before it stay in the list, and the returned
                // count covers only those.
                Console.WriteLine(e.Message);
            }
            
            return count;
        }      
    }
}
