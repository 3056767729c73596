namespace Rendazo.LetsTrade.Types.PropertyTypes
{
    public static partial class LTDirDeb
    {
        /// <summary>
        /// Sequence type of a SEPA direct debit as the pain format writes it.
        /// </summary>
        public static string ConvertType(LTDirDebType type)
        {
            switch (type)
            {
                case LTDirDebType.First:
                    return "FRST";
                case LTDirDebType.Recurring:
                    return "RCUR";
                case LTDirDebType.Final:
                    return "FNAL";
                default:
                    return "OOFF";
            }
        }
    }
}
