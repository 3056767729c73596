/*
 * Wraps one select element node and reads or changes which option carries the selected attribute,
 * writing straight into the node's document. Lookups by value, by text, by position or by node all
 * end in SelectOption(HtmlNode), which clears the current selection before marking the new option.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;

using HtmlAgilityPack;
using VELSAFEN.Web.Scraper.Exceptions;

namespace HtmlAgilityPackExtensions
{
    /// <summary>
    /// Helper Class for easier handling of a html select box
    /// </summary>
    public class HtmlSelectBox
    {
        private HtmlNode selectElement;

        public HtmlSelectBox(HtmlNode selectElement)
        {
            this.selectElement = selectElement;
        }

        /// <summary>
        /// Unlike the one-argument constructor, a null element is refused here, and the exception
        /// carries the given return code and message.
        /// </summary>
        public HtmlSelectBox(HtmlNode selectElement, string hbciReturnCode, string messageIfNotFound)
        {
            if (selectElement == null)
                throw new HtmlSelectBoxException(hbciReturnCode, messageIfNotFound);
                
            this.selectElement = selectElement;
        }

        public string GetSelectedOptionValue()
        {
            HtmlNode selectedNode = GetSelectedOption();
            if (selectedNode != null)
                return selectedNode.GetAttributeValue("value", "");
            return null;
        }

        public HtmlNode GetSelectedOption()
        {
            // Only the first option with a selected attribute is seen, whatever its value;
            // options nested in optgroup elements are included.
            return selectElement.SelectSingleNode(".//option[@selected]");
        }

        public IEnumerable<HtmlNode> GetOptions()
        {
            // Options nested in optgroup elements are included.
            foreach (HtmlNode node in selectElement.Descendants())
            {
                if (node.NodeType == HtmlNodeType.Element
                    && node.Name == "option")
                {
                    yield return node;
                }
            }
        }

        public int OptionsCount()
        {
            // Counts only option elements that are direct children, so options inside optgroup
            // elements are left out here although GetOptions yields them.
            HtmlNodeCollection options = selectElement.SelectNodes("option");
            if (options == null)
                return 0;
            return options.Count;
        }

        public void Deselect()
        {
            // Only the first selected option loses its attribute; any later option also marked
            // selected keeps it.
            HtmlNode selectedOption = GetSelectedOption();
            if (selectedOption != null)
                selectedOption.Attributes.Remove("selected");
        }

        /// <summary>
        /// Returns true if succesfully selected
        /// </summary>
        public bool SelectOption(string value)
        {
            // A null value is sought as "", and an option with no value attribute yields null, so
            // it matches neither.
            string wanted = value ?? "";
            foreach (HtmlNode node in GetOptions())
            {
                if (node.GetAttributeValue("value", null) == wanted)
                    return SelectOption(node);
            }
            return false;
        }

        public bool SelectOptionByText(string text)
        {
            // An option whose decoded text matches exactly is preferred over any substring match.
            foreach (HtmlNode node in GetOptions())
            {
                if (HttpUtility.HtmlDecode(node.InnerText).Equals(text))
                    return SelectOption(node);
            }
            // Second pass: also matches when text appears anywhere in the decoded markup,
            // attributes included, so "1234" matches <option value="1234">. A null text finds no
            // exact match and makes Contains throw ArgumentNullException.
            foreach (HtmlNode node in GetOptions())
            {
                if (HttpUtility.HtmlDecode(node.InnerText).Equals(text) || 
                    HttpUtility.HtmlDecode(node.OuterHtml).Contains(text))
                {
                    return SelectOption(node);
                }
            }
            return false;
        }

        /// <summary>
        /// Returns true if succesfully selected
        /// </summary>
        public bool SelectOption(int index)
        {
            // The XPath position is one-based and counts direct child options only: index 1 picks
            // the first, and 0 matches nothing and returns false.
            return SelectOption(selectElement.SelectSingleNode("option[" + index + "]"));
        }

        /// <summary>
        /// Returns true if succesfully selected
        /// </summary>
        public bool SelectOption(HtmlNode optionNode)
        {
            if (optionNode == null)
                return false;
            // A node that is not an option element is rejected without touching the current
            // selection.
            if (optionNode.Name == "option")
            {
                Deselect();
                optionNode.Attributes.Append("selected", "selected");
                return true;
            }
            return false;
        }

        public HtmlNode Node
        {
            get { return selectElement; }
        }
    }
}
