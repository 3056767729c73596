/*
 * Wraps LetsTrade TAN operations for the proxy contract: enabling, requesting, blocking and
 * displaying TAN lists, plus reading and setting a contact's TAN methods and TAN media. The four
 * list operations share one flow. Each finds contact and account with the inherited
 * GetContactAndAccount for its transaction type, returns an error response if no account is found,
 * sends its request through GlobalAdapter.Instance.LtAdapter, maps the reply with
 * ResponseHelper.FillResponseProperties and calls GlobalAdapter.Instance.Reset on error. The
 * method and media calls work on a contact only; their short overloads find it with GetContact,
 * the longer ones pass account data to GetContactAndAccount with transaction type GetTanMethoden.
 * In the method and media calls, a missing contact or media list gives an empty set or no action
 * instead of an error.
 */
using System.Collections.Generic;
using Rendazo.LetsTrade;
using Rendazo.LetsTrade.Types.Requests;
using Rendazo.LetsTrade.Types.Responses;
using Rendazo.DalraNex.LetsTrade.Constanten;
using Rendazo.DalraNex.LetsTrade.Constanten.Types;
using Rendazo.DalraNex.LetsTrade.Proxy;
using Rendazo.DalraNex.LetsTrade.Proxy.Helper;
using AccessType = Rendazo.DalraNex.LetsTrade.Constanten.AccessType;
using TanInfo = Rendazo.DalraNex.LetsTrade.Constanten.Types.TanInfo;
using TanListResponse = Rendazo.DalraNex.LetsTrade.Constanten.ResponseTypes.TanListResponse;
using TanMediumResponse = Rendazo.DalraNex.LetsTrade.Constanten.ResponseTypes.TanMediumResponse;
using TanMediumSetResponse = Rendazo.DalraNex.LetsTrade.Constanten.ResponseTypes.TanMediumSetResponse;
using TanMethodResponse = Rendazo.DalraNex.LetsTrade.Constanten.ResponseTypes.TanMethodResponse;
using TanMethodSetResponse = Rendazo.DalraNex.LetsTrade.Constanten.ResponseTypes.TanMethodSetResponse;

namespace Rendazo.DalraNex.LetsTrade.Proxy
{
	public class TanOperations : ProxyBase, Contracts.ITanOperations
    {
        /// <summary>
        /// Enables a TAN list with transaction type TANListEnable; the TANListEnableRequest is sent
        /// with no fields set here, so the looked-up account is the only input that varies between
        /// calls.
        /// </summary>
        public Constanten.ResponseTypes.BaseResponse Freischalten(AccessType accessType, string accountNumber, string bankCode, string contactId, bool isDepot, string unterkontenMerkmal, string hbciname,string waehrung)
        {
            Constanten.ResponseTypes.BaseResponse response = new Constanten.ResponseTypes.BaseResponse();
            LTContact contact;
            LTAccount account;
            // Only the account output is used; contact is filled but ignored.
            GetContactAndAccount(contactId, accessType, bankCode, accountNumber, LTTransactionType.TANListEnable, isDepot, unterkontenMerkmal, hbciname, waehrung, out contact, out account);
            if (account == null)
            {
                response.ErrorOccured = true;
                response.Message = "LTAccount nicht vorhanden";

                return response;
            }

            TANListEnableRequest request = new TANListEnableRequest();
            string errrorMessage;

            // The adapter's error text arrives through errrorMessage and goes with the reply to
            // FillResponseProperties, whose returned object replaces the response created at the
            // top.
            TANListEnableResponse ltResponse = GlobalAdapter.Instance.LtAdapter.TANListEnable(account, request, out errrorMessage);

            response = ResponseHelper.FillResponseProperties(ltResponse, errrorMessage, response);
            // An error in the mapped response triggers GlobalAdapter.Instance.Reset, and the error
            // response is still returned to the caller rather than thrown.
            if (response.ErrorOccured)
            {
                GlobalAdapter.Instance.Reset();
            }
            return response;
        }

