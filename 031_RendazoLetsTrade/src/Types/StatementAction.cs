namespace Rendazo.LetsTrade.Types {
	public enum StatementAction {
		/// <summary>No action to do</summary>
		sa_None,
		/// <summary>Change of booking</summary>
		sa_Change,
		/// <summary>remove booking in case it is already accounted</summary>
		sa_Delete,
		/// <summary>new booking which is not accounted yet</summary>
		sa_Insert,
		sa_Ignore,
		New,
		Picked,
		Rejected,
		Updated,
	};
}
