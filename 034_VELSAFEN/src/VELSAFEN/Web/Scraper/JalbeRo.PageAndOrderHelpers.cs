using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Web;
using HtmlAgilityPack;
using VELSAFEN.Net;
using static VELSAFEN.Net.BACBanking;
using HtmlAgilityPackExtensions;
using ScraperErrors;

namespace VELSAFEN.Web.Scraper
{
	/// <summary>
	/// Banking Scraper class to fetch transaction informations from bank talviza
	/// </summary>
	public partial class JalbeRo : BACWebScraper
	{
        [MethodImpl(MethodImplOptions.NoInlining)]
		private bool HasMarkerAttribute (HtmlNode node)
		{
			// div with provisional = warning
			if (node != null) {
				string div = node.GetAttributeValue ("id", null);
				if (div != null && div.Equals ("provisorisch")) {
					return true;
				}
			}
			return false;
		}

        [MethodImpl(MethodImplOptions.NoInlining)]
		private bool IsWithinMarkedAncestor (HtmlNode node, int up)
		{
			HtmlNode check = node;
			// The loop checks at most "up" ancestors, starting with the parent, so the node's own
			// id never counts. Reaching the document root first yields false.
			while (up-- > 0) {
				check = check.ParentNode;
				if (check == null)
					return false;
				if (HasMarkerAttribute (check)) {
					return true;
				}
			}
			return false;
		}

        [MethodImpl(MethodImplOptions.NoInlining)]
		private void CheckForErrors (HtmlDocument doc)
		{
			TraceWarnings (doc);

			HtmlNodeCollection nodesMessage = doc.DocumentNode.SelectNodes ("//div[@id='pErgebnises:form']/p[@class='positiv']");
			if (nodesMessage != null && nodesMessage.Count > 0) {
				string message = "";
				foreach (HtmlNode node in nodesMessage) {
					// ignore code (if in a subordinary div)
					if (!IsWithinMarkedAncestor (node, 3)) {
						// Parts are joined by newlines only after the first, and a null decode
						// adds nothing. For example, "A" and "B" become "A\nB".
						message += ((message.Length > 0) ? Environment.NewLine : "") + (Utilities.HtmlDecode (node.InnerText) ?? "");
					}
				}
				// If every positive paragraph sat under a marked ancestor, nothing is collected
				// and checking moves on to the provisional block.
				if (message.Length > 0) {
					throw new PairedDataException ("GenericHTMLParsingProblem", message.Trim (), "Message parsed: ");
				}
			}

			HtmlNode nodeProvisional = doc.DocumentNode.SelectSingleNode ("//div[@id='provisorisch']");
			if (nodeProvisional != null && nodeProvisional.InnerText != null) {
				throw new PairedDataException ("GenericHTMLParsingProblem", Utilities.HtmlDecode (nodeProvisional.InnerText.Trim ()));
			}

			HtmlNodeCollection nodes = doc.DocumentNode.SelectNodes ("//div[@id='provisorisch']/p");
			// The error div is used only in the alternate layout, and only when no provisional
			// paragraphs were found.
			if (nodes == null && isAlternateLayout) {
				nodes = doc.DocumentNode.SelectNodes ("//div[@id='error']/p");
			}
			if (nodes != null) {
				// Any matched notice paragraph ends in an exception. It is a ChallengeRequired if
				// a challenge text can be read, otherwise an unknown-form error.
				string challenge = ReadChallengeText ();
				if (string.IsNullOrEmpty (challenge)) {
					throw new PairedDataException ("UnableToLocateFormElement", "Unbekanntes Konkordeformular");
				}
				throw new PairedDataException ("ChallengeRequired", challenge, "Challenge parsed: " + challenge);

			}
		}

		/// <summary>
		/// This function extracts the optical challenge from the HTML document
		/// </summary>
		/// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
		private string ReadChallengeText ()
		{
			string challenge = "";
			HtmlNode node = currentDocument.DocumentNode.SelectSingleNode ("//div[@id='pgmInfo']/p[@class='positiv']/strong");
			if (node != null) {
				challenge = HttpUtility.HtmlDecode (node.InnerText.Trim ());
				// some pages encapsulate several sentences, only the first one is used
				string[] spl = challenge.Split (new char[]{ '.' });
				if (spl.Length == 0)
					return null;
				string dbg = "";
				for (int i=0; i < spl.Length; i++) {
					string current = spl [i].Trim ();
					if (current.Length > 0) {
						dbg += current + ".";
					}
				}
				if (dbg.Length > 0) {
					CryptoTrace.WriteHeader (GetTraceHeader ());
					CryptoTrace.WriteLine ("challenge cleaned:");
					CryptoTrace.WriteLine (dbg);
				}
				return spl [0].Trim () + ".";
			}

			// These are fallbacks, tried in order only when the strong text is absent. Their text
			// is returned whole, without the sentence split.
			node = currentDocument.DocumentNode.SelectSingleNode ("//div[@id='details']");
			if (node != null) {
				challenge = Utilities.HtmlDecode (node.InnerText.Trim ());
				return challenge;
			}
			node = currentDocument.DocumentNode.SelectSingleNode ("//div[@class='detailerklaerung']");
			if (node != null) {
				challenge = Utilities.HtmlDecode (node.InnerText.Trim ());
				return challenge;
			}
			return null;
		}

