/*
 * Abstract base for single-remittance style parameters, adding a text-key list and a purpose-line
 * count to the transaction base. Both start null until a derived constructor or caller assigns
 * them.
 */
using System.Collections;

namespace Rendazo.LetsTrade.Types.Parameter
{
	public abstract class SingRemittParameterBase : TransactionParameter
	{
		protected SingRemittParameterBase():base(){}
		
		private ArrayList _SupportedTextKeys;
		public ArrayList SupportedTextKeys
		{
			get{return _SupportedTextKeys;}
			set{_SupportedTextKeys = value;}
		}

		private int? _MaxNoPaymtPurposeLines = null;
		public int? MaxNoPaymtPurposeLines
		{
			get{return _MaxNoPaymtPurposeLines;}
			set{_MaxNoPaymtPurposeLines = value;}
		}
	}
}
