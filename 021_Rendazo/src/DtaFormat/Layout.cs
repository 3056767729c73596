/*
 * Describes the fixed-width layout of DTAUS records as constants and Segment values, each a
 * zero-based start offset plus a length within a record. Most segments are built from the previous
 * segment's End(), so the fields of a group lie back to back with no gaps, and changing one length
 * shifts every later field in that group. Static readonly fields initialize in textual order, so
 * each group must stay declared from first field to last; a segment declared above the one it
 * chains from would read a default Segment of (0, 0). Each group restarts at offset 0.
 */
namespace DtaFormat {
    /// <summary>
    /// Feldpositionen und Konstanten der Datensätze einer DTAUS-Datei.
    /// Jeder Satzabschnitt ist genau 128 Bytes lang.
    /// </summary>
    internal static class Layout {

        // ***Die Secondary Keys der Datensätze
        public const string GkIdentifier = "GK";
        /// <summary>
        /// Both record keys are two characters wide, the same as CodeLength.
        /// </summary>
        public const string LkIdentifier = "LK";

        // ***Kennungen
        public const string Code01 = "01";
        public const string Code02 = "02";
        public const string Code03 = "03";
        /// <summary>
        /// Two spaces, as wide as one two-character code.
        /// </summary>
        public const string BlankFill = "  "; // Frei

        // ***Globale Constants
        public const int RecordLength = 128; // Standardrecordlänge in Byte
        /// <summary>
        /// Width of the two-character codes above and of the code fields in the C and extension
        /// layouts.
        /// </summary>
        public const int CodeLength = 2;
        public const int TextFieldLength = 27;
        /// <summary>
        /// 29 equals CodeLength plus TextFieldLength (2 + 27), the width of one code-and-name pair
        /// in the extension part, for example EighthCode starting at 29 followed by EighthName
        /// ending at 58.
        /// </summary>
        public const int LongFieldLength = 29;

        // ***Zulässiger Zeichensatz
        public const string CharacterSet = "ABCDEFGHIJKLMNOPQRSTUVWXYZ1234567890 .,&-+*%/$[\\]~";

        // ***Constants für die verschiedenen Record-Teile
        // Allgemeiner Satzaufbau
        public static readonly Segment SequenceNumberSegment = new Segment(0, 4);
        /// <summary>
        /// Begins at 4, right after the four-position sequence number.
        /// </summary>
        public static readonly Segment RecordTypeSegment = new Segment(SequenceNumberSegment.End(), 1);
        /// <summary>
        /// Starts at 5 and runs to 128, so the three general segments together cover exactly
        /// RecordLength.
        /// </summary>
        public static readonly Segment RecordBody = new Segment(RecordTypeSegment.End(), 123);

        // Datensatz A
        public static readonly Segment HeaderSequence = new Segment(0, 4);
        public static readonly Segment HeaderRecordType = new Segment(HeaderSequence.End(), 1);
        public static readonly Segment ProcedureCode = new Segment(HeaderRecordType.End(), 2);
        /// <summary>
        /// Offsets so far are sequence at 0, type at 4 and procedure code at 5, so the bank code
        /// covers 7 to 15.
        /// </summary>
        public static readonly Segment BankCodeSegment = new Segment(ProcedureCode.End(), 8);
        public static readonly Segment AccountNumberSegment = new Segment(BankCodeSegment.End(), 8);
        public static readonly Segment NameSegment = new Segment(AccountNumberSegment.End(), 27);
        public static readonly Segment ExecutionDateSegment = new Segment(NameSegment.End(), 6);
        public static readonly Segment YearSegment = new Segment(ExecutionDateSegment.End(), 4);
        public static readonly Segment ReservedSegment = new Segment(YearSegment.End(), 10);
        public static readonly Segment AmountSegment = new Segment(ReservedSegment.End(), 10);
        public static readonly Segment ReferenceSegment = new Segment(AmountSegment.End(), 15);
        public static readonly Segment DateSegment = new Segment(ReferenceSegment.End(), 8);
        public static readonly Segment ReferenceTextSegment = new Segment(DateSegment.End(), 24);
        /// <summary>
        /// Ends at 128, so the A fields from HeaderSequence to here add up to exactly one
        /// RecordLength.
        /// </summary>
        public static readonly Segment CurrencyFlagSegment = new Segment(ReferenceTextSegment.End(), 1);

