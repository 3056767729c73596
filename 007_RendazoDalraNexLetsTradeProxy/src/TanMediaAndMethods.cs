/*
 * Reads and sets TAN methods (security functions) and TAN media for a banking contact through the
 * shared LetsTrade adapter. The obsolete overloads resolve the contact from its id alone via
 * GetContact. The newer ones use GetContactAndAccount with access type, bank and account details,
 * and one GetTanMethoden overload takes an LTContact directly. When no contact is found, the
 * setters return silently and the getters return an empty list. Otherwise the adapter's TAN medium
 * list is read or one of the adapter's setters is called.
 */
using System;
using Rendazo.LetsTrade;
using Rendazo.LetsTrade.Types.BaseTypes;
using Rendazo.DalraNex.LetsTrade.Constanten.ResponseTypes;
using Rendazo.DalraNex.LetsTrade.Contracts;
using AccessType = Rendazo.DalraNex.LetsTrade.Constanten.AccessType;
using TanMediumList = Rendazo.DalraNex.LetsTrade.Constanten.ResponseTypes.TanMediumSetResponse;
using TanMediumResponse = Rendazo.DalraNex.LetsTrade.Constanten.ResponseTypes.TanMediumResponse;
using TanMethodList = Rendazo.DalraNex.LetsTrade.Constanten.ResponseTypes.TanMethodSetResponse;
using TanMethodResponse = Rendazo.DalraNex.LetsTrade.Constanten.ResponseTypes.TanMethodResponse;

namespace Rendazo.DalraNex.LetsTrade.Proxy
{
	public class TanMediaAndMethods : ProxyBase, ITanMediaAndMethods
	{
		#region Public methods

		/// <summary>
		///   Setzt ein Sicherungsverfahren
		/// </summary>
		/// <param name="contactId">Eindeutiger Bezeichner des Beziehungsaggregats</param>
		/// <param name="tanMethode">TanMethode zu der das Medium gehört</param>
		[Obsolete("Nur noch aus Kompabilität für KO 2012 bis Version 14.5.0.59 ! Für neuere Versionen Variante mit unter anderem AccessType als Parameter benutzen!")]
		public void SetzeAktiveTanMethode(string contactId, string tanMethode)
		{
			// A null contact ends the call with no adapter call and no signal to the caller.
			var c = GetContact(contactId);
			if (c == null)
				return;
			// Passes only the method name; the medium is set through
			// SetzeAktivesTanMediumUndMethode.
			GlobalAdapter.Instance.LtAdapter.SetActiveTanMethode(c, tanMethode);
		}

		/// <summary>
		///   Setzt ein Sicherungsverfahren
		/// </summary>
		/// <param name="contactId">Eindeutiger Bezeichner des Beziehungsaggregats</param>
		/// <param name="tanMethode">TanMethode zu der das Medium gehört</param>
		public void SetzeAktiveTanMethode(string contactId, string tanMethode, AccessType accessType, string blz,
										  string kontonummer, bool isDepot, string unterkontenmerkmal, string hbciName,
										  string waehrung)
		{
			LTContact ltContact;
			LTAccount ltAccount;
			// The account returned alongside the contact is not used here. Every lookup in this
			// class passes LTTransactionType.Ueberweisung as a fixed transaction type, whatever
			// TAN operation follows.
			GetContactAndAccount(contactId, accessType, blz, kontonummer, LTTransactionType.Ueberweisung, isDepot, unterkontenmerkmal,
								 hbciName, waehrung, out ltContact, out ltAccount);
			// If no contact is resolved, nothing is changed and the caller is not told.
			if (ltContact == null)
				return;
			GlobalAdapter.Instance.LtAdapter.SetActiveTanMethode(ltContact, tanMethode);
		}

