using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;

namespace Rendazo.LetsTrade.Datentresor.Delphi
{
	/// <summary>
	/// ITresorManager over the native vault library: each call hands the 016 records to TresorVerwaltung,
	/// TresorPin, TresorTan or TresorService and turns the library's code into a DTResult (LastError keeps it).
	/// </summary>
	public class DDTTresorManager : ITresorManager
	{
		private const string DllName = "Datentresor";

		// Actions of TresorVerwaltung, TresorPin, TresorTan and TresorService.
		private const int tnCreateTresor = 1, tnOpenTresor = 2, tnCloseTresor = 3, tnDeleteTresor = 4, tnChangeSVPassword = 5,
			tnRegisterTresor = 6, tnDeregisterTresor = 7, tnIsOpen = 9, tnInsertEntry = 10, tnDeleteEntry = 11,
			tnExistsEntry = 12, tnChangePin = 13, tnAdmin = 14;
		private const int tpGetPin = 1, tpGetNewPin = 2, tpPinAvailable = 3, tpRestoreLastPin = 4;
		private const int ttGetTan = 1, ttGetNewTan = 2, ttTanAvailable = 3, ttTanPresent = 4, ttRestoreLastTan = 5;
		private const int tsCreate = 1, tsGet = 2, tsExists = 3, tsDelete = 4;

		[DllImport(DllName, EntryPoint = "TresorVerwaltung")]
		private static extern int TresorVerwaltung(int nAction, ref TTresorNewData data);

		[DllImport(DllName, EntryPoint = "TresorVerwaltung")]
		private static extern int TresorVerwaltungEx(int nAction, ref TTresorNewDataEx data);

		[DllImport(DllName, EntryPoint = "TresorVerwaltung")]
		private static extern int TresorVerwaltungItem(int nAction, ref TTresorItem item);

		[DllImport(DllName)]
		private static extern int TresorRegistered(int index, ref TTresorNewData data);

		[DllImport(DllName)]
		private static extern int TresorPin(int nAction, ref TInputData input, ref TOutputData output);

		[DllImport(DllName)]
		private static extern int TresorTan(int nAction, ref TInputData input, ref TOutputData output);

		[DllImport(DllName)]
		private static extern int TresorService(int nAction, ref TServiceEntry entry);

		private DTDialogData defaultDialogData = new DTDialogData { MinLengthPin = DDTConstants.MIN_PIN_LEN, MaxLengthPin = DDTConstants.MAX_PIN_LEN,
			MinLengthTan = DDTConstants.MIN_TAN_LEN, MaxLengthTan = DDTConstants.MAX_TAN_LEN };
		private DTError lastError = new DDTError(DDTConstants.DT_OK);
		private IntPtr parentHandle;
		private string preferences;

		public DTDialogData DefaultDialogData
		{
			get { return defaultDialogData; }
			set { defaultDialogData = value; }
		}

		public DTError LastError
		{
			get { return lastError; }
		}

		private DTResult Result(int code)
		{
			lastError = new DDTError(code);
			switch (code)
			{
				case DDTConstants.DT_OK:
				case DDTConstants.DT_INPUT_CLOSED_OK:
				case DDTConstants.DT_INPUT_OPEN_OK:
					return DTResult.OK;
				case DDTConstants.DT_USER_CANCEL:
				case DDTConstants.DT_INPUT_CLOSED_CANCEL:
				case DDTConstants.DT_INPUT_OPEN_CANCEL:
					return DTResult.Cancel;
				default:
					return DTResult.Error;
			}
		}

		private static TTresorNewData NewData(DTTresorInfo info)
		{
			return new TTresorNewData { Name = info.Name, Path = info.Path, Username = info.Username, Password = info.Password };
		}

		private static TTresorItem Item(DTTresorEntryKey key)
		{
			return new TTresorItem { Art = key.AccessType, KtoNr = key.AccountNumber, BLZ = key.BankCode, Merkmal = key.Merkmal, Server = -1, KontoKey = -1 };
		}

