
/*
 * Copies only the three inherited transaction values from the library parameter; the class adds no
 * members of its own.
 */
namespace Rendazo.LetsTrade.Types.Parameter
{
	public class PendingStandingOrderModifParameter : TransactionParameter
	{

		public PendingStandingOrderModifParameter(VELSAFEN.Net.FinTS.PendingStandingOrderModif.Parameter param)
		{
			MaxNoOrders		= param.MaxNoOrders;
			MinNoSig		= param.MinNoSig;
			SecurityClass	= param.SecurityClass;
		}



	}
}