		/// <summary>
		///   Gibt alle verfügbaren Sicherungsverfahren zurück
		/// </summary>
		/// <param name="contactId">Eindeutiger Bezeichner des Beziehungsaggregats</param>
		/// <returns>List TanMethodResponse for Sicherungsverfahren</returns>
		[Obsolete("Nur noch aus Kompabilität für KO 2012 bis Version 14.5.0.59 ! Für neuere Versionen Variante mit unter anderem AccessType als Parameter benutzen!")]
		public TanMethodList GetTanMethoden(string contactId)
		{
			// The response list is created first, so every early exit returns an empty list rather
			// than null.
			var response = new TanMethodList();
			var c = GetContact(contactId);
			if (c == null)
				return response;
			// Methods and media both come from the one adapter call GetAvailableTANMedia. This
			// method reads its security-function part, and GetTanMedien reads its medium part.
			Rendazo.LetsTrade.Types.Responses.TANMediumList ltresponse = GlobalAdapter.Instance.LtAdapter.GetAvailableTANMedia(c);
			if (ltresponse == null)
				return response;
			foreach (SecurityFunction function in ltresponse.SecurityFunctionItems())
			{
				var method = new TanMethodResponse();
				method.Name = function.Name;
				// Id is the string form of SecurityFunction1, while Name is the display name. The
				// ZKA method name, its version, the medium count and the active flag are copied
				// unchanged.
				method.Id = function.SecurityFunction1.ToString();
				method.NumberOfTANMedias = function.NumberOfTANMedias;
				method.ZkaTanVerfahren = function.ZkaTanVerfahren;
				method.ZkaTanVerfahrenVersion = function.ZkaTanVerfahrenVersion;
				method.Active = function.Active;
				response.Add(method);
			}
			return response;
		}

		/// <summary>
		///   Gibt alle verfügbaren Sicherungsverfahren zurück
		/// </summary>
		/// <param name="contactId">Eindeutiger Bezeichner des Beziehungsaggregats</param>
		/// <returns>List TanMethodResponse for Sicherungsverfahren</returns>
		public TanMethodList GetTanMethoden(string contactId, AccessType accessType, string blz,
												string kontonummer, bool isDepot, string unterkontenmerkmal, string hbciName,
												string waehrung)
		{
			// Maps exactly like the obsolete overload and differs only in the lookup, which uses
			// access type, bank code, account number, depot flag, sub-account feature, HBCI name
			// and currency.
			var response = new TanMethodList();
			LTContact ltContact;
			LTAccount ltAccount;
			GetContactAndAccount(contactId, accessType, blz, kontonummer, LTTransactionType.Ueberweisung, isDepot, unterkontenmerkmal,
								 hbciName, waehrung, out ltContact, out ltAccount);
			if (ltContact == null)
				return response;
			Rendazo.LetsTrade.Types.Responses.TANMediumList ltresponse = GlobalAdapter.Instance.LtAdapter.GetAvailableTANMedia(ltContact);
			if (ltresponse == null)
				return response;
			foreach (SecurityFunction function in ltresponse.SecurityFunctionItems())
			{
				var method = new TanMethodResponse();
				method.Name = function.Name;
				method.Id = function.SecurityFunction1.ToString();
				method.NumberOfTANMedias = function.NumberOfTANMedias;
				method.ZkaTanVerfahren = function.ZkaTanVerfahren;
				method.ZkaTanVerfahrenVersion = function.ZkaTanVerfahrenVersion;
				method.Active = function.Active;
				response.Add(method);
			}
			return response;
		}

		/// <summary>
		///   Gibt alle verfügbaren TAN-Medien zurück
		/// </summary>
		/// <param name="contactId">Eindeutiger Bezeichner des Beziehungsaggregats</param>
		/// <returns>List TanMediumResponse for TanMedien</returns>
		[Obsolete("Nur noch aus Kompabilität für KO 2012 bis Version 14.5.0.59 ! Für neuere Versionen Variante mit unter anderem AccessType als Parameter benutzen!")]
		public TanMediumList GetTanMedien(string contactId)
		{
			var response = new TanMediumList();
			var c = GetContact(contactId);
			if (c == null)
				return response;
			Rendazo.LetsTrade.Types.Responses.TANMediumList ltresponse = GlobalAdapter.Instance.LtAdapter.GetAvailableTANMedia(c);
			// Both a null response and a null TANMediumItems() result end in an empty list.
			if (ltresponse == null || ltresponse.TANMediumItems() == null)
				return response;
			// Each medium becomes a TanMediumResponse with its active flag, description, mobile
			// number, security function and IsSecurityFunction flag, kept in the adapter's order.
			foreach (TANMedium medium in ltresponse.TANMediumItems())
			{
				var m = new TanMediumResponse();
				m.Active = medium.Active;
				m.Description = medium.Description;
				m.IsSecurityFunction = medium.IsSecurityFunction;
				m.MobileNumber = medium.MobileNumber;
				m.SecurityFunction = medium.SecurityFunction;
				response.Add(m);
			}
			return response;
		}

