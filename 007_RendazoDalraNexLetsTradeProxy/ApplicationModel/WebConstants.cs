namespace ApplicationModel.Types.Constants
{
    /// <summary>
    /// Constants shared by the application's web and log texts.
    /// </summary>
    public static class WebConstants
    {
        public const string NewLine = "\r\n";
    }
}
