
/*
 * Wraps the portfolio list's library parameter by copying its three inherited transaction values;
 * nothing else is read or declared.
 */
namespace Rendazo.LetsTrade.Types.Parameter
{
	/// <summary>
	/// Portfolio Analysis.
	/// </summary>
	public class PortfListParameter : TransactionParameter
	{

		/// <summary>
		/// Constructor
		/// </summary>
		public PortfListParameter(VELSAFEN.Net.FinTS.PortfList.Parameter param)
		{
			MaxNoOrders		= param.MaxNoOrders;
			MinNoSig		= param.MinNoSig;
			SecurityClass	= param.SecurityClass;
		}


	}

}
