/*
 * Builds HTML fragments for the plugin: single form elements from a type, a text and an attribute
 * list, and tables that lay such elements out in a fixed number of columns. GenerateHtmlElement
 * picks a template from a static array indexed by HtmlElementTypeEnum and fills in the attributes
 * and inner text. BuildTable runs each HtmlElementItem through it, pads the slots to whole rows,
 * folds runs of blank slots into colspans and wraps the rows in a FRAME_CONTENT template.
 * BuildLoggingTable, BuildTextInfoTable and Test assemble fixed item lists for BuildTable, while
 * ExtractFromStr separately cuts a token-delimited section out of a string. The class holds no
 * mutable state, only constant templates.
 */
namespace Rendazo.Plugin
{
    using System;
    using System.Collections;
    using System.Collections.Generic;

    static public class HtmlGenerator
    {        
		#region Static Fields______________________________________________
		/*-------------------------------------------------------------------*/
        public const string DEFAULT_TABLE_STYLE = "style=\"width:99%; display:block; margin:3px;\"";
        /// <summary>
        /// {0} is the table number, which forms the button id cmd{0} and is passed to the page
        /// script function toggleTable; {1} is the caption shown in bold beside the button.
        /// </summary>
        public const string FRAME_CONTENT_EXPANDER = "<input type=\"button\" id=\"cmd{0}\" value=\"+\" onclick=\"toggleTable('{0}');\" style=\"width:20pt;\" /><b>&nbsp;{1}</b><br />\r\n";
        /// <summary>
        /// Same markup as the expander, but labelled "-".
        /// </summary>
        public const string FRAME_CONTENT_COLLAPSE = "<input type=\"button\" id=\"cmd{0}\" value=\"-\" onclick=\"toggleTable('{0}');\" style=\"width:20pt;\" /><b>&nbsp;{1}</b><br />\r\n";
        /// <summary>
        /// {0} receives the already built &lt;td&gt; cells of one row, trimmed.
        /// </summary>
        public const string FRAME_CONTENT_ROW = "<tr>\r\n{0}\r\n</tr>\r\n";
        /// <summary>
        /// Table markup alone: {0} gives the id tbl{0}, {2} the rows, {3} the style attribute and
        /// {4} the border width; {1} is not referenced, so no caption appears.
        /// </summary>
        public const string FRAME_CONTENT_TABLE_HIDE = "<table id=\"tbl{0}\" border=\"{4}\" {3}>\r\n{2}</table>\r\n<br />\r\n";
        /// <summary>
        /// Same text as the HIDE template; BuildTable uses this one when collapsable is false, so
        /// such tables get neither caption nor toggle button.
        /// </summary>
        public const string FRAME_CONTENT_TABLE_SHOW = "<table id=\"tbl{0}\" border=\"{4}\" {3}>\r\n{2}</table>\r\n<br />\r\n";
        /// <summary>
        /// Button and table in one string; cmd{0} and tbl{0} share the number, which is how a
        /// toggle reaches its table, so table numbers need to be distinct within one page.
        /// </summary>
        public const string FRAME_CONTENT_TABLE_EXPAND = "<input type=\"button\" id=\"cmd{0}\" value=\"+\" onclick=\"toggleTable('{0}');\" style=\"width:20pt;\" /><b>&nbsp;{1}</b><br />\r\n<table id=\"tbl{0}\" border=\"{4}\" {3}>\r\n{2}</table>\r\n<br />\r\n";
        /// <summary>
        /// BuildTable uses this one when collapsable is true: the table is rendered visible, with a
        /// "-" button and the caption above it.
        /// </summary>
        public const string FRAME_CONTENT_TABLE_COLLAPSE = "<input type=\"button\" id=\"cmd{0}\" value=\"-\" onclick=\"toggleTable('{0}');\" style=\"width:20pt;\" /><b>&nbsp;{1}</b><br />\r\n<table id=\"tbl{0}\" border=\"{4}\" {3}>\r\n{2}</table>\r\n<br />\r\n";
		/*-------------------------------------------------------------------*/
		#endregion