        /// <summary>
        /// Requests a TAN list with transaction type TANList and an empty TANListRequest; apart
        /// from these two types the steps match Freischalten, including the reset on error.
        /// </summary>
        public Constanten.ResponseTypes.BaseResponse Anfordern(AccessType accessType, string accountNumber, string bankCode, string contactId, bool isDepot, string unterkontenMerkmal, string hbciname,string waehrung)
        {
            Constanten.ResponseTypes.BaseResponse response = new Constanten.ResponseTypes.BaseResponse();
            LTContact contact;
            LTAccount account;
            
            GetContactAndAccount(contactId, accessType, bankCode, accountNumber, LTTransactionType.TANList,  isDepot, unterkontenMerkmal, hbciname, waehrung, out contact, out account);
            if (account == null)
            {
                response.ErrorOccured = true;
                response.Message = "LTAccount nicht vorhanden";

                return response;
            }

            TANListRequest request = new TANListRequest();
            string errrorMessage;
            // errrorMessage is an out parameter, so the adapter always assigns it before
            // FillResponseProperties reads it.
            TANListResponse ltResponse = GlobalAdapter.Instance.LtAdapter.TANList(account, request, out errrorMessage);

            response = ResponseHelper.FillResponseProperties(ltResponse, errrorMessage, response);
            // Reset on error, as in the other TAN list operations.
            if (response.ErrorOccured)
            {
                GlobalAdapter.Instance.Reset();
            }

            return response;
        }

        /// <summary>
        /// Blocks one TAN list: the lookup uses TANListBlock, and tanListNumber goes unchanged into
        /// TANListNr with no range check here, so a value such as 0 or -1 reaches the adapter as
        /// is.
        /// </summary>
        public Constanten.ResponseTypes.BaseResponse Blocken(AccessType accessType, string accountNumber, string bankCode, string contactId, int tanListNumber, bool isDepot, string unterkontenMerkmal, string hbciname,string waehrung)
        {
            Constanten.ResponseTypes.BaseResponse response = new Constanten.ResponseTypes.BaseResponse();
            LTContact contact;
            LTAccount account;
            GetContactAndAccount(contactId, accessType, bankCode, accountNumber, LTTransactionType.TANListBlock, isDepot, unterkontenMerkmal, hbciname, waehrung, out contact, out account);
            if (account == null)
            {
                response.ErrorOccured = true;
                response.Message = "LTAccount nicht vorhanden";

                return response;
            }

            TANListBlockRequest request = new TANListBlockRequest
            {
                TANListNr = tanListNumber
            };

            string errorMessage;
            TANListBlockResponse ltResponse = GlobalAdapter.Instance.LtAdapter.TANListBlock(account, request, out errorMessage);
            response = ResponseHelper.FillResponseProperties(ltResponse, errorMessage, response);
            if (response.ErrorOccured)
            {
                GlobalAdapter.Instance.Reset();
            }

            return response;
        }

