using System;
using System.Collections;
using System.Collections.Generic;
using System.Configuration;
using HtmlAgilityPack;
using HtmlAgilityPackExtensions;

namespace VELSAFEN.Web.Scraper
{
    /// <summary>
    /// A transaction of a loyalty programme, named by the request's transaction element.
    /// </summary>
    public class Transaction
    {
        public string Name { get; set; }
    }

    /// <summary>
    /// A loyalty programme's web site: runs a transaction with the request's fields and returns
    /// the result text.
    /// </summary>
    public abstract class Target
    {
        public abstract string Execute(Transaction transaction, Hashtable fields);
    }

    /// <summary>
    /// The loyalty programmes by the name of the request's programme element.
    /// </summary>
    public static class LoyaltyPrograms
    {
        private static readonly Dictionary<string, Func<Target>> targets = new Dictionary<string, Func<Target>>
        {
            { "MilesAndMore", () => new MilesAndMoreTarget() },
        };

        public static Target GetTarget(string programme)
        {
            Func<Target> create;
            if (!targets.TryGetValue(programme, out create))
            {
                throw new ArgumentException("Unknown loyalty programme: " + programme);
            }
            return create();
        }
    }

    /// <summary>
    /// Miles &amp; More: transaction "Balance" logs in with the request's fields (the names of the
    /// login form's inputs) and returns the miles shown on the account page. The site's address
    /// is the setting "MilesAndMore.Url".
    /// </summary>
    internal class MilesAndMoreTarget : Target
    {
        public override string Execute(Transaction transaction, Hashtable fields)
        {
            if (transaction.Name != "Balance")
            {
                throw new NotSupportedException("Transaction not supported: " + transaction.Name);
            }
            string url = ConfigurationManager.AppSettings["MilesAndMore.Url"];
            if (string.IsNullOrEmpty(url))
            {
                throw new ConfigurationErrorsException("Setting MilesAndMore.Url is missing.");
            }

            HtmlWebScraper web = new HtmlWebScraper();
            HtmlNode form = HtmlWebScraper.SafeSelectSingleNode(web.Load(url), "//form");
            foreach (DictionaryEntry field in fields)
            {
                HtmlWebScraper.SafeSelectSingleNode(form, ".//input[@name='" + field.Key + "']", " Unknown field.")
                    .SetAttributeValue("value", (string)field.Value);
            }
            HtmlDocument account = web.Post(form, (HtmlNode)null);
            HtmlNode miles = HtmlWebScraper.SafeSelectSingleNode(account, "//*[@id='miles']", " Login failed.");
            return Utilities.FormatLoyaltyProgramAmount(miles.InnerText.Trim());
        }
    }
}
