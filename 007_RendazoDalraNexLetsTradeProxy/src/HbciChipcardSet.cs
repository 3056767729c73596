/*
 * Exposes chipcard and HBCI contact queries by delegating to the LetsTrade adapter held by
 * GlobalAdapter.Instance and copying its results into the contract response types. The two list
 * methods catch any adapter exception and return an empty list instead, so a failed lookup looks
 * the same to callers as a bank code with no contacts. The card check and the contact wizard pass
 * straight through.
 */
using System;
using System.Collections.Generic;
using Rendazo.DalraNex.LetsTrade.Contracts;
using Rendazo.DalraNex.LetsTrade.Constanten.ResponseTypes;
using AccountType = Rendazo.DalraNex.LetsTrade.Constanten.AccountType;
using ChipContactInfo = Rendazo.LetsTrade.Types.BaseTypes.ChipContactInfo;
using LTAccountsListInfo = Rendazo.DalraNex.LetsTrade.Constanten.ResponseTypes.LtAccountsListInfo;
using ChipkartenKontaktResponse = Rendazo.DalraNex.LetsTrade.Constanten.ResponseTypes.ChipkartenKontaktResponse;

namespace Rendazo.DalraNex.LetsTrade.Proxy
{
	[Obsolete("Nur noch für BugFixes aus KontoOnline 2012 verwenden. Ab DalraNex 2013 ist HbciChipcardSet2 zu erweitern und zu verwenden!!")]
	public class HbciChipcardSet : ProxyBase,IHbciChipcardSet
	{
		#region Public methods


		public List<ChipkartenKontaktResponse> GetChipkartenKontakte(string blz)
		{
			List<ChipContactInfo> ltreturn;
			// Any exception from the adapter is handled like a null result, so a failed lookup
			// ends in an empty list rather than propagating.
			try
			{
				ltreturn = GlobalAdapter.Instance.LtAdapter.GetChipContactList(blz);
			}
			catch (Exception)
			{
				ltreturn = null;
			}
			var response = new List<ChipkartenKontaktResponse>();
			if (ltreturn == null)
				return response;
			// Each adapter contact becomes one ChipkartenKontaktResponse, copied field for field
			// and kept in the adapter's order.
			foreach (var contact in ltreturn)
			{
				var c = new ChipkartenKontaktResponse
				{
					BankCode = contact.BankCode,
					Cid = contact.CID,
					CountryCode = contact.CountryCode,
					CustomerId = contact.CustomerID,
					SecurityMediaId = contact.SecurityMediaID,
					UserId = contact.UserID
				};
				response.Add(c);
			}
			return response;
		}

		public bool GetChipkarteVorhanden()
		{
			return GlobalAdapter.Instance.LtAdapter.ChipkarteVorhanden();
		}

		public void ShowContactWizard(string blz)
		{
			GlobalAdapter.Instance.LtAdapter.ShowNewContactWizard(blz);
		}

		public List<LTAccountsListInfo> GetContactsInfo(string blz)
		{
			List<Rendazo.LetsTrade.LTAccountsListInfo> ltreturn;
			try
			{
				// The same catch-and-empty pattern applies here.
				ltreturn = GlobalAdapter.Instance.LtAdapter.ContactManager.GetContactsInfo(blz, string.Empty);
			}
			catch (Exception)
			{
				ltreturn = null;
			}
			var response = new List<LTAccountsListInfo>();
			if (ltreturn == null)
				return response;
			foreach (var contact in ltreturn)
			{
				// Kontotyp is converted between the two enum types by name: its ToString text is
				// parsed as an AccountType, so every value the adapter can return needs a member
				// of the same name in AccountType. Enum.Parse throws for a name with no match, and
				// that throw is outside the try block.
				var c = new LTAccountsListInfo
				{
					BIC = contact.BIC,
					BLZ = contact.BLZ,
					Benutzerkennung = contact.Benutzerkennung,
					HBCIVersion = contact.HBCIVersion,
					HauptBLZ = contact.HauptBLZ,
					IBAN = contact.IBAN,
					Inhaber = contact.Inhaber,
					Inhaber2 = contact.Inhaber2,
					KontaktID = contact.KontaktID,
					Kontonummer = contact.Kontonummer,
					Kontotyp = (AccountType)Enum.Parse(typeof(AccountType), contact.Kontotyp.ToString()),
					KundenID = contact.KundenID,
					Laenderkennzeichen = contact.Laenderkennzeichen,
					Medium = contact.Medium,
					OnlineZeitraum = contact.OnlineZeitraum,
					Produktbezeichnung = contact.Produktbezeichnung,
					TANVerfahren = contact.TANVerfahren,
					Unterkontomerkmal = contact.Unterkontomerkmal,
					Virtual = contact.Virtual,
					Waehrung = contact.Waehrung,
					Zugangsart = contact.Zugangsart
				};
				response.Add(c);
			}
			return response;
		}

		#endregion
	}
}
