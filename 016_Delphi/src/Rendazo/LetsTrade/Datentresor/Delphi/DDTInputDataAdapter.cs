/*
 * Copies a tresor entry key and dialog settings, and optionally TAN lookup data, into a TInputData
 * value. On the way it narrows numeric fields to the smaller integer types that TInputData uses.
 */
using System;

namespace Rendazo.LetsTrade.Datentresor.Delphi
{
	public class DDTInputDataAdapter
	{
		/// <summary>
		/// System.Convert throws OverflowException when a value does not fit its target type: a
		/// TanListID of 200 exceeds the sbyte limit of 127, and a TanID of 40000 exceeds the short
		/// limit of 32767.
		/// </summary>
		public static TInputData Convert(DTTresorEntryKey entryKey, DTTanFindInfo tanFindInfo, DTDialogData dialogData)
		{
			return new TInputData
			{
				Zugriffklasse = entryKey.AccessType, 
				KtoNr = entryKey.AccountNumber, 
				BLZ = entryKey.BankCode, 
				Merkmal = entryKey.Merkmal, 
				TanFindMode = tanFindInfo.TanFindMode, 
				TanID = System.Convert.ToInt16(tanFindInfo.TanID), 
				TanListID = System.Convert.ToSByte(tanFindInfo.TanListID), 
				DlgText = dialogData.DlgText, 
				MaxLengthPin = System.Convert.ToInt16(dialogData.MaxLengthPin), 
				MaxLengthTan = System.Convert.ToInt16(dialogData.MaxLengthTan), 
				MinLengthPin = System.Convert.ToInt16(dialogData.MinLengthPin), 
				MinLengthTan = System.Convert.ToInt16(dialogData.MinLengthTan), 
				TypePin = dialogData.TypePin, 
				TypeTan = dialogData.TypeTan
			};
		}

		/// <summary>
		/// TanFindMode, TanID and TanListID stay at their defaults here. BankName is set only for a
		/// non-empty Bezeichnung, so a null or empty one leaves it at its default.
		/// </summary>
		public static TInputData Convert(DTTresorEntryKey entryKey, DTDialogData dialogData)
		{
			TInputData inputData = default(TInputData);
			inputData.Zugriffklasse = entryKey.AccessType;
			inputData.KtoNr = entryKey.AccountNumber;
			inputData.BLZ = entryKey.BankCode;
			inputData.Merkmal = entryKey.Merkmal;
			inputData.DlgText = dialogData.DlgText;
			inputData.MaxLengthPin = System.Convert.ToInt16(dialogData.MaxLengthPin);
			inputData.MaxLengthTan = System.Convert.ToInt16(dialogData.MaxLengthTan);
			inputData.MinLengthPin = System.Convert.ToInt16(dialogData.MinLengthPin);
			inputData.MinLengthTan = System.Convert.ToInt16(dialogData.MinLengthTan);
			inputData.TypePin = dialogData.TypePin;
			inputData.TypeTan = dialogData.TypeTan;
			if (!string.IsNullOrEmpty(entryKey.Bezeichnung))
			{
				inputData.BankName = entryKey.Bezeichnung;
			}
			return inputData;
		}
	}
}