		private TInputData Input(DTTresorEntryKey key, DTTanFindInfo tanFindInfo, string dialogText)
		{
			DTDialogData dialog = new DTDialogData { DlgText = dialogText ?? defaultDialogData.DlgText, TypePin = defaultDialogData.TypePin,
				MinLengthPin = defaultDialogData.MinLengthPin, MaxLengthPin = defaultDialogData.MaxLengthPin, TypeTan = defaultDialogData.TypeTan,
				MinLengthTan = defaultDialogData.MinLengthTan, MaxLengthTan = defaultDialogData.MaxLengthTan };
			return tanFindInfo == null ? DDTInputDataAdapter.Convert(key, dialog) : DDTInputDataAdapter.Convert(key, tanFindInfo, dialog);
		}

		private static DTPinTanResult PinTanResult(TOutputData output)
		{
			return new DTPinTanResult { Pin = output.Pin, TAN = output.TAN, TanID = output.TanID, TanListID = output.TanListID };
		}

		public DTTresorInfo[] GetRegisteredTresors()
		{
			List<DTTresorInfo> tresors = new List<DTTresorInfo>();
			TTresorNewData data = new TTresorNewData();
			while (TresorRegistered(tresors.Count, ref data) == DDTConstants.DT_OK)
				tresors.Add(new DTTresorInfo { Name = data.Name, Path = data.Path });
			return tresors.ToArray();
		}

		public DTResult IsOpen(out bool isOpen)
		{
			TTresorNewData data = new TTresorNewData();
			int code = TresorVerwaltung(tnIsOpen, ref data);
			isOpen = code == DDTConstants.DT_IS_OPEN;
			return Result(isOpen || code == DDTConstants.DT_IS_CLOSE ? DDTConstants.DT_OK : code);
		}

		public DTResult Close()
		{
			TTresorNewData data = new TTresorNewData();
			return Result(TresorVerwaltung(tnCloseTresor, ref data));
		}

		public DTResult CreateTresor(DTTresorInfo tresorData)
		{
			TTresorNewData data = NewData(tresorData);
			return Result(TresorVerwaltung(tnCreateTresor, ref data));
		}

		public DTResult DeleteTresor(DTTresorInfo tresorData)
		{
			return DeleteTresorEx(tresorData, false);
		}

		public DTResult DeleteTresorEx(DTTresorInfo tresorData, bool doAsk)
		{
			TTresorNewData data = NewData(tresorData);
			return Result(TresorVerwaltung(tnDeleteTresor, ref data));
		}

		public DTResult OpenTresor(DTTresorInfo tresorData)
		{
			TTresorNewData data = NewData(tresorData);
			return Result(TresorVerwaltung(tnOpenTresor, ref data));
		}

		public DTResult ChangeTresorPassword(DTTresorInfo tresorData, string newPassword)
		{
			TTresorNewDataEx data = new TTresorNewDataEx { Name = tresorData.Name, Path = tresorData.Path, Username = tresorData.Username,
				OldPassword = tresorData.Password, NewPassword = newPassword };
			return Result(TresorVerwaltungEx(tnChangeSVPassword, ref data));
		}

		public DTResult RegisterTresor(string tresorName, string tresorLocation, bool forceRegistration)
		{
			if (!forceRegistration && Array.Exists(GetRegisteredTresors(), t => t.Name == tresorName))
				return Result(DDTConstants.DT_TRESOR_EXISTS);
			TTresorNewData data = new TTresorNewData { Name = tresorName, Path = tresorLocation };
			return Result(TresorVerwaltung(tnRegisterTresor, ref data));
		}

		public DTResult DeregisterTresor(string tresorName)
		{
			TTresorNewData data = new TTresorNewData { Name = tresorName };
			return Result(TresorVerwaltung(tnDeregisterTresor, ref data));
		}

		public DTResult Admin()
		{
			return AdminEx(false);
		}

		public DTResult AdminEx(bool doClose)
		{
			TTresorNewData data = new TTresorNewData();
			DTResult result = Result(TresorVerwaltung(tnAdmin, ref data));
			if (doClose)
				TresorVerwaltung(tnCloseTresor, ref data);
			return result;
		}

		public DTResult InsertEntry(DTTresorEntry tresorEntryKey, bool doOverride)
		{
			return InsertEntry(tresorEntryKey, null, doOverride);
		}

		public DTResult InsertEntry(DTTresorEntry tresorEntryKey, string Pin, bool doOverride)
		{
			TTresorItem item = Item(tresorEntryKey.TresorKey);
			if (!doOverride && TresorVerwaltungItem(tnExistsEntry, ref item) == DDTConstants.DT_OK)
				return Result(DDTConstants.DT_ENTRY_EXISTS);
			item.Name = tresorEntryKey.Name;
			item.Pin = Pin;
			return Result(TresorVerwaltungItem(tnInsertEntry, ref item));
		}

