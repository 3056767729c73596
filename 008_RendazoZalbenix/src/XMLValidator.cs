using System;
using System.Text;
using System.Xml; 
using System.Xml.Schema;
using System.IO;

namespace Rendazo.Zalbenix
{
    namespace Xml
    {
        //*************************************

        /// <summary>
        /// Xml document class
        /// methods for validating xml and schemas
        /// end users should use this class only for document validation
        /// 
        /// Requires namespace System.XML and System.Xml.Schema 
        /// </summary>
        public class XMLValidator
        {
            //-- 
            public int m_errorCount;
            public Exception m_lastException;
            public string m_errorMessage = "";

            /// <summary>
            /// Constructor
            /// </summary>
            public XMLValidator()
            {
            }

            /// <summary>
            /// contains all error messages from validation error events
            /// </summary>
            public string ErrorMessage
            {
                get { return m_errorMessage; }
            }

            /// <summary>
            /// error message of last exception happened during validation process
            /// </summary>
            public Exception LastException
            {
                get { return m_lastException; }
            }

            /// <summary>
            /// number of handled errors during validation process
            /// </summary>
            public int ErrorCount
            {
                get { return m_errorCount; }
            }
            //-------------------------
            //-- private methods

            //
            // ---- All purpose Error Handler ----
            //  This is the on error event; it accumulates all of the builder errors into the member
            //  variable m_errorMessage 
            private void DoError(Exception e)
            {
                // A thrown failure (unreadable file, malformed XML, bad schema) is recorded the
                // same way as a validation event. It is appended after any handler messages
                // already collected, and LastException keeps the object.
                m_lastException = e;
                m_errorMessage += e.Message + "\r\n";
                m_errorCount++;
            }


            //
            // ---- XML Validation Event Handler ----
            //
            private void ValidationHandler(System.Object sender, ValidationEventArgs args)
            {
                // Because a handler is attached, schema errors arrive here instead of being
                // thrown, and reading goes on. Every event adds one line to ErrorMessage and one
                // to ErrorCount. The public overloads then return true only if ErrorCount is still
                // zero.
                m_errorMessage += args.Message + "\r\n";
                m_errorCount++;
            }

            //
            // ----- Validate by URI / URI -----
            //  OBJECTIVE: Use a reader to load the schema's targetNamespace then load the ValidatingReader.
            //   
            // ValidationEvents are all handled by the ValidationEventHandler, m_errors are trapped as Exceptions  
            //
            private void ValidateByUriUri(string xmlUri, string schemaUri, string targetNs)
            {
                // Preparing the custom event handler for validation errors and warnings
                XmlReaderSettings settings = new XmlReaderSettings();
                settings.ValidationEventHandler += new ValidationEventHandler(this.ValidationHandler);
                settings.ValidationType = ValidationType.Schema;

                // Adding a schema by URI loads and compiles it at once, so an unreachable or
                // invalid schema throws here, before the document is opened. A non-null targetNs
                // that differs from the schema's targetNamespace also makes Add throw.
                settings.Schemas.Add(targetNs, schemaUri);

                // The empty loop body is deliberate. Reading every node to the end is what drives
                // validation, and each schema error reaches ValidationHandler as the reader passes
                // it. Stopping early would leave the rest of the document unchecked.
                using (XmlReader reader = XmlReader.Create(xmlUri, settings))
                {
                    while (reader.Read()) ;
                }
            }

            //
            // ----- Validate by Str / URI -----
            //  OBJECTIVE: accept a target namespace, xml data in string and schema location in Uri format
            //
            // ValidationEvents are all handled by the ValidationEventHandler, m_errors are trapped as Exceptions
            //
            private void ValidateStrUri( string strXml, string schemaUri, string targetNs, Encoding encoding)
            {
                MemoryStream stream = null;

                // Preparing the custom event handler for validation errors and warnings
                XmlReaderSettings settings = new XmlReaderSettings();
                settings.ValidationEventHandler += new ValidationEventHandler(this.ValidationHandler);
                settings.ValidationType = ValidationType.Schema;

                settings.Schemas.Add(targetNs, schemaUri);

                // The reader works out the encoding itself, from the bytes and any XML declaration
                // in the text, not from this parameter. The parameter therefore has to agree with
                // what strXml declares. Null means UTF-8.
                if (encoding != null)
                {
                    stream = new MemoryStream(encoding.GetBytes(strXml));
                }
                else
                {
                    stream = new MemoryStream(Encoding.UTF8.GetBytes(strXml));
                }

                // open new xml reader stream
                using (XmlReader reader = XmlReader.Create(stream, settings))
                {
                    while (reader.Read()) ;
                }
            }


