/*
 * Holds settings read from a configuration as public fields, grouped into product parameters, page
 * layout, cancel-message text, serial search settings and an error/validity state. The constructor
 * calls Reset, which puts every field back to empty strings, nulls, false, the default page size
 * and the config-file serial search type. GetParamsList copies the non-empty product values into a
 * caller's sorted list under fixed keys, so they can be merged with values gathered elsewhere;
 * keys already in the list are kept, except the serial, which this class overwrites.
 */
using System;
using System.Collections.Generic;
using Rendazo.Zalbenix.Xml;

namespace Rendazo.LorleVan
{
    public class ConfigFileParams
    {
        // Glc Params
        public string ProductName;
        public string FullName;
        public string RegKey;
        public string Source;
        public string Serial;
        public string DistChannel;
        public string Wkz;
        public string UpdateProduct;
        public additionalInfos AdditionalInfos;

        // Page Params
        public uint PageHeight;
        public uint PageWidth;
        public modules Modules;
        public pages Pages;
        public simplePage DefaultPage;
        public simplePage ErrorPage;
        public bool HasDefaultPage;
        public bool HasErrorPage;
        public string ErrorPageName;

        public string RegistrationPageName;
        public string ResDllName;

        // Cancel Msg
        public string CaptionText;
        public string CancelMessage;
        public string CancelTitle;

        /// <summary>
        /// Stores the order of serial number search locations
        /// </summary>
        public string SerialSearchOrder;

        public bool AutoStart;

        /// <summary>
        /// Serial Search Type
        /// </summary>
        public SerialSearchEnum SerialSearchType;

        // Error Description
        public string ErrorStr;
        /// <summary>
        /// Reset leaves Valid false and ErrorStr empty, and nothing in this class sets them
        /// otherwise.
        /// </summary>
        public bool Valid;

        public ConfigFileParams()
        {
            // Calling Reset here gives a new instance the same state as one reused after Reset, so
            // string fields start empty rather than null.
            Reset();
        }
        public void Reset()
        {
            // Glc Params
            ProductName = string.Empty;
            FullName = string.Empty;
            RegKey = string.Empty;
            Source = string.Empty;
            Serial = string.Empty;
            DistChannel = string.Empty;
            Wkz = string.Empty;
            UpdateProduct = string.Empty;
            AdditionalInfos = null;
            Modules = null;
            Pages = null;

            DefaultPage = null;
            ErrorPage = null;
            HasDefaultPage = false;
            HasErrorPage = false;
            ErrorPageName = string.Empty;
            RegistrationPageName = string.Empty;
            ResDllName = string.Empty;

            CaptionText = string.Empty;
            CancelMessage = string.Empty;
            CancelTitle = string.Empty;

            SerialSearchOrder = string.Empty;
            SerialSearchType = SerialSearchEnum.SerialSearchGlcConfig;

            // The page size falls back to 720 by 540 from DefaultValues; those are writable static
            // fields, so changing them changes what later Reset calls assign.
            PageHeight = DefaultValues.DEFAULT_HEIGHT;
            PageWidth = DefaultValues.DEFAULT_WIDTH;
            ErrorStr = string.Empty;
            Valid = false;
        }

        /// <summary>
        /// Return all non-empty switch values in a list
        /// </summary>
        public int GetParamsList(SortedList<string, string> paramList)
        {
            // Is there a param list?
            if (paramList == null)
            {
                throw new ArgumentNullException("Unassigned list passed to GetParamsList");
            }

            // Any exception from the adds is written to the console and swallowed, and the method
            // still returns the list's current count.
            try
            {
                // Add to the parameter list if not exist
                if ((!String.IsNullOrEmpty(FullName)) && (!paramList.ContainsKey("FullName")))
                {
                    paramList.Add("FullName", FullName);
                }

                if ((!String.IsNullOrEmpty(ProductName)) && (!paramList.ContainsKey("product")))
                {
                    paramList.Add("product", ProductName);
                }

                if ((!String.IsNullOrEmpty(RegKey)) && (!paramList.ContainsKey("reg")))
                {
                    paramList.Add("reg", RegKey);
                }

                if ((!String.IsNullOrEmpty(Source)) && (!paramList.ContainsKey("source")))
                {
                    paramList.Add("source", Source);
                }

                if ((!String.IsNullOrEmpty(DistChannel)) && (!paramList.ContainsKey("DistChannel")))
                {
                    paramList.Add("DistChannel", DistChannel);
                }

                if (!String.IsNullOrEmpty(Wkz) && !paramList.ContainsKey("WKZ"))
                {
                    // Wkz also fills DistChannel when no channel is present yet; the DistChannel
                    // field was tried first, so Wkz serves as the channel only when that field was
                    // empty and the caller had none. Example: DistChannel "" and Wkz "A1" give
                    // WKZ=A1 and DistChannel=A1.
                    paramList.Add("WKZ", Wkz);
                    if (!paramList.ContainsKey("DistChannel")) paramList.Add("DistChannel", Wkz);
                }

                if ((!String.IsNullOrEmpty(UpdateProduct)) && (!paramList.ContainsKey("UpdateProduct")))
                {
                    paramList.Add("UpdateProduct", UpdateProduct);
                }

                // Unlike the other keys, serial_config is replaced: an existing entry is removed
                // first so a non-empty Serial always ends up in the list.
                if (!String.IsNullOrEmpty(Serial))
                {
                    if (paramList.ContainsKey("serial_config"))
                        paramList.Remove("serial_config");

                    paramList.Add("serial_config", Serial);
                }

                // This entry is guarded by a null check rather than an emptiness check, and stores
                // whatever AdditionalInfoStr returns.
                if (AdditionalInfos != null && (!paramList.ContainsKey("additional")))
                {
                    paramList.Add("additional", AdditionalInfos.AdditionalInfoStr);
                }
            }
            catch(Exception riddl)
            {
                Console.WriteLine(riddl.Message);
            }

            // The count covers every entry in the list, including those the caller supplied, not
            // only the ones added here.
            return paramList.Count;
        }

        public static class DefaultValues
        {
            public static uint DEFAULT_WIDTH = 720;
            public static uint DEFAULT_HEIGHT = 540;
        }
    }

}
