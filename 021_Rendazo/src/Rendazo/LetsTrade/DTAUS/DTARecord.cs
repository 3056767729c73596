using System;
using FixedWidthText;
using NumericFields;

namespace Rendazo.LetsTrade.DTAUS {
    /// <summary>
    /// Enthält die Datensätze in DTAUS-Dateien
    /// </summary>
    public class DTARecord {

        #region Membervariablen

        private DTARecordType m_type;

        // Bankspezifische Stuff für Soll- und Habenkonto
        private decimal m_amount = 0.00M;

        internal FixedLineBuffer HisNameField = new FixedLineBuffer(2, 27);
        internal NumericString HisAccountField = new NumericString(2, 10, true);
        internal NumericString HisBankCodeField = new NumericString(8, 8, true);
        internal FixedLineBuffer MyNameField = new FixedLineBuffer(2, 27);
        internal NumericString MyAccountField = new NumericString(2, 10, true);
        internal NumericString MyBankCodeField = new NumericString(8, 8, true);
        internal NumericString CustomerReferenceField = new NumericString(0, 13, true); // Kundenreferenznummer

        // 14 Zeilen Verwendungszweck
        internal FixedLineBuffer PurposeField = new FixedLineBuffer(14, 27);

        // Variablen für Vermögenswirksame Leistungen
        private string m_VLFuerJahr;
        private string m_VLProzentsatzSparzulage;

        #endregion

        #region Konstruktoren

        /// <summary>
        /// Erstellt einen neuen DTA-Datensatz und ergänzt die Daten des Senders aus übergebenen DTA-Objekt
        /// </summary>
        /// <param name="ownerDTA">Das DTA-Objekt, das die Sender-Daten enthält</param>
        internal DTARecord(DTA ownerDTA) {
            // Versenderdaten
            this.MyName = ownerDTA.MyName;
            this.MyAccountNumber = ownerDTA.MyAccountNumber;
            this.MyBankCode = ownerDTA.MyBankCode;

            // DTA-Record-Typ
            switch (ownerDTA.Type) {
                case DTAType.Gutschrift:
                    this.Type = DTARecordType.Gutschrift;
                    break;
                case DTAType.Lastschrift:
                    this.Type = DTARecordType.LastschriftEinzugsermaechtigungsverfahren;
                    break;
                default:
                    this.Type = DTARecordType.Undefiniert;
                    break;
            }
        }

        #endregion

        #region Eigenschaften

        /// <summary>
        /// Gibt den Datensatztyp an.
        /// </summary>
        public DTARecordType Type {
            get {
                return m_type;
            }
            set {
                m_type = value;
            }
        }

        // Empfänger-Kontozeile
        /// <summary>
        /// Empfänger-Kontonummer
        /// </summary>
        public string HisAccountNumber {
            get {
                return this.HisAccountField.GetValue();
            }
            set {
                this.HisAccountField.SetValue(value);
            }
        }

        /// <summary>
        /// Empfänger-Bankleitzahl
        /// </summary>
        public string HisBankCode {
            get {
                return this.HisBankCodeField.GetValue();
            }
            set {
                this.HisBankCodeField.SetValue(value);
            }
        }

        /// <summary>
        /// Empfänger-Betrag in Cent/Euro (Deutsche Mark)
        /// </summary>
        public decimal Amount {
            get {
                return m_amount;
            }
            set {
                if (value < (0.01M) || value > 999999999.99M) {
                    throw new Exception("Amount is negative or 0.");
                }
                m_amount = value;
            }
        }

        /// <summary>
        /// Empfänger-Name  (max. 2*27 Zeichen).
        /// 
        /// Die erste Zeile einer mehrzeiligen Angabe muss zwingend belegt sein und das Land im ersten Fall enthalten;
        /// sollte die zweite Zeile nicht gefüllt werden, so bleibt sie frei;
        /// im Falle der Verwendung mehr als einer Zeile dürfen die einzelnen Zeilen nicht mit führenden Leerzeichen gefüllt werden. 
        /// </summary>
        public string HisName {
            get {
                return this.HisNameField.JoinLines();
            }
            set {
                this.HisNameField.SetText(value);
            }
        }

        // Absender Kontozeile
        /// <summary>
        /// Absender-Kontonummer
        /// </summary>
        public string MyAccountNumber {
            get {
                return this.MyAccountField.GetValue();
            }
            set {
                this.MyAccountField.SetValue(value);
            }
        }

