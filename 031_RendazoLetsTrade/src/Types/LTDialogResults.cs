namespace Rendazo.LetsTrade.Types
{
    public enum LTDialogResults { ltDialogResultOK, ltDialogResultCancelled, ltDialogNoDialogAvailable };
}
