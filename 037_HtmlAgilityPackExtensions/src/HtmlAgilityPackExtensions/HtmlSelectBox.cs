using System;
using System.Collections.Generic;
using HtmlAgilityPack;

namespace HtmlAgilityPackExtensions
	{
	/// <summary>
	/// Wraps most important features of HtmlAgilityPack to deal with html select boxes handling.
	/// </summary>

	public class HtmlSelectBox
		{
		private HtmlNode _node;

		/// <summary>
		/// This is the constructor
		/// </summary>
		/// <param name="selectElement">the select element addressed by that wrapper</param>

		public HtmlSelectBox(HtmlNode selectElement)
			{
			_node = selectElement;
			}

		/// <summary>
		/// dito
		/// </summary>
		/// <param name="selectElement"></param>
		/// <param name="hbciReturnCode"></param>
		/// <param name="messageIfNotFound"></param>

		public HtmlSelectBox(HtmlNode selectElement, string hbciReturnCode, string messageIfNotFound)
			{
			// Turns a missing form element into an HBCI error with the caller's return code.
			if (selectElement == null)
				throw new HbciErrors.HbciException(hbciReturnCode, messageIfNotFound);
			_node = selectElement;
			}

		/// <summary>
		/// Returns the value of the currently selected option element or null if nothing is selected
		/// </summary>
		/// <returns></returns>

		public string GetSelectedOptionValue()
			{
			HtmlNode n = GetSelectedOption();
			if (n != null)
				return n.GetAttributeValue("value", "");
			else
				return null;
			}

		/// <summary>
		/// Returns the currently selected option element or null if nothing is selected
		/// </summary>
		/// <returns></returns>

		public HtmlNode GetSelectedOption()
			{
			// Searches only the options inside this select box.
			return _node.SelectSingleNode(".//option[@selected='selected']");
			}

		/// <summary>
		/// Returns an iterator pointing to the options of the select box
		/// </summary>
		/// <returns></returns>

		public IEnumerable<HtmlNode> GetOptions()
			{
			foreach (HtmlNode n in _node.Descendants())
				{
				// Options nested in optgroup elements are included.
				if (n.NodeType == HtmlNodeType.Element && n.Name == "option")
					yield return n;
				}
			}

		/// <summary>
		/// Returns the count of options
		/// </summary>
		/// <returns></returns>

		public int OptionsCount()
			{
			// Counts only the options inside this select box.
			HtmlNodeCollection nc = _node.SelectNodes(".//option");
			if (nc == null)
				return 0;
			else
				return nc.Count;
			}

		/// <summary>
		/// Deselect the currently selected option
		/// </summary>

		public void Deselect()
			{
			HtmlNode option = GetSelectedOption();
			if (option != null)
				option.Attributes.Remove("selected");
			}

		/// <summary>
		/// Select an option by its value
		/// </summary>
		/// <param name="value"></param>
		public bool SelectOption(string value)
			{
			// Compares the value attribute of the options inside this select box.
			foreach (HtmlNode n in _node.Descendants("option"))
				{
				if (n.Attributes["value"] != null && n.Attributes["value"].Value == (value ?? ""))
					return SelectOption(n);
				}
			return false;
			}

		/// <summary>
		/// Select an option containing exactly text
		/// </summary>
		/// <param name="text"></param>

		public bool SelectOptionByText(string text)
			{
			foreach (HtmlNode n in GetOptions())
				{
				// The second test allows surrounding whitespace in the option text.
				if (System.Web.HttpUtility.HtmlDecode(n.InnerText).Equals(text) || System.Web.HttpUtility.HtmlDecode(n.InnerText).Trim().Equals(text))
					return SelectOption(n);
				}
			return false;
			}

		/// <summary>
		/// Select an axact option 
		/// </summary>
		/// <param name="index">position of the option in the XPath query</param>
		public bool SelectOption(int index)
			{
			// XPath positions start at 1; the index counts the options inside this select box.
			return SelectOption(_node.SelectSingleNode("(.//option)[" + index + "]"));
			}

		/// <summary>
		/// Sleect the specified option
		/// </summary>
		/// <param name="optionNode">an element of type option</param>
		/// <returns>true if operation went ok</returns>
		public bool SelectOption(HtmlNode optionNode)
			{
			if (optionNode == null)
				return false;
			else if (optionNode.Name == "option")
				{
				Deselect();
				optionNode.Attributes.Append("selected", "selected");
				return true;
				}
			else
				return false;
			}

		/// <summary>
		/// The wrapped html node
		/// </summary>

		public HtmlNode Node
			{
			get { return _node; }
			}
		}
	}