		#region Static Private Data Elements_______________________________
		/*-------------------------------------------------------------------*/
		static private readonly string[] HTML_ELEMENT_BASES = new string[] 
        {
            string.Empty,
            "<div {0}>{1}</div>",
            "<input type=\"text\" {0}>{1}</input>",
            "<input type=\"checkbox\" {0}>{1}</input>",
            "<input type=\"radio\" {0}>{1}</input>",
            "<input type=\"button\" {0}>{1}</input>",
            "<select {0}>{1}</select>",            
        };
		/*-------------------------------------------------------------------*/
		#endregion

		#region Nested Types_______________________________________________
        public struct HtmlElementItem
        {
            /// <summary>
            /// Its numeric value is the index of the template in HTML_ELEMENT_BASES.
            /// </summary>
            public HtmlElementTypeEnum ElementType;
            /// <summary>
            /// Inner content; for htmle_combo it is a '|'-separated option list rather than display
            /// text.
            /// </summary>
            public string Text;
            /// <summary>
            /// Attribute name/value pairs; null is allowed and gives an element without attributes.
            /// </summary>
            public SortedList<string, string> PropertyList;

            public HtmlElementItem(HtmlElementTypeEnum elementType, string text, SortedList<string, string> propertyList)
            {
                ElementType = elementType;
                Text = text;
                PropertyList = propertyList;
            }
        }
		/*-------------------------------------------------------------------*/
        public enum HtmlElementTypeEnum : uint
        {
            /// <summary>
            /// These values are used directly as indexes into HTML_ELEMENT_BASES, so the enum
            /// numbering and the array order must stay aligned. htmle_empty maps to an empty
            /// template and always yields "", which BuildTable treats as a blank slot.
            /// </summary>
            htmle_empty = 0,
            htmle_text = 1,
            /// <summary>
            /// The edit, check, radio and button kinds all render an &lt;input&gt; element that
            /// differs only in its type attribute.
            /// </summary>
            htmle_edit = 2,
            htmle_check = 3,
            htmle_radio = 4,
            htmle_button = 5,
            htmle_combo = 6,
        }
		/*-------------------------------------------------------------------*/
		#endregion
   
		#region Private Methods (Static)___________________________________
        static private int CountEmptyListEntries(List<string> aList, int startPos)
        {
            // Counts consecutive null or empty entries from startPos up to the first non-empty one
            // or the end of the list; ["a","","","b"] from position 1 gives 2, and a startPos at
            // or past the end gives 0.
            int retValue = 0;
            if (aList == null || aList.Count == 0)
                return 0;

            while (startPos < aList.Count && string.IsNullOrEmpty(aList[startPos]))
            {
                startPos++;
                retValue++;
            }

            return retValue;
        }

		/// <summary>
		/// The enum value is taken as the array index unchecked, so a value outside 0 to 6 throws
		/// IndexOutOfRangeException.
		/// </summary>
		static private string GetBaseHtmlByType(HtmlElementTypeEnum elementType)
		{
			return (HTML_ELEMENT_BASES[(uint)elementType]);
		}
		/*-------------------------------------------------------------------*/
		static private string GetOptionsString(string options)
		{
			// Null, empty or separator-only input ("||") keeps this single blank option, so the
			// select never ends up without options.
			string retVal = "<option>&nbsp;</option>\r\n";
			bool optionSet = false;

			if(string.IsNullOrEmpty(options)==true)
				return(retVal);
			
			// RemoveEmptyEntries ensures every item has at least one character, which keeps
			// item[0] below in range.
			string[] items = options.Split(new char[]{'|'},StringSplitOptions.RemoveEmptyEntries);

			if(items.Length>0)
			{
				retVal = string.Empty;

				foreach(string item in items)
				{
					//Ersten markierten Eintrag waehlen//
					if(item[0]=='^' && optionSet==false)
					{
						// Only the first item starting with '^' becomes selected, with the caret
						// stripped; any later '^' item keeps the caret in its text. For
						// "Item1|Item2|^Item3|Item4", Item3 is selected.
						retVal += string.Format("<option selected>{0}</option>\r\n",item.Remove(0,1));
						optionSet=true;
					}
					else
					{  
						retVal += string.Format("<option>{0}</option>\r\n",item);
					}
				}
			}

			return(retVal);
		}