		public DTResult DeleteEntry(DTTresorEntryKey tresorEntryKey, bool doAsk)
		{
			TTresorItem item = Item(tresorEntryKey);
			return Result(TresorVerwaltungItem(tnDeleteEntry, ref item));
		}

		public DTResult ExistsEntry(DTTresorEntryKey tresorEntryKey, out bool exists)
		{
			TTresorItem item = Item(tresorEntryKey);
			int code = TresorVerwaltungItem(tnExistsEntry, ref item);
			exists = code == DDTConstants.DT_OK;
			return Result(exists || code == DDTConstants.DT_ENTRY_NOT_EXISTS ? DDTConstants.DT_OK : code);
		}

		public DTResult ChangePin(DTTresorEntryKey tresorEntryKey, string newPin)
		{
			TTresorItem item = Item(tresorEntryKey);
			item.Pin = newPin;
			return Result(TresorVerwaltungItem(tnChangePin, ref item));
		}

		private DTResult Pin(int action, DTTresorEntryKey key, out DTPinTanResult pinTanResult, string dialogText)
		{
			TInputData input = Input(key, null, dialogText);
			TOutputData output = new TOutputData();
			DTResult result = Result(TresorPin(action, ref input, ref output));
			pinTanResult = PinTanResult(output);
			return result;
		}

		private DTResult Tan(int action, DTTresorEntryKey key, DTTanFindInfo tanFindInfo, out DTPinTanResult pinTanResult, string dialogText)
		{
			TInputData input = Input(key, tanFindInfo ?? new DTTanFindInfo(), dialogText);
			TOutputData output = new TOutputData();
			DTResult result = Result(TresorTan(action, ref input, ref output));
			pinTanResult = PinTanResult(output);
			return result;
		}

		public DTResult GetPinTan(DTTresorEntryKey tresorEntryKey, DTTanFindInfo tanFindInfo, out DTPinTanResult pinTanResult)
		{
			return GetPinTan(tresorEntryKey, tanFindInfo, out pinTanResult, null);
		}

		public DTResult GetPinTan(DTTresorEntryKey tresorEntryKey, DTTanFindInfo tanFindInfo, out DTPinTanResult pinTanResult, string dialogText)
		{
			DTPinTanResult pin;
			DTResult result = GetPin(tresorEntryKey, out pin, dialogText);
			pinTanResult = pin;
			if (result != DTResult.OK)
				return result;
			result = GetTan(tresorEntryKey, tanFindInfo, out pinTanResult, dialogText);
			pinTanResult.Pin = pin.Pin;
			return result;
		}

		public DTResult GetPin(DTTresorEntryKey tresorEntryKey, out DTPinTanResult pinTanResult)
		{
			return Pin(tpGetPin, tresorEntryKey, out pinTanResult, null);
		}

		public DTResult GetPin(DTTresorEntryKey tresorEntryKey, out DTPinTanResult pinTanResult, string dialogText)
		{
			return Pin(tpGetPin, tresorEntryKey, out pinTanResult, dialogText);
		}

		public DTResult GetTan(DTTresorEntryKey tresorEntryKey, DTTanFindInfo tanFindInfo, out DTPinTanResult pinTanResult)
		{
			return Tan(ttGetTan, tresorEntryKey, tanFindInfo, out pinTanResult, null);
		}

		public DTResult GetTan(DTTresorEntryKey tresorEntryKey, DTTanFindInfo tanFindInfo, out DTPinTanResult pinTanResult, string dialogText)
		{
			return Tan(ttGetTan, tresorEntryKey, tanFindInfo, out pinTanResult, dialogText);
		}

		public DTResult GetNewPin(DTTresorEntryKey tresorEntryKey, out DTPinTanResult pinTanResult)
		{
			return Pin(tpGetNewPin, tresorEntryKey, out pinTanResult, null);
		}

		public DTResult GetNewPin(DTTresorEntryKey tresorEntryKey, out DTPinTanResult pinTanResult, string dialogText)
		{
			return Pin(tpGetNewPin, tresorEntryKey, out pinTanResult, dialogText);
		}