        /// <summary>
        /// Absender-Bankleitzahl
        /// </summary>
        public string MyBankCode {
            get {
                return this.MyBankCodeField.GetValue();
            }
            set {
                this.MyBankCodeField.SetValue(value);
            }
        }

        /// <summary>
        /// Absender-Name
        /// </summary>
        public string MyName {
            get {
                return this.MyNameField.JoinLines();
            }
            set {
                this.MyNameField.SetText(value);
            }
        }

        // Verwendungszweck-Stuff

        /// <summary>
        /// Verwendungszweck im DTA-File (max. 14*27 Zeichen).
        /// 
        /// Im Gutschriftverfahren darf in der letztenTextzeile des Verwendungszweckes die Buchstabenkombination
        /// EC7 auf den Positionen 1 und 2 nicht vorkommen, es erfolgt ansonsten Ablehnung.
        /// Nach Ergänzung dieses Datensatzes um die Felder »Kundenreferenznummer« und
        /// »Referenzn.d.Auftraggebers« (Positionen 133 - 160 des Abschnittes C) enthält das dann erzeugte Sammlerfragment
        /// an den Positionen 255 - 256 ein Steuerzeichen für eine zusätzlich einzufügende Zeile im Debitorenkonto,
        /// wenn dieser Satz beim Einzug abgelehnt wird. Außerdem wird bei der Wiederholung des Einzuges
        /// im Texteintrag des Kontoauszuges vor der Wiederholungsnummer der Ausdruck »RETRY LAST« gesetzt.
        /// </summary>
        public string Purpose {
            get {
                return this.PurposeField.JoinLines();
            }
            set {
                this.PurposeField.SetText(value);
            }
        }

        /// <summary>
        /// Returns a line of the MyName block.
        /// </summary>
        /// <param name="lineNumber">Line number.</param>
        public string GetMyNameLine(int lineNumber) {
            return this.MyNameField.GetItem(lineNumber);
        }

        /// <summary>
        /// Returns a line of the HisName block.
        /// </summary>
        /// <param name="lineNumber">Line number.</param>
        public string GetHisNameLine(int lineNumber) {
            return this.HisNameField.GetItem(lineNumber);
        }

        /// <summary>
        /// Returns a line of the Purpose block.
        /// </summary>
        /// <param name="lineNumber">Line number.</param>
        public string GetPurposeLine(int lineNumber) {
            return this.PurposeField.GetItem(lineNumber);
        }

        /// <summary>
        /// Kundenreferenznummer des Einreichers zur Identifikation der Buchung auf seinem Konto.
        /// </summary>
        public string CustomerReferenceNumber {
            get {
                return this.CustomerReferenceField.GetValue();
            }
            set {
                this.CustomerReferenceField.SetValue(value);
            }
        }

        /// <summary>
        /// Schlüsselzahl für gewisse Sonderfälle im Datentyp Gutschrift VL
        /// </summary>
        public string VLProzentsatzSparzulage {
            get {
                return this.m_VLProzentsatzSparzulage;
            }
            set {
                this.m_VLProzentsatzSparzulage = value;
            }
        }

        /// <summary>
        /// Die letzten 4 Stellen des Jahres, für das die VL gutgeschrieben wird.
        /// </summary>
        public string VLFuerJahr {
            get {
                return this.m_VLFuerJahr;
            }
            set {
                this.m_VLFuerJahr = value;
            }
        }
        #endregion