        /// <summary>
        /// Reads a TAN list for display. After the usual lookup, adapter call and error mapping, a
        /// successful reply is copied field by field into the proxy TanListResponse, so callers get
        /// the list header and one TanInfo per TAN.
        /// </summary>
        public TanListResponse Anzeigen(AccessType accessType, string accountNumber, string bankCode, string contactId, bool isDepot, string unterkontenMerkmal, string hbciname,string waehrung)
        {
            TanListResponse response = new TanListResponse();
            LTContact contact;
            LTAccount account;
            // The lookup uses transaction type TANListDisplay.
            GetContactAndAccount(contactId, accessType, bankCode, accountNumber, LTTransactionType.TANListDisplay, isDepot, unterkontenMerkmal, hbciname,waehrung, out contact, out account);
            if (account==null)
            {
                response.ErrorOccured = true;
                response.Message = "LTAccount nicht vorhanden";

                return response;
            }

            TANListDisplayRequest request = new TANListDisplayRequest();
            string errorMessage;
            TANListDisplayResponse ltResponse = GlobalAdapter.Instance.LtAdapter.TANListDisplay(account, request, out errorMessage);
            // FillResponseProperties receives the TanListResponse created above, and its return
            // value is kept; the list fields below are written onto that returned object.
            response = ResponseHelper.FillResponseProperties(ltResponse, errorMessage, response);
            if (response.ErrorOccured)
            {
                GlobalAdapter.Instance.Reset();
            }

            // Reset does not end the method, so this second test of ErrorOccured decides whether
            // data is copied; on error, TanInfo and the header fields keep whatever
            // FillResponseProperties left in them.
            if (!response.ErrorOccured)
            {
                List<TanInfo> tanInfo = new List<TanInfo>();
                // Copies the adapter's entries in their order into new TanInfo objects; a reply
                // with three TANs gives a TanInfo list of three with the same TAN, annotation,
                // usage date, time and purpose.
                foreach (var info in ltResponse.TANInfo)
                {
                    tanInfo.Add(new TanInfo
                    {
                        TAN = info.TAN,
                        TANAnnotOfUse = info.TANAnnotOfUse,
                        TANTimestampOfUseDate = info.TANTimestampOfUseDate,
                        TANTimestampOfUseTime = info.TANTimestampOfUseTime,
                        TANUsedFor = info.TANUsedFor,
                    });
                }

                // The new list replaces any TanInfo value already on the response; the header
                // fields follow: producing date, list number, status, TANs per list and used TANs.
                response.TanInfo = tanInfo;
                response.ProducingDate = ltResponse.ProducingDate;
                response.TanListNumber = ltResponse.TANListNr;
                response.TanListStatus = ltResponse.TANListStat;
                response.TansPerList = ltResponse.TANsPerList;
                response.UsedTansPerList = ltResponse.UsedTANsPerList;
            }

            return response;
        }

        /// <summary>
        /// Setzt die aktive TAN-Methode.
        /// </summary>
        /// <param name="contactId">Die Kontakt-Id.</param>
        /// <param name="tanMethode">Die Tan-Methode.</param>
        [System.Obsolete("Nur noch aus Kompabilität für KO 2012 bis Version 14.5.0.59 ! Für neuere Versionen Variante mit unter anderem AccessType als Parameter benutzen!")]
        public void SetzeAktiveTanMethode(string contactId, string tanMethode)
        {
            // Finds the contact by id alone; an unknown id ends the call silently, so the caller
            // gets no sign of whether the method was set.
            LTContact contact = GetContact(contactId);
            if (null == contact)
                return;

            // The method name is handed to the adapter unchanged.
            GlobalAdapter.Instance.LtAdapter.SetActiveTanMethode(contact, tanMethode);
        }

        /// <summary>
        /// Setzt die aktive TAN-Methode eines Kontaktes   
        /// </summary>
        /// <param name="contactId">Die Kontakt-Id.</param>
        /// <param name="tanMethode">Die Tan-Methode.</param>
        /// <param name="accessType">Verfahren: Kundenidentifizierung/ DDV</param>
        /// <param name="blz">BankCode des Kontos.</param>
        /// <param name="kontonummer">Kontonummer des Kontos.</param>
        /// <param name="isDepot">Ist das Konto ein Depot?</param>
        /// <param name="unterkontenmerkmal">Unterkontenmerkmal des Kontos.</param>
        /// <param name="hbciName">Hbciname des Kontos.</param>
        /// <param name="waehrung">Währung des Kontos.</param>
        public void SetzeAktiveTanMethode(string contactId, string tanMethode, AccessType accessType, string blz, string kontonummer, bool isDepot, string unterkontenmerkmal, string hbciName,string waehrung)
        {
            LTContact contact;
            LTAccount account;
            // Resolves the contact from the account data with transaction type GetTanMethoden;
            // account is not checked, and the call goes on whenever a contact comes back.
            GetContactAndAccount(contactId, accessType, blz, kontonummer, LTTransactionType.GetTanMethoden, isDepot, unterkontenmerkmal, hbciName,waehrung, out contact, out account);
            if (contact == null)
                return;

            GlobalAdapter.Instance.LtAdapter.SetActiveTanMethode(contact, tanMethode);
        }

