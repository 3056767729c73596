/*
 * Holds the inputs and results of a DRM exchange and copies the inputs that are set into a sorted
 * map of string pairs under fixed key names. The constructor calls Reset, so every string starts
 * empty, the four lists start empty, ModuleUpdateInfos and GLC start null, and ErrorPos starts at
 * -1. GetParamsList adds only non-empty values and keeps most keys the caller already set; it
 * records any failure in LastError instead of throwing it.
 */
using System;
using System.Collections.Generic;
using Rendazo.LansaLin;
using Rendazo.LansaLin.WinApi;

namespace Rendazo.LorleVan
{
    public class DrmParams
    {
        public string LastError;

        public Guid DrmGuid;

        public string WinUserSID;

        public string UserID;

        public string PostalCode;

        public string Password;

        public string CustomerNumber;

        public string Serial;

        public string Payload;

        public bool SerialValid;

        public string ExportRegistration;

        public List<ModuleUpdateInfo> ModuleUpdateInfos;

        public string ActivationKey;

        /// <summary>
        /// These four lists are created once here; Reset only clears them, so the same instances
        /// last as long as the object.
        /// </summary>
        public List<string> ActionVerbs = new List<string>();

        public List<string> ResultTexts = new List<string>();

        public List<int> ErrorNumbers = new List<int>();

        public List<bool> Validities = new List<bool>();

        public string GLCStr;

        public cGLC GLC;

        public int ErrorPos;

        public DrmParams()
        {
            Reset();
        }

        /// <summary>
        /// Returns every field to its starting state; ModuleUpdateInfos and GLC become null rather
        /// than empty lists.
        /// </summary>
        public void Reset()
        {
            LastError = string.Empty;
            DrmGuid = Guid.Empty;
            WinUserSID = string.Empty;
            UserID = string.Empty;
            PostalCode = string.Empty;
            Password = string.Empty;
            CustomerNumber = string.Empty;
            Serial = string.Empty;
            ActivationKey = string.Empty;
            Payload = string.Empty;
            ExportRegistration = string.Empty;
            SerialValid = false;
            ModuleUpdateInfos = null;
            GLC = null;
            GLCStr = string.Empty;
            ActionVerbs.Clear();
            ResultTexts.Clear();
            ErrorNumbers.Clear();
            Validities.Clear();
            ErrorPos = -1;
        }

        /// <summary>
        /// Returns the total count of the list, including entries the caller placed in it before
        /// the call.
        /// </summary>
        public int GetParamsList(SortedList<string, string> paramList)
        {
            if (paramList == null)
            {
                throw new ArgumentNullException("Unassigned list passed to GetParamsList");
            }
            try
            {
                // Guid.Empty counts as unset; an existing key keeps the caller's value and is not
                // overwritten.
                if ((DrmGuid != Guid.Empty) && !paramList.ContainsKey("GUID"))
                {
                    paramList.Add("GUID", DrmGuid.ToString());
                }
                // The Windows user SID goes out under the key "WinUserID", and the postal code
                // below goes out under "PLZ".
                if (!string.IsNullOrEmpty(WinUserSID) && !paramList.ContainsKey("WinUserID"))
                {
                    paramList.Add("WinUserID", WinUserSID);
                }
                if (!string.IsNullOrEmpty(UserID) && !paramList.ContainsKey("UserID"))
                {
                    paramList.Add("UserID", UserID);
                }
                if (!string.IsNullOrEmpty(PostalCode) && !paramList.ContainsKey("PLZ"))
                {
                    paramList.Add("PLZ", PostalCode);
                }
                if (!string.IsNullOrEmpty(Password) && !paramList.ContainsKey("Password"))
                {
                    paramList.Add("Password", Password);
                }
                if (!string.IsNullOrEmpty(CustomerNumber) && !paramList.ContainsKey("CustomerNumber"))
                {
                    paramList.Add("CustomerNumber", CustomerNumber);
                }
                if (!string.IsNullOrEmpty(ExportRegistration) && !paramList.ContainsKey("ExportRegistration"))
                {
                    paramList.Add("ExportRegistration", ExportRegistration);
                }
                // Unlike the fields above, Serial replaces an existing "serial_drm" entry,
                // removing the old entry before adding the new one.
                if (!string.IsNullOrEmpty(Serial))
                {
                    if (paramList.ContainsKey("serial_drm"))
                    {
                        paramList.Remove("serial_drm");
                    }
                    paramList.Add("serial_drm", Serial);
                }
                // ActivationKey is added without a key check, so if "ActivationKey" already
                // exists, Add throws and the catch below stores the message.
                if (!string.IsNullOrEmpty(ActivationKey))
                {
                    paramList.Add("ActivationKey", ActivationKey);
                }
            }
            catch (Exception ex)
            {
                // Entries added before a failure stay in the list, and the count is still
                // returned.
                LastError = ex.Message;
            }
            return paramList.Count;
        }
    }
}
