/*
 * Dialog outcome codes; Success aliases Ok, so both names share one value.
 */
namespace Rendazo.LetsTrade.Types
{
    public enum LTDialogResults { ltDialogResultOK, ltDialogResultCancelled, ltDialogNoDialogAvailable, Ok, Cancel, Abort, Success = Ok };
}