            //
            // ------ Validate by URI / Str -----
            //      OBJECTIVE: convert the xml schema in a string to an xml reader stream
            // ValidationEvents are all handled by the ValidationEventHandler, m_errors are trapped as Exceptions
            //
            private void ValidateUriStr(string xmlUri, string strSchema, string targetNs, Encoding encoding)
            {
                MemoryStream stream = null;
                if (encoding != null)
                {
                    stream = new MemoryStream(encoding.GetBytes(strSchema));
                }
                else
                {
                    stream = new MemoryStream(Encoding.UTF8.GetBytes(strSchema));
                }

                // Preparing the custom event handler for validation errors and warnings
                XmlReaderSettings settingsS = new XmlReaderSettings();

                XmlReader rdr = XmlReader.Create(stream, settingsS);


                XmlReaderSettings settings = new XmlReaderSettings();
                settings.ValidationEventHandler += new ValidationEventHandler(this.ValidationHandler);
                settings.ValidationType = ValidationType.Schema;

                // Adding from a reader reads and compiles the schema text at this point. A
                // malformed schema throws here, before the document is read.
                settings.Schemas.Add(targetNs, rdr);

                using (XmlReader reader = XmlReader.Create(xmlUri, settings))
                {
                    while (reader.Read()) ;
                }
            }

            //
            // ----- Validate using String / String -----
            //      OBJECTIVE: Smoothly lead the strings into stream readers
            // ValidationEvents are all handled by the ValidationEventHandler, m_errors are trapped as Exceptions
            private void ValidateStrStr(string strXml, string strSchema, string targetNs, Encoding encoding)
            {

                MemoryStream schemaStream = null;
                MemoryStream xmlStream = null;

                if (encoding != null)
                {
                    schemaStream = new MemoryStream(encoding.GetBytes(strSchema));
                }
                else
                {
                    schemaStream = new MemoryStream(Encoding.UTF8.GetBytes(strSchema));
                }

                // Preparing the custom event handler for validation errors and warnings
                XmlReaderSettings settingsS = new XmlReaderSettings();

                XmlReader rdr = XmlReader.Create(schemaStream, settingsS);


                XmlReaderSettings settings = new XmlReaderSettings();
                settings.ValidationEventHandler += new ValidationEventHandler(this.ValidationHandler);
                settings.ValidationType = ValidationType.Schema;

                // As with the other string-schema path, the schema is compiled here, before the
                // document stream is even built.
                settings.Schemas.Add(targetNs, rdr);

                if (encoding != null)
                {
                    xmlStream = new MemoryStream(encoding.GetBytes(strXml));
                }
                else
                {
                    xmlStream = new MemoryStream(Encoding.UTF8.GetBytes(strXml));
                }


                using (XmlReader reader = XmlReader.Create(xmlStream, settings))
                {

                    while (reader.Read()) ;
                }
            }


            #region *** Public methods ***

            //
            // ---- All purpose Validator -----
            // OBJECTIVE: validate an XML file using the three (likely several) input types
            //  USES: ValidateByUriUri()

            /// <summary>
            /// schma validation variants
            /// </summary>
            /// <param name="inputXml"></param>
            /// <param name="inputSchema"></param>
            /// <param name="targetNs"></param>
            /// <returns></returns>
            public bool Validate(Uri inputXml, Uri inputSchema, string targetNs)
            {
                // Counters are cleared on every call so one instance can be reused. LastException
                // is not cleared, so after a successful call it can still hold an exception from
                // an earlier one.
                m_errorCount = 0;
                m_errorMessage = string.Empty;

                try
                {
                    // A null Uri throws on AbsoluteUri inside the try. The caller gets false with
                    // the exception recorded, not a throw.
                    ValidateByUriUri(inputXml.AbsoluteUri, inputSchema.AbsoluteUri, targetNs);
                }
                catch (Exception ex)
                {
                    this.DoError(ex);
                    return false;
                }
                return (m_errorCount == 0);
            }

            /// <summary>
            /// schma validation variants
            /// </summary>
            /// <param name="inputXml"></param>
            /// <param name="inputSchema"></param>
            /// <param name="targetNs"></param>
            /// <param name="encoding"></param>
            /// <returns></returns>
            public bool Validate(Uri inputXml, string inputSchema, string targetNs, Encoding encoding)
            {
                m_errorCount = 0;
                m_errorMessage = string.Empty;

                try
                {
                    ValidateUriStr(inputXml.AbsoluteUri, inputSchema, targetNs, encoding);
                }
                catch (Exception ex)
                {
                    this.DoError(ex);
                    return false;
                }
                return (m_errorCount == 0);
            }

