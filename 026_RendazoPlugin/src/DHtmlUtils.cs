namespace Rendazo.Plugin {
    using mshtml;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Runtime.InteropServices;
    using System.Xml.Serialization;

    /// <summary>
    /// DHTML utility methods to manipulate web browser DOM elements using the mshtml interop methods.
    /// </summary>
    /// <exception cref="System.InvalidCastException">Mshtml COM Interop cast failure.</exception>
    /// <exception cref="System.Runtime.InteropServices.COMException">Mshtml COM Interop access failure.</exception>
    public static class DHtmlUtils {
        #region Private Structures
        public struct KeyValue {
            public string key;
            public string val;
            public KeyValue(string key, string val) {
                this.key = key;
                this.val = val;
            }
        }
        #endregion
        #region Public Methods
        public static bool Submit(HTMLDocument doc, string formName) {
            if (doc == null) {
                return false;
            }

            // doc.body can be null before the page has loaded, in which case this line throws
            // rather than returning false.
            IHTMLElementCollection bodyAll = (IHTMLElementCollection)doc.body.all;
            if (bodyAll == null || bodyAll.length <= 0) {
                return false;
            }

            IHTMLFormElement formElement = null;
            foreach (IHTMLElement element in bodyAll) {
                formElement = element as IHTMLFormElement;
                if (formElement == null) {
                    continue;
                }

                // A null or empty formName submits the first form found in document order; a form
                // without a name attribute matches only an empty name.
                if (String.IsNullOrEmpty(formName) || (formElement.name != null && formElement.name.ToLower() == formName.ToLower())) {
                    try {
                        formElement.submit();
                        return true;
                    }
                    catch {
                        return false;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Obtains all the elements of the document.
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="className">Element Class Name</param>
        /// <returns>Returns an IHTMLElement list collection</returns>
        public static List<IHTMLElement> GetDocumentElements(HTMLDocument doc, string className) {
            if (doc == null) {
                return null;
            }

            IHTMLElementCollection bodyAll = (IHTMLElementCollection)doc.body.all;
            if (bodyAll != null && bodyAll.length > 0) {
                Type type;
                List<IHTMLElement> elements = new List<IHTMLElement>();
                foreach (IHTMLElement element in bodyAll) {
                    type = element.GetType();
                    // The match is on the .NET runtime type name of the COM wrapper, not on the
                    // tag name, compared without case; className must not be null.
                    if (type.Name.ToLower() == className.ToLower()) {
                        elements.Add(element);
                    }
                }

                // The list may be empty when nothing matches, while a body with no elements gives
                // null instead.
                return elements;
            }

            return null;
        }

        /// <summary>
        /// Gets HTML element with the specified ID.
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="elementId"></param>
        /// <returns>Returns a html element or null if it does not exist.</returns>
        public static IHTMLElement GetElementById(HTMLDocument doc, string elementId) {
            if (doc == null) {
                return null;
            }

            return doc.getElementById(elementId);
        }

        public static List<IHTMLElement> GetElementsByName(HTMLDocument doc, string elementName) {
            if (doc == null) {
                return null;
            }

            IHTMLElementCollection elements = doc.getElementsByName(elementName);
            if (elements != null && elements.length > 0) {
                List<IHTMLElement> results = new List<IHTMLElement>();
                foreach (IHTMLElement element in elements) {
                    results.Add(element);
                }
                return results;
            }

            return null;
        }

        /// <summary>
        /// Obtains the attribute value of the specific document element.
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="name">Specifies the name of the element.</param>
        /// <param name="key">Specifies the attribute key.</param>
        /// <returns>Returns the value ifound in the document; otherwise, empty.</returns>
        public static string GetElementValue(HTMLDocument doc, string name, string key) {
            if (doc == null) {
                return null;
            }

            IHTMLElement el = doc.getElementById(name);
            if (el != null) {
                // Flag 0 asks for a case-insensitive attribute lookup.
                object output = el.getAttribute(key, 0);
                // An element that exists but lacks the attribute yields an empty string, while a
                // missing element or document yields null.
                if (output == null)
                    return "";
                return output.ToString();
            }
            return null;
        }

        /// <summary>
        /// Gets enable status of the specified section element.
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="name"></param>
        /// <returns>Returns TRUE is the element is found and is enabled; otherwise, FALSE.</returns>
        public static bool GetInputElementEnabled(HTMLDocument doc, string name) {
            if (doc == null) {
                return false;
            }

            // The direct cast throws InvalidCastException when the id belongs to an element that
            // is not an input.
            IHTMLInputElement input = (IHTMLInputElement)doc.getElementById(name);
            if (input != null) {
                // Only the disabled flag is inverted; a hidden or read-only input still reports as
                // enabled.
                return (!input.disabled);
            }

            return false;
        }

        /// <summary>
        /// Gets the text of the selected items found in the select section specified.
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="name"></param>
        /// <returns>Returns a list of selected items or count of 0 if no items are selected or null if an error occurs.</returns>
        public static List<string> GetSelectValue(HTMLDocument doc, string name) {
            if (doc == null) {
                return null;
            }

            IHTMLSelectElement select = (IHTMLSelectElement)doc.getElementById(name);
            if (select != null && select.length > 0) {
                IHTMLOptionElement option;
                List<string> selectedItems = new List<string>();
                for (int i = 0; i < select.length; i++) {
                    // Each option is fetched by position; the loop reads select.length on every
                    // pass, so it follows the live option count.
                    option = (IHTMLOptionElement)select.item(i, null);
                    if (option.selected) {
                        selectedItems.Add(option.text);
                    }
                }

                return selectedItems;
            }
            return null;
        }

        /// <summary>
        /// Gets the index of the selected items of the specified SELECT element.
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="name"></param>
        /// <returns>Returns a list of selected items or count of 0 if no items are selected or null if an error occurs.</returns>
        public static List<int> GetSelectIndex(HTMLDocument doc, string name) {
            
            if (doc == null) {
                return null;
            }

            IHTMLSelectElement select = (IHTMLSelectElement)doc.getElementById(name);
            if (select != null && select.length > 0) {
                IHTMLOptionElement option;
                List<int> selectedItems = new List<int>();
                for (int i = 0; i < select.length; i++) {
                    option = (IHTMLOptionElement)select.item(i, null);
                    if (option.selected) {
                        // The option's own index is stored, which equals i since options are
                        // visited in order.
                        selectedItems.Add(option.index);
                    }
                }

                return selectedItems;
            }
            return null;
        }

        /// <summary>
        /// Determines of the select element is checked.
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="name"></param>
        /// <returns></returns>
        public static bool GetCheckSelected(HTMLDocument doc, string name) {
            if (doc == null) {
                return false;
            }

            IHTMLInputElement input = (IHTMLInputElement)doc.getElementById(name);
            if (input != null) {
                IHTMLElement attributes = (IHTMLElement)input;
                // The checked attribute is turned into text and compared with "true"; a missing
                // attribute returns null and ToString then throws.
                string check = (attributes.getAttribute("checked", 0)).ToString();
                if (check.ToLower() == "true") {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Gets the value of the select option with the specified selected attribute.
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="name"></param>
        /// <returns></returns>
        public static string GetRadioSelect(HTMLDocument doc, string name) {
            if (doc == null) {
                return null;
            }

            IHTMLElementCollection elementCol = doc.getElementsByName(name);
            if (elementCol != null && elementCol.length > 0) {
                IHTMLInputElement html;
                foreach (IHTMLElement element in elementCol) {
                    // Only the first checked element in the group is returned; elements of the
                    // collection that are not inputs throw at the cast below.
                    if ((element.getAttribute("checked", 0)).ToString().ToLower() == "true") {
                        html = (IHTMLInputElement)element;
                        return html.value;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Sets the target of an anchor link.
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="linkTarget"></param>
        /// <param name="targetName"></param>
        public static void SetLink(HTMLDocument doc, string linkTarget, string targetName) {
            if (doc == null) {
                return;
            }

            IHTMLElement nameEl = GetElementById(doc, targetName);
            if (nameEl != null) {
                IHTMLAnchorElement anchor = nameEl as IHTMLAnchorElement;
                if (anchor != null) {
                    anchor.href = linkTarget;
                }

            }
        }

        /// <summary>
        /// Sets the text value/style of the specified target element.
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="statusText"></param>
        /// <param name="targetName"></param>
        /// <param name="styleString"></param>
        /// <param name="isHtml"></param>
        public static void SetText(HTMLDocument doc, string statusText, string targetName, string styleString, bool isHtml) {
            if (doc == null) {
                return;
            }

            IHTMLElement nameEl = GetElementById(doc, targetName);
            if (nameEl != null) {
                // The style is replaced as a whole through cssText, so earlier inline styles on
                // the element are discarded; an empty styleString leaves them as they are.
                if (nameEl.style != null && !String.IsNullOrEmpty(styleString)) {
                    nameEl.style.cssText = styleString;
                }

                if (isHtml) {
                    // With isHtml the text is parsed as markup, so any tags or script in
                    // statusText become part of the page.
                    nameEl.innerHTML = statusText;
                }
                else {
                    nameEl.innerText = statusText;
                }
            }
        }

        /// <summary>
        /// Sets the width of the specified target element.
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="widthInPercent"></param>
        /// <param name="targetName"></param>
        public static void SetWidthInPercent(HTMLDocument doc, uint widthInPercent, string targetName) {
            if (doc == null) {
                return;
            }

            IHTMLElement statusEl = GetElementById(doc, targetName);
            if (statusEl != null) {
                if (statusEl.style != null) {
                    // The value is always written as a percentage, so 50 becomes "50%"; values
                    // above 100 are passed through unchanged.
                    statusEl.style.width = widthInPercent.ToString() + "%";
                }
            }
        }

        /// <summary>
        /// Sets the visibility style of the specified target element.
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="targetName"></param>
        /// <param name="useParent"></param>
        /// <param name="visible"></param>
        public static void SetVisibility(HTMLDocument doc, string targetName, bool useParent, bool visible) {
            if (doc == null) {
                return;
            }

            IHTMLElement sElement = GetElementById(doc, targetName);
            if (sElement != null) {
                if (useParent) {
                    // A target without a parent element leaves sElement null here and the style
                    // check below throws.
                    sElement = sElement.parentElement;
                }

                if (sElement.style != null) {
                    if (visible) {
                        // Showing always sets display to block, which replaces an inline or table
                        // display the element had before.
                        sElement.style.display = "block";
                    }
                    else {
                        sElement.style.display = "none";
                    }
                }
            }
        }

        /// <summary>
        /// Builds a list of the available hidden fields found in the page.
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="formName"></param>
        /// <param name="asId">If TRUE then the key use the element ID, otherwise the NAME element attribute is used.</param>
        /// <returns></returns>
        public static SortedList<string, string> GetHiddenFields(HTMLDocument doc, string formName, bool asId) {
            return GetInputElementsByFormEx(doc, formName, "hidden", asId);
        }

        /// <summary>
        /// Builds a list of the available buttons found in the page.
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="formName"></param>
        /// <param name="asId">If TRUE then the key use the element ID, otherwise the NAME element attribute is used.</param>
        /// <returns></returns>
        public static SortedList<string, string> GetButtons(HTMLDocument doc, string formName, bool asId) {
            return GetInputElementsByFormEx(doc, formName, "button", asId);
        }

        /// <summary>
        /// Builds a list of the available reset buttons found in the page.
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="formName"></param>
        /// <param name="asId">If TRUE then the key use the element ID, otherwise the NAME element attribute is used.</param>
        /// <returns></returns>
        public static SortedList<string, string> GetResetButtons(HTMLDocument doc, string formName, bool asId) {
            return GetInputElementsByFormEx(doc, formName, "reset", asId);
        }

        /// <summary>
        /// Builds a list of the available submit buttons found in the page.
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="formName"></param>
        /// <param name="asId">If TRUE then the key use the element ID, otherwise the NAME element attribute is used.</param>
        /// <returns></returns>
        public static SortedList<string, string> GetSubmitButtons(HTMLDocument doc, string formName, bool asId) {
            return GetInputElementsByFormEx(doc, formName, "submit", asId);
        }

        /// <summary>
        /// Builds a list of the available radio buttons found in the page.
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="formName"></param>
        /// <returns></returns>
        public static List<string> GetRadioButtons(HTMLDocument doc, string formName) {
            return GetInputElementsByForm(doc, formName, "radio", false);
        }

        /// <summary>
        /// Builds a list of the available text input boxes found in the page.
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="formName"></param>
        /// <param name="asId">If TRUE then the key use the element ID, otherwise the NAME element attribute is used.</param>
        /// <returns></returns>
        public static SortedList<string, string> GetTextInputs(HTMLDocument doc, string formName, bool asId) {
            return GetInputElementsByFormEx(doc, formName, "text", asId);
        }

        /// <summary>
        /// Gets the specified input element.
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="formName"></param>
        /// <param name="elementType">
        /// Specifies the input element type as follows:
        /// hidden - Input hidden element
        /// button - Input button element
        /// reset - Input reset element
        /// submit - Input submit element
        /// radio - Input radio element
        /// text - Input text element
        /// </param>
        /// <param name="asId"></param>
        /// <returns></returns>
        public static List<string> GetInputElementsByForm(HTMLDocument doc, string formName, string elementType, bool asId) {
            // Elements are picked by their COM runtime class name, which only inputs wrapped as
            // HTMLInputElementClass carry.
            List<IHTMLElement> elements = GetDocumentElements(doc, "HTMLInputElementClass");
            if (elements != null && elements.Count > 0) {
                object elVal;
                IHTMLElement element;
                List<string> inputList = new List<string>();
                IHTMLInputElement hidden;
                foreach (IHTMLElement le in elements) {
                    hidden = (IHTMLInputElement)le;
                    if (hidden.type.ToLower() == elementType.ToLower() && hidden.form != null) {
                        // An empty or whitespace formName matches every form, but inputs outside a
                        // form are skipped; formName must not be null.
                        if ((hidden.form.name != null && hidden.form.name.ToLower() == formName.ToLower()) || formName.Trim() == String.Empty) {
                            if (hidden.name != null) {
                                element = (IHTMLElement)hidden;
                                elVal = element.getAttribute("value", 0);
                                if (elVal == null) {
                                    elVal = string.Empty;
                                }

                                if (asId) {
                                    // Each entry is a single "key=value" string; a key or value
                                    // that itself contains '=' cannot be split back unambiguously.
                                    inputList.Add(element.id + "=" + elVal.ToString());
                                }
                                else {
                                    inputList.Add(hidden.name + "=" + elVal.ToString());
                                }
                            }
                        }
                    }
                }

                // Unlike the SortedList variant, duplicate names are kept here, so every radio
                // button of a group appears once per element.
                return (inputList.Count > 0 ? inputList : null);
            }

            return null;
        }

        /// <summary>
        /// Gets a list of the specified input element for the selected element search type.
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="formName">Specifies the form name containing the element.</param>
        /// <param name="elementType">
        /// Specifies the input element type as follows:
        /// hidden - Input hidden element
        /// button - Input button element
        /// reset - Input reset element
        /// submit - Input submit element
        /// radio - Input radio element
        /// text - Input text element
        /// </param>
        /// <param name="asId">
        /// Specifies, if TRUE, that the returned list key uses the input element ID instead of the input element Name.
        /// </param>
        /// <returns></returns>
        public static SortedList<string, string> GetInputElementsByFormEx(HTMLDocument doc, string formName, string elementType, bool asId) {
            List<IHTMLElement> elements = GetDocumentElements(doc, "HTMLInputElementClass");
            if (elements != null && elements.Count > 0) {
                object elVal;
                IHTMLElement element;
                SortedList<string, string> inputList = new SortedList<string, string>();
                IHTMLInputElement hidden;
                foreach (IHTMLElement le in elements) {
                    hidden = (IHTMLInputElement)le;
                    if (hidden.type.ToLower() == elementType.ToLower() && hidden.form != null) {
                        // An empty or whitespace formName matches inputs of every form, but inputs
                        // outside any form are always skipped by the previous check; formName must
                        // not be null, because ToLower runs on it first.
                        if ((hidden.form.name != null && hidden.form.name.ToLower() == formName.ToLower()) || formName.Trim() == String.Empty) {
                            // Inputs without a name attribute are left out even when asId is true
                            // and the id is used as the key.
                            if (hidden.name != null) {
                                element = (IHTMLElement)hidden;
                                // A missing value attribute is reported as an empty string, so a
                                // present but empty value cannot be told apart from an absent one.
                                elVal = element.getAttribute("value", 0);
                                if (elVal == null) {
                                    elVal = string.Empty;
                                }

                                if (asId) {
                                    // Two matching inputs sharing an id (or a name when asId is
                                    // false, as radio groups do) share one entry: the later one's
                                    // value; a null id throws ArgumentNullException.
                                    inputList[element.id] = elVal.ToString();
                                }
                                else {
                                    inputList[hidden.name] = elVal.ToString();
                                }
                            }
                        }
                    }
                }

                // An empty result is returned as null, so callers never receive a list with zero
                // entries.
                return (inputList.Count > 0 ? inputList : null);
            }

            return null;
        }

        /// <summary>
        /// Sets the wait status of the document; if specified then all input buttons are set also.
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="setElements"></param>
        /// <param name="isWait"></param>
        public static void SetDocWaitStatus(HTMLDocument doc, bool setElements, bool isWait) {
            if (doc == null) {
                return;
            }

            if (doc.body != null) {
                if (isWait) {
                    doc.body.style.cursor = "wait";
                }
                else {
                    // Assigning null clears the inline cursor so the page's own stylesheet applies
                    // again.
                    doc.body.style.cursor = null;
                }

                if (setElements) {
                    List<IHTMLElement> elements = GetDocumentElements(doc, "HTMLInputElementClass");
                    if (elements != null && elements.Count > 0) {
                        IHTMLInputElement elButton;
                        foreach (IHTMLElement ele in elements) {
                            elButton = ele as IHTMLInputElement;
                            if (elButton != null) {
                                // The type comparison is case-sensitive here, unlike the lookups
                                // elsewhere in this class.
                                if (elButton.type == "button" || elButton.type == "submit") {
                                    if (elButton.type == "button" || elButton.type == "submit") {
                                        if (isWait) {
                                            (elButton as IHTMLElement).style.cursor = "wait";
                                        }
                                        else {
                                            (elButton as IHTMLElement).style.cursor = "default";
                                        }

                                        // Buttons are disabled while waiting and enabled again
                                        // afterwards, regardless of whether they were disabled
                                        // before the wait started.
                                        elButton.disabled = isWait;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            
        }

        public static void SetElementValue(HTMLDocument doc, string name, string key, string value) {
            if (doc == null) {
                return;
            }

            IHTMLElement el = doc.getElementById(name);
            if (el != null) {
                // Flag 0 makes the attribute name case-insensitive; setting "value" this way
                // writes the attribute as given.
                el.setAttribute(key, value, 0);
            }
        }

        /// <summary>
        /// Sets the enable status of the specified control.
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="name"></param>
        /// <param name="disabled"></param>
        public static void SetInputElementEnabled(HTMLDocument doc, string name, bool disabled) {
            if (doc == null) {
                return;
            }

            IHTMLInputElement input = (IHTMLInputElement)doc.getElementById(name);
            if (input != null) {
                // The parameter is inverted before assignment, so passing true enables the input
                // and false disables it.
                input.disabled = !disabled;
            }
        }

        /// <summary>
        /// Sets the text of the select option with the selected attribute set to TRUE.
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="name"></param>
        /// <param name="selectValue"></param>
        public static void SetRadioSelect(HTMLDocument doc, string name, string selectValue) {
            if (doc == null) {
                return;
            }

            IHTMLElementCollection elementCol = doc.getElementsByName(name);
            if (elementCol != null && elementCol.length > 0) {
                IHTMLElement element;
                foreach (IHTMLInputElement ihtml in elementCol) {
                    // Every input in the group whose value matches without case is marked checked;
                    // an element with a null value throws on ToLower.
                    if (ihtml.value.ToLower() == selectValue.ToLower()) {
                        element = (IHTMLElement)ihtml;
                        element.setAttribute("checked", "true", 0);
                    }
                }
            }
        }

        public static void SetSelectIndex(HTMLDocument doc, string name, int index) {
            if (doc == null) {
                return;
            }

            IHTMLSelectElement select = (IHTMLSelectElement)doc.getElementById(name);
            if (select != null) {
                // An index outside the option range is passed straight to the browser.
                select.selectedIndex = index;
            }
        }

        /// <summary>
        /// Sets the text of the select option with the specified selected attribute.
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="name"></param>
        /// <param name="selectValue"></param>
        public static void SetSelectValue(HTMLDocument doc, string name, string selectValue) {
            if (doc == null) {
                return;
            }

            IHTMLSelectElement select = (IHTMLSelectElement)doc.getElementById(name);
            if (select != null) {
                IHTMLOptionElement option;
                for (int i = 0; i < select.length; i++) {
                    option = (IHTMLOptionElement)select.item(i, null);
                    // Every option whose text matches without case is selected; no other options
                    // are cleared, so on a multi-select earlier selections stay.
                    if (option.text.ToLower() == selectValue.ToLower()) {
                        option.selected = true;
                    }
                }
            }
        }

        public static void SetSelectValue(HTMLDocument doc, string name, List<string> selectValues) {
            if (doc == null) {
                return;
            }

            IHTMLSelectElement select = (IHTMLSelectElement)doc.getElementById(name);
            if (select != null) {
                IHTMLOptionElement option;
                bool repeat;
                for (int i = 0; i < select.length; i++) {
                    option = (IHTMLOptionElement)select.item(i, null);
                    // The option text is compared with the list entries without case; a null or
                    // empty list restores each option's defaultSelected state instead.
                    repeat = ((selectValues == null || selectValues.Count == 0) ? option.defaultSelected :
                        ((selectValues.FindIndex(v => String.Equals(v, option.text, StringComparison.OrdinalIgnoreCase)) >= 0)));

                    option.selected = repeat;
                    // On a single-choice select the loop stops at the first option that is
                    // selected, so options after it keep their state.
                    if (repeat && !select.multiple) {
                        break;
                    }
                }
            }
        }

        public static void SetInputDataToDoc(HTMLDocument doc, SortedList<string, string> inputData) {
            if (doc == null) {
                return;
            }

            // inputData must not be null; each key is an element id and each value is written as
            // its value attribute.
            if (inputData.Count > 0) {
                foreach (KeyValuePair<string, string> item in inputData) {
                    SetElementValue(doc, item.Key, "value", inputData[item.Key].ToString());
                }
            }
        }

        public static void SetSelectDataToDoc(HTMLDocument doc, SortedList<string, string> selectData) {
            if (doc == null) {
                return;
            }

            // Each key is a select element id and each value is the option text to select.
            if (selectData.Count > 0) {
                foreach (KeyValuePair<string, string> item in selectData) {
                    SetSelectValue(doc, item.Key, selectData[item.Key].ToString());
                }
            }
        }
        public static void SetInputElementBgColor(HTMLDocument doc, string elementId, string color) {
            if (doc == null) {
                return;
            }

            IHTMLInputElement element = doc.getElementById(elementId) as IHTMLInputElement;

            if (element != null) {
                // The background is set through the element's inline style, so it overrides
                // stylesheet colors until cleared.
                IHTMLElement elStyle = (IHTMLElement)element as IHTMLElement;
                if (elStyle.style != null) {
                    elStyle.style.backgroundColor = color;
                }
            }
        }

        public static void SetInputElementsBgColor(HTMLDocument doc, string color) {
            if (doc == null) {
                return;
            }

            List<IHTMLElement> elements = GetDocumentElements(doc, "HTMLInputElementClass");

            if (elements != null) {
                IHTMLInputElement element;
                foreach (IHTMLElement item in elements) {
                    // The direct cast assumes every listed element is an input, which the
                    // class-name filter above provides.
                    element = (IHTMLInputElement)item;
                    if ((element as IHTMLElement).style != null) {
                        (element as IHTMLElement).style.backgroundColor = color;
                    }
                }
            }
        }

        /// <summary>
        /// Invokes the specified script. Use the VBScript/JScript invoke helper methods to invoke those scripts.
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="script"></param>
        /// <param name="scriptName"></param>
        /// <returns>A variant value representing the result of calling the script or null if an error occurs.</returns>
        public static string InvokeScript(HTMLDocument doc, string script, string scriptName) {
            if (doc == null) {
                return null;
            }

            HTMLWindow2 window = doc.parentWindow as HTMLWindow2;
            if (window != null) {
                object result = null;
                // execScript runs the code in the page's window under the given language name; the
                // result is cast straight to string, so a non-string result throws
                // InvalidCastException.
                result = window.execScript(script, scriptName);
                return (String)result;
            }

            return null;
        }

        /// <summary>
        /// Invokes the specified JavaScript script.
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="script"></param>
        /// <returns>A variant value representing the result of calling the script or null if an error occurs.</returns>
        public static string InvokeJavaScript(HTMLDocument doc, string script) {
            return InvokeScript(doc, script, "javascript");
        }

        /// <summary>
        /// Invokes the specified JScript script.
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="script"></param>
        /// <returns>A variant value representing the result of calling the script or null if an error occurs.</returns>
        public static string InvokeJScript(HTMLDocument doc, string script) {
            return InvokeScript(doc, script, "jscript");
        }

        /// <summary>
        /// Invokes the specified VBScript script.
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="script"></param>
        /// <returns>A variant value representing the result of calling the script or null if an error occurs.</returns>
        public static string InvokeVBScript(HTMLDocument doc, string script) {
            return InvokeScript(doc, script, "vbscript");
        }

        /// <summary>
        /// Clicks on the input element with the specified value attrinbute.
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="name"></param>
        public static void ClickInputElementByName(HTMLDocument doc, string name) {
            if (doc == null) {
                return;
            }

            List<IHTMLElement> elements = GetDocumentElements(doc, "HTMLInputElementClass");
            if (elements != null && elements.Count > 0) {
                IHTMLInputElement elButton;
                foreach (IHTMLElement ele in elements) {
                    elButton = (IHTMLInputElement)ele;
                    // The match is on the value attribute, which for buttons is their caption, not
                    // the name attribute; only the first match is clicked.
                    if (elButton.value.ToLower() == name.ToLower()) {
                        (elButton as IHTMLElement).click();
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Clicks on the element with the specified name attrinbute.
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="name"></param>
        public static void ClickElementByName(HTMLDocument doc, string name) {
            if (doc == null) {
                return;
            }

            IHTMLElementCollection elementCol = doc.getElementsByName(name);
            if (elementCol != null && elementCol.length > 0) {
                IHTMLElement element;
                foreach (IHTMLElement el in elementCol) {
                    element = el;
                    // Only the first element with the name is clicked, in document order.
                    element.click();
                    break;
                }
            }
        }
        public static void ClickElementById(HTMLDocument doc, string id) {
            if (doc == null) {
                return;
            }

            IHTMLElement el = doc.getElementById(id);
            if (el != null) {
                el.click();
            }
        }

        /// <summary>
        /// Scrolls to the input element with the specified name attrinbute.
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="name"></param>
        public static void ScrollIntoViewByName(HTMLDocument doc, string name) {
            if (doc == null) {
                return;
            }

            IHTMLElementCollection elementCol = doc.getElementsByName(name);
            if (elementCol != null && elementCol.length > 0) {
                IHTMLElement element;
                foreach (IHTMLElement el in elementCol) {
                    element = el;
                    // Passing false aligns the element with the bottom of the visible area rather
                    // than the top.
                    element.scrollIntoView(false);
                    break;
                }
            }
        }

        /// <summary>
        /// Scrolls to the html element with the specified id attrinbute.
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="id"></param>
        public static void ScrollIntoViewById(HTMLDocument doc, string id) {
            if (doc == null) {
                return;
            }

            IHTMLElement el = doc.getElementById(id);
            if (el != null) {
                el.scrollIntoView(false);
            }
        }

        /// <summary>
        /// Updates ALL attributes of the dom that match the searchList key/value pairs with the setList key/value pairs.
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="searchList"></param>
        /// <param name="setList"></param>
        public static void UpdateAttributes(HTMLDocument doc, List<KeyValue> searchList, List<KeyValue> setList) {
            if (doc == null) {
                return;
            }

            // doc.body must be loaded; every element of the body is tested against all search
            // pairs.
            IHTMLElementCollection bodyAll = (IHTMLElementCollection)doc.body.all;
            object val;
            bool isMatch;
            foreach (IHTMLElement element in bodyAll) {
                val = String.Empty;
                // An empty searchList leaves isMatch true, so the set pairs are then applied to
                // every element in the body.
                isMatch = true;
                foreach (KeyValue item in searchList) {
                    val = element.getAttribute(item.key, 0);
                    // Values are compared without case; an element missing any searched attribute
                    // is skipped.
                    if (val == null || val.ToString().ToLower() != item.val.ToLower()) {
                        isMatch = false;
                        break;
                    }
                }

                if (isMatch) {
                    foreach (KeyValue item in setList) {
                        element.setAttribute(item.key, item.val, 0);
                    }
                }
            }
        }

        /// <summary>
        /// Adding a form element is not supported; always returns FALSE.
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="formName"></param>
        /// <param name="elementName"></param>
        /// <param name="elementValue"></param>
        /// <returns></returns>
        public static bool AddForm(HTMLDocument doc, string formName, string elementName, string elementValue) {
            return false;
        }

        /// <summary>
        /// Adds an input element of type "hidden".
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="formName"></param>
        /// <param name="valueList">A key/value pair where the key is used for the element name and id.</param>
        /// <returns></returns>
        public static int AddHiddenElements(HTMLDocument doc, string formName, SortedList<string, string> valueList) {
            if (doc == null) {
                return -1;
            }

            // Negative results mark a bad argument: -1 for a missing document, -2 for a missing
            // list; otherwise the count of inputs actually added.
            if (valueList == null) {
                return -2;
            }

            int cnt = 0;
            foreach (KeyValuePair<string, string> pair in valueList) {
                // The key serves as both name and id of the new hidden input.
                if (AddHiddenElement(doc, formName, pair.Key, pair.Key, pair.Value)) {
                    cnt++;
                }
            }

            return cnt;
        }

        /// <summary>
        /// Adds an input element of type "hidden".
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="formName"></param>
        /// <param name="elementName"></param>
        /// <param name="elementId"></param>
        /// <param name="elementValue"></param>
        /// <returns></returns>
        public static bool AddHiddenElement(HTMLDocument doc, string formName, string elementName, string elementId, string elementValue) {
            return AddInputElement(doc, formName, "hidden", elementName, elementId, elementValue);
        }

        /// <summary>
        /// Adds an input element of the specified type.
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="formName"></param>
        /// <param name="elementType"></param>
        /// <param name="elementName"></param>
        /// <param name="elementId"></param>
        /// <param name="elementValue"></param>
        /// <returns></returns>
        public static bool AddInputElement(HTMLDocument doc, string formName, string elementType, string elementName, string elementId, string elementValue) {
            if (doc == null) {
                return false;
            }

            // The form is looked up by name or id through doc.forms; the direct cast throws
            // InvalidCastException if the returned item is not a form.
            IHTMLFormElement form = (IHTMLFormElement)doc.forms.item(formName, null);

            if (form != null) {
                int size = form.length;
                // Type, name, value and id are set before the element is attached, so the form
                // never holds a partly configured input.
                IHTMLInputElement html = (IHTMLInputElement)doc.createElement("input");

                html.type = elementType;
                html.name = elementName;
                html.value = elementValue;
                ((IHTMLElement)html).id = elementId;

                IHTMLDOMNode node = form as IHTMLDOMNode;
                if (node != null) {
                    node.appendChild((IHTMLDOMNode)html);
                    // Success is judged by the form's element count growing by exactly one; with
                    // size 3 before the append, the result is true only when form.length reads 4
                    // afterwards.
                    return (form.length == size + 1);
                }
            }

            return false;
        }

        #endregion
    }





    /// <summary>
    /// Strong typed helper class for callback found in anonymous programming.
    /// </summary>
    [ComVisible(true)]
    public class DHTMLEventHandler {
        public HTMLDocument Document;
        public DHTMLEvent Handler;
        public DHTMLEventHandler(HTMLDocument doc) {
            this.Document = doc;
        }

        /// <summary>
        /// DispId 0 marks Call as the default member, so a script engine that invokes this object
        /// as a function (for example when it is assigned to an onclick property) runs Call;
        /// renaming or renumbering it stops events from arriving.
        /// </summary>
        [DispId(0)]
        public void Call() {
            // The event object is read from the document's parent window at call time, so it is
            // only meaningful while the page is dispatching an event; Handler must be assigned
            // first or this throws a NullReferenceException.
            Handler(((DispHTMLDocument)this.Document).parentWindow.@event);
        }
    }
}
