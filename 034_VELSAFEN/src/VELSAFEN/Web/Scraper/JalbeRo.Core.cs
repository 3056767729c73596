using System;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;

using HtmlAgilityPack;
using HtmlAgilityPackExtensions;
using VELSAFEN.Net;
using ScraperErrors;

namespace VELSAFEN.Web.Scraper
{
	/// <summary>
	/// The base part of JalbeRo: session state, page requests and the order records the other
	/// pieces read and fill.
	/// </summary>
	public partial class JalbeRo : BACWebScraper
	{
		/// <summary>The site's root; the login page and the main form are below it.</summary>
		private const string SiteRoot = "https://banking.talviza.de";
		private static readonly char[] Separators = new char[] { ' ', '\u00A0' };
		private static readonly Regex ProductNameRegex = new Regex(@"^\s*([^\d(]+)");
		private static readonly Regex AccountNumberSubRegex = new Regex(@"(\d{2})\s*$");
		private static readonly CultureInfo GermanCulture = new CultureInfo("de-DE");

		private static BACSegments defaultSegments = new BACSegments();
		private readonly string loginPageUrl = SiteRoot + "/login";
		private readonly CultureInfo dateCulture = new CultureInfo("de-DE");
		private readonly int maxLineLength = 27;
		private readonly string descriptionSuffix = " (Talviza)";

		private HtmlDocument currentDocument;
		private bool hasLoadedAccountPage;
		private bool hasLoadError;
		private string loadErrorMessage = "";
		private bool isAlternateLayout;
		private string accountName;
		private string customerName;
		private HtmlNode accountTableNode;
		private HtmlNode transactionTableNode;
		private Dictionary<string, HtmlNode> fieldNodes = new Dictionary<string, HtmlNode>();
		private DateTime currentDate = DateTime.Today;
		/// <summary>The purpose-line count of the last order read (HKDAL reads its lines with it).</summary>
		private int segmentIndex = 14;

		public JalbeRo()
		{
			RetrieveBPDs(ref defaultSegments);
		}

		#region Order records

		private struct AccountContext
		{
			public string Number;
			public string Type;
			public string CountryCode;
			public string BankCode;
		}

		private struct TransferRequest
		{
			public AccountContext Source;
			public AccountContext Target;
			public string Reference;
			public string Note;
			public string Currency;
			public string Challenge;
			public decimal Amount;
			public List<string> Lines;
		}

		/// <summary>A standing order's first execution (Category), last execution (Subcategory, none when open-ended) and cycle.</summary>
		private struct PaymentSchedule
		{
			public TransactionCategory Category;
			public TransactionCategory? Subcategory;
			public string Description;
			public int Day;
			public int Month;
		}

		private struct AccountSnapshot
		{
			public string AccountID;
			public TransferRequest Request;
			public TransferRequest Transfer;
			public PaymentSchedule Schedule;
			public string OrderId;

			/// <summary>The order's reference: the site's order id, else the account it runs on.</summary>
			public string BuildIdentifier()
			{
				return string.IsNullOrEmpty(OrderId) ? AccountID : OrderId;
			}
		}

		/// <summary>One booking of the turnover page.</summary>
		private struct StatementEntry
		{
			public DateTime EntryDate;
			public DateTime ValidityDate;
			public string Purpose;
			public decimal Amount;
			public decimal Balance;
			public string CurrencyCode;
			public string BusinessTransactionText;
			public string AccountNumber;
			public string BankCode;
			public string Name;
		}

		/// <summary>A page entry looked at while searching an account or order, reported in the acknowledgement.</summary>
		private struct ScrapedItem
		{
			public string Code;
			public string Text;
		}

		/// <summary>The bank's limits for transfers and standing orders, from its BPD segment.</summary>
		private struct TransferRules
		{
			public int MaxPurposeLines;
			public string AllowedCharacters;
			public int MinDays;
			public int MaxDays;
		}

		#endregion

		#region Page requests

		/// <summary>Posts the document's form, clicking the named button (or the first element the xpath finds).</summary>
		private HtmlDocument SubmitForm(HtmlDocument document, string button)
		{
			HtmlNode node = button.StartsWith(".") || button.StartsWith("/") ? document.DocumentNode.SelectSingleNode(button) : null;
			return node == null ? Post(document, button) : Post(document.DocumentNode, node);
		}