        /// <summary>
        /// Gibt die TanMethoden zu dem übergebenen LTContact zurück
        /// </summary>
        /// <param name="contactId">Die Kontakt-Id.</param>
        [System.Obsolete("Nur noch aus Kompabilität für KO 2012 bis Version 14.5.0.59 ! Für neuere Versionen Variante mit unter anderem AccessType als Parameter benutzen!")]
        public TanMethodSetResponse GetTanMethoden(string contactId)
        {
            // An empty set is returned when the contact is unknown or the adapter gives no media
            // list, so callers cannot tell these cases from a contact without TAN methods.
            TanMethodSetResponse response = new TanMethodSetResponse();

            LTContact contact = GetContact(contactId);
            if (contact == null)
                return response;

            // GetAvailableTANMedia returns a TANMediumList that holds both security functions and
            // TAN media; the method lookups read only its SecurityFunctionItems.
            var securityFunctionSet = GlobalAdapter.Instance.LtAdapter.GetAvailableTANMedia(contact);
            if (null == securityFunctionSet)
                return response;

            foreach (var ltRes in securityFunctionSet.SecurityFunctionItems())
            {
                // One TanMethodResponse per security function, in adapter order; Id is the string
                // form of SecurityFunction1, while name, media count, ZKA method, ZKA version and
                // the Active flag are copied unchanged.
                TanMethodResponse res = new TanMethodResponse();
                res.Name = ltRes.Name;
                res.Id = ltRes.SecurityFunction1.ToString();
                res.NumberOfTANMedias = ltRes.NumberOfTANMedias;
                res.ZkaTanVerfahren = ltRes.ZkaTanVerfahren;
                res.ZkaTanVerfahrenVersion = ltRes.ZkaTanVerfahrenVersion;
                res.Active = ltRes.Active;
                response.Add(res);
            }

            return response;
        }
        /// <summary>
        /// Gibt die verschiedenen TAN-Methoden eines Kontos zurück.
        /// </summary>
        /// <param name="contactId">Die Kontakt-Id.</param>
        /// <param name="accessType">Verfahren: Kundenidentifizierung/ DDV</param>
        /// <param name="blz">BankCode des Kontos.</param>
        /// <param name="kontonummer">Kontonummer des Kontos.</param>
        /// <param name="isDepot">Ist das Konto ein Depot?</param>
        /// <param name="unterkontenmerkmal">Unterkontenmerkmal des Kontos.</param>
        /// <param name="hbciName">Hbciname des Kontos.</param>
        /// <param name="waehrung">Währung des Kontos.</param>
        public TanMethodSetResponse GetTanMethoden(string contactId, AccessType accessType, string blz, string kontonummer, bool isDepot, string unterkontenmerkmal, string hbciName,string waehrung)
        {
            // Same steps and mapping as the contact-only overload; only the source of the contact
            // differs.
            TanMethodSetResponse response = new TanMethodSetResponse();
            LTContact contact;
            LTAccount account;

            // The account output is ignored here, and only a null contact ends the method early.
            GetContactAndAccount(contactId, accessType, blz, kontonummer, LTTransactionType.GetTanMethoden, isDepot, unterkontenmerkmal, hbciName,waehrung, out contact, out account);

            if (contact == null)
                return response;

            TANMediumList securityFunctionSet = GlobalAdapter.Instance.LtAdapter.GetAvailableTANMedia(contact);
            if (null == securityFunctionSet)
                return response;

            foreach (var ltRes in securityFunctionSet.SecurityFunctionItems())
            {
                // The field mapping is the same as in the overload above, so a change to one
                // should be made in both.
                TanMethodResponse res = new TanMethodResponse();
                res.Name = ltRes.Name;
                res.Id = ltRes.SecurityFunction1.ToString();
                res.NumberOfTANMedias = ltRes.NumberOfTANMedias;
                res.ZkaTanVerfahren = ltRes.ZkaTanVerfahren;
                res.ZkaTanVerfahrenVersion = ltRes.ZkaTanVerfahrenVersion;
                res.Active = ltRes.Active;
                response.Add(res);
            }

            return response;
        }