        // Datensatz C
        public static readonly Segment SecondSequence = new Segment(0, 4);
        public static readonly Segment SecondRecordType = new Segment(SecondSequence.End(), 1);
        public static readonly Segment SecondBankCodeSegment = new Segment(SecondRecordType.End(), 8);
        public static readonly Segment SecondAccountSegment = new Segment(SecondBankCodeSegment.End(), 8);
        public static readonly Segment SecondReservedSegment = new Segment(SecondAccountSegment.End(), 10);
        public static readonly Segment SecondNameSegment = new Segment(SecondReservedSegment.End(), 13);
        public static readonly Segment SecondDateSegment = new Segment(SecondNameSegment.End(), 5);
        public static readonly Segment SecondFlagSegment = new Segment(SecondDateSegment.End(), 1);
        public static readonly Segment SecondAmountSegment = new Segment(SecondFlagSegment.End(), 11);
        public static readonly Segment SecondPurposeSegment = new Segment(SecondAmountSegment.End(), 8);
        public static readonly Segment SecondTextSegment = new Segment(SecondPurposeSegment.End(), 10);
        public static readonly Segment ThirdAmountSegment = new Segment(SecondTextSegment.End(), 11);
        public static readonly Segment CheckCodeSegment = new Segment(ThirdAmountSegment.End(), 3);
        public static readonly Segment ThirdNameSegment = new Segment(CheckCodeSegment.End(), 27);
        /// <summary>
        /// Ends at 128, the end of the first 128-byte section of record C.
        /// </summary>
        public static readonly Segment ThirdBankSegment = new Segment(ThirdNameSegment.End(), 8);
        /// <summary>
        /// Starts at 128, so this and the following C segments address the second section when
        /// offsets count across both sections.
        /// </summary>
        public static readonly Segment ThirdAccountNameSegment = new Segment(ThirdBankSegment.End(), 27);
        public static readonly Segment FourthNameSegment = new Segment(ThirdAccountNameSegment.End(), 27);
        public static readonly Segment FourthFlagSegment = new Segment(FourthNameSegment.End(), 1);
        public static readonly Segment FourthCodeSegment = new Segment(FourthFlagSegment.End(), 2);
        public static readonly Segment FifthCodeSegment = new Segment(FourthCodeSegment.End(), 2);
        public static readonly Segment SixthCodeSegment = new Segment(FifthCodeSegment.End(), 2);
        public static readonly Segment FifthNameSegment = new Segment(SixthCodeSegment.End(), 27);
        public static readonly Segment SeventhCodeSegment = new Segment(FifthNameSegment.End(), 2);
        public static readonly Segment SixthNameSegment = new Segment(SeventhCodeSegment.End(), 27);
        /// <summary>
        /// Ends at 256, which is two full RecordLength sections for record C.
        /// </summary>
        public static readonly Segment SixthAmountSegment = new Segment(SixthNameSegment.End(), 11);

        // Erweiterungsteile
        public static readonly Segment RecordCountSegment = new Segment(0, 2);
        /// <summary>
        /// The extension part restarts at 0 with a two-position field instead of a sequence number
        /// and record type.
        /// </summary>
        public static readonly Segment SeventhNameSegment = new Segment(RecordCountSegment.End(), 27);
        public static readonly Segment EighthCodeSegment = new Segment(SeventhNameSegment.End(), 2);
        public static readonly Segment EighthNameSegment = new Segment(EighthCodeSegment.End(), 27);
        public static readonly Segment NinthCodeSegment = new Segment(EighthNameSegment.End(), 2);
        public static readonly Segment NinthNameSegment = new Segment(NinthCodeSegment.End(), 27);
        public static readonly Segment TenthCodeSegment = new Segment(NinthNameSegment.End(), 2);
        public static readonly Segment TenthNameSegment = new Segment(TenthCodeSegment.End(), 27);
        /// <summary>
        /// Twelve positions from 116 fill the part out to exactly 128.
        /// </summary>
        public static readonly Segment TenthReservedSegment = new Segment(TenthNameSegment.End(), 12);

        // Datensatz E
        public static readonly Segment ThirdSequence = new Segment(0, 4);
        public static readonly Segment ThirdRecordType = new Segment(ThirdSequence.End(), 1);
        public static readonly Segment ThirdDateSegment = new Segment(ThirdRecordType.End(), 5);
        public static readonly Segment ThirdDataSegment = new Segment(ThirdDateSegment.End(), 7);
        public static readonly Segment ThirdReferenceSegment = new Segment(ThirdDataSegment.End(), 13);
        /// <summary>
        /// Starts at 30, after date (5 to 10), data (10 to 17) and reference (17 to 30); the two
        /// checksum segments together cover 30 to 64.
        /// </summary>
        public static readonly Segment ChecksumSegment = new Segment(ThirdReferenceSegment.End(), 17);
        public static readonly Segment SecondChecksumSegment = new Segment(ChecksumSegment.End(), 17);
        public static readonly Segment TrailerSegment = new Segment(SecondChecksumSegment.End(), 13);
        /// <summary>
        /// Runs from 77 to 128, closing record E at exactly RecordLength.
        /// </summary>
        public static readonly Segment TrailerBodySegment = new Segment(TrailerSegment.End(), 51);

        /// <summary>
        /// Start is the zero-based offset of the first position and Length the number of positions;
        /// both are public mutable fields.
        /// </summary>
        internal struct Segment {

            public int Start; // Anfangsposition im Record
            public int Length; // Länge des Feldes im Record

            public Segment(int pos, int len) {
                Start = pos;
                Length = len;
            }

            /// <summary>
            /// Exclusive end, the first offset after the field, which the next field uses as its
            /// Start; for (0, 4) it returns 4.
            /// </summary>
            public int End() {
                return Start + Length;
            }
        }
    }
}
