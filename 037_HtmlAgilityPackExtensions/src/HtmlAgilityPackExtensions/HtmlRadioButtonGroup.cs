using System;
using HtmlAgilityPack;

namespace HtmlAgilityPackExtensions
	{
	/// <summary>
	/// Wrapper to handle html radio buttons as group
	/// </summary>

	public class HtmlRadioButtonGroup
		{

		private HtmlNodeCollection _radioButtons;

		/// <summary>
		/// Constructor defines the set of radio buttons
		/// </summary>
		/// <param name="radioButtons"></param>

		public HtmlRadioButtonGroup(HtmlNodeCollection radioButtons)
			{
			_radioButtons = radioButtons;
			}

		/// <summary>
		/// Set a specific radio button of the group to selected
		/// </summary>
		/// <param name="index">the index of the radiobutton to use</param>

		public void SelectRadioButton(int index)
			{
			// Every button first loses its checked attribute, so at most one carries "checked"
			// afterwards.
			UnselectAll();

			int count = 0;
			foreach (HtmlNode n in _radioButtons)
				{
				// Zero-based position; an index out of range leaves every button unselected.
				if (count == index)
					{
					n.SetAttributeValue("checked", "checked");
					break;
					}
				count++;
				}
			}

		/// <summary>
		/// Set a specific radio button of the group to selected
		/// </summary>
		/// <param name="value">the value of the radiobutton to use</param>

		public void SelectRadioButton(string value)
			{
			UnselectAll();

			foreach (HtmlNode n in _radioButtons)
				{
				if (n.GetAttributeValue("value", "").Equals(value))
					{
					n.SetAttributeValue("checked", "checked");
					break;
					}
				}
			}

		/// <summary>
		/// Set a specific radio button of the group to selected
		/// </summary>
		/// <param name="radioButton">the radiobutton node to use</param>

		public void SelectRadioButton(HtmlNode radioButton)
			{
			UnselectAll();

			// The node is not checked for membership in the group; it is selected even when it
			// lies elsewhere.
			radioButton.SetAttributeValue("checked", "checked");
			}

		/// <summary>
		/// Returns the element of the group that is actually selected by the user
		/// </summary>
		/// <returns></returns>
		/// <exception cref="RadioButtonConstraintException"> If there are multiple radiobuttons of the group selected</exception>

		public HtmlNode GetSelectedNode()
			{
			HtmlNode sel = null;
			String attrSel = null;
			foreach (HtmlNode n in _radioButtons)
				{
				attrSel = n.GetAttributeValue("checked", null);
				// The empty string counts as selected; a missing attribute yields null and
				// does not.
				if (attrSel == "" || attrSel == "true" ||  attrSel == "checked")
					{
					if (sel != null)
						throw new RadioButtonConstraintException(sel, n);
					else
						sel = n;
					}
				}
			return sel;
			}

		/// <summary>
		/// Returns the value of the node that is actually selected by the user
		/// </summary>
		/// <returns></returns>

		public String GetSelectedValue()
			{
			HtmlNode sel = GetSelectedNode();

			if (sel != null)
				return sel.GetAttributeValue("value", "");
			else
				return null;
			}

		private void UnselectAll()
			{
			foreach (HtmlNode n in _radioButtons)
				{
				// Removes the attribute, since browsers treat any checked attribute as on.
				n.Attributes.Remove("checked");
				}
			}
		}
	}