        /// <summary>
        /// Returns the first non-empty piece that remains after splitting input on both tokens. If
        /// remove is set, it also cuts out of input everything from the first startToken through
        /// the end of the last endToken. The position searches ignore case, but Split matches the
        /// tokens case-sensitively. Null or empty arguments return "" and leave input untouched.
        /// </summary>
        static public string ExtractFromStr(string startToken, string endToken, ref string input, bool remove)
        {
            int start = 0;
            int end = 0;
            string retVal = string.Empty;
           
            if(string.IsNullOrEmpty(startToken)==true || string.IsNullOrEmpty(endToken)==true ||
                string.IsNullOrEmpty(input)==true)
                return(string.Empty);

            //Gesamten String durchsuchen//
            start = input.IndexOf(startToken,StringComparison.OrdinalIgnoreCase);
            // The removal length end + endToken.Length - start reaches the last character of the
            // last endToken. For "<h>abc</h>rest", start is 0, end is 6 and the token length is 4,
            // so 10 characters go and "rest" stays.
            end = input.LastIndexOf(endToken,StringComparison.OrdinalIgnoreCase);
             
            //Hat der String 'ParamStartTag' zu beginn der Datei//
            if(start >=0 && end > start)
            {    
                // When input has text before startToken, tokens[0] is that text. Only when input
                // begins with startToken is it the text between the tokens: "<h>abc</h>rest"
                // splits into ["abc","rest"] and yields "abc". If the last endToken does not come
                // after the first startToken, nothing is returned or removed.
                string[] tokens = input.Split(new string[] {startToken,endToken},StringSplitOptions.RemoveEmptyEntries);

                if(tokens.Length > 0)
                    retVal = tokens[0];
                    
               //Datei bearbeitet und Dateiheader trennen//
                if(remove==true)			
                    input=input.Remove(start,end + (endToken.Length-1) - start+1);
            }

            return (retVal); 
        }
		#endregion

