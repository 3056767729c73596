/*
 * Implements both the newer and the older chipcard contract on top of
 * GlobalAdapterExtensions.Instance, whose LtAdapter getter hooks the adapter's insert-chipcard
 * callback on first use. Callers subscribe with RegisterOnInsertChipcard. When the adapter then
 * asks for a card, the handler here prompts the user, and the answer flows back through the event
 * args to continue or cancel. The query methods copy data like HbciChipcardSet and turn adapter
 * exceptions into empty lists.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using Rendazo.DalraNex.LetsTrade.Constanten.ResponseTypes;
using Rendazo.DalraNex.LetsTrade.Contracts;
using AccountType = Rendazo.DalraNex.LetsTrade.Constanten.AccountType;
using InsertChipcardArgs = Rendazo.DalraNex.LetsTrade.Constanten.InsertChipcardArgs;
using LTAccountsListInfo = Rendazo.DalraNex.LetsTrade.Constanten.ResponseTypes.LtAccountsListInfo;
using ChipkartenKontaktResponse = Rendazo.DalraNex.LetsTrade.Constanten.ResponseTypes.ChipkartenKontaktResponse;


namespace Rendazo.DalraNex.LetsTrade.Proxy
{
	public class HbciChipcardSet2 : ProxyBase, IHbciChipcardSet2, IHbciChipcardSet
	{
		#region Properties

		/// <summary>
		/// Holds whether the user pressed Cancel at the last prompt. It keeps that value until the
		/// next prompt, and the unknown-account path leaves it unchanged.
		/// </summary>
		public bool Abgebrochen { get; set; }

		#endregion

		#region Public methods

		public HbciChipcardSet2()
		{
		}

		/// <summary>Destructor.</summary>
		~HbciChipcardSet2()
		{
			// Detaches the handler from the singleton's event; removing a handler that is not
			// attached has no effect.
			GlobalAdapterExtensions.Instance.InsertChipCard -= OnInsertChipcard;
		}

		public void RegisterOnInsertChipcard()
		{
			// Each call adds another subscription, so registering twice shows two prompts per card
			// request until UnregisterOnInsertChipcard has been called as often.
			GlobalAdapterExtensions.Instance.InsertChipCard += OnInsertChipcard;
		}
		
		public void UnregisterOnInsertChipcard()
		{
			GlobalAdapterExtensions.Instance.InsertChipCard -= OnInsertChipcard;
		}

		public List<ChipkartenKontaktResponse> GetChipkartenKontakte(string blz)
		{
			List<Rendazo.LetsTrade.Types.BaseTypes.ChipContactInfo> ltreturn;
			try
			{
				// Reading LtAdapter through GlobalAdapterExtensions means the adapter's
				// insert-chipcard callback is wired before this lookup runs.
				ltreturn = GlobalAdapterExtensions.Instance.LtAdapter.GetChipContactList(blz);
			}
			catch (Exception)
			{
				ltreturn = null;
			}
			var response = new List<ChipkartenKontaktResponse>();
			if (ltreturn == null)
				return response;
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
			return GlobalAdapterExtensions.Instance.LtAdapter.ChipkarteVorhanden();
		}
		public void ShowContactWizard(string blz)
		{
			GlobalAdapterExtensions.Instance.LtAdapter.ShowNewContactWizard(blz);
		}
		public List<LTAccountsListInfo> GetContactsInfo(string blz)
		{
			List<Rendazo.LetsTrade.LTAccountsListInfo> ltreturn;
			try
			{
				ltreturn = GlobalAdapterExtensions.Instance.LtAdapter.ContactManager.GetContactsInfo(blz, string.Empty);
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

		#region Private methods

		private void OnInsertChipcard(object sender, InsertChipcardArgs e)
		{
			// The literal "Unbekannte Kontonummer" marks a request without a known account number.
			// The user only gets a plain notice, and neither e.Cancelled nor Abgebrochen is set.
			if (e.AccountNumber == "Unbekannte Kontonummer")
			{
				MessageBox.Show("Bitte legen Sie die Chipkarte für das entsprechende Konto ein");
				return;
			}
			var result = (MessageBox.Show(
				string.Format("Bitte legen Sie die HBCI-Chipkarte für das Konto mit der Kontonummer '{0}' ein", e.AccountNumber),
				"Chipkarte einlegen",
				MessageBoxButton.OKCancel,
				MessageBoxImage.Asterisk) ==
					  MessageBoxResult.Cancel);
			// GlobalAdapterExtensions copies e.Cancelled back onto the adapter's own args once all
			// handlers have run, which is how Cancel stops the operation. For example, pressing OK
			// sets both fields to false.
			e.Cancelled = result;
			Abgebrochen = result;
		}
		#endregion
	}
}