        /// <summary>
        /// gibt die TanMedien zu dem übergebenen LTContact zurück
        /// </summary>
        /// <param name="contactId">Die Kontakt-Id.</param>
        [System.Obsolete("Nur noch aus Kompabilität für KO 2012 bis Version 14.5.0.59 ! Für neuere Versionen Variante mit unter anderem AccessType als Parameter benutzen!")]
        public TanMediumSetResponse GetTanMedien(string contactId)
        {
            // Returns an empty set for an unknown contact, a missing media list or a null item
            // list.
            TanMediumSetResponse response = new TanMediumSetResponse();

            LTContact contact = GetContact(contactId);
            if (contact == null)
                return response;

            // Both the media set and its item list are checked for null, as in the method
            // lookups.
            var tanMediaSet = GlobalAdapter.Instance.LtAdapter.GetAvailableTANMedia(contact);
            if (null == tanMediaSet || null == tanMediaSet.TANMediumItems())
                return response;

            foreach (var ltRes in tanMediaSet.TANMediumItems())
            {
                // Each TAN medium maps to one TanMediumResponse with its Active flag, description,
                // IsSecurityFunction flag, mobile number and security function; no other medium
                // data is passed on.
                TanMediumResponse res = new TanMediumResponse();
                res.Active = ltRes.Active;
                res.Description = ltRes.Description;
                res.IsSecurityFunction = ltRes.IsSecurityFunction;
                res.MobileNumber = ltRes.MobileNumber;
                res.SecurityFunction = ltRes.SecurityFunction;
                response.Add(res);
            }

            return response;
        }

        /// <summary>
        /// gibt die TanMedien zu dem übergebenen LTContact zurück
        /// </summary>
        /// <param name="contactId">Die Kontakt-Id.</param>
        /// <param name="accessType">Verfahren: Kundenidentifizierung/ DDV</param>
        /// <param name="blz">BankCode des Kontos.</param>
        /// <param name="kontonummer">Kontonummer des Kontos.</param>
        /// <param name="isDepot">Ist das Konto ein Depot?</param>
        /// <param name="unterkontenmerkmal">Unterkontenmerkmal des Kontos.</param>
        /// <param name="hbciName">Hbciname des Kontos.</param>
        /// <param name="waehrung">Währung des Kontos.</param>
        public TanMediumSetResponse GetTanMedien(string contactId, AccessType accessType, string blz, string kontonummer, bool isDepot, string unterkontenmerkmal, string hbciName,string waehrung)
        {
            TanMediumSetResponse response = new TanMediumSetResponse();
            LTContact contact;
            LTAccount account;

            // The lookup again uses transaction type GetTanMethoden; the account output is
            // ignored, and only a null contact returns the empty set early.
            GetContactAndAccount(contactId, accessType, blz, kontonummer, LTTransactionType.GetTanMethoden, isDepot, unterkontenmerkmal, hbciName, waehrung, out contact, out account);

            if (contact == null)
                return response;

            // As with the contact-only overload, a null media set is caught before
            // TANMediumItems is called.
            var securityFunctionSet = GlobalAdapter.Instance.LtAdapter.GetAvailableTANMedia(contact);
            if (null == securityFunctionSet || null == securityFunctionSet.TANMediumItems())
                return response;

            foreach (var ltRes in securityFunctionSet.TANMediumItems())
            {
                // Same medium mapping as the contact-only overload.
                TanMediumResponse res = new TanMediumResponse();
                res.Active = ltRes.Active;
                res.Description = ltRes.Description;
                res.IsSecurityFunction = ltRes.IsSecurityFunction;
                res.MobileNumber = ltRes.MobileNumber;
                res.SecurityFunction = ltRes.SecurityFunction;
                response.Add(res);
            }

            return response;
        }