		#region Public Methods (Static)____________________________________
		/// <summary>
		/// Each attribute is rendered as key="value" followed by a space and substituted for {0},
		/// and the text goes into {1}. A text item with id x therefore becomes &lt;div id="x"
		/// &gt;text&lt;/div&gt;, and a combo's text is first turned into &lt;option&gt; tags.
		/// </summary>
		static public string GenerateHtmlElement(HtmlElementTypeEnum elementType, string text, SortedList<string,string> propertyList)
		{
			string elementRawProperties = string.Empty;
            string elementBaseHtml = GetBaseHtmlByType(elementType);

			//Eigenschaften zusammenbauen//
			if(propertyList!=null)
			{
				// SortedList yields attributes in key order, not insertion order. Values are
				// inserted as given, without HTML escaping, which lets callers pass entities such
				// as "&Uuml;".
				foreach(KeyValuePair<string,string> prop in propertyList)
				{
					elementRawProperties += prop.Key + string.Format("=\"{0}\" ",prop.Value);
				}
			}

			//Erzeugen basierend auf Typ und Eigenschaften//
			switch(elementType)
            {
                case HtmlElementTypeEnum.htmle_combo:
                    elementBaseHtml = string.Format(elementBaseHtml,elementRawProperties,GetOptionsString(text));
                    break;
                default:
                    elementBaseHtml = string.Format(elementBaseHtml, elementRawProperties, text);
                    break;
            }
			
			return(elementBaseHtml);
		}
		/*-------------------------------------------------------------------*/
        static public string BuildTable(uint tblNo, string name, List<HtmlElementItem> tableRowsContent, int colCount, bool collapsable, int border, string style)
        {
            // Returns "" for a null or empty list. colCount must be positive because it is used as
            // a divisor. Items are first turned into a padded flat list of strings, then a second
            // pass walks that list with one shared position, pos, emitting cells and letting runs
            // of blank slots widen the cell before them through colspan.
            string retVal = string.Empty;
			string rowStr = string.Empty;
			string htmlElementStr;
			int emptyCounter;
            // Holds the slot count, rounded up to a multiple of colCount: 7 items in 3 columns
            // give (7/3+1)*3 = 9 slots, and 6 items in 2 columns stay 6. It is reset and not used
            // after the first loop.
            int remainingItemCols = 0;
            List<string> tableItemList = new List<string>();

            if (tableRowsContent == null || tableRowsContent.Count == 0)
                return string.Empty;

            //Maximale Zellenanzahl ermitteln und Gesamtzellenmenge auf Multiple der //
            //Spaltenzahl aufrunden=> anschliessend fehlende Spalteneintraege auffuellen//
            remainingItemCols = ((tableRowsContent.Count % colCount)==0) ? tableRowsContent.Count : (tableRowsContent.Count/colCount +  1)*colCount;  

            //Zeilenelemente in String umwandeln//
			for (int i = 0; i < remainingItemCols; i++)
			{
                // Padding slots past the real items become "" and so count as blank in the layout
                // pass.
                if (i < tableRowsContent.Count)
                    htmlElementStr = GenerateHtmlElement(tableRowsContent[i].ElementType,tableRowsContent[i].Text, tableRowsContent[i].PropertyList);
                else
                    htmlElementStr = string.Empty;
			
                tableItemList.Add(htmlElementStr);
			}
			
			//Zeilen erzeugen//
            int pos = 0;
            // Holds the 1-based row number, so currColCount * colCount is the index just past the
            // current row's slots.
            int currColCount = 0;
            remainingItemCols = 0;
            htmlElementStr = string.Empty;

			// The division leaves no remainder because the list length is a multiple of colCount.
			for (int iRow = 0; iRow < tableItemList.Count/colCount; iRow++)
			{
                currColCount++;
				emptyCounter = 0;
				rowStr = string.Empty;
				 
                //Spaltenlimit setzen//
                while (pos < (currColCount * colCount))
				{
					htmlElementStr = string.Empty;

                    //Inhalt hinzufuegen//
					if (tableItemList[pos].Trim() != string.Empty)
					{
						// A filled slot is consumed here; a blank one leaves pos unchanged so the
						// run count below includes it.
						htmlElementStr = (tableItemList[pos].Trim());
						pos++;
					}
                    
					//Falls die Anzahl der naechsten Eintraege weniger als die Anzahl
                    //Spalten ist, dann mit leere Spalten auffuellen//
					emptyCounter = CountEmptyListEntries(tableItemList, pos);
					// Fewer than colCount blanks after pos are merged: pos skips them and the cell
					// gets colspan emptyCounter + 1. With one item in two columns the list is
					// [item, ""], emptyCounter is 1, and the item comes out as <td colspan="2">.
					// The count does not stop at the row end.
					if (emptyCounter < colCount)
					{
						pos = pos + emptyCounter;

                        // Only while pos is inside the first row: if the current slot was blank,
                        // the first non-empty item after the run is pulled into this merged cell,
                        // so leading blanks widen the first filled cell.
                        if (htmlElementStr == string.Empty && pos < colCount)
						{
							htmlElementStr = (tableItemList[pos]);
							pos++;
						}
						
						//Nur ein Leerzeichen vorhanden?//
						if (htmlElementStr == string.Empty)
							htmlElementStr = "&nbsp;";

						//Zusammenbauen//
						if (emptyCounter > 0)
							rowStr += string.Format("<td colspan=\"{1}\">{0}</td>",htmlElementStr, (emptyCounter + 1));
						else
							rowStr += string.Format("<td>{0}</td>",htmlElementStr);
					}
					else
					{
						// A run of colCount or more blanks ends the row: a pending item gets a
						// plain cell, and pos jumps to the first slot of the next row without
						// emitting cells for the blanks.
						if (htmlElementStr != string.Empty)
							rowStr += string.Format("<td>{0}</td>",htmlElementStr);
						pos = currColCount * colCount;
					}
				}
                
                //Komposition//
                retVal += string.Format(FRAME_CONTENT_ROW, rowStr.Trim());
			}

            if (retVal != string.Empty)
            {
                // The built rows go into {2}; a null or empty style falls back to the default
                // attribute.
                string tblStyle = DEFAULT_TABLE_STYLE;

                if (!string.IsNullOrEmpty(style))
                    tblStyle = style;

                //Tabelle zusammenbauen//
                if (collapsable)
                    return string.Format(FRAME_CONTENT_TABLE_COLLAPSE,tblNo, name, retVal, tblStyle,border);
                else
                    return string.Format(FRAME_CONTENT_TABLE_SHOW, tblNo, name, retVal, tblStyle, border);
            }
     
            return (string.Empty);
        }

