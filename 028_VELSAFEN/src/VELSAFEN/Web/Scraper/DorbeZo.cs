/*
 * Implements a bank-access scraper that, on Connect, picks one of two dialog implementations by
 * the contact's bank code. Each dialog is built with its own text. Connect, Execute and Disconnect
 * are then forwarded to that dialog. Parameters describes a single text parameter.
 */
using System;
using System.Web;
using VELSAFEN.Net;
using VELSAFEN.Web.Scraper;
using ParseFaults;
using ScraperErrors;
using StringLookup;

using System.Runtime.CompilerServices;

namespace VELSAFEN.Web.Scraper
{
	/// <summary> DorbeZo: Scraperimplementation for TORVEZA-Connect </summary>
	public class DorbeZo : BACWebScraper
	{
		/// <summary>
		/// Dialog chosen by the latest successful Connect. It stays null until then, and Execute
		/// and Disconnect dereference it.
		/// </summary>
		private IDialog mScraper;
		protected string startURL;

		/// <summary> Parameters </summary>
		public override System.Collections.Generic.List<ParameterInfo> Parameters
		{	[MethodImpl(MethodImplOptions.NoInlining)]get
			{
				// Parameters
				System.Collections.Generic.List<ParameterInfo> pi = new System.Collections.Generic.List<ParameterInfo>();

				// A new list is built on every read, so changes a caller makes do not reach later
				// reads. Its one entry takes 1 to 15 characters of text and is shown crypted
				// without being flagged as a password.
				pi.Add(new ParameterInfo());
				pi[0].ID = StringResolver.xCnqVSnial(42810);
				pi[0].Name = StringResolver.xCnqVSnial(42820);
				pi[0].Info = StringResolver.xCnqVSnial(42830);
				pi[0].Type = ParameterType.Text;
				pi[0].MinLength = 1;
				pi[0].MaxLength = 15;
				pi[0].ShowCrypted = true;
				pi[0].IsPassword = false;

				return pi;
			}
		}

		/// <summary> Start BAC session </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]public override BACMessage Connect(BACContact aContact, IBACSecurity aSecurity)
		{
			string bankCode = aContact.BankCode;
			// Each known bank code maps to NewDorbeZo or OldDorbeZo with its own constructor text.
			// Any other code throws before mScraper is assigned, so a dialog from an earlier
			// Connect stays in place.
			if (bankCode == StringResolver.xCnqVSnial(42890)) this.mScraper = new NewDorbeZo(StringResolver.xCnqVSnial(43030));
			else if (bankCode == StringResolver.xCnqVSnial(42910)) this.mScraper = new NewDorbeZo(StringResolver.xCnqVSnial(43102));
			else if (bankCode == StringResolver.xCnqVSnial(42930)) this.mScraper = new NewDorbeZo(StringResolver.xCnqVSnial(43172));
			else if (bankCode == StringResolver.xCnqVSnial(42950)) this.mScraper = new NewDorbeZo(StringResolver.xCnqVSnial(43252));
			else if (bankCode == StringResolver.xCnqVSnial(42970)) this.mScraper = new OldDorbeZo(StringResolver.xCnqVSnial(43322));
			else if (bankCode == StringResolver.xCnqVSnial(42990)) this.mScraper = new OldDorbeZo(StringResolver.xCnqVSnial(43410));
			else if (bankCode == StringResolver.xCnqVSnial(43010)) this.mScraper = new OldDorbeZo(StringResolver.xCnqVSnial(43498));
			else throw new ErrorTableException(StringResolver.xCnqVSnial(43590), StringResolver.xCnqVSnial(43602), StringResolver.xCnqVSnial(43660));

			// Continue with the selected dialog
			return mScraper.Connect(aContact, aSecurity);
		}

		/// <summary> Execute via the selected dialog </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]public override BACMessage Execute(BACSegment aSegment)
		{
			return this.mScraper.Execute(aSegment);
		}

		/// <summary> Disconnect or abort </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]public override void Disconnect()
		{
			this.mScraper.Disconnect();
		}
	}
}