		public DTResult GetNewTan(DTTresorEntryKey tresorEntryKey, DTTanFindInfo tanFindInfo, out DTPinTanResult pinTanResult)
		{
			return Tan(ttGetNewTan, tresorEntryKey, tanFindInfo, out pinTanResult, null);
		}

		public DTResult GetNewTan(DTTresorEntryKey tresorEntryKey, DTTanFindInfo tanFindInfo, out DTPinTanResult pinTanResult, string dialogText)
		{
			return Tan(ttGetNewTan, tresorEntryKey, tanFindInfo, out pinTanResult, dialogText);
		}

		public DTResult RestoreLastTan()
		{
			TInputData input = new TInputData();
			TOutputData output = new TOutputData();
			return Result(TresorTan(ttRestoreLastTan, ref input, ref output));
		}

		public DTResult RestoreLastPin()
		{
			TInputData input = new TInputData();
			TOutputData output = new TOutputData();
			return Result(TresorPin(tpRestoreLastPin, ref input, ref output));
		}

		public DTResult TanAvailable(DTTresorEntryKey tresorEntryKey, int tanListID, out int numTANsAvailable)
		{
			DTPinTanResult output;
			DTResult result = Tan(ttTanAvailable, tresorEntryKey, new DTTanFindInfo { TanFindMode = TanFindMode.List, TanListID = tanListID }, out output, null);
			numTANsAvailable = result == DTResult.OK ? output.TanID : 0;
			return result;
		}

		public DTResult PinAvailable(DTTresorEntryKey tresorEntryKey)
		{
			DTPinTanResult output;
			return Pin(tpPinAvailable, tresorEntryKey, out output, null);
		}

		public DTResult TanPresent(DTTresorEntryKey tresorEntryKey, DTTanFindInfo tanFindInfo, out bool tanPresent)
		{
			DTPinTanResult output;
			return TanPresentEx(tresorEntryKey, tanFindInfo, out tanPresent, out output);
		}

		public DTResult TanPresentEx(DTTresorEntryKey tresorEntryKey, DTTanFindInfo tanFindInfo, out bool tanPresent, out DTPinTanResult output)
		{
			DTResult result = Tan(ttTanPresent, tresorEntryKey, tanFindInfo, out output, null);
			tanPresent = result == DTResult.OK;
			return tanPresent || lastError.ErrorValue == DDTConstants.DT_TAN_NOT_FOUND ? Result(DDTConstants.DT_OK) : result;
		}

		public DTResult CreateService(DTTresorService serviceData)
		{
			TServiceEntry entry = new TServiceEntry { ServiceID = serviceData.ID, Servicename = serviceData.Name, Username = serviceData.Username, Pwd = serviceData.Password };
			return Result(TresorService(tsCreate, ref entry));
		}

		public DTResult GetService(int serviceID, out DTTresorService service)
		{
			TServiceEntry entry = new TServiceEntry { ServiceID = serviceID };
			DTResult result = Result(TresorService(tsGet, ref entry));
			service = result == DTResult.OK ? new DTTresorService { ID = entry.ServiceID, Name = entry.Servicename, Username = entry.Username, Password = entry.Pwd } : null;
			return result;
		}

		public DTResult ExistsService(Int32 serviceID, out bool exists)
		{
			TServiceEntry entry = new TServiceEntry { ServiceID = serviceID };
			int code = TresorService(tsExists, ref entry);
			exists = code == DDTConstants.DT_OK;
			return Result(exists || code == DDTConstants.DT_ENTRY_NOT_EXISTS ? DDTConstants.DT_OK : code);
		}

		public DTResult DeleteService(DTTresorService serviceData)
		{
			TServiceEntry entry = new TServiceEntry { ServiceID = serviceData.ID };
			return Result(TresorService(tsDelete, ref entry));
		}

		public DTResult SetParent(IntPtr parentHandle, bool stayOnTop)
		{
			this.parentHandle = parentHandle;
			return Result(DDTConstants.DT_OK);
		}

		public DTResult SetPreferences(string configXML)
		{
			preferences = configXML;
			return Result(DDTConstants.DT_OK);
		}

		public void Dispose()
		{
			bool open;
			if (IsOpen(out open) == DTResult.OK && open)
				Close();
		}
	}
}
