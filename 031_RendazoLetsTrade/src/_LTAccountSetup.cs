/*
 * Abstract base for account setup that gives subclasses a protected LTLogger created with
 * default(LTLogger.ConfiguredLoggers) and requires two bool-returning methods, each taking
 * LTAccountSetupData by ref so it can be replaced.
 */
namespace Rendazo.LetsTrade
{
    using Rendazo.LetsTrade.Types.Enums;

    /// <summary>
    /// Zusammenfassung für <see cref="_LTAccountSetup"/>.
    /// </summary>
    public abstract class _LTAccountSetup
    {
        // ctor
        public _LTAccountSetup()
        {
        }

        // Feld
        protected LTLogger ltLog = new LTLogger(default(LTLogger.ConfiguredLoggers));
        public abstract bool InfoPadding(bool WebServiceSuccessfull, bool BankInformationInDB, ref LTAccountSetupData WebServiceData);
        public abstract bool LTAccountSetup2(LTAccessType AccessType, ref LTAccountSetupData WebServiceData);    
    }
}