        /// <summary>
        /// Setzt das aktive TanMedium und die aktive TanMethode zu dem übergebenen LTContact
        /// </summary>
        /// <param name="contactId">Die Kontakt-Id.</param>
        /// <param name="tanMedium">Das active TAN-Medium.</param>
        /// <param name="tanMethode">Die Tan-Methode.</param>
        [System.Obsolete("Nur noch aus Kompabilität für KO 2012 bis Version 14.5.0.59 ! Für neuere Versionen Variante mit unter anderem AccessType als Parameter benutzen!")]
        public void SetzeAktivesTanMediumUndMethode(string contactId, string tanMedium, string tanMethode)
        {
            // An unknown contact id returns silently; otherwise medium and method go to the
            // adapter together in a single call.
            LTContact contact = GetContact(contactId);
            if (null == contact)
                return;

            GlobalAdapter.Instance.LtAdapter.SetTanMediaAndSecurityFunction(contact, tanMedium, tanMethode);
        }

        /// <summary>
        /// Setzt das aktive TanMedium und die aktive TanMethode zu dem übergebenen LTContact
        /// </summary>
        /// <param name="contactId">Die Kontakt-Id.</param>
        /// <param name="tanMedium">Das aktive TAN-Medium.</param>
        /// <param name="tanMethode">Die Tan-Methode.</param>
        /// <param name="accessType">Verfahren: Kundenidentifizierung/ DDV</param>
        /// <param name="blz">BankCode des Kontos.</param>
        /// <param name="kontonummer">Kontonummer des Kontos.</param>
        /// <param name="isDepot">Ist das Konto ein Depot?</param>
        /// <param name="unterkontenmerkmal">Unterkontenmerkmal des Kontos.</param>
        /// <param name="hbciName">Hbciname des Kontos.</param>
        /// <param name="waehrung">Währung des Kontos.</param>
        public void SetzeAktivesTanMediumUndMethode(string contactId, string tanMedium, string tanMethode, AccessType accessType, string blz, string kontonummer, bool isDepot, string unterkontenmerkmal, string hbciName,string waehrung)
        {
            LTContact contact;
            LTAccount account;
            // The contact is resolved from the account data; account is not checked.
            GetContactAndAccount(contactId, accessType, blz, kontonummer, LTTransactionType.GetTanMethoden, isDepot, unterkontenmerkmal, hbciName, waehrung, out contact, out account);
            if (contact == null)
                return;

            // Medium and method are set in one adapter call, as in the contact-only overload.
            GlobalAdapter.Instance.LtAdapter.SetTanMediaAndSecurityFunction(contact, tanMedium, tanMethode);
        }

        /// <summary>
        /// Works on an LTContact the caller already holds, so no lookup is made. Unlike the other
        /// method overloads, it fills only Name, taken from GetSecurityFunction() rather than the
        /// Name property, and leaves Id, media count, ZKA data and Active unset.
        /// </summary>
        public TanMethodSetResponse GetTanMethoden(LTContact ltContact)
        {
            TanMethodSetResponse response = new TanMethodSetResponse();

            // A null contact yields an empty set, the same result as a contact without methods.
            if (null == ltContact)
                return response;

            // As in the other overloads, the result here is checked for null before it is
            // enumerated.
            var securityFunctionSet = GlobalAdapter.Instance.LtAdapter.GetAvailableTANMedia(ltContact);
            if (null == securityFunctionSet)
                return response;
            
            foreach (var ltRes in securityFunctionSet.SecurityFunctionItems())
            {
                TanMethodResponse res = new TanMethodResponse();
                // Name is the only field set for each security function; the result still has one
                // entry per function, in adapter order.
                res.Name = ltRes.GetSecurityFunction();
                response.Add(res);
            }
            return response;
        }
    }
}
