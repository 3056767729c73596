/*
 * Creates new DTA objects and decides whether a record may join a DTA by comparing their two
 * types.
 */
using System;

namespace LetsTradeDTAUS
{
	public class DTAManager
	{
		public Rendazo.LetsTrade.DTAUS.DTA CreateDTA()
		{
			return new Rendazo.LetsTrade.DTAUS.DTA();
		}

		public bool CanRecordBeAddedToDTA(Rendazo.LetsTrade.DTAUS.DTA dta, Rendazo.LetsTrade.DTAUS.DTARecord record)
		{
			// Both arguments are dereferenced here, so a null dta or record throws
			// NullReferenceException before the type check runs.
			return Rendazo.LetsTrade.DTAUS.DTARecord.IsRecordTypeCompatibleToDTAType(dta.Type, record.Type);
		}
	}
}
