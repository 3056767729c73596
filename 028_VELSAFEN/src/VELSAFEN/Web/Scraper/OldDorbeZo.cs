/*
 * Scrapes a banking web site and turns its HTML pages into BAC response segments. The constructor
 * loads the BPD segments and keeps the start URL; Login loads that page, writes the user ID and
 * PIN into it and posts it, leaving the result in currentDoc, which every later method reads and
 * most replace. ProcessHKVVB answers with the BPDs plus one HIUPD segment per account row,
 * ExecuteDKBKU lists accounts from the current page, ExecuteDKBUM selects one account and reads
 * its balance and bookings, and ExecuteDKBKD reads one card's details. After loads and posts,
 * CheckPage turns known error markers on the page into exceptions.
 */
using System;
using System.Collections;
using System.Net;
using System.Text.RegularExpressions;
using System.Collections.Generic;
using System.Web;

using VELSAFEN.Net;
using HtmlAgilityPack;
using HtmlAgilityPackExtensions;

namespace VELSAFEN.Web.Scraper
{

	   public class OldDorbeZo
	: BACWebScraper
	{



	/// <summary>
	/// Filled once by RetrieveBPDs in the constructor and copied into every HKVVB response.
	/// </summary>
	private	BACSegments bpdSegments ;
	private	String startPageUrl ;
	/// <summary>
	/// Captures the text after the first hyphen and any whitespace, up to the last non-space
	/// character, so "Kunde - Name X " yields "Name X"; with no match the group value is an empty
	/// string.
	/// </summary>
	private	Regex accountOwnerRegex ;
	/// <summary>
	/// Same capture as accountOwnerRegex, but after a colon; used only for the card name in
	/// ExecuteDKBKD.
	/// </summary>
	private	Regex cardOwnerRegex ;
	/// <summary>
	/// Matches the first run of ten digits, split 4/4/2; ParseAccountNumber keeps only the first
	/// two groups, so "1234567890" becomes "12345678".
	/// </summary>
	private	Regex accountNumberRegex ;
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public OldDorbeZo ( String startUrl )
		{
			bpdSegments = new BACSegments();
			accountOwnerRegex = new Regex("\\-\\s*(?<accountOwner>.*\\S)" );
			cardOwnerRegex = new Regex("\\:\\s*(?<accountOwner>.*\\S)" );
			accountNumberRegex = new Regex("(\\d{4})(\\d{4})(\\d{2})" );

			// The BPD list is filled by reference through the inherited RetrieveBPDs before any
			// request is answered.
			this.RetrieveBPDs(ref bpdSegments);

			startPageUrl = startUrl;

			// ElementsFlags is a static HtmlAgilityPack dictionary, so this change affects every
			// document the process parses afterwards; the Remove comes first because Add throws
			// when the key already exists.
			HtmlNode.ElementsFlags.Remove("link");
			HtmlNode.ElementsFlags.Add("link", HtmlElementFlag.CanOverlap);
		}
                
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		protected override void Login ( )
		{
			// Order matters: the start page must be loaded and checked before the credential
			// inputs exist to be filled, and Post receives that same filled document.
			currentDoc = Load(startPageUrl);
			CheckPage(currentDoc);

			currentDoc.SafeGetElementById("LK").SetAttributeValue("Value", contact.UserID);
			currentDoc.SafeGetElementById("PIN").SetAttributeValue("Value", security.getParameter("PIN"));
			currentDoc = Post(currentDoc);
			CheckPage(currentDoc);
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		protected override void Logout ( object scraper )
		{
			// Appends "&"-prefixed parameters, so startPageUrl is expected to already carry a
			// query string.
			currentDoc = Load(startPageUrl + "&CurrTANRef=&NEW_LOGON=1");
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		protected override void ProcessHKVVB ( BACTransaction transHKVVB )
		{
			// BPDs are added first, so they come before every other response segment.
			foreach(BACSegment bpd in bpdSegments)
			{
				transHKVVB.ResponseSegments.Add(bpd);
			}

			// Anonymous sessions receive only the BPDs; no HIRMS or HIUPD segments are added.
			if(!IsAnonymous())
			{
				BACSegment msg = new BACSegment("HIRMS", 3);
				msg["Rc", 1] = contact.UserID;
				msg["Rc", 1] = "0010";
				msg["Rc", 1] = "Auftrag ausgefhrt.|0";
				msg.Verify();
				transHKVVB.ResponseSegments.Add(msg);

				// The owner is taken from the first text node of the fifth header cell, then cut
				// down by accountOwnerRegex to the part after the hyphen.
				HtmlNode elCustomerData = currentDoc.SafeSelectSingleNode("//*[@id=\"Kopf_NEU\"]/table/tr/td[5]/text()[1]");
				string strAccountOwner = accountOwnerRegex.Match(elCustomerData.InnerText).Groups["accountOwner"].Value;

				// Each row found under MasterTable becomes one HIUPD segment, all sharing the same
				// owner.
				HtmlNodeCollection accountArr = currentDoc.SafeSelectNodes("//*[@id='MasterTable']/tr/td/table/tr");
				foreach (HtmlNode account in accountArr)
				{
					BACSegment seg = new BACSegment("HIUPD", 3);
					// Kontonummer.
					string strAccountNumber = ParseAccountNumber(account.SafeSelectSingleNode("td[last()-9]").InnerText);
					seg["Kontonummer", 1] = strAccountNumber;

					seg["UPD-Version", 1] = "000000";
					seg["Kundenbezeichnung", 1] = contact.UserID;
					seg["Kontoart", 1] = "0000";

					// Set Account owner.
					Utilities.SetAccountOwner(seg, strAccountOwner);

					// Kontoproduktbezeichnung.
					seg["Kontoproduktbezeichnung", 1] = GetAccountProductName(account);

					// That same cell decides the permitted transactions: text ending in "BR"
					// allows only PN104, anything else allows HKSAL and HKHSL.
					if(Utilities.HtmlDecode(account.SafeSelectSingleNode("td[last()-9]").InnerText).Trim().EndsWith("BR"))
					{						
						Utilities.AppendTransactionsToUpd(seg, new string[] {"AccountType", "PN104"});
					}
					else
					{
						Utilities.AppendTransactionsToUpd(seg, new string[] {"AccountType", "HKSAL", "HKHSL"});
					}

					transHKVVB.ResponseSegments.Add(seg);
				}

			}
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private static string GetAccountProductName ( HtmlNode account )
		{
			// Joins the cells eight and five from the end with a space; the 30-character cut
			// happens before HTML decoding, so an entity such as "&amp;" counts as five characters
			// and the decoded name can be shorter than 30.
			string accountName = account.SafeSelectSingleNode("td[last()-8]").InnerText.Trim() + " " + account.SafeSelectSingleNode("td[last()-5]").InnerText.Trim();
			//  Shouldn't be longer than 30 characters.
			if (accountName.Length > 30) accountName = accountName.Substring(0, 30);
			return Utilities.HtmlDecode(accountName);
		}
        
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void ClearActionField ( )
		{
			// Blanks the Value of the "_act" element in currentDoc; ExecuteDKBUM and ExecuteDKBKD
			// call it right before posting.
			currentDoc.SafeSelectSingleNode("//*[@id=\"_act\"]").SetAttributeValue("Value", "");
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		protected override void ExecuteDKBUM ( BACSegment bpdSegment, BACAccount executingAccount, BACTransaction transaction )
		{
			BACSegment container = new BACSegment("HIKAZ", 2);
			container["Kontonummer", 1] = transaction.OrderSegment["Kontonummer", 1];

			// Only account types 1 to 3 get XPath entries; anything else throws
			// ErrorTableException, and a value Convert.ToInt16 cannot convert throws before the
			// range check.
			int accountType = Convert.ToInt16(transaction.OrderSegment["Kontoart", 1]);
			Hashtable acts = new Hashtable(3);
			Hashtable accts = new Hashtable(3);

			if (accountType > 0 && accountType <= 3)
			{
				// acts holds the primary path to the row of the kto_select radio for each type,
				// accts the fallback absolute path; the keys 1 to 3 are the account type itself.
				acts.Add(1, "//*[@id='kto_select1' and @value='NO_CHANGE']/parent::*/parent::*/td[5]/table/parent::*");
				accts.Add(1, "/table[1]/tr[1]/td/table[1]/tr[1]/td[1]/table[1]/tr[2]/td[1]/table[1]/tr[1]/td[2]");
				acts.Add(2, "//*[@id='kto_select2' and @value='NO_CHANGE']/parent::*/parent::*/td[5]/table/parent::*");
				accts.Add(2, "/table[1]/tr[1]/td/table[1]/tr[1]/td[1]/table[1]/tr[3]/td[1]/table[1]/tr[1]/td[2]");
				acts.Add(3, "//*[@id='kto_select3' and @value='NO_CHANGE']/parent::*/parent::*/td[5]/table/parent::*");
				accts.Add(3, "/table[1]/tr[1]/td/table[1]/tr[1]/td[1]/table[1]/tr[4]/td[1]/table[1]/tr[1]/td[2]");
			}
			else
			{
				throw new ParseFaults.ErrorTableException("FRAME.SUBMIT", "Invalid account type!", "Only 'Girokonto', 'Sparkonto' or 'Kreditkonto' are valid!");
			}


			string accountNumber = executingAccount.AccountNumber;
			// Strips at most one suffix, "-Giro" taking precedence, so "12345678-Giro" becomes
			// "12345678" before it is placed in the XPath.
			if (accountNumber.Contains("-Giro"))
				accountNumber = accountNumber.Replace("-Giro", "");
			else if (accountNumber.Contains("-BR"))
				accountNumber = accountNumber.Replace("-BR", "");

			string xpath = "//table/tr[1]/td/table[1]/tr[1]/td[1]/table[1]/tr[1]/td/*/tr[1]";

			// Finds the accountnumber radio input inside the cells that precede the first cell
			// whose text contains the account number.
			string xpathAcct = xpath	
				+ "/td[1][contains(text()," + accountNumber + ")]" 
				+ "/preceding-sibling::td/*/tr/td/*/tr/td/font" 
				+ "/input[@name=\"accountnumber\"]";
			string xpathAcctType = xpath	;
			// xpathAcctType equals the shared prefix, so Replace swaps that prefix for the
			// type-specific path from acts; the fallback below swaps in the accts path instead.
			string xpathRadioBtn = xpathAcct.Replace(xpathAcctType, (string)acts[accountType]);

			// The group spans every accountnumber radio on the page; the matched node is selected
			// through it after the lookups.
			HtmlRadioButtonGroup radioBtnGrp = new HtmlRadioButtonGroup(currentDoc.SafeSelectNodes("//input[@name=\"accountnumber\"]"));

			HtmlNode matchedRadioBtn = currentDoc.DocumentNode.SelectSingleNode(xpathRadioBtn);

			if (matchedRadioBtn == null)
			{
				xpathRadioBtn = xpathAcct.Replace(xpathAcctType, (string)accts[accountType]);
				matchedRadioBtn = currentDoc.DocumentNode.SelectSingleNode(xpathRadioBtn);
				if (matchedRadioBtn == null)
				{
					// Builds a diagnostic list of first-column texts joined with " | ", e.g. "A |
					// B", for the exception message.
					HtmlNodeCollection tableColNodes = currentDoc.SafeSelectNodes("//table/tr[1]/td/*/tr[1]/td[1]");
					string colText = "";
					foreach (HtmlNode node in tableColNodes)
					{
						if (colText.Length > 0) colText += " | ";
						colText += node.InnerText;
					}
					throw new ExternalErrors.ScraperException("Account number could not be found in account selection panel! Found: '" + colText + "'");
				}
			}

			radioBtnGrp.SelectRadioButton(matchedRadioBtn);
			ClearActionField();
			currentDoc = Post(currentDoc, "/button[1]", "button");

			// A 404 after posting the selection is reported as an invalid account type instead of
			// being checked as a page.
			if (this.StatusCode == HttpStatusCode.NotFound)
			{
				throw new ParseFaults.ErrorTableException("FRAME.SUBMIT", "Invalid account type, e.g. '1' for 'Girokonto'");
			}

			CheckPage(currentDoc);

            // balance is passed by reference to ParseDecimal, and the string it holds afterwards
            // becomes Saldo field 1; it starts as "0.00".
            string balance = "0.00";
			HtmlNode elBalance;
			decimal? balanceDec;
			// Two balance layouts are handled. The table variant has its plus sign stripped
			// before parsing.
			elBalance = currentDoc.DocumentNode.SelectSingleNode("//td[3]/span[1]");
			if (elBalance != null)
			{
				balanceDec = Utilities.ParseDecimal(HttpUtility.HtmlDecode(elBalance.InnerText).Trim(), ref balance);
			}
			else
			{
				elBalance = currentDoc.SafeSelectSingleNode("//table[last()]/tr[5]/td");
				balanceDec = Utilities.ParseDecimal(HttpUtility.HtmlDecode(elBalance.InnerText.Trim()).Replace("+", ""), ref balance);
			}
			container["Saldo", 1] = balance;
			// Sign and dates are set only when a decimal was parsed; positive gives "H", zero or
			// negative "D", so -12.50 stores 12.50 with "D". Both date fields come from the fourth
			// row of the last table.
			if (balanceDec != null)
			{
				container["Saldo", 2] = Math.Abs((decimal)balanceDec);
				container["Soll_Haben_Kennzeichen", 1] = (balanceDec > 0 ? "H" : "D");
				var elDate = currentDoc.SafeSelectSingleNode("//table[last()]/tr[4]/td");
				container["Datum_letzter_Auszug", 1] = Utilities.ParseDate(elDate.InnerText);

				container["Datum", 1] = Utilities.ParseDate(elDate.InnerText);
			}
            // Without a first row in the last table, the acknowledgement 9010 is set and the
            // method returns without adding the HIKAZ segment.
            if (currentDoc.DocumentNode.SelectSingleNode("//table[last()]/tr[1]") == null)
            {
                transaction.Acknowledgement = Acknowledgement("HIRMS", new [,] {{"9010", "Keine Buchungen vorhanden"}, {"0", "keine Buumlcher"}});
                return;
            }

			// Only even-positioned rows (2, 4, 6, …) of the last table are read as bookings.
			HtmlNodeCollection accountDataArr = currentDoc.SafeSelectNodes("//table[last()]/tr[position() mod 2=0]");

			AddTransactions(container, accountDataArr);
			container.Verify();
			transaction.ResponseSegments.Add(container);
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void AddTransactions(BACSegment seg, HtmlNodeCollection rows)
		{
			// index is 1-based per booking and forms the field-name suffix, e.g. Betrag_1 and
			// Buchungstag_1.
			int index = 0;
			foreach (HtmlNode row in rows)
			{
				index++;
				//  Amount.

				string strAmountCur = Utilities.HtmlDecode(row.SafeSelectSingleNode("td[5]").InnerText).Trim();
				// An empty amount cell leaves that booking's Betrag and Soll_Haben_Kennzeichen
				// fields unset.
				if(strAmountCur != "")
				{
					string strCurrency = "";
					decimal? intAmount = Utilities.ParseDecimal(strAmountCur, ref strCurrency);
					seg["Betrag_" + index, 1] = Math.Abs((decimal)intAmount);
					seg["Soll_Haben_Kennzeichen_" + index, 1] = ((decimal)intAmount > 0 ? "H" : "D");
				}

				//  Dates.
				string strBookingDate = Utilities.HtmlDecode(row.SafeSelectSingleNode("td[1]").InnerText).Trim().Replace("Buchungstag", "");
				string strValuteDate = Utilities.HtmlDecode(row.SafeSelectSingleNode("td[2]").InnerText).Trim().Replace("Valuta", "");
				// After the labels are removed, ddMMyyyy text is reordered to yyyyMMdd for
				// ShortDate.Parse; text shorter than eight characters makes Substring throw
				// ArgumentOutOfRangeException.
				strBookingDate = strBookingDate.Substring(4, 4) + strBookingDate.Substring(2, 2) + strBookingDate.Substring(0, 2);
				strValuteDate = strValuteDate.Substring(4, 4) + strValuteDate.Substring(2, 2) + strValuteDate.Substring(0, 2);

				ShortDate bookingDate = ShortDate.Parse(strBookingDate);
				ShortDate valuteDate = ShortDate.Parse(strValuteDate);

				seg["Buchungstag_" + index, 1] = bookingDate.ToString();
				seg["Datum_" + index, 1] = valuteDate.ToString();

				string purpose = Utilities.HtmlDecode(row.SafeSelectSingleNode("td[4]").InnerText).Trim();

				// The conversion runs before the 100-character cut, so the limit applies to the
				// converted text.
				purpose = Tools.ConvertStringToHBCI(purpose, true);

				if (purpose.Length > 100)
					purpose = purpose.Substring(0, 100);

				seg["Verwendungszweck_" + index, 1] = purpose;
			}
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		protected override void ExecuteDKBKU ( BACSegment bpdSegment, BACAccount executingAccount, BACTransaction transaction )
		{
			BACSegment container = new BACSegment("HIKUM", 3);

			CheckPage(currentDoc);

			// Every row of the first table becomes one account entry, numbered from 1 in the field
			// suffixes.
			HtmlNodeCollection accountMatrix = currentDoc.SafeSelectNodes("//table[1]/tr");

			ClearActionField();
			for (int i = 0; i < accountMatrix.Count; i++)
			{
				HandleAccountMatrixRow(container, accountMatrix[i], i + 1);
			}
			container.Verify();
			transaction.ResponseSegments.Add(container);
		}
		/// <summary>
		/// Returns the first eight of ten matched digits and throws ScraperException when no
		/// ten-digit run exists.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private string ParseAccountNumber(string strAccountNumber)
		{
			Match accountNumberMatch = accountNumberRegex.Match(Utilities.HtmlDecode(strAccountNumber));

			if(!accountNumberMatch.Success)
			{
				throw new ExternalErrors.ScraperException("Account number not found!");
			}
			
			return accountNumberMatch.Groups[1].Value + accountNumberMatch.Groups[2].Value;
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void HandleAccountMatrixRow(BACSegment container, HtmlNode row, int index)
		{
			//  Product name.
			string strAccountProductName = Utilities.HtmlDecode(row.SafeSelectSingleNode("td[2]").InnerText.Trim());

			//  Account type.
			string strAccountType = Utilities.HtmlDecode(row.SafeSelectSingleNode("td[4]").InnerText.Trim());
			// Only "Kreditkarte", "K3" and empty text map to types 1, 2 and 3; any other value
			// leaves Kontoart unset for this index.
			switch (strAccountType)
			{
				case "Kreditkarte":
					{
						container["Kontoart_" + index, 1] = 1;
						break;
					}
				case "K3":
					{
						container["Kontoart_" + index, 1] = 2;
						break;
					}
				case "":
					{
						container["Kontoart_" + index, 1] = 3;
						break;
					}
			}

			//  Account number.
			string strAccountNumber = ParseAccountNumber(row.SafeSelectSingleNode("td[3]").InnerText);
			container["Kontonummer_" + index, 1] = strAccountNumber;

			//  Account holder.
			HtmlNode elAccountHolder = currentDoc.SafeSelectSingleNode("/*/table[1]/tr[1]/td[2]");
			container["Kundenbezeichnung_" + index, 1] = accountOwnerRegex.Match(elAccountHolder.InnerText).Groups["accountOwner"].Value;

			//  Account name.
			string strAccountName = Utilities.HtmlDecode(row.SafeSelectSingleNode("td[last()]").InnerText.Trim());
			// Unlike the product name in GetAccountProductName, this cut to 20 characters happens
			// after decoding.
			if(strAccountName.Length > 20)
			{
				strAccountName = strAccountName.Substring(0, 20);
			}

			container["Kontobezeichnung_" + index, 1] = strAccountName;

			//  Current amount.
			string strCurCurrency = "";
			// A leading "+" is removed before parsing; the currency ParseDecimal returns is stored
			// as Waehrung.
			string strCurAmount = Utilities.HtmlDecode(row.SafeSelectSingleNode("td[last()-2]").InnerText.Trim().Replace("+", ""));
			container["Saldo_" + index, 1] = Utilities.ParseDecimal(strCurAmount, ref strCurCurrency);
			container["Waehrung_" + index, 1] = strCurCurrency;

			//  Available amount.
			string strAvailAmount = "";
			decimal? intAvailAmount = null;
			strAvailAmount = Utilities.HtmlDecode(row.SafeSelectSingleNode("td[last()-1]").InnerText.Trim());
			// "-/-" stores 0 and leaves intAvailAmount null; the later sign check then compares
			// null with 0, which is false, so the sign becomes "C".
			if(strAvailAmount == "-/-")
			{
				container["Verfgbarer_Betrag_" + index, 1] = 0;
			}
			else
			{
				// strCurCurrency is reused, but Waehrung was already stored above, so the currency
				// from this parse is not written.
				intAvailAmount = Utilities.ParseDecimal(strAvailAmount, ref strCurCurrency);
				container["Verfgbarer_Betrag_" + index, 1] = Math.Abs((decimal)intAvailAmount);
			}

			//  Last sync date.
			container["Datum_letzter_Auszug_" + index, 1] = Utilities.ParseDate(row.SafeSelectSingleNode("td[last()-4]").InnerText);
			// Both date fields come from the cell four from the end.
			container["Datum_" + index, 1] = Utilities.ParseDate(row.SafeSelectSingleNode("td[last()-4]").InnerText);
			container["Soll_Haben_Kennzeichen_" + index, 1] = (intAvailAmount < 0 ? "D" : "C");

			container["AllowRetrieveTransactions_" + index, 1] = 1;
			container["AllowTransfer_" + index, 1] = 1;
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		protected override void ExecuteDKBKD ( BACSegment bpdSegment, BACAccount executingAccount, BACTransaction transaction )
		{
			BACSegment seg = new BACSegment("HIKKD", 2);
			// The radio group spans the man_line divs, and the input selected is the one in xtool
			// whose value equals the unmodified account number.
			HtmlRadioButtonGroup accountMatrix = new HtmlRadioButtonGroup(currentDoc.SafeSelectSingleNode("//div[@class='man_list']").SafeSelectNodes("div[@class='man_line']"));
			accountMatrix.SelectRadioButton(currentDoc.SafeSelectSingleNode("//div[@id='xtool']//input[@value='" + executingAccount.AccountNumber + "']"));
			ClearActionField();

			currentDoc = Post(currentDoc, "/button[1]", "button");
			CheckPage(currentDoc);

			Regex rgxCard = new Regex(@"\u0037\u002d\u009b\u00bc\u00a2\u00f7\u00f8\u00db\u0024\u0029\u0110\u01bd\u00a5\u003f");
			rgxCard.Match(Utilities.HtmlDecode(currentDoc.SafeSelectSingleNode("//form/*/div[43]").InnerText)).ToString();

			// The card number is the first match of rgxCard in the decoded text of the 43rd div.
			seg["Kartennummer", 1] = rgxCard.Match(Utilities.HtmlDecode(currentDoc.SafeSelectSingleNode("//form/*/div[43]").InnerText)).ToString();
			seg["Kartenart", 1] = "KREDITKARTEN_GESCHAEFTSKARTEN";
			seg["Kartenausgabedatum", 1] = Utilities.HtmlDecode(currentDoc.SafeSelectSingleNode("//form/div[uyyDL00Lwb1kfeoaAG()]").InnerText.Trim());
			HtmlNode elAccountOwner = currentDoc.SafeSelectSingleNode("//form/*/table/tr[1]/td[2]");
			seg["Kartenbezeichnung", 1] = cardOwnerRegex.Match(elAccountOwner.InnerText).Groups["accountOwner"].Value;
			string currency = "";
			string strLimit = Utilities.HtmlDecode(currentDoc.SafeSelectSingleNode("//div[uyyDL00Lwb1kfeoaAI()]/span[2]").InnerText);
			seg["Verfuegbarer_Karten_Limit", 1] = Utilities.ParseDecimal(strLimit, ref currency);
			seg["Waehrung", 1] = currency;
			// Kartenart and this sign field are fixed values, not read from the page.
			seg["Soll_Haben_Kennzeichen", 1] = 1;
			string strBalance = Utilities.HtmlDecode(currentDoc.SafeSelectSingleNode("//form/div[uyyDL00Lwb1kfeoaAY()]/span[last()]").InnerText);

			seg["Datum_letzter_Auszug", 1] = Utilities.ParseDate(currentDoc.SafeSelectSingleNode("//form/div[uyyDL00Lwb1kfeoaAI()]/span[last()]").InnerText);
			// The open balance keeps its sign and is stored as text in field 1 of Aktueller_Saldo;
			// the current balance goes into field 2 as an absolute value.
			decimal? openBalance = Utilities.ParseDecimal(currentDoc.SafeSelectSingleNode("//form/div[uyyDL00Lwb1kfeoaAI()]/span[last()-2]").InnerText.Replace("+", ""));
			seg["Aktueller_Saldo", 1] = openBalance.ToString();
			decimal? curBalance = Utilities.ParseDecimal(strBalance, ref currency);
			seg["Aktueller_Saldo", 2] = Math.Abs((decimal)curBalance);
			// Waehrung is overwritten with the currency from the current-balance parse; a negative
			// balance gives "D", anything else "C".
			seg["Waehrung", 1] = currency;
			seg["Aktueller_Saldo_Vorzeichen", 1] = (curBalance < 0 ? "D" : "C");
			seg.Verify();
			transaction.ResponseSegments.Add(seg);
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private static HtmlDocument CheckPage(HtmlDocument doc) {
			return CheckForErrors(doc, "//form[not(@name='LogoutForm') and not(@name='Logoutform')]");
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private static HtmlDocument CheckForErrors(HtmlDocument doc, string formExpr)
		{

			HtmlNode error;
			// Markers are checked in a fixed order and the first one found decides the exception;
			// a BodyError element counts only when it contains "Login failed.".
			if((error = doc.DocumentNode.SelectSingleNode("/html/body/*[@class='BodyError']")) != null && error.InnerHtml.Contains("Login failed."))
			{
				throw new ParseFaults.ErrorTableException("Login failed.", error.InnerText.Trim());
			}

			// Text containing "Laufzeitfehler" is reported as a syntax error; any other text in
			// this element raises a different ErrorTableException.
			if((error = doc.DocumentNode.SelectSingleNode("//div[@id='FehlerStyleBottom']")) != null)
			{
				if(error.InnerText.Contains("Laufzeitfehler"))
				{
					throw new ParseFaults.ErrorTableException("Syntax error.", error.InnerText.Trim());
				}
				else {
					throw new ParseFaults.ErrorTableException("Fehler in Ihrer DDBAction.", error.InnerText.Trim());
				}
			}

			if((error = doc.DocumentNode.SelectSingleNode("//p[@class='bermittlungsfehler']/span")) != null)
			{
				throw new ExternalErrors.ScraperException("Newer scrape errror." +
										"Please increment versions in \"lbsde.txt\", so" +
										"the new banking bpd's get downloaded and tested.");
								
			}
			

			// Any screenFormInfoText paragraph in a form is treated as a PIN/TAN error, whatever
			// it says.
			if((error = doc.DocumentNode.SelectSingleNode("//form/p[@class='screenFormInfoText']")) != null)
			{
				throw new ParseFaults.ErrorTableException("Error in the PIN / TAN protocol!", "Check if your Tan list is still valid!");
			}

			if((error = doc.DocumentNode.SelectSingleNode("//p[@class='screenFormInfoError']")) != null)
			{
				throw new ParseFaults.ErrorTableException("Ihre Zugangsdaten sind nicht korrekt!", error.InnerText.Trim());
			}
			// With no marker found the same document is returned unchanged.
			return doc;
		}
	}
}