		/// <summary>
		///   Gibt alle verfügbaren TAN-Medien zurück
		/// </summary>
		/// <param name="contactId">Eindeutiger Bezeichner des Beziehungsaggregats</param>
		/// <returns>List TanMediumResponse for TanMedien</returns>
		public TanMediumList GetTanMedien(string contactId, AccessType accessType, string blz,
												string kontonummer, bool isDepot, string unterkontenmerkmal, string hbciName,
												string waehrung)
		{
			// Same mapping as the obsolete GetTanMedien; only the contact lookup goes through
			// GetContactAndAccount instead.
			var response = new TanMediumList();
			LTContact ltContact;
			LTAccount ltAccount;
			GetContactAndAccount(contactId, accessType, blz, kontonummer, LTTransactionType.Ueberweisung, isDepot, unterkontenmerkmal,
								 hbciName, waehrung, out ltContact, out ltAccount);
			if (ltContact == null)
				return response;
			Rendazo.LetsTrade.Types.Responses.TANMediumList ltresponse = GlobalAdapter.Instance.LtAdapter.GetAvailableTANMedia(ltContact);
			if (ltresponse == null || ltresponse.TANMediumItems() == null)
				return response;
			foreach (TANMedium medium in ltresponse.TANMediumItems())
			{
				var m = new TanMediumResponse();
				m.Active = medium.Active;
				m.Description = medium.Description;
				m.IsSecurityFunction = medium.IsSecurityFunction;
				m.MobileNumber = medium.MobileNumber;
				m.SecurityFunction = medium.SecurityFunction;
				response.Add(m);
			}
			return response;
		}

		/// <summary>
		///   Setzt das aktive TanMedium und TanMethode
		/// </summary>
		/// <param name="contactId">Eindeutiger Bezeichner des Beziehungsaggregats</param>
		/// <param name="tanMedium">TanMediumBezeichnung</param>
		/// <param name="tanMethode">TanMethode zu der das Medium gehört</param>
		[Obsolete("Nur noch aus Kompabilität für KO 2012 bis Version 14.5.0.59 ! Für neuere Versionen Variante mit unter anderem AccessType als Parameter benutzen!")]
		public void SetzeAktivesTanMediumUndMethode(string contactId, string tanMedium, string tanMethode)
		{
			// The obsolete overload finds the contact from its id alone.
			var c = GetContact(contactId);
			if (c == null)
				return;
			// Medium and method are set together in one adapter call, with both names passed
			// exactly as received.
			GlobalAdapter.Instance.LtAdapter.SetTanMediaAndSecurityFunction(c, tanMedium, tanMethode);
		}

		/// <summary>
		///   Setzt das aktive TanMedium und TanMethode
		/// </summary>
		/// <param name="contactId">Eindeutiger Bezeichner des Beziehungsaggregats</param>
		/// <param name="tanMedium">TanMediumBezeichnung</param>
		/// <param name="tanMethode">TanMethode zu der das Medium gehört</param>
		public void SetzeAktivesTanMediumUndMethode(string contactId, string tanMedium, string tanMethode,
													AccessType accessType, string blz, string kontonummer, bool isDepot, string unterkontenmerkmal,
													string hbciName, string waehrung)
		{
			// Resolves the contact from the id and the account details; a null contact again makes
			// the call do nothing.
			LTContact ltContact;
			LTAccount ltAccount;
			GetContactAndAccount(contactId, accessType, blz, kontonummer, LTTransactionType.Ueberweisung, isDepot, unterkontenmerkmal,
								 hbciName, waehrung, out ltContact, out ltAccount);
			if (ltContact == null)
				return;
			GlobalAdapter.Instance.LtAdapter.SetTanMediaAndSecurityFunction(ltContact, tanMedium, tanMethode);
		}

		/// <summary>
		/// Takes a contact that is already resolved, so no lookup is done; a null contact returns
		/// an empty list.
		/// </summary>
		public TanMethodList GetTanMethoden(LTContact ltContact)
		{
			var response = new TanMethodList();
			if (ltContact==null)
				return response;
			// Uses the same GetAvailableTANMedia call as the other overloads but maps less of each
			// entry.
			Rendazo.LetsTrade.Types.Responses.TANMediumList ltresponse = GlobalAdapter.Instance.LtAdapter.GetAvailableTANMedia(ltContact);
			if (ltresponse == null)
				return response;
			foreach (SecurityFunction function in ltresponse.SecurityFunctionItems())
			{
				var method = new TanMethodResponse();
				// Only Name is filled, and it comes from GetSecurityFunction() rather than the
				// Name property the other overloads copy. Id, medium count, ZKA fields and Active
				// are not set here.
				method.Name = function.GetSecurityFunction();
				response.Add(method);
			}
			return response;
		}
		#endregion
	}
}
