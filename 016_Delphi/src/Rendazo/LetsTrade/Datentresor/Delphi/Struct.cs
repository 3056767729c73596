using System;
using System.Runtime.InteropServices;

namespace Rendazo.LetsTrade.Datentresor.Delphi
{
	#region StructTypes
	//------------------------------------------------------------
	// Structure for calling TresorPin()/TresorTan()
	[Serializable]public struct TInputData
	{
		/// <summary>
		/// Field order and sizes must match the native record byte for byte, because structs use
		/// sequential layout by default. Reordering, adding or retyping any field shifts every
		/// later offset.
		/// </summary>
		[MarshalAs(UnmanagedType.I4)]
		public Zugriffart Zugriffklasse;			// Access to supply (tsTAN or tsKey)
		/// <summary>
		/// ByValTStr stores the string inline in a fixed buffer that includes the terminating null.
		/// Longer strings are cut to SizeConst - 1 characters, so a BankName can hold at most 49
		/// characters.
		/// </summary>
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 50)]
		public string BankName;			// Bank's name
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
		public string KtoNr;				// Account no.
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
		public string BLZ;					// BLZ, routing no., etc.
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 8)]
		public string LKZ;					// Country code
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
		public string Merkmal;				// Assortment class
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 200)]
		public string DlgText;				// TAN prompt
		/// <summary>
		/// I4 passes the enum as a 4-byte integer, so the native side must use a 32-bit ordinal for
		/// it.
		/// </summary>
		[MarshalAs(UnmanagedType.I4)]	
		public InputType TypePin;		// Kind of input (in callback)	 
		/// <summary>
		/// The two shorts that follow are 2 bytes each and must stay short to keep the native
		/// offsets.
		/// </summary>
		public short MinLengthPin;			// Min/Max length of input (in callback)
		public short MaxLengthPin;
		[MarshalAs(UnmanagedType.I4)]	
		public InputType TypeTan;		// Kind of input (in callback)	 	
		public short MinLengthTan;			// Min/Max length of input (in callback)
		public short MaxLengthTan;
		[MarshalAs(UnmanagedType.I4)]	
		public TanFindMode TanFindMode;	// Find TAN list  
		public short TanID;					// TAN list id
		public sbyte TanListID;				// Single TAN id
		/// <summary>
		/// This padding byte takes the native record's trailing slot and must not be removed.
		/// </summary>
		private byte dummy;					// Alignment
	}

	// Structure for calling TresorPin()/TresorTan()
	[Serializable]public struct TOutputData
	{
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 24)]
		public string Pin;					// PIN 
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
		public string TAN;					// TAN (if Single TAN)
		public int TanID;	// TAN list (if TAN list)
		public sbyte TanListID;				// TAN list id
		/// <summary>
		/// ByValArray with SizeConst = 3 marshals exactly three inline bytes. The 4-byte TanID plus
		/// the 1-byte TanListID plus these 3 bytes fill out 8 bytes.
		/// </summary>
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
		public byte[] dummy;				// Alignment
	}
	
	// Structure for calling TresorVerwaltung()/TresorService()
	[Serializable]public struct TServiceEntry
	{
		public int ServiceID;			// Service Number
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 19)]
		public string Servicename;			// Name of Service
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 12)]
		public string Username;				// User name
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 12)]
		public string Pwd;					// Password									 
	}
	
	// Structure for calling TresorVerwaltung()
	[Serializable]public struct TTresorItem
	{
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
		public string Name;					// Bank's name
		[MarshalAs(UnmanagedType.I4)]
		public Zugriffart Art;			// Kind of access
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 24)]
		public string Pin;					// PIN
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
		public string KtoNr;				// Account no.
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
		public string BLZ;					// BLZ, routing no., etc.
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
		public string Merkmal;				// Assortment class
		/// <summary>
		/// This 800-character inline buffer makes the item large, so an array of items costs 800
		/// chars each on every marshal.
		/// </summary>
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 800)]
		public string TANs;					// Stuffed TAN list (wihtout TAN id). rest of fields filled with 0
		public int ID;						// Item ID
		/// <summary>
		/// A value of -1 means not assigned, so code reading this field must check for -1 before
		/// using it as an ID.
		/// </summary>
		public int Server;					// Managing service. -1, if not assigned
		public int KontoKey;				// Linked Account ID. -1, if not assigned
	}
	
	// Structure for calling TresorVerwaltung() with nAction == tnCreateTresor
	[Serializable]public struct TTresorNewData
	{
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
		public string Name;					// Name of new file
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
		public string Path;					// Path of new file
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 24)]
		public string Username;				// Supervisor username
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 24)]
		public string Password;				// Supervisor pasrsword
	}
	
	// Structure for calling TresorVerwaltung() with nAction == tnChangeSVPassword
	[Serializable]public struct TTresorNewDataEx
	{
		/// <summary>
		/// Layout matches TTresorNewData up to Username. Keep these leading fields in step with
		/// that struct.
		/// </summary>
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
		public string Name;					// Name of file
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
		public string Path;					// Path of file
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 24)]
		public string Username;				// Supervisor username
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 24)]
		public string OldPassword;			// Supervisor old pasrsword
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 24)]
		public string NewPassword;			// Supervisor new pasrsword
	}
	#endregion
}