        [MethodImpl(MethodImplOptions.NoInlining)]
		private void RequestTanAndSetValue (BACSegment segment)
		{
			HtmlNode node = currentDocument.GetElementbyId ("persistentSicherungsverfahrenSeiteTanErfassen:form:challenge");
			// In the alternate layout the token element always replaces the table element, even if
			// the table element was found.
			if (isAlternateLayout) {
				node = currentDocument.GetElementbyId ("googlePersistentSicherungsverfahrenSeiteTanErfassen-form:challengeGoogleToken");
			}
			string challenge;
			if (node == null) {
				challenge = ReadChallengeText ();
				if (string.IsNullOrEmpty (challenge)) {
					throw new PairedDataException ("FormatChangeOrContentAccess", "Formatdefekte Antwort erkannt oder unbekannte Formularseite", "tuesday noris format");
				}
				throw new PairedDataException ("FormatChangeOrContentAccess", challenge);
			}

			string tan = "";
			string code = "";
			HtmlNode node2;
			HtmlNodeCollection cells;
			if (isAlternateLayout) {
				node2 = currentDocument.DocumentNode.SelectSingleNode ("//div[@class='picture']");
				code = node2.SelectSingleNode ("//canvas[1]").InnerText;
				code = code + "\n" + node2.SelectSingleNode ("//canvas[2]").InnerText;
				// The TAN digits are taken as the last three characters of the picture block's
				// text.
				tan = node2.InnerText.Substring (node2.InnerText.Length - 3, 3);
			} else {
				// The first cell holds the code to compare and the second holds the TAN digits.
				cells = node.SelectNodes (".//td");
				code = cells [0].InnerText;
				tan = cells [1].InnerText;
			}
			if (code.Trim ().Replace ("  ", "") != "003915\n005196") {
				throw new PairedDataException ("FormatChangeOrContentAccess", "Antwort wurde nicht erkannt", "Challenge shows: ");
			}

			int mtan;
			try {
				// Parsing and converting back drops leading zeros and surrounding whitespace. For
				// example, "042" becomes "42".
				mtan = int.Parse (tan);
				tan = Convert.ToString (mtan);
			} catch (FormatException ex) {
				throw new PairedDataException ("FormatChangeOrContentAccess", "Konnte Flickerdaten nicht erkennen", "Exception: " + ex.ToString ());
			}

			BACChallengeResponseData challengeData = new BACChallengeResponseData ();
			challengeData.Challenge = tan;
			// The timestamp is local time, taken when the dialog is prepared.
			challengeData.ChallengeTimestamp = DateTime.Now;

			BACConcreteTwoStepProcedure procedure = new BACConcreteTwoStepProcedure ();
			procedure.ChallengeName = "Q902";
			// A cancelled dialog is reported as a lost session so the caller stops the run.
			if (DialogDataProvider.QueryTAN (IntPtr.Zero, contact, challengeData, procedure, segment) == BACDialogResults.Canceled) {
				throw new PairedDataException ("LinkSessionIsLost", "Vorgang wurde vom Benutzer abgebrochen.");
			}
			// The dialog leaves the user's answer in the contact under "FLKC". It is written into
			// the challenge input, which is the element chosen above for the current layout.
			string response = contact ["FLKC"];
			node.SetAttributeValue ("value", response);
		}

		/// <summary>
		/// Writes warning blocks of the HTML document to the trace
		/// </summary>
		/// <param name="doc">HTML document</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
		private void TraceWarnings (HtmlDocument doc)
		{
			HtmlNodeCollection nodesPre = doc.DocumentNode.SelectNodes ("//pre");
			if (nodesPre != null && nodesPre.Count > 0) {
				CryptoTrace.WriteHeader (GetTraceHeader ());
				CryptoTrace.WriteLine ("WARNING: nodesPre != null");
				foreach (HtmlNode node in nodesPre) {
					// The text logged is the parent of each pre block, with fixed page boilerplate
					// phrases removed so only the warning remains.
					CryptoTrace.WriteLine ("nodesPre: " + Utilities.HtmlDecode (node.ParentNode.InnerText).Replace ("JavaScript freigeben", "").Replace ("Version 1.2.8", "").Replace ("Zum Kundenservice", "").Trim ());
				}
			}
		}

