using System;
using System.Text;
using Rendazo.LetsTrade.Datentresor.Delphi;

namespace Rendazo.LetsTrade.Datentresor
{
	/// <summary>
	/// The vault of the engine: one manager over the native vault library, if that library can be loaded.
	/// </summary>
	public static class DatenTresor
	{
		private static ITresorManager tresorManager;

		public static ITresorManager TresorManager
		{
			get
			{
				if (tresorManager == null)
					tresorManager = new DDTTresorManager();
				return tresorManager;
			}
		}

		public static bool TresorAvailable
		{
			get
			{
				try
				{
					bool isOpen;
					TresorManager.IsOpen(out isOpen);
					return true;
				}
				catch (DllNotFoundException)
				{
					return false;
				}
				catch (EntryPointNotFoundException)
				{
					return false;
				}
			}
		}
	}

	public static class Constants
	{
		/// <summary>
		/// Merkmal of the vault entries of bonus cards.
		/// </summary>
		public static readonly byte[] BonusCardMerkmal = Encoding.UTF8.GetBytes("BonusCard");
	}
}