		private HtmlDocument SubmitForm(HtmlNode form, HtmlNode button)
		{
			return Post(form, button);
		}

		/// <summary>Posts the form of the given name or id.</summary>
		private HtmlDocument SubmitDocument(HtmlDocument document, string formName)
		{
			HtmlNode form = document.GetElementbyId(formName) ?? HtmlWebScraper.SafeSelectSingleNode(document, "//form[@name='" + formName + "']");
			return Post(form, (HtmlNode)null);
		}

		/// <summary>Posts the form holding a hidden message field (a notice the site wants confirmed).</summary>
		private HtmlDocument SubmitHiddenForm(HtmlNode hiddenField)
		{
			HtmlNode form = hiddenField;
			while (form != null && form.Name != "form")
				form = form.ParentNode;
			return Post(form ?? hiddenField.OwnerDocument.DocumentNode, (HtmlNode)null);
		}

		private HtmlDocument ClickButton(HtmlDocument document, string buttonName)
		{
			return Post(document, buttonName);
		}

		/// <summary>Follows a node's link and fails when the site answers with an error.</summary>
		private HtmlDocument CheckStatus(HtmlNode node)
		{
			HtmlDocument document = Load(node);
			string error;
			currentDocument = document;
			if (TryGetPageError(out error))
				throw new PairedDataException("9010", error);
			return document;
		}

		/// <summary>The text of the page's error box, if it shows one.</summary>
		private bool TryGetPageError(out string error)
		{
			HtmlNode node = currentDocument.DocumentNode.SelectSingleNode("//div[contains(@class,'error')]");
			error = node == null ? null : Utilities.HtmlDecode(node.InnerText).Trim();
			return !string.IsNullOrEmpty(error);
		}

		/// <summary>The page after sending an order must confirm it.</summary>
		private void CheckConfirmation(HtmlDocument document)
		{
			string error;
			currentDocument = document;
			if (TryGetPageError(out error))
				throw new PairedDataException("9010", error);
			if (document.DocumentNode.SelectSingleNode("//div[contains(@class,'confirmation')]") == null)
				throw new PairedDataException("9010", "Der Auftrag wurde nicht bestätigt.");
		}

		private void CheckResultPage(HtmlDocument document)
		{
			CheckConfirmation(document);
		}

		#endregion

		#region Orders

		/// <summary>Reads the purpose-line limit and the allowed characters from the order's BPD segment.</summary>
		private static TransferRules ReadTransferRules(BACSegment bpdSegment)
		{
			TransferRules rules;
			rules.MaxPurposeLines = (int?)bpdSegment["Anzahl Verwendungszweckzeilen", 1] ?? 14;
			rules.AllowedCharacters = (string)bpdSegment["Zulaessige Zeichen", 1] ?? "";
			rules.MinDays = (int?)bpdSegment["Minimale Vorlaufzeit", 1] ?? 0;
			rules.MaxDays = (int?)bpdSegment["Maximale Vorlaufzeit", 1] ?? 365;
			return rules;
		}

		/// <summary>The first execution of a standing order must lie within the bank's lead times.</summary>
		private void ValidateTransferRules(PaymentSchedule schedule, TransferRules rules)
		{
			ValidateExecutionDate(schedule, rules.MinDays, rules.MaxDays);
		}

		private void ValidateExecutionDate(PaymentSchedule schedule, int minDays, int maxDays)
		{
			DateTime first = new DateTime(schedule.Category.Year, schedule.Category.Month, Math.Max(1, schedule.Category.Day));
			if (first < currentDate.AddDays(minDays) || first > currentDate.AddDays(maxDays))
				throw new PairedDataException("9210", "Das Ausführungsdatum liegt außerhalb der zulässigen Frist.");
			if (schedule.Subcategory.HasValue && new DateTime(schedule.Subcategory.Value.Year, schedule.Subcategory.Value.Month, Math.Max(1, schedule.Subcategory.Value.Day)) < first)
				throw new PairedDataException("9210", "Die letzte Ausführung liegt vor der ersten.");
		}

