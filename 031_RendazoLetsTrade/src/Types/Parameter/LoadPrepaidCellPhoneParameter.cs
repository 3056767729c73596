/*
 * Builds one provider entry for each nested prepaid-load record, in the library's order, then
 * copies the shared order, signature and security settings. An empty record list still gives a
 * non-null, empty Provider list.
 */
using System.Collections.Generic;

namespace Rendazo.LetsTrade.Types.Parameter {
    public class LoadPrepaidCellPhoneParameter : TransactionParameter {
        public List<LoadPrepaidCellPhoneProvider> Provider;

        public LoadPrepaidCellPhoneParameter(VELSAFEN.Net.FinTS.PrepaidLoad.Parameter param) {
            Provider = new List<LoadPrepaidCellPhoneProvider>();
            foreach (VELSAFEN.Net.FinTS.PrepaidLoad.Parameter.__PrepaidLoad_Param para in param.PrepaidLoad_Param) {
                // Arguments are passed by position, so their order must match the provider
                // constructor. Three of them share the type int?, so a swap would still compile
                // but would mislabel the values.
                Provider.Add(new LoadPrepaidCellPhoneProvider(para.AmountSelectionAllowed, para.AvailableAmounts, para.CardName,
                                                              para.MaxPrepaidAmount, para.MinPrepaidAmount, para.Provider,
                                                              para.ProviderName));
            }
            MaxNoOrders = param.MaxNoOrders;
            MinNoSig = param.MinNoSig;
            SecurityClass = param.SecurityClass;
        }
    }
}
