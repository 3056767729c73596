/*
 * Keeps a fixed collection of radio input nodes and edits their checked attributes in place, so
 * the group's state lives only in the HTML document that owns the nodes. Each select method first
 * clears checked on all members, then sets checked="checked" on at most one. The getters read that
 * back and throw when more than one member is checked.
 */
using System;

using HtmlAgilityPack;


namespace HtmlAgilityPackExtensions
{
    /// <summary>
    /// Helper Class for easier handling of a radio
    /// button group
    /// </summary>
    public class HtmlRadioButtonGroup
    {

        private HtmlNodeCollection radioButtons;

        public HtmlRadioButtonGroup(HtmlNodeCollection radioButtons)
        {
            this.radioButtons = radioButtons;
        }

        /// <summary>
        /// index is zero-based in collection order; an index below zero or past the end leaves
        /// every button unchecked.
        /// </summary>
        public void SelectRadioButton(int index)
        {
            DeselectAll();
            int counter = 0;
            foreach (HtmlNode node in radioButtons)
            {
                if (counter == index)
                {
                    node.SetAttributeValue("checked", "checked");
                    break;
                }
                counter++;
            }
        }

        /// <summary>
        /// The first button whose value attribute equals value exactly wins; with no match, all
        /// stay unchecked.
        /// </summary>
        public void SelectRadioButton(string value)
        {
            DeselectAll();
            foreach (HtmlNode node in radioButtons)
            {
                if (node.GetAttributeValue("value", "").Equals(value))
                {
                    node.SetAttributeValue("checked", "checked");
                    break;
                }
            }
        }

        /// <summary>
        /// radioButton is not looked up in the group, so a node from elsewhere gets checked while
        /// the whole group is cleared.
        /// </summary>
        public void SelectRadioButton(HtmlNode radioButton)
        {
            DeselectAll();
            radioButton.SetAttributeValue("checked", "checked");
        }

        public HtmlNode GetSelectedNode()
        {
            HtmlNode selectedNode = null;
            string attr = null;
            foreach (HtmlNode node in radioButtons)
            {
                attr = node.GetAttributeValue("checked", "unchecked");
                // A missing attribute yields "unchecked"; an empty value, as from a bare checked
                // attribute, counts as checked.
                if (attr == "" || attr == "checked" || attr == "checked=\"checked\"")
                {
                    if (selectedNode != null)
                        throw new RadioButtonConstraintException(selectedNode, node);
                    selectedNode = node;
                }
            }
            return selectedNode;
        }

        public string GetSelectedValue()
        {
            HtmlNode selektedNode = GetSelectedNode();
            if (selektedNode != null)
                return selektedNode.GetAttributeValue("value", "");
            return null;
        }

        private void DeselectAll()
        {
            foreach (HtmlNode node in radioButtons)
            {
                // Removes the attribute, so neither GetSelectedNode nor HTML counts it as checked.
                node.Attributes.Remove("checked");
            }
        }
    }
}
