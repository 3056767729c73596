/*
 * Keeps one shared XmlDocument for the process and reads and writes it to a store. The XML getter
 * loads it lazily from one of three sources: an OnLoad handler, an encrypted file (when the server
 * session's persistent security is enabled) or a plain file. When all of them fail it falls back
 * to a fixed built-in document. SaveDB writes through the same three routes in the same order of
 * priority. Setting Filename calls Refresh, which clears the cached document, so the next XML read
 * loads from the new path. The stick-edition flag and directory are only stored here, for other
 * code to read.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Rendazo.LetsTrade.Types;
using Rendazo.LetsTrade.Logging;
using System.IO;
using System.Xml;
using System.Threading;

namespace Rendazo.LetsTrade.LetsTradeDB
{
    public class LTTechDB
    {
        private const string EmptyContactFile = "<?xml version=\"1.0\" encoding=\"UTF-8\"?><LTContactFile><LTContacts><ArrayOfLTContact xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\" /></LTContacts><VELSAFENContacts /></LTContactFile>";
        private LTLogger logger = new LTLogger(LTLogger.ConfiguredLoggers.LogLogger);
        private string stickDirectory = "";
        private bool isStickEdition = false;

        /// <summary>
        /// The default store path sits under the user's ApplicationData folder and is built from an
        /// encoded relative path; the Filename getter and SaveDB rebuild the same expression.
        /// </summary>
        private string filename = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), TextHelpers.DecodeBase64Unicode("TABlAHQAcwBUAHIAYQBkAGUAXABMAGUAdABzAHQAcgBhAGQAZQAuAHQAZABiAA=="));
        /// <summary>
        /// Taken from the session singleton when this object is constructed; SaveDB and LoadDB
        /// check it for null before using its security object.
        /// </summary>
        private LTSecurity.ServerSession serverSession;
        /// <summary>
        /// Null means "not loaded yet". The XML getter loads it on demand, and Refresh sets it back
        /// to null.
        /// </summary>
        private XmlDocument xmlDocument;

        public LTTechDB()
        {
            this.serverSession = LTSecurity.ServerSession.Instance;
        }

        /// <summary>
        /// true => LetsTrade is running in portable mode
        /// </summary>
        public bool IsStickEdition
        {
            set
            {
                this.isStickEdition = value;
            }
            get
            {
                return isStickEdition;
            }
        }

        /// <summary>
        /// hold the stick directory when in portable mode
        /// </summary>
        public string StickDirectory
        {
            set
            {
                stickDirectory = value;
            }
            get
            {
                return stickDirectory;
            }
        }

        /// <summary>
        /// The static constructor runs before Instance is first read, so exactly one LTTechDB is
        /// created, and its constructor reads the session singleton at that moment.
        /// </summary>
        static LTTechDB()
        {
            instance = new LTTechDB();
        }

        private static readonly LTTechDB instance;

        /// <summary>
        /// Gibt die einzige, schon erzeugte Instanz dieser Klasse zurück.
        /// </summary>
        public static LTTechDB Instance
        {
            get { return instance; }
        }

        /// <summary>
        /// Gets or sets the XML filename.
        /// </summary>
        /// <value>The XML filename.</value>
        public string Filename
        {
            set
            {
                filename = value;
                // Clears the cached document so the next XML read loads from the new path. The old
                // document is not saved first.
                Refresh();
            }
            get
            {
                // A null or empty name falls back to the default path. For example, Filename = ""
                // calls Refresh, and this getter then returns the ApplicationData path.
                if (filename == null || filename == "")
                    filename = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), TextHelpers.DecodeBase64Unicode("TABlAHQAcwBUAHIAYQBkAGUAXABMAGUAdABzAHQAcgBhAGQAZQAuAHQAZABiAA=="));

                return filename;
            }
        }

        /// <summary>
        /// Gets or sets the det XML document from the database.
        /// </summary>
        /// <value>The det XML document.</value>
        public XmlDocument XML
        {
            set
            {
                xmlDocument = value;
                // Assigning a document persists it immediately through SaveDB.
                SaveDB();
            }
            get
            {
                // After LoadDB returns, xmlDocument is never null, because every failure ends in
                // the built-in fallback document.
                if (xmlDocument == null)
                    LoadDB();

                return xmlDocument;
            }
        }

        /// <summary>
        /// "delegate" used for the OnLoad event
        /// </summary>
        public delegate bool OnLoadTechDBHandler(out string sTechDB);

        /// <summary>
        /// "delegate" used for the OnSave event
        /// </summary>
        public delegate bool OnSaveTechDBHandler(string sTechDB);

        /// <summary>
        /// raised when the TechDB is requested
        /// If this event is set, you have to provide the TechDB file from your external source
        /// </summary>
        public event OnLoadTechDBHandler OnLoad
        {
            add
            {
                // Adds the handler without locking: it combines against a snapshot and retries
                // whenever another thread changed onLoad between the read and the CompareExchange.
                OnLoadTechDBHandler current, previous;
                current = this.onLoad;
                do
                {
                    previous = current;
                    OnLoadTechDBHandler combined = (OnLoadTechDBHandler)
                                             System.Delegate.Combine(previous, value);
                    current = Interlocked.CompareExchange(ref this.onLoad, combined, previous);
                } while (current != previous);
            }
            remove
            {
                OnLoadTechDBHandler current, previous;
                current = this.onLoad;
                do
                {
                    previous = current;
                    OnLoadTechDBHandler reduced = (OnLoadTechDBHandler)
                                             System.Delegate.Remove(previous, value);
                    current = Interlocked.CompareExchange(ref this.onLoad, reduced, previous);
                } while (current != previous);
            }
        }
        private OnLoadTechDBHandler onLoad;

        /// <summary>
        /// fire the "OnLoad" event
        /// </summary>
        /// <param name="sTechDB"></param>
        /// <returns>true if the OnLoad event is assigned, false otherwise</returns>
        protected virtual bool DoOnLoad(out string sTechDB)
        {
            // With several handlers combined, the multicast call returns the last handler's
            // result, and the out string holds the value the last handler wrote.
            if (onLoad != null)
                return onLoad(out sTechDB);
            else
            {
                // The out parameter must be assigned; returning false tells LoadDB to read from
                // disk instead.
                sTechDB = "";
                return false;
            }
        }

        /// <summary>
        /// raised when the TechDB is saved
        /// If this event is set, you have to provide the saving for the TechDB
        /// </summary>
        public event OnSaveTechDBHandler OnSave;

        /// <summary>
        /// fire the "OnSave" event
        /// </summary>
        /// <param name="sTechDB"></param>
        /// <returns>true if the OnSave event is assigned, false otherwise</returns>
        protected virtual bool DoOnSave(string sTechDB)
        {
            // Returning true means a handler took over the save, and SaveDB writes nothing itself;
            // false lets SaveDB write the file.
            if (OnSave != null)
                return OnSave(sTechDB);
            else
                return false;
        }

        /// <summary>
        /// saves the DB encrypted from security context
        /// </summary>
        public void SaveDBSecure()
        {
            // Encrypts the whole serialized document, and FileMode.Create truncates any existing
            // file before the write.
            string dbString = serverSession.SessionPersistantSecurity.Encrypt(this.XML.OuterXml);

            FileStream fs = new FileStream(Filename, FileMode.Create);
            StreamWriter sw = new StreamWriter(fs);

            sw.Write(dbString);
            sw.Flush();

            sw.Close();
            fs.Close();

        }

        /// <summary>
        /// loads the DB decrypted from security context
        /// </summary>
        /// <returns></returns>
        public bool LoadDBSecure()
        {
            try
            {
                // OpenOrCreate creates a missing file instead of throwing.
                FileStream fs = new FileStream(Filename, FileMode.OpenOrCreate);
                StreamReader sr = new StreamReader(fs);
                string dbString = sr.ReadToEnd();
                sr.Close();

                dbString = serverSession.SessionPersistantSecurity.Decrypt(dbString);

                // When called from LoadDB, xmlDocument is already a new empty document, so this
                // getter does not re-enter LoadDB. Any exception while reading, decrypting or
                // parsing makes the method return false.
                this.XML.LoadXml(dbString);
            }
            catch
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// saves the DB
        /// </summary>
        public void SaveDB()
        {
            var adlocaldbfilename = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
                TextHelpers.DecodeBase64Unicode("TABlAHQAcwBUAHIAYQBkAGUAXABMAGUAdABzAHQAcgBhAGQAZQAuAHQAZABiAA=="));

            //if db is empty save to local db does not make sense
            if (this.XML.OuterXml == TextHelpers.DecodeBase64Unicode("PAA/AHgAbQBsACAAdgBlAHIAcwBpAG8AbgA9ACIAMQAuADAAIgAgAGUAbgBjAG8AZABpAG4AZwA9ACIAVQBUAEYALQA4ACIAPwA+ADwATABUAEMAbwBuAHQAYQBjAHQARgBpAGwAZQA+ADwATABUAEMAbwBuAHQAYQBjAHQAcwA+ADwAQQByAHIAYQB5AE8AZgBMAFQAQwBvAG4AdABhAGMAdAAgAHgAbQBsAG4AcwA6AHgAcwBpAD0AIgBoAHQAdABwADoALwAvAHcAdwB3AC4AdwAzAC4AbwByAGcALwAyADAAMAAxAC8AWABNAEwAUwBjAGgAZQBtAGEALQBpAG4AcwB0AGEAbgBjAGUAIgAgAHgAbQBsAG4AcwA6AHgAcwBkAD0AIgBoAHQAdABwADoALwAvAHcAdwB3AC4AdwAzAC4AbwByAGcALwAyADAAMAAxAC8AWABNAEwAUwBjAGgAZQBtAGEAIgAgAC8APgA8AC8ATABUAEMAbwBuAHQAYQBjAHQAcwA+ADwARABEAEIAQQBDAEMAbwBuAHQAYQBjAHQAcwAgAC8APgA8AC8ATABUAEMAbwBuAHQAYQBjAHQARgBpAGwAZQA+AA==") &&
                Filename == adlocaldbfilename)
                return;

            logger.Info(TextHelpers.DecodeBase64Unicode("UwBhAHYAZQBEAEIAIAA=") + this.XML.OuterXml.Length);
            // A save handler gets the first chance; the file routes below run only when it returns
            // false.
            if (!DoOnSave(this.XML.OuterXml))
            {
                // Encryption is used only when the session, its security object and its Enabled
                // flag are all present. LoadDB uses the same test, so a file written here is read
                // back the same way.
                if (serverSession != null && serverSession.SessionPersistantSecurity != null
                       && serverSession.SessionPersistantSecurity.Enabled == true)
                {
                    /* Security is enabled => encrypt the db */
                    SaveDBSecure();
                }
                else
                {
                    try
                    {
                        // Creates the missing directory and an empty file before XmlDocument.Save
                        // writes to the path.
                        if (File.Exists(Filename) == false)
                        {
                            if (Directory.Exists(Path.GetDirectoryName(Filename)) == false)
                                Directory.CreateDirectory(Path.GetDirectoryName(Filename));

                            FileStream fs = File.Create(Filename);
                            fs.Close();
                        }
                        this.XML.Save(Filename);
                    }
                    catch (Exception ex)
                    {
                        // I/O and serialization errors are only logged, so the caller gets no sign
                        // that the save failed.
                        logger.Info(ex + TextHelpers.DecodeBase64Unicode("KABTAGEAdgBlAEQAQgApAA=="));
                    }
                }
            }
        }

        /// <summary>
        /// LoadDB, lädt die interne XML-Datei
        /// </summary>
        private void LoadDB()
        {
            // The new document is assigned first, so LoadDBSecure's use of the XML getter fills
            // this same object, and the outer catch always has a document to load the fallback
            // into.
            xmlDocument = new XmlDocument();

            try
            {
                string dbString = "";
                if (DoOnLoad(out dbString))
                {
                    //The encoding of this stream is not known => try UTF-8
                    bool bLoaded = false;
                    try
                    {
                        // The handler's string is parsed first from its UTF-8 bytes; if that
                        // throws, it is tried again with Encoding.Default bytes.
                        MemoryStream ms = new MemoryStream(Encoding.UTF8.GetBytes(dbString));
                        xmlDocument.Load(ms);
                        ms.Close();
                        bLoaded = true;
                    }
                    catch { }
                    if (bLoaded == false)
                    {
                        //UTF-8 didn't work => take default mode
                        try
                        {
                            MemoryStream ms = new MemoryStream(Encoding.Default.GetBytes(dbString));
                            xmlDocument.Load(ms);
                            ms.Close();
                            bLoaded = true;
                        }
                        catch { }
                    }
                    // Both decodings failed; throwing leads to the outer catch, which installs the
                    // fallback document.
                    if (bLoaded == false)
                        throw new Exception();
                }
                else
                {
                    bool bLoaded = false;

                    if (serverSession != null && serverSession.SessionPersistantSecurity != null
                        && serverSession.SessionPersistantSecurity.Enabled == true)
                    {
                        /* Security is enabled => decrypt the db */
                        bLoaded = LoadDBSecure();
                        if (bLoaded == false)
                            throw new Exception();
                    }
                    else
                    {
                        // If the file does not exist, this constructor throws, and the outer catch
                        // installs the fallback document.
                        StreamReader sr = new StreamReader(Filename);
                        try
                        {
                            /* first try to read the file using the same encoding as the StreamReader used for reading */
                            try
                            {
                                // First attempt: when the reader's current encoding is not UTF-8,
                                // the text is re-encoded with that same encoding and parsed.
                                // Otherwise, or if parsing fails, the UTF-8 attempt below runs.
                                if (sr.CurrentEncoding != Encoding.UTF8)
                                {
                                    string dbText = sr.ReadToEnd();
                                    MemoryStream ms = new MemoryStream(sr.CurrentEncoding.GetBytes(dbText));
                                    ms.Position = 0;
                                    xmlDocument.Load(ms);
                                    ms.Close();
                                    bLoaded = true;
                                }
                            }
                            catch (Exception ex)
                            {
                                logger.Info(ex + TextHelpers.DecodeBase64Unicode("IAAoAEwAZQB0AHMAVABhAGQAZQBEAEIALgBMAG8AYQBkAEQAQgAgACgAMQApACkA"));
                            }
                            if (bLoaded == false)
                            {
                                /* second try to read the file using UTF-8 if first attempt didn't work */
                                try
                                {
                                    // Rewinds the underlying stream and drops the reader's
                                    // buffered characters, so ReadToEnd starts from the beginning
                                    // of the file again.
                                    sr.BaseStream.Position = 0;
                                    sr.DiscardBufferedData();
                                    MemoryStream ms = new MemoryStream(Encoding.UTF8.GetBytes(sr.ReadToEnd()));
                                    ms.Position = 0;
                                    xmlDocument.Load(ms);
                                    ms.Close();
                                    bLoaded = true;
                                }
                                catch (Exception ex2)
                                {
                                    logger.Info(ex2 + TextHelpers.DecodeBase64Unicode("IAAoAEwAZQB0AHMAVABhAGQAZQBEAEIALgBMAG8AYQBkAEQAQgAgACgAMgApACkA"));
                                }
                            }

                        }
                        finally
                        {
                            // Closes the reader whether an attempt succeeded or threw.
                            sr.Close();
                        }
                    }
                    if (bLoaded == false)
                        throw new Exception("");
                }
            }
            catch
            {
                // Every failure in any branch ends here. The fixed encoded document keeps XML
                // non-null, and SaveDB recognizes this exact text so it does not write it over the
                // default file.
                xmlDocument.LoadXml(TextHelpers.DecodeBase64Unicode("PAA/AHgAbQBsACAAdgBlAHIAcwBpAG8AbgA9ACIAMQAuADAAIgAgAGUAbgBjAG8AZABpAG4AZwA9ACIAVQBUAEYALQA4ACIAPwA+ADwATABUAEMAbwBuAHQAYQBjAHQARgBpAGwAZQA+ADwATABUAEMAbwBuAHQAYQBjAHQAcwA+ADwAQQByAHIAYQB5AE8AZgBMAFQAQwBvAG4AdABhAGMAdAAgAHgAbQBsAG4AcwA6AHgAcwBpAD0AIgBoAHQAdABwADoALwAvAHcAdwB3AC4AdwAzAC4AbwByAGcALwAyADAAMAAxAC8AWABNAEwAUwBjAGgAZQBtAGEALQBpAG4AcwB0AGEAbgBjAGUAIgAgAHgAbQBsAG4AcwA6AHgAcwBkAD0AIgBoAHQAdABwADoALwAvAHcAdwB3AC4AdwAzAC4AbwByAGcALwAyADAAMAAxAC8AWABNAEwAUwBjAGgAZQBtAGEAIgAgAC8APgA8AC8ATABUAEMAbwBuAHQAYQBjAHQAcwA+ADwARABEAEIAQQBDAEMAbwBuAHQAYQBjAHQAcwAgAC8APgA8AC8ATABUAEMAbwBuAHQAYQBjAHQARgBpAGwAZQA+AA=="));
            }

            logger.Info(TextHelpers.DecodeBase64Unicode("TABvAGEAZABEAEIAOgAgAA==") + xmlDocument.OuterXml.Length);
        }

        /// <summary>
        /// Way to start fresh (only way to refresh XML document from disk, instead of memory)
        /// </summary>
        public void Refresh()
        {
            // The next XML access reloads from the source; any unsaved changes held in memory are
            // lost.
            xmlDocument = null;
        }
    }
}
