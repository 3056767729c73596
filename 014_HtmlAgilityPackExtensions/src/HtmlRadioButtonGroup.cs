using System;
using HtmlAgilityPack;

namespace HtmlAgilityPackExtensions
{
    /// <summary>
    /// The <c>HtmlRadioButtonGroup</c> represents the group of Radio Buttons. Namely, in HTML
    /// for these buttons the atribute “name” of the input type is common.
    /// </summary>
    public class HtmlRadioButtonGroup
    {
        /// <summary>
        /// The <c>HtmlNodeCollection</c> that represents radio buttons.
        /// </summary>
        private HtmlNodeCollection column;

        /// <summary>
        /// Constructs <c>HtmlRadioButtonGroup</c> based on the <c>HtmlNodeCollection</c>.
        /// </summary>
        /// <param name="radioButtons"><c>HtmlNodeCollection</c> that represents radio buttons.</param>
        public HtmlRadioButtonGroup(HtmlNodeCollection radioButtons) 
        {
            // The collection is kept by reference, not copied. Each select call writes its changes
            // into those same nodes.
            column = radioButtons;
        }

        /// <summary>
        /// Selects the radio button given by index.
        /// </summary>
        /// <param name="index">Zero based index of the radio button to select.</param>
        public void SelectRadioButton(int index) 
        {
            // Everything is deselected first. An index with no matching button (negative or too
            // large) therefore leaves no button checked.
            DeselectRadioButtons();
            int i = 0;
            // Iterate through radio buttons.
            foreach (HtmlNode element in column)
            {
                // If the node index equals the index passed, then select this radio button.
                if (i == index)
                {                    
                    // "checked" is one of the values GetSelectedNode treats as selected.
                    element.SetAttributeValue("checked", "checked");
                    break;
                }
                i++;
            }
        }

        /// <summary>
        /// Selects the radio button based on its tag "value".
        /// </summary>
        /// <param name="value">Value of the radio button to select.</param>
        public void SelectRadioButton(string value)
        {
            // Compares exactly, case-sensitively, against the value attribute, where a missing
            // attribute counts as "". Only the first match is checked, and no match leaves all
            // buttons cleared.
            DeselectRadioButtons();
            foreach (HtmlNode element in column)
            {
                string currentValue = element.GetAttributeValue("value","");
                if (currentValue.Equals(value))
                {
                    element.SetAttributeValue("checked", "checked");
                    break;
                }
            }
        }

        /// <summary>
        /// Selects the given radio button.
        /// </summary>
        /// <param name="radioButton">Node of the radio button to select.</param>
        public void SelectRadioButton(HtmlNode radioButton)
        {
            DeselectRadioButtons();
            // The node is not checked for membership in the group. If it lies outside the group,
            // every button in the group ends up cleared.
            radioButton.SetAttributeValue("checked", "checked");
        }

        /// <summary>
        /// Gets the node of the selected radio button.
        /// </summary>
        /// <returns>Node of the selected radio button. If no value is selected null is returned.</returns>
        public HtmlNode GetSelectedNode()
        {
            HtmlNode resultNode = null;
            string value = null;
            // Iterate through RadioButtons.
            foreach (HtmlNode element in column)
            {
                // Retrieve the value of "checked" attribute of the current radio button.
                value = element.GetAttributeValue("checked", null);
                // Check if the attribute is present.
                if (value == "" || value == "checked" || value == "true")
                {
                    // Radio button with attribute "checked" is present.
                    // Check if the earlier or all currently there are no other radio buttons that have the same attribute defined.
                    if (resultNode != null)
                    {
                        // That means that more than one radio button has attribute “checked” on and therefore
                        // selection of the radio button 
                        throw new RadioButtonConstraintException(resultNode, element);
                    }
                    resultNode = element;
                }
            }
            return resultNode;
        }

        /// <summary>
        /// Gets the value of the selected radio button.
        /// </summary>
        /// <returns>The value attribute of the selected radio button, null if no radio button is selected.</returns>
        public string GetSelectedValue()
        {
            HtmlNode node = GetSelectedNode();
            if (node != null)
            {
                // A selected button with no value attribute gives "", while no selection gives
                // null.
                return node.GetAttributeValue("value","");
            }
            return null;
        }

        /// <summary>
        /// This method sets all radio buttons to be not selected.
        /// </summary>
        private void DeselectRadioButtons()
        {
            foreach (HtmlNode element in column)
            {
                // Removes the attribute, so neither GetSelectedNode nor HTML counts it as checked.
                element.Attributes.Remove("checked");
            }
        }

    }
}