        /// <summary>
        /// Setzt die Eigenschaften DTARecordType, VLProzentsatzSparzulage und VLFuerJahr
        /// aufgrund des übergebenen Textschlüssels aus dem Block C des DTA-Files.
        /// </summary>
        /// <param name="textKey">Textschlüssel in String-Darstellung</param>
        public void SetTypeByTextKeyString(string textKey) {
            // Textkey vergleichen
            if (textKey == StringHelpers.DecodeBase64Unicode("MAA0ADAAMAAwAA==")) {
                this.Type = DTARecordType.LastschriftAbbuchungsverfahren;
            } else if (textKey == StringHelpers.DecodeBase64Unicode("MAA1ADAAMAAwAA==")) {
                this.Type = DTARecordType.LastschriftEinzugsermaechtigungsverfahren;
            } else if (textKey == StringHelpers.DecodeBase64Unicode("MAA1ADAAMAA1AA==")) {
                this.Type = DTARecordType.LastschriftPOSElectronicCash;
            } else if (textKey == StringHelpers.DecodeBase64Unicode("MAA1ADAAMAA2AA==")) {
                this.Type = DTARecordType.LastschriftPOSElectronicCashAuslaendischeKarte;
            } else if (textKey == StringHelpers.DecodeBase64Unicode("MAA1ADAAMAA4AA==")) {
                this.Type = DTARecordType.LastschriftKreditkarte;
            } else if (textKey == StringHelpers.DecodeBase64Unicode("MAA1ADAAMQA1AA==")) {
                this.Type = DTARecordType.LastschriftPOZ;
            } else if (textKey == StringHelpers.DecodeBase64Unicode("NQAxADAAMAAwAA==")) {
                this.Type = DTARecordType.Gutschrift;
            } else if (textKey == StringHelpers.DecodeBase64Unicode("NQAzADAAMAAwAA==")) {
                this.Type = DTARecordType.GutschriftLohnGehaltRente;
            } else if (textKey == StringHelpers.DecodeBase64Unicode("NQA2ADAAMAAwAA==")) {
                this.Type = DTARecordType.GutschriftOeffentlicherKassen;
            } else if (textKey.StartsWith(StringHelpers.DecodeBase64Unicode("NQA0AA=="))) {
                this.Type = DTARecordType.GutschriftVermoegenswirksameLeistung;
                // d.h. von Stelle 2 bis Stelle 3
                this.VLProzentsatzSparzulage = textKey.Substring(2, 2);
                this.VLFuerJahr = textKey.Substring(4, 1);
            } else {
                throw new Exception("DTARecord.Type not valid.");
            }
        }

        /// <summary>
        /// Gibt die Eigenschaft DTARecord.Type als Textkey-String wieder.
        /// </summary>
        public string GetTypeAsTextKeyString() {
            string type = string.Empty;
            switch (this.Type) {
                case DTARecordType.LastschriftAbbuchungsverfahren:
                    type = StringHelpers.DecodeBase64Unicode("MAA0ADAAMAAwAA==");
                    break;
                case DTARecordType.LastschriftEinzugsermaechtigungsverfahren:
                    type = StringHelpers.DecodeBase64Unicode("MAA1ADAAMAAwAA==");
                    break;
                case DTARecordType.LastschriftPOSElectronicCash:
                    type = StringHelpers.DecodeBase64Unicode("MAA1ADAAMAA1AA==");
                    break;
                case DTARecordType.LastschriftPOSElectronicCashAuslaendischeKarte:
                    type = StringHelpers.DecodeBase64Unicode("MAA1ADAAMAA2AA==");
                    break;
                case DTARecordType.LastschriftKreditkarte:
                    type = StringHelpers.DecodeBase64Unicode("MAA1ADAAMAA4AA==");
                    break;
                case DTARecordType.LastschriftPOZ:
                    type = StringHelpers.DecodeBase64Unicode("MAA1ADAAMQA1AA==");
                    break;
                case DTARecordType.Gutschrift:
                    type = StringHelpers.DecodeBase64Unicode("NQAxADAAMAAwAA==");
                    break;
                case DTARecordType.GutschriftLohnGehaltRente:
                    type = StringHelpers.DecodeBase64Unicode("NQAzADAAMAAwAA==");
                    break;
                case DTARecordType.GutschriftVermoegenswirksameLeistung:
                    type = StringHelpers.DecodeBase64Unicode("NQA0AA==");
                    type = type + this.VLProzentsatzSparzulage + this.VLFuerJahr.Substring(this.VLFuerJahr.Length - 1, 1);
                    break;
                case DTARecordType.GutschriftOeffentlicherKassen:
                    type = StringHelpers.DecodeBase64Unicode("NQA2ADAAMAAwAA==");
                    break;
            }
            return type;
        }

        #region Überprüfungen

        /// <summary>
        /// Überprüft den Datensatz.
        /// </summary>
        /// <returns>True, wenn der Datensatz gültig aufgebaut ist, andernfalls false.</returns>
        public bool CheckRecord() {
            return string.IsNullOrEmpty(this.CheckRecordString());
        }

