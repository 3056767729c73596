using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using Configuration;
using HtmlAgilityPack;
using HtmlAgilityPackExtensions;
using VELSAFEN.Web.Scraper;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Scrapers.Framework.Tests
{
    /// <summary>The extension library (form controls, encrypted trace, CSV, settings) and Utilities.</summary>
    public class ExtensionTests
    {
        private static HtmlDocument Page(string html)
        {
            HtmlDocument doc = new HtmlDocument();
            doc.LoadHtml(html);
            return doc;
        }

        [Fact]
        public void SelectBoxSelectsWithinItsOwnSelectOnly()
        {
            HtmlDocument doc = Page("<select id='a'><option value='1' selected>x</option><option value='2'>y</option></select>"
                + "<select id='b'><option value='2'>z</option></select>");
            HtmlSelectBox box = new HtmlSelectBox(doc.GetElementbyId("a"));

            Assert.True(box.SelectOption("2"));
            Assert.Equal("2", box.GetSelectedOptionValue());
            Assert.Null(doc.GetElementbyId("b").SelectSingleNode("option[@selected]"));
            Assert.False(box.SelectOption("3"));
            Assert.Equal("2", box.GetSelectedOptionValue());
        }

        [Fact]
        public void SelectBoxByTextTakesTheOptionOfExactlyThatText()
        {
            HtmlDocument doc = Page("<select id='a'><option value='k1'>123456789</option><option value='k2'>12345678</option></select>");
            HtmlSelectBox box = new HtmlSelectBox(doc.GetElementbyId("a"));

            Assert.True(box.SelectOptionByText("12345678"));
            Assert.Equal("k2", box.GetSelectedOptionValue());
        }

        [Fact]
        public void RadioGroupChecksOneButtonAndRefusesTwo()
        {
            HtmlDocument doc = Page("<input type='radio' name='r' value='a' checked='checked'/><input type='radio' name='r' value='b'/>");
            HtmlRadioButtonGroup group = new HtmlRadioButtonGroup(doc.DocumentNode.SelectNodes("//input"));

            Assert.Equal("a", group.GetSelectedValue());
            group.SelectRadioButton("b");
            Assert.Equal("b", group.GetSelectedValue());

            doc.DocumentNode.SelectSingleNode("//input[@value='a']").SetAttributeValue("checked", "checked");
            Assert.Throws<RadioButtonConstraintException>(() => group.GetSelectedNode());
        }

        [Fact]
        public void CryptoTraceWritesOnlyCiphertextAndOnlyWhenOn()
        {
            StringWriter output = new StringWriter();
            TextWriterTraceListener listener = new TextWriterTraceListener(output);
            Trace.Listeners.Add(listener);
            try
            {
                CryptoTrace.IsScraperTraceOn = false;
                CryptoTrace.WriteLine("PIN 4711");
                Assert.Null(CryptoTrace.CreateTraceBuffer("test"));

                CryptoTrace.IsScraperTraceOn = true;
                CryptoTrace.WriteHeader("header");
                CryptoTrace.WriteLine("PIN 4711");
                StringBuilder buffer = CryptoTrace.CreateTraceBuffer("test");
                CryptoTrace.AppendNameValueCrLf(buffer, "pin", "4711", true);
                CryptoTrace.Write(buffer);
                listener.Flush();

                string trace = output.ToString();
                Assert.Contains("<yek>", trace);
                Assert.Contains("<dc>", trace);
                Assert.Contains("i0", trace);
                Assert.DoesNotContain("4711", trace);
            }
            finally
            {
                CryptoTrace.IsScraperTraceOn = false;
                Trace.Listeners.Remove(listener);
            }
        }

        [Fact]
        public void CsvDocumentReadsQuotedCellsWithAndWithoutHeader()
        {
            CsvDocument csv = new CsvDocument { NewLineSeparator = "\n" };
            csv.Load("name,amount\n\"Doe, J\",\" 15\"\nRoe\n");
            Assert.Equal(2, csv.Rows.Count);
            Assert.Equal("Doe, J", csv["name", 1]);
            Assert.Equal("15", csv["amount", 1]);
            Assert.Equal("", csv["amount", 2]);

            CsvDocument plain = new CsvDocument { NewLineSeparator = "\n", OptionColumnsInFirstLine = false };
            plain.Load("a,b\nc,d");
            Assert.Equal("d", plain[1, 1]);
            Assert.Throws<ArgumentOutOfRangeException>(() => plain[1, 2]);
        }

        [Fact]
        public void SettingsReaderSplitsKeyValuePairs()
        {
            SettingsReader settings = new SettingsReader("Mode=test; url=http://x/?a=b;flag");
            Assert.Equal("test", settings.GetValue("mode"));
            Assert.Equal("http://x/?a=b", settings.GetValue("url"));
            Assert.Equal("", settings.GetValue("flag"));
            Assert.Null(settings.GetValue("missing"));
        }

        [Fact]
        public void WrapTextPacksWordsAndCutsLongOnes()
        {
            Assert.Equal(new[] { "aaaa bbbbb", "cccccc" }, Utilities.WrapText("aaaa bbbbb cccccc", 10));
            Assert.Equal(new[] { "ab cd efgh", "ijklmnop" }, Utilities.WrapText("ab cd efghijklmnop", 10));
            Assert.Equal(new[] { "abc", "def", "g" }, Utilities.SplitText("abcdefg", 3));
        }

        [Fact]
        public void ExtractFromStringKeepsTheValueWhenItsOnlySeparatorIsMissing()
        {
            Assert.Equal("Datum bis", Utilities.ExtractFromString("Datum bis", "", "colspan=\"5\">"));
            Assert.Equal("Datum bis", Utilities.ExtractFromString("Datum bis", "Saldo ", ""));
        }
    }
}
