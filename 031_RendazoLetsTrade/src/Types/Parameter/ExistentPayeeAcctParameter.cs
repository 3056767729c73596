
/*
 * Accepts an existing-payee-account parameter object but copies no values from it.
 */
namespace Rendazo.LetsTrade.Types.Parameter {
    public class ExistentPayeeAcctParameter {
        public ExistentPayeeAcctParameter(VELSAFEN.Net.FinTS.ExistentPayeeAcct.Parameter param) {
        }
    }
}