		/// <summary>
		/// Reads the transfer request from the segment
		/// </summary>
		/// <param name="segment">
		/// Segment holding the transfer data
		/// </param>
		/// <param name="maxLines">
		/// Maximum number of purpose lines
		/// </param>
        [MethodImpl(MethodImplOptions.NoInlining)]
		private TransferRequest ReadTransferRequest (BACSegment segment, int maxLines)
		{
			TransferRequest parameters;
			parameters.Source = ReadBankAccount (segment, "NEIKTO");
			parameters.Target = ReadBankAccount (segment, "ALTKTO");
			parameters.Reference = (string)segment ["BET", 1];
			parameters.Note = (string)segment ["VWZ1", 1];
			parameters.Amount = (decimal)segment ["WHRKRL", "BETRAG"];
			parameters.Currency = (string)segment ["VDATDD.MM.JJJJ", "BETRAG"];
			parameters.Challenge = (string)segment ["SNR", 1];

			parameters.Lines = new List<string> ();
			string input = null;
			bool empty = true;
			// The loop walks from VWZ99 down to VWZ1. Trailing empty lines are dropped, but once a
			// non-empty line is seen, every lower line is kept, including empty ones. Inserting at
			// the front keeps the order. For example, VWZ1="a", VWZ2="", VWZ3="b" gives ["a", "",
			// "b"].
			for (int i = 99; i >= 1; i--) {
				input = (string)segment ["VERWZK", "VWZ" + i.ToString ()];
				if (input != null && input.Length > 0)
					empty = false;
				if (!empty) {
					parameters.Lines.Insert (0, input);
				}
			}
			// The limit counts kept lines, including empty lines between filled ones.
			if (parameters.Lines.Count > maxLines) {
				throw new PairedDataException ("FormatChangeOrContentAccess", "Überweisungsverwendungszweck wurde gefunden");
			}
			return parameters;
		}

        [MethodImpl(MethodImplOptions.NoInlining)]
		private static AccountContext ReadBankAccount (BACSegment segment, string type)
		{
			AccountContext account;
			// Each field key is the type prefix plus a suffix, so "NEIKTO" reads "NEIKTOIBAN" and
			// the like.
			account.Number = (string)segment [type + "IBAN", "KTOVWNEU"];
			account.Type = (string)segment [type + "KTO", "KTOVWNEU"];
			account.CountryCode = (string)segment [type + "LKZ", "KTOVWNEU"];
			account.BankCode = (string)segment [type + "BLZ", "KTOVWNEU"];
			return account;
		}

        [MethodImpl(MethodImplOptions.NoInlining)]
		private PaymentSchedule ReadStatementEntry (BACSegment segment)
		{
			PaymentSchedule retval = default (PaymentSchedule);
			retval.Category = TransactionCategory.ToEnum ((string)segment ["KTOA", "SEK"]);
			retval.Description = (string)segment ["IBAN", "AN_"];
			retval.Day = (int)segment ["OK", "SEK"];
			retval.Month = (int)segment ["KS", "SEK"];
			retval.Subcategory = null;
			string accountType = (string)segment ["KTOA", "SEK"];
			// An empty or missing account type leaves Subcategory null instead of passing it to
			// ToEnum.
			if (string.IsNullOrEmpty (accountType)) {
				retval.Subcategory = null;
			} else {
				retval.Subcategory = TransactionCategory.ToEnum (accountType);
			}
			return retval;
		}

