using System;
using System.Collections.Generic;

namespace Rendazo.LetsTrade.BonusCardAdapter
{
    /// <summary>
    /// Maps pseudo bank codes to bonus programmes so a point account can be handled like a bank.
    /// </summary>
    public class BonuscardInfo
    {
        public const String BLZ_BC_BONUSCARD = "01003000";

        public const String TARGETNAME_BC_BONUSCARD = "BonusCard";

        Dictionary<String, LTBonuscard> _punkteKontenDictionary;
        public Dictionary<String, LTBonuscard> PunkteKontenDictionary
        {
            get { return _punkteKontenDictionary; }
            set { _punkteKontenDictionary = value; }
        }

        public BonuscardInfo()
        {
            _punkteKontenDictionary = new Dictionary<String, LTBonuscard>();
            _punkteKontenDictionary.Add(BLZ_BC_BONUSCARD, new LTBonuscard(LTBonuscard.BonuscardProvider.BonusCard, BLZ_BC_BONUSCARD, TARGETNAME_BC_BONUSCARD));
        }

        public LTBonuscard FindByBLZ(String sBLZ)
        {
            LTBonuscard card;
            return _punkteKontenDictionary.TryGetValue(sBLZ, out card) ? card : null;
        }
    }

    /// <summary>
    /// A bonus programme treated as a bank: its pseudo bank code, its name and the fields to ask for.
    /// </summary>
    public class LTBonuscard
    {
        public enum BonuscardProvider { BonusCard }

        private List<LTBankContactParam> _parameter = new List<LTBankContactParam>();

        public LTBonuscard(BonuscardProvider provider, String blz, String targetName)
        {
            Provider = provider;
            BLZ = blz;
            TargetName = targetName;

            LTBankContactParam param = new LTBankContactParam();
            param.Name = "Kartennummer";
            param.Alias = "Kartennummer";
            param.MaxLength = 30;
            param.Type = "an";
            _parameter.Add(param);
        }

        public BonuscardProvider Provider { get; private set; }

        public String BLZ { get; private set; }

        public String TargetName { get; private set; }

        public List<LTBankContactParam> Parameter
        {
            get { return _parameter; }
        }
    }
}
