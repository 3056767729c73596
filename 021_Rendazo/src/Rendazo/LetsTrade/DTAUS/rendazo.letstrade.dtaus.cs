/*
 * Declares the record kinds and the overall transaction kind used to classify DTAUS entries, with
 * Undefiniert as the zero default in both enums.
 */
namespace Rendazo.LetsTrade.DTAUS
{
    public enum DTARecordType
    {
        Undefiniert,
        LastschriftAbbuchungsverfahren,
        LastschriftEinzugsermaechtigungsverfahren,
        LastschriftPOSElectronicCash,
        LastschriftPOSElectronicCashAuslaendischeKarte,
        LastschriftKreditkarte,
        LastschriftPOZ,
        /// <summary>
        /// The debit kinds take the values 0 to 6. Setting this member to 10 makes the following
        /// credit kinds 11, 12 and 13.
        /// </summary>
        Gutschrift = 10,
        GutschriftLohnGehaltRente,
        GutschriftVermoegenswirksameLeistung,
        GutschriftOeffentlicherKassen
    }

    public enum DTAType
    {
        Undefiniert,
        Gutschrift,
        Lastschrift
    }
}