            /// <summary>
            /// schma validation variants
            /// </summary>
            /// <param name="inputXml"></param>
            /// <param name="inputSchema"></param>
            /// <param name="targetNs"></param>
            /// <param name="encoding"></param>
            /// <returns></returns>
            public bool Validate(string inputXml, Uri inputSchema, string targetNs, Encoding encoding)
            {
                m_errorCount = 0;
                m_errorMessage = string.Empty;

                try
                {
                    ValidateStrUri(inputXml, inputSchema.AbsoluteUri, targetNs, encoding);
                }
                catch (Exception ex)
                {
                    this.DoError(ex);
                    return false;
                }
                return (m_errorCount == 0);
            }

            /// <summary>
            /// schma validation variants
            /// </summary>
            /// <param name="inputXml"></param>
            /// <param name="inputSchema"></param>
            /// <param name="targetNs"></param>
            /// <param name="encoding"></param>
            /// <returns></returns>
            public bool Validate(string inputXml, string inputSchema, string targetNs, Encoding encoding)
            {
                m_errorCount = 0;
                m_errorMessage = string.Empty;
                try
                {
                    ValidateStrStr(inputXml, inputSchema, targetNs, encoding);
                }
                catch (Exception ex)
                {
                    this.DoError(ex);
                    return false;
                }
                return (m_errorCount == 0);
            }

            /// <summary>
            /// Validation with strings and xml document input
            /// - remark: namespace from schema must match namespace or reference!
            /// </summary>
            /// <param name="docXml"></param>
            /// <param name="inputSchema"></param>
            /// <param name="targetNs"></param>
            /// <param name="nsPrefix"></param>
            /// <returns></returns>
            public bool Validate(XmlDocument docXml, string inputSchema, string targetNs, string nsPrefix)
            {
                string innerXml = null;
                try
                {
                    if (docXml == null)
                    {
                        throw new ArgumentException("parameter not set to an instance", "docXml");
                    }

                    // With no targetNs, nothing is added and the document text is validated as it
                    // stands.
                    if (!string.IsNullOrEmpty(targetNs))
                    {
                        XmlAttribute xmlAtt = null;
                        if (!string.IsNullOrEmpty(nsPrefix))
                        {
                            // With a prefix, the declaration only binds that prefix. Without one,
                            // it declares a default namespace.
                            xmlAtt = docXml.CreateAttribute("xmlns:" + nsPrefix);
                        }
                        else
                        {
                            xmlAtt = docXml.CreateAttribute("xmlns");
                        }

                        xmlAtt.Value = targetNs;

                        // The declaration is added to the caller's document itself, so docXml
                        // keeps it after this call. Appending an attribute whose name is already
                        // present replaces the old one. A document without a root element throws
                        // here and the call returns false.
                        docXml.DocumentElement.Attributes.Append(xmlAtt);
                    }

                    // Validation runs on this serialised text, re-parsed, not on the DOM nodes.
                    // The text includes the declaration added above.
                    innerXml = docXml.InnerXml;
                }
                catch(Exception ex)
                {
                    this.DoError(ex);
                    return false;
                }
                
                // Counters were not reset before the steps above, so an exception there adds to
                // counts left from a previous call. This inner call resets them. The text is
                // re-encoded as UTF-8 whatever encoding the document was loaded with.
                return Validate(innerXml, inputSchema, targetNs, Encoding.UTF8);
            }

            /// <summary>
            /// Validation with URI and xml document input
            /// - remark: namespace from schema must match namespace or reference!
            /// </summary>
            /// <param name="docXml"></param>
            /// <param name="inputSchema"></param>
            /// <param name="targetNs"></param>
            /// <param name="nsPrefix"></param>
            /// <returns></returns>
            public bool Validate(XmlDocument docXml, Uri inputSchema, string targetNs, string nsPrefix)
            {
                string innerXml = null;
                try
                {
                    if (docXml == null)
                    {
                        throw new ArgumentException("parameter not set to an instance", "docXml");
                    }

                    if (!string.IsNullOrEmpty(targetNs))
                    {
                        XmlAttribute xmlAtt = null;
                        if (!string.IsNullOrEmpty(nsPrefix))
                        {
                            xmlAtt = docXml.CreateAttribute("xmlns:" + nsPrefix);
                        }
                        else
                        {
                            xmlAtt = docXml.CreateAttribute("xmlns");
                        }

                        xmlAtt.Value = targetNs;

                        docXml.DocumentElement.Attributes.Append(xmlAtt);
                    }

                    innerXml = docXml.InnerXml;
                }
                catch (Exception ex)
                {
                    this.DoError(ex);
                    return false;
                }

                // Same conversion as the string-schema overload: the document is serialised and
                // validated as UTF-8 text against the schema URI.
                return Validate(innerXml, inputSchema, targetNs, Encoding.UTF8);
            }
            //-------------------------------
            //-- End of class XMLValidator
            //-------------------------------
            #endregion
        }
    }
}