        /// <summary>
        /// Builds a collapsable two-column table captioned "Logging" with table number 0: a label
        /// and a checkbox that reflects logEnabled, a label and a read-only field showing logPath,
        /// and a spacer beside a button. Because SortedList orders by key, the path field's
        /// attributes render as id, maxlength, readonly, style, value.
        /// </summary>
        static public string BuildLoggingTable(bool logEnabled, string logPath)
        {
            string retVal = string.Empty;
            List<HtmlElementItem> elementList = new List<HtmlElementItem>();
            SortedList<string,string> propList = null;
            
            propList = new SortedList<string,string>();
            propList.Add("id", "logging_id1");
            HtmlElementItem elementItem_0 = new HtmlElementItem(HtmlElementTypeEnum.htmle_text, "Aktiv:&nbsp;", propList);            
            elementList.Add(elementItem_0);

            propList = new SortedList<string,string>();
            propList.Add("id", "logging_id2");            
            // A checkbox is ticked by the mere presence of a checked attribute; the false branch
            // adds an attribute named "ckecked" instead, so the box renders unticked.
            if (logEnabled == true)
                propList.Add("checked", "checked");
            else
                propList.Add("ckecked", "unchecked");

            HtmlElementItem elementItem_1 = new HtmlElementItem(HtmlElementTypeEnum.htmle_check,"",propList);            
            elementList.Add(elementItem_1);

            propList = new SortedList<string,string>();
            propList.Add("id", "logging_id3");            
            HtmlElementItem elementItem_2 = new HtmlElementItem(HtmlElementTypeEnum.htmle_text, "Pfad:&nbsp;", propList);          
            elementList.Add(elementItem_2);

            propList = new SortedList<string,string>();
            propList.Add("id", "logging_id4");
            propList.Add("maxlength", "300");
            propList.Add("readonly", "readonly");
            // A null logPath renders as value="", because string.Format writes null arguments as
            // empty text.
            propList.Add("value", logPath);
            propList.Add("style", "color:#FFFFFF; background: #317B9C; font-weight: bold; width: 420px;");
            HtmlElementItem elementItem_3 = new HtmlElementItem(HtmlElementTypeEnum.htmle_edit, "", propList);         
            elementList.Add(elementItem_3);

            propList = new SortedList<string,string>();
            HtmlElementItem elementItem_4 = new HtmlElementItem(HtmlElementTypeEnum.htmle_text, "&nbsp;", propList);         
            elementList.Add(elementItem_4);

            propList = new SortedList<string, string>();
            propList.Add("name", "button1");
            propList.Add("id", "button_id1");
            propList.Add("value", "&Uuml;bernehmen");
            propList.Add("onclick", "alert('clicked: ' + this.name);");
            HtmlElementItem elementItem_5 = new HtmlElementItem(HtmlElementTypeEnum.htmle_button, string.Empty, propList);
            elementList.Add(elementItem_5);

            // Six items in 2 columns give three rows: label/checkbox, label/path field, and the
            // "&nbsp;" spacer beside the button. The spacer is non-empty text, so it keeps its own
            // cell instead of being merged.
            retVal = BuildTable(0, "Logging", elementList, 2, true, 1,string.Empty);

            return(retVal);
        }

        /// <summary>
        /// Wraps infoStr as a single text item in a two-column table, so BuildTable merges it with
        /// the padding slot into one cell spanning both columns under the caption captionStr.
        /// infoStr is inserted as raw HTML.
        /// </summary>
        static public string BuildTextInfoTable(string captionStr, string infoStr)
        {
            string retVal = string.Empty;
            List<HtmlElementItem> elementList = new List<HtmlElementItem>();
            SortedList<string, string> propList = null;

            propList = new SortedList<string, string>();            
            HtmlElementItem elementItem_0 = new HtmlElementItem(HtmlElementTypeEnum.htmle_text, infoStr, propList);
            elementList.Add(elementItem_0);

            retVal = BuildTable(0, captionStr, elementList, 2, true, 1, string.Empty);

            return (retVal);
        }

        