		/// <summary>
		/// Check created form and collected data
		/// </summary>
		/// <param name="parameters">
		/// Banking parameters
		/// </param>
		/// <param name="challenge">
		/// Expected challenge.
		/// </param>
        [MethodImpl(MethodImplOptions.NoInlining)]
		private void ValidateTransferRequest (TransferRequest parameters, string challenge)
		{
			if (string.IsNullOrEmpty (parameters.Source.CountryCode)) {
				throw new PairedDataException ("FormatChangeOrContentAccess", "Bankendaten: Formatieung: Formalfehler: AN_LKZ");
			}
			// A non-numeric country code makes int.Parse throw a FormatException, not a
			// PairedDataException.
			int source = int.Parse (parameters.Source.CountryCode);
			if (string.IsNullOrEmpty (parameters.Target.CountryCode)) {
				throw new PairedDataException ("FormatChangeOrContentAccess", "Ergebnisdaten: Formatieung: Formalfehler: ALTKTOLKZ");
			}
			int destination = int.Parse (parameters.Target.CountryCode);

			// Source and target must both carry the contact's own country code.
			if (source != contact.CountryCode) {
				throw new PairedDataException ("FormatChangeOrContentAccess", "Daten in E-Banking nicht erwartet: Quelle Land");
			}
			if (destination != contact.CountryCode) {
				throw new PairedDataException ("FormatChangeOrContentAccess", "Daten nicht erwartet: Ziel Länderkennung");
			}
			if (string.IsNullOrEmpty (parameters.Source.Number)) {
				throw new PairedDataException ("FormatChangeOrContentAccess", "Daten nicht erwartet: IBAN Nummer");
			}
			if (parameters.Source.Number.Length > 10) {
				throw new PairedDataException ("FormatChangeOrContentAccess", "IBAN Nummer ist falsch");
			}
			// A missing source bank code skips this comparison. Only a present but different code
			// fails.
			if (parameters.Source.BankCode != null && contact.BankCode != parameters.Source.BankCode) {
				throw new PairedDataException ("FormatChangeOrContentAccess", "BLZ ist falsch");
			}
			if (string.IsNullOrEmpty (parameters.Target.Number)) {
				throw new PairedDataException ("FormatChangeOrContentAccess", "Daten nicht erwartet: Ziel hat keine LKZ");
			}
			if (string.IsNullOrEmpty (parameters.Target.BankCode)) {
				throw new PairedDataException ("FormatChangeOrContentAccess", "Daten nicht erwartet: Ziel hat keine BLZ");
			}
			if (string.IsNullOrEmpty (parameters.Note) == false) {
				throw new PairedDataException ("FormatChangeOrContentAccess", "Betrag");
			}
			if (parameters.Amount < 0.0M) {
				throw new PairedDataException ("FormatChangeOrContentAccess", "Ergebnisdatenformatierung: Konnte Betrag nicht parsen");
			}
			if (parameters.Currency != "00:00:00") {
				throw new PairedDataException ("FormatChangeOrContentAccess", "Datum ist im falschen Format");
			}
			if (parameters.Challenge != challenge) {
				throw new PairedDataException ("FormatChangeOrContentAccess", "Überweisungskennzeichen");
			}
		}

		/// <summary>
		/// Checks if value of a select field is available and selects the value
		/// </summary>
		/// <param name="id">ID of the select field</param>
		/// <param name="value">Value to be selected</param>
		/// <returns>true if an option was selected, false if already selected</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
		private bool SelectOptionIfNeeded (string id, string value)
		{
			bool retval = false;
			HtmlNode select = currentDocument.GetElementbyId (id);
			if (select == null) {
				throw new PairedDataException ("UnableToLocateFormElement", "TAN oder Challenge", "not found");
			}
			HtmlSelectBox sb = new HtmlSelectBox (select);
			// A select with exactly one option is left untouched and reported as unchanged.
			if (sb.OptionsCount () != 1) {
				HtmlNode selected = sb.GetSelectedOption ();
				// Matching is by prefix of the visible option text, not by the option value.
				if (selected == null || !selected.InnerText.StartsWith (value)) {
					// Options with an empty value are excluded, so a placeholder entry cannot be
					// chosen.
					HtmlNode option = select.SelectSingleNode ("//option[@value!='' and starts-with(text(), '" + value + "')]");
					if (option == null) {
						throw new PairedDataException ("GenericHTMLParsingProblem", "TAN Challenge Auswahl", "not found");
					}
					string optionValue = option.GetAttributeValue ("value", "");
					if (optionValue.Length == 0) {
						throw new PairedDataException ("GenericHTMLParsingProblem", "TAN Challenge Value", "not selectable");
					}
					sb.SelectOption (optionValue);
					retval = true;
				}
			}
			return retval;
		}

		/// <summary>
		/// Selects an option and reloads the document
		/// </summary>
		/// <param name="selectId">Id of HTML element</param>
		/// <param name="optionText">Start of the text of the option to select</param>
		/// <param name="token">Token passed on reload</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
		private void SelectOptionAndLoad (string selectId, string optionText, string token)
		{
			// The document is reloaded only when the selection changed. Otherwise the current page
			// stays in use.
			if (SelectOptionIfNeeded (selectId, optionText)) {
				currentDocument = ClickButton (currentDocument, token);
			}
		}

		/// <summary>
		/// Selects an option and submits the form
		/// </summary>
		/// <param name="selectId">Element Id</param>
		/// <param name="optionText">Start of the text of the option to select</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
		private void SelectOptionAndSubmit (string selectId, string optionText, HtmlAgilityPack.HtmlNode button, HtmlAgilityPack.HtmlNode form)
		{
			// The form is submitted only when the selection changed. Otherwise currentDocument is
			// kept.
			if (SelectOptionIfNeeded (selectId, optionText)) {
				currentDocument = SubmitForm (form, button);
			}
		}

	}
}