        /// <summary>
        /// Gibt einen Fehlertext zurück, wenn der Datensatz ungültige Daten enthält.
        /// Der Text ist mehrzeilig,
        /// für jeden Fehler wird eine Zeile eingefügt.
        /// </summary>
        /// <returns>Fehlertext, empty string wenn der Datensatz gültig ist.</returns>
        public string CheckRecordString() {
            string newLine = Environment.NewLine;
            string errors = "";

            // Betrag darf nicht negativ oder null sein
            if (this.Amount < 0.01M)
                errors += StringHelpers.DecodeBase64Unicode("QQBtAG8AdQBuAHQAIABpAHMAIABuAGUAZwBhAHQAaQB2AGUAIABvAHIAIAAwAC4A") + newLine; // Amount darf nicht 0 oder negativ sein.

            // Name des Kontoinhabers darf nicht null sein
            if (string.IsNullOrEmpty(this.HisNameField.GetItem(0)))
                errors += StringHelpers.DecodeBase64Unicode("SABpAHMATgBhAG0AZQAgAGkAcwAgAG4AbwB0ACAAcwBlAHQALgA=") + newLine;

            // Bankleitzahl nicht null sein
            if(string.IsNullOrEmpty(this.HisBankCode))
                errors += StringHelpers.DecodeBase64Unicode("SABpAHMAQgBhAG4AawBDAG8AZABlACAAaQBzACAAbgB1AGwAbAAuAA==") + newLine;

            // Kontonummer nicht null sein
            if(string.IsNullOrEmpty(this.HisAccountNumber))
                errors += StringHelpers.DecodeBase64Unicode("SABpAHMAQQBjAGMAbwB1AG4AdABOAHUAbQBiAGUAcgAgAGkAcwAgAG4AdQBsAGwALgA=") + newLine;

            // Sonderfall: Extension-Type Vermögenswirksame Leistungen
            if (this.Type == DTARecordType.GutschriftVermoegenswirksameLeistung) {
                if (this.VLProzentsatzSparzulage == null || this.VLProzentsatzSparzulage.Length != 2)
                    errors += StringHelpers.DecodeBase64Unicode("RABlAHIAIABQAHIAbwB6AGUAbgB0AHMAYQB0AHoAIABkAGUAcgAgAFMAcABhAHIAegB1AGwAYQBnAGUAIABtAHUA3wAgAGcAZQBuAGEAdQAgADIAIABaAGkAZgBmAGUAcgBuACAAbABhAG4AZwAgAHMAZQBpAG4AIAAoADAAMAAtADkAOQApAC4A") + newLine;
                if (this.VLFuerJahr == null || this.VLFuerJahr.Length != 4)
                    errors += StringHelpers.DecodeBase64Unicode("RABhAHMAIABKAGEAaAByACAAZABlAHIAIABTAHAAYQByAHoAdQBsAGEAZwBlACAAbQB1AN8AIABnAGUAbgBhAHUAIAA0ACAAWgBpAGYAZgBlAHIAbgAgAGwAYQBuAGcAIABzAGUAaQBuAC4A") + newLine;
            }

            return errors;
        }

        #endregion

        /// <summary>
        /// Prüft, ob ein Datensatztyp zum Typ einer DTA-Datei passt.
        /// </summary>
        /// <param name="dtaType">Typ der DTA-Datei</param>
        /// <param name="recordType">Typ des Datensatzes</param>
        /// <returns>True, wenn der Datensatztyp in der DTA-Datei zulässig ist, andernfalls false.</returns>
        public static bool IsRecordTypeCompatibleToDTAType(DTAType dtaType, DTARecordType recordType) {
            switch (dtaType) {
                case DTAType.Undefiniert: // Kann eigentlich nicht vorkommen!
                    return true;
                case DTAType.Gutschrift:
                    if (recordType == DTARecordType.Gutschrift ||
                         recordType == DTARecordType.GutschriftLohnGehaltRente ||
                         recordType == DTARecordType.GutschriftOeffentlicherKassen ||
                         recordType == DTARecordType.GutschriftVermoegenswirksameLeistung) {
                        return true;
                    }
                    break;
                case DTAType.Lastschrift:
                    if (recordType == DTARecordType.LastschriftAbbuchungsverfahren ||
                         recordType == DTARecordType.LastschriftEinzugsermaechtigungsverfahren ||
                         recordType == DTARecordType.LastschriftKreditkarte ||
                         recordType == DTARecordType.LastschriftPOSElectronicCash ||
                         recordType == DTARecordType.LastschriftPOSElectronicCashAuslaendischeKarte ||
                         recordType == DTARecordType.LastschriftPOZ) {
                        return true;
                    }
                    break;
            }

            return false;
        }
    }
}
