using System;
using System.Runtime.CompilerServices;
using HtmlAgilityPack;

[assembly: InternalsVisibleTo("Scrapers.Framework.Tests")]

namespace HtmlAgilityPackExtensions
{
    /// <summary>
    /// Thrown when more than one radio button of a group is checked.
    /// </summary>
    public class RadioButtonConstraintException : ApplicationException
    {
        public RadioButtonConstraintException(HtmlNode first, HtmlNode second)
            : base("More than one radio button checked: " + first.GetAttributeValue("value", "") + ", " + second.GetAttributeValue("value", ""))
        {
            First = first;
            Second = second;
        }

        public HtmlNode First { get; private set; }

        public HtmlNode Second { get; private set; }
    }
}

namespace VELSAFEN.Web.Scraper.Exceptions
{
    /// <summary>
    /// Thrown when a select box element is missing; carries the HBCI return code to report.
    /// </summary>
    public class HtmlSelectBoxException : ApplicationException
    {
        public HtmlSelectBoxException(string hbciReturnCode, string message)
            : base(message)
        {
            HbciReturnCode = hbciReturnCode;
        }

        public string HbciReturnCode { get; private set; }
    }
}
