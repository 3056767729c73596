/*
 * Reads typed configuration values from a BPD segment and serves the two transfer entry points of
 * this scraper. Each Read helper looks up the parameter name plus a fixed suffix under a fixed
 * key. If a required value is missing, it throws a PairedDataException whose message names the
 * parameter. Both entry points first check the stored load-error state, then hand the segment,
 * account and transaction to the shared PayToAccount.
 */
using System;
using System.Text;
using System.Runtime.CompilerServices;
using VELSAFEN.Net;

namespace VELSAFEN.Web.Scraper
{
	/// WebScraper fr Talviza
	public partial class JalbeRo : BACWebScraper
	{
		#region Functions to check segment results

		/// ber dieses Segment kann eine Bool-Property vom BPD-Konto abgefragt werden
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void ReadBool(BACSegment bpdSegment, String sParameterName, out bool bRequireValue)
		{
			// The lookup result is cast directly to Boolean?, so a stored value of another type
			// makes the cast throw instead of yielding null; only an absent value reaches the null
			// check.
			Boolean? result = (Boolean?) bpdSegment[ScraperResources.StringTable.GetString(44618), sParameterName+ScraperResources.StringTable.GetString(44642)];
			if(result == null)
			{
				throw new ScraperErrors.PairedDataException(ScraperResources.StringTable.GetString(44648), ScraperResources.StringTable.GetString(44660), "BPD-Konfiguration fehlt: Wert '"+sParameterName+"' wird bentigt.");
			}
			// bRequireValue is assigned only on this path; a missing value ends in the exception
			// above.
			bRequireValue = (Boolean)result;
		}
		/// ber dieses Segment kann eine Int-Property vom BPD-Konto abgefragt werden
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void ReadInt(BACSegment bpdSegment, String sParameterName, out int iRequireValue)
		{
			// This works like ReadBool with Int32?: an absent value becomes null and throws below,
			// while a value of another type fails in the cast itself.
			Int32? result = (Int32?) bpdSegment[ScraperResources.StringTable.GetString(44814), sParameterName+ScraperResources.StringTable.GetString(44838)];
			if(result == null)
			{
				throw new ScraperErrors.PairedDataException(ScraperResources.StringTable.GetString(44844), ScraperResources.StringTable.GetString(44856), "BPD-Konfiguration fehlt: Wert '"+sParameterName+"' wird bentigt.");
			}
			iRequireValue = (Int32)result;
		}
		/// ber dieses Segment kann eine String-Property vom BPD-Konto abgefragt werden
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void ReadString(BACSegment bpdSegment, String sParameterName, out String sRequireValue)
		{
			sRequireValue = (String) bpdSegment[ScraperResources.StringTable.GetString(45010), sParameterName+ScraperResources.StringTable.GetString(45034)];
			// An empty string counts as missing here, the same as null, so a required string is
			// never returned empty.
			if(String.IsNullOrEmpty(sRequireValue))
			{
				throw new ScraperErrors.PairedDataException(ScraperResources.StringTable.GetString(45040), ScraperResources.StringTable.GetString(45052), "BPD-Konfiguration fehlt: Wert '"+sParameterName+"' wird bentigt.");
			}
		}
		/// ber dieses Segment kann eine String-Property vom BPD-Konto abgefragt werden
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void ReadOptionalString(BACSegment bpdSegment, String sParameterName, out String sRequireValue, bool bAllowEmpty)
		{
			sRequireValue = (String) bpdSegment[ScraperResources.StringTable.GetString(45228), sParameterName+ScraperResources.StringTable.GetString(45252)];
			if(String.IsNullOrEmpty(sRequireValue))
			{
				// With bAllowEmpty true, both absent and empty values come back as null, so
				// callers only need to test for null. With false, the method behaves exactly like
				// ReadString.
				if(bAllowEmpty == true)
				{
					sRequireValue = null;
					return;
				}
				throw new ScraperErrors.PairedDataException(ScraperResources.StringTable.GetString(45258), ScraperResources.StringTable.GetString(45270), "BPD-Konfiguration fehlt: Wert '"+sParameterName+"' wird bentigt.");
			}
		}
		#endregion

		#region Scraper entry functions

		/// <see cref="BACWebScraper.ExecuteHKUEB"/>
		[MethodImpl(MethodImplOptions.NoInlining)]
		protected override void ExecuteHKUEB(BACSegment bpdSegment, BACAccount executingAccount, BACTransaction transaction)
		{
			// The check runs before PayToAccount so no transfer is attempted after a failed load;
			// the exception carries the stored loadErrorMessage.
			if(hasLoadError == true) throw new ScraperErrors.PairedDataException(ScraperResources.StringTable.GetString(45446), loadErrorMessage);
			PayToAccount(bpdSegment, executingAccount, transaction);
		}

		/// <summary>
		/// Same guard as the standard transfer: both segment kinds share PayToAccount, so the
		/// load check must come before it in each.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		protected override void ExecuteHKTUE(BACSegment bpdSegment, BACAccount executingAccount, BACTransaction transaction)
		{
			if(hasLoadError == true) throw new ScraperErrors.PairedDataException(ScraperResources.StringTable.GetString(45458), loadErrorMessage);
				PayToAccount(bpdSegment, executingAccount, transaction);
		}
		#endregion
	}
}
