using System;
using System.Windows;


using Rendazo.LetsTrade;
using InsertChipcardArgs = Rendazo.DalraNex.LetsTrade.Constanten.InsertChipcardArgs;


namespace Rendazo.DalraNex.LetsTrade.Proxy
{
	/// <summary>
	/// Singleton wrapper that forwards the adapter's insert-chip-card request to the InsertChipCard
	/// event of this class.
	/// </summary>
	public class GlobalAdapterExtensions
	{
		private static GlobalAdapterExtensions _instance;

		private LetsTradeAdapter _ltAdapter;

		public GlobalAdapterExtensions()
		{
			// Every constructed instance replaces the shared one, so Instance returns the most
			// recently created object.
			_instance = this;
		}
		/// <summary>
		/// Um einen Vorgang abzubrechen muss das Event gecancelt werden
		/// </summary>
		public event EventHandler<InsertChipcardArgs> InsertChipCard;

		/// <summary>
		/// Handler für das VELSAFEN OnInsertChipCard um die Ereignisweitergabe zu gewährleisten. 
		/// </summary>
		private void OnInsertChipcard(object sender, Rendazo.LetsTrade.VELSAFENAdapter.InsertChipcardArgs e)
		{
			// With no subscriber the adapter's args are left unchanged, so nothing is cancelled
			// here.
			if (InsertChipCard == null)
				return;
			var args = new InsertChipcardArgs(e.BankCode, e.AccountNumber);
			InsertChipCard(this, args);
			// Copies the subscriber's decision back so the adapter can abort the running
			// operation.
			e.Cancelled = args.Cancelled;
		}

		/// <summary>
		/// Die Singletonimplementierung
		/// </summary>
		public static GlobalAdapterExtensions Instance
		{
			get
			{
				if (_instance == null)
					_instance = new GlobalAdapterExtensions();
				return _instance;
			}
		}

		public LetsTradeAdapter LtAdapter
		{
			get
			{
				if (_ltAdapter == null)
				{
					_ltAdapter = GlobalAdapter.Instance.LtAdapter;
					// The handler is attached only when the adapter is fetched here for the first
					// time. An adapter assigned through the setter gets no handler from this
					// class.
					_ltAdapter.OnInsertChipcard = OnInsertChipcard;
				}
				return _ltAdapter;
			}
			set { _ltAdapter = value; }
		}
	}
}
