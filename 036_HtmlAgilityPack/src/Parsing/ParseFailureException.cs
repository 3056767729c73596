namespace Parsing
{
    /// <summary>
    /// Thrown when a value read from the site cannot be parsed; a parse failure like
    /// ParseErrors.ParseException, so BACWebScraper reports it the same way.
    /// </summary>
    internal class ParseFailureException : ParseErrors.ParseException
    {
        public ParseFailureException(string message) : base(message)
        {
        }
    }
}
