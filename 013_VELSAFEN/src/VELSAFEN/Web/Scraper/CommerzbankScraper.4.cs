using System.Web;

using HtmlAgilityPack;
using HtmlAgilityPackExtensions;
using VELSAFEN.Data;

#pragma warning disable 1591

namespace VELSAFEN.Web.Scraper
{
    public partial class CommerzbankScraper : BACWebScraper
    {
    }
}