        /// <summary>
        /// Builds a sample collapsable table of nine items mixing text, edit, checkbox, radio,
        /// combo and button elements in three columns. Nine items fill exactly three rows, so no
        /// cells are merged; the combo preselects Item3 through the caret in its option string.
        /// </summary>
        static public string Test()
        {
            string retVal = string.Empty;
            List<HtmlElementItem> elementList = new List<HtmlElementItem>();
            SortedList<string, string> propList = null;
                      
            propList = new SortedList<string, string>();
            propList.Add("name", "text1");
            propList.Add("id", "text_id1");
            propList.Add("onclick", "alert('My name is: ' + this.name);");
            HtmlElementItem elementItem_0 = new HtmlElementItem(HtmlElementTypeEnum.htmle_text,"Text 1",propList);
            elementList.Add(elementItem_0);

            propList = new SortedList<string, string>();
            propList.Add("name", "edit1");
            propList.Add("value", "Edit 1");
            propList.Add("id", "edit_id1");
            propList.Add("maxlength", "10");
            propList.Add("onclick", "alert('My name is: ' + this.name);"); 
            HtmlElementItem elementItem_1 = new HtmlElementItem(HtmlElementTypeEnum.htmle_edit, "", propList);
            elementList.Add(elementItem_1);

            propList = new SortedList<string, string>();
            propList.Add("name", "check1");
            propList.Add("value", "Check 1");
            propList.Add("id", "check_id1");
            propList.Add("onclick", "alert('My name is: ' + this.name);"); 
            HtmlElementItem elementItem_2 = new HtmlElementItem(HtmlElementTypeEnum.htmle_check, "", propList);
            elementList.Add(elementItem_2);
            
            propList = new SortedList<string, string>();
            propList.Add("name", "text2");
            propList.Add("id", "text_id2");
            propList.Add("onclick", "alert('My name is: ' + this.name);");
            HtmlElementItem elementItem_3 = new HtmlElementItem(HtmlElementTypeEnum.htmle_text, "Text 2", propList);
            elementList.Add(elementItem_3);

            propList = new SortedList<string, string>();
            propList.Add("name", "edit2");
            propList.Add("value", "Edit 2");
            propList.Add("id", "edit_id2");
            propList.Add("maxlength", "10");
            propList.Add("onclick", "alert('My name is: ' + this.name);");   
            HtmlElementItem elementItem_4 = new HtmlElementItem(HtmlElementTypeEnum.htmle_edit, "", propList);
            elementList.Add(elementItem_4);
            
            propList = new SortedList<string, string>();
            propList.Add("name", "radio1");
            propList.Add("value", "Radio 1");
            propList.Add("id", "radio_id1");
            propList.Add("onclick", "alert('My name is: ' + this.name);");
            HtmlElementItem elementItem_5 = new HtmlElementItem(HtmlElementTypeEnum.htmle_radio, "", propList);
            elementList.Add(elementItem_5);
            
            propList = new SortedList<string, string>();
            propList.Add("name", "text3");
            propList.Add("id", "text_id3");
            propList.Add("onclick", "alert('My name is: ' + this.name);"); 
            HtmlElementItem elementItem_6 = new HtmlElementItem(HtmlElementTypeEnum.htmle_text, "Text 3", propList);
            elementList.Add(elementItem_6);

            propList = new SortedList<string, string>();
            propList.Add("name", "combo1");
            propList.Add("id", "combo_id1");
            propList.Add("onchange", "alert('Selection: ' + this.options[this.selectedIndex].text);"); 
            string optionsStr = "Item1|Item2|^Item3|Item4";
            HtmlElementItem elementItem_7 = new HtmlElementItem(HtmlElementTypeEnum.htmle_combo, optionsStr, propList);
            elementList.Add(elementItem_7);
            
            propList = new SortedList<string, string>();
            propList.Add("name", "button1");
            propList.Add("id", "button_id1");
            propList.Add("value", "Button");
            propList.Add("onclick", "alert('clicked: ' + this.name);");
            HtmlElementItem elementItem_8 = new HtmlElementItem(HtmlElementTypeEnum.htmle_button, string.Empty, propList);
            elementList.Add(elementItem_8);

            retVal = BuildTable(0, "Table1", elementList, 3, true, 1,string.Empty);

            return (retVal);
        }
		#endregion
	}
}