		/// <summary>The value of the day select's option for an execution day.</summary>
		private static string GetDayOptionValue(int day)
		{
			return day.ToString(CultureInfo.InvariantCulture);
		}

		/// <summary>Reads the standing order shown on the current page.</summary>
		private AccountSnapshot ReadOrderDetails(out string challengeText)
		{
			string selected;
			AccountSnapshot snapshot = BuildSegment(null, currentDate, out selected, null, "ReadOrderDetails", "HKDAL");
			challengeText = selected;
			return snapshot;
		}

		/// <summary>The booking kind is the purpose's first word when it names one (Überweisung, Lastschrift).</summary>
		private static void ParseTransactionType(string purpose, ref StatementEntry entry)
		{
			if (string.IsNullOrEmpty(purpose))
				return;
			foreach (string kind in new string[] { "Überweisung", "Lastschrift" })
				if (purpose.StartsWith(kind))
					entry.BusinessTransactionText = kind;
		}

		/// <summary>The radio button of the account row naming the account number; each row looked at is collected.</summary>
		private HtmlNode FindAccountNode(string accountNumber, BACSegment bpdSegment, List<ScrapedItem> scrapedItems, string textAttribute, string htmlProperty)
		{
			return FindRow("//tr[td]", accountNumber, scrapedItems);
		}

		private HtmlNode FindStandingOrderNode(string orderId, BACSegment bpdSegment, List<ScrapedItem> scrapedItems, string notFoundMessage, string notFoundSource)
		{
			HtmlNode node = FindRow("//tr[td]", orderId, scrapedItems);
			if (node == null)
				throw new PairedDataException(notFoundSource, notFoundMessage);
			return node;
		}

		private HtmlNode FindRow(string rowPath, string key, List<ScrapedItem> scrapedItems)
		{
			HtmlNodeCollection rows = currentDocument.DocumentNode.SelectNodes(rowPath);
			if (rows == null)
				return null;
			foreach (HtmlNode row in rows)
			{
				string text = Utilities.HtmlDecode(row.InnerText).Trim();
				scrapedItems.Add(new ScrapedItem { Code = "3040", Text = text });
				if (text.Contains(key))
					return row.SelectSingleNode(".//input[@type='radio']") ?? row;
			}
			return null;
		}

		/// <summary>The order's acknowledgement: its code and text, then the page entries looked at.</summary>
		private static BACSegment CreateAcknowledgement(string type, string code, string text, List<ScrapedItem> scrapedItems)
		{
			string[,] rows = new string[scrapedItems.Count + 1, 2];
			rows[0, 0] = code;
			rows[0, 1] = text;
			for (int i = 0; i < scrapedItems.Count; i++)
			{
				rows[i + 1, 0] = scrapedItems[i].Code;
				rows[i + 1, 1] = scrapedItems[i].Text;
			}
			return Acknowledgement(type, rows);
		}

		#endregion
	}

	/// <summary>A calendar date of a standing order (day, month, year), as the site's selects give it.</summary>
	internal struct TransactionCategory
	{
		public int Day;
		public int Month;
		public int Year;

		/// <summary>The month's index in the site's month select (January = 0).</summary>
		public int MonthIndex { get { return Month - 1; } }

		/// <summary>Reads a date written yyyyMMdd (or dd.MM.yyyy).</summary>
		public static TransactionCategory ToEnum(string text)
		{
			DateTime date = DateTime.ParseExact(text.Trim(), new string[] { "yyyyMMdd", "dd.MM.yyyy" }, CultureInfo.InvariantCulture, DateTimeStyles.None);
			return new TransactionCategory { Day = date.Day, Month = date.Month, Year = date.Year };
		}

		public static bool operator ==(TransactionCategory a, TransactionCategory b)
		{
			return a.Day == b.Day && a.Month == b.Month && a.Year == b.Year;
		}

		public static bool operator !=(TransactionCategory a, TransactionCategory b)
		{
			return !(a == b);
		}

		public override bool Equals(object obj)
		{
			return obj is TransactionCategory && this == (TransactionCategory)obj;
		}

		public override int GetHashCode()
		{
			return (Year * 13 + Month) * 32 + Day;
		}
	}
}
