/*
 * Static helpers that read and change an mshtml document from managed code: finding elements by
 * id, name or wrapper type, reading and writing form fields, selects, radios and checkboxes,
 * styling, clicking, scrolling, running script and adding inputs to forms. Most public methods
 * return a neutral result (null, false, -1 or nothing) when the document is null and otherwise
 * work through the document's DispHTMLDocument view. Input scans go through GetDocumentElements
 * with the wrapper type name "HTMLInputElementClass", and the per-type readers are thin wrappers
 * over GetInputElementsByForm and GetInputElementsByFormEx. Bulk writers such as SetInputDataToDoc
 * and AddHiddenElements delegate to SetElementValue, SetSelectValue and AddInputElement. Names,
 * types and values are mostly compared without case through ToLower.
 */
using System;
using System.Collections.Generic;
using mshtml;

namespace Rendazo.Zalbenix.DHtml
{
    /// <summary>
    /// Summary description for DhtmlUtils.
    /// </summary>
    public static class DHtmlUtils
    {
        /// <summary>
        /// Attribute name and value pair; UpdateAttributes reads lists of these both as match
        /// conditions and as the values to write.
        /// </summary>
        public struct KeyValue
        {
            public string key;
            public string val;

            public KeyValue(string key, string val)
            {
                this.key = key;
                this.val = val;
            }
        }

        /// <summary>
        /// Submits document by a given form.
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="formName"></param>
        /// <returns></returns>
        public static bool Submit(HTMLDocument doc, string formName)
        {
            if (doc == null)
            {
                return false;
            }

            // body.all walks every element under the body in document order, so the first form
            // whose name matches is the one submitted.
            IHTMLElementCollection elementCollection = ((DispHTMLDocument)doc).body.all as IHTMLElementCollection;
            if (elementCollection != null && elementCollection.length > 0)
            {
                IHTMLFormElement form = null;

                foreach (IHTMLElement element in elementCollection)
                {
                    // Elements that are not forms fail the cast and are passed over.
                    if ((form = element as IHTMLFormElement) != null)
                    {
                        // An empty or null form name matches the first form found. Names compare
                        // case-insensitively; a form with no name attribute matches only an empty name.
                        if ((string.IsNullOrEmpty(formName) || (form.name != null && form.name.ToLower() == formName.ToLower())) == true)
                        {
                            try
                            {
                                // Any exception from submit is swallowed and reported as false;
                                // the loop does not go on to a later form with the same name.
                                form.submit();
                                return true;
                            }
                            catch
                            {
                                return false;
                            }
                        }
                    }
                }
            }
            // Reached when the body has no elements, holds no form, or no form name matches.
            return false;
        }

        /// <summary>
        /// Collects elements whose runtime wrapper type name equals className without case; the
        /// input helpers in this class pass "HTMLInputElementClass" to get every input element.
        /// Returns null for a null document or an empty body, and an empty list when elements exist
        /// but none match.
        /// </summary>
        public static List<IHTMLElement> GetDocumentElements(HTMLDocument doc, string className)
        {
            if (doc == null)
            {
                return null;
            }

            IHTMLElementCollection elementCollection = ((DispHTMLDocument)doc).body.all as IHTMLElementCollection;
            if (elementCollection != null && elementCollection.length > 0)
            {
                Type elementClass;
                List<IHTMLElement> elementList = new List<IHTMLElement>();

                foreach (IHTMLElement element in elementCollection)
                {
                    // The match uses the .NET type of the COM wrapper, not the tag name, so
                    // className has to name a wrapper class.
                    elementClass = element.GetType();
                    if (elementClass.Name.ToLower() == className.ToLower())
                    {
                        elementList.Add(element);
                    }
                }
                return elementList;
            }
            return null;
        }

        public static IHTMLElement GetElementById(HTMLDocument doc, string elementId)
        {
            if (doc == null)
            {
                return null;
            }

            // Returns whatever getElementById yields, including null when no element has that id;
            // the helpers below rely on that null.
            return ((DispHTMLDocument)doc).getElementById(elementId);
        }

        /// <summary>
        /// Checks if documnet has a Omload script
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="onloadScript"></param>
        /// <returns></returns>

        public static bool HasOnloadScript(HTMLDocument doc, ref string onloadScript)
        {
            // The ref value is reset before any check, so a false result always leaves
            // onloadScript empty.
            onloadScript = string.Empty;
            if (doc == null)
            {
                return false;
            }

            if (((DispHTMLDocument)doc).body != null)
            {
                IHTMLBodyElement body = ((DispHTMLDocument)doc).body as IHTMLBodyElement;
                if (body != null)
                {
                    object scriptOnLoad = body.onload;
                    if (scriptOnLoad != null)
                    {
                        // The handler object is turned into text with ToString; a handler whose
                        // text is empty counts as no script.
                        onloadScript = scriptOnLoad.ToString();
                    }

                    return (string.IsNullOrEmpty(onloadScript) == false);
                }
            }
            return false;
        }

        /// <summary>
        /// Returns a new list copy of the elements sharing the name attribute, or null when the
        /// document is null or nothing matches, never an empty list.
        /// </summary>
        public static List<IHTMLElement> GetElementsByName(HTMLDocument doc, string elementName)
        {
            if (doc == null)
            {
                return null;
            }
            IHTMLElementCollection elementCollection = ((DispHTMLDocument)doc).getElementsByName(elementName) as IHTMLElementCollection;
            if (elementCollection != null && elementCollection.length > 0)
            {
                List<IHTMLElement> elementList = new List<IHTMLElement>();

                foreach (IHTMLElement element in elementCollection)
                {
                    elementList.Add(element);
                }
                return elementList;
            }
            return null;
        }

        /// <summary>
        /// Reads attribute key of the element with id name. Three results are distinct: null when
        /// the document or element is missing, an empty string when the element exists but the
        /// attribute is null, otherwise the attribute's text.
        /// </summary>
        public static string GetElementValue(HTMLDocument doc, string name, string key)
        {
            if (doc == null)
            {
                return null;
            }
            IHTMLElement element = ((DispHTMLDocument)doc).getElementById(name);
            if (element != null)
            {
                object val = element.getAttribute(key, 0);
                if (val == null)
                {
                    return string.Empty;
                }
                return val.ToString();
            }
            return null;
        }

        /// <summary>
        /// True only when an element with that id exists and its disabled flag is false; a missing
        /// element or null document both give false.
        /// </summary>
        public static bool GetInputElementEnabled(HTMLDocument doc, string name)
        {
            if (doc == null)
            {
                return false;
            }
            IHTMLInputElement element = (IHTMLInputElement)((DispHTMLDocument)doc).getElementById(name);
            if (element != null)
            {
                return (element.disabled == false);
            }
            return false;
        }

        /// <summary>
        /// Returns the visible text of every selected option, not its value attribute. Null means
        /// the document is null, no element has that id, or the select has no options; an empty
        /// list means options exist but none is selected.
        /// </summary>
        public static List<string> GetSelectValue(HTMLDocument doc, string name)
        {
            if (doc == null)
            {
                return null;
            }
            IHTMLSelectElement select = (IHTMLSelectElement)((DispHTMLDocument)doc).getElementById(name);
            if (select != null)
            {
                if (select.length > 0)
                {
                    IHTMLOptionElement option;
                    List<string> selecttionList = new List<string>();

                    for (int i = 0; i < select.length; i++)
                    {
                        option = (IHTMLOptionElement)select.item(i, null);
                        if (option.selected == true)
                        {
                            selecttionList.Add(option.text);
                        }
                    }
                    return selecttionList;
                }
            }
            return null;
        }

        /// <summary>
        /// Same walk as GetSelectValue but collects each selected option's index; for options A, B,
        /// C with B and C selected the result is [1, 2].
        /// </summary>
        public static List<int> GetSelectIndex(HTMLDocument doc, string name)
        {
            if (doc == null)
            {
                return null;
            }
            IHTMLSelectElement select = (IHTMLSelectElement)((DispHTMLDocument)doc).getElementById(name);
            if (select != null)
            {
                if (select.length > 0)
                {
                    IHTMLOptionElement option;
                    List<int> selecttionList = new List<int>();

                    for (int i = 0; i < select.length; i++)
                    {
                        option = (IHTMLOptionElement)select.item(i, null);
                        if (option.selected == true)
                        {
                            selecttionList.Add(option.index);
                        }
                    }
                    return selecttionList;
                }
            }
            return null;
        }

        /// <summary>
        /// Reads the checked attribute of the element with id name and compares its text without
        /// case to "true"; any other text, a missing element or a null document gives false.
        /// </summary>
        public static bool GetCheckSelected(HTMLDocument doc, string name)
        {
            if (doc == null)
            {
                return false;
            }
            IHTMLInputElement check = (IHTMLInputElement)((DispHTMLDocument)doc).getElementById(name);
            if (check != null)
            {
                IHTMLElement element = (IHTMLElement)check;

                string selval = element.getAttribute("checked", 0).ToString();
                if (selval.ToLower() == "true")
                {
                    return true;
                }
            }
            return false;
        }


        /// <summary>
        /// Scans the elements sharing the name and returns the value of the first whose checked
        /// attribute reads "true" without case; null when none is checked or the name is unknown.
        /// </summary>
        public static string GetRadioSelect(HTMLDocument doc, string name)
        {
            HTMLDocument htmlDoc = doc as HTMLDocument;
            if (htmlDoc == null)
            {
                return null;
            }
            IHTMLElementCollection elementCollection = ((DispHTMLDocument)doc).getElementsByName(name) as IHTMLElementCollection;
            if (elementCollection != null && elementCollection.length > 0)
            {
                IHTMLInputElement inputElement;

                foreach (IHTMLElement element in elementCollection)
                {
                    if (element.getAttribute("checked", 0).ToString().ToLower() == "true")
                    {
                        inputElement = (IHTMLInputElement)element;
                        return inputElement.value;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Relies on GetElementById for the null-document check; the href changes only when the
        /// element with id targetName is an anchor, otherwise nothing happens.
        /// </summary>
        public static void SetLink(HTMLDocument doc, string linkTarget, string targetName)
        {
            IHTMLElement element = GetElementById(doc, targetName);
            if (element != null)
            {
                IHTMLAnchorElement anchor = element as IHTMLAnchorElement;
                if (anchor != null)
                {
                    anchor.href = linkTarget;
                }
            }
        }

        /// <summary>
        /// Writes statusText into the element with id targetName, as markup when isHtml is true or
        /// as plain text otherwise.
        /// </summary>
        public static void SetText(HTMLDocument doc, string statusText, string targetName, string styleString, bool isHtml)
        {
            if (doc == null)
            {
                return;
            }
            IHTMLElement element = GetElementById(doc, targetName);

            if (element != null)
            {
                if (element.style != null && string.IsNullOrEmpty(styleString) == false)
                {
                    // Assigning cssText replaces the element's whole inline style, not just the
                    // listed properties; an empty or null styleString leaves the style untouched.
                    element.style.cssText = styleString;
                }
                if (isHtml == true)
                {
                    element.innerHTML = statusText;
                }
                else
                {
                    element.innerText = statusText;
                }
            }
        }

        public static void SetWidthInPercent(HTMLDocument doc, uint widthInPercent, string targetName)
        {
            if (doc == null)
            {
                return;
            }
            IHTMLElement element = GetElementById(doc, targetName);
            if (element != null)
            {
                if (element.style != null)
                {
                    // The width is written as a percentage string, e.g. 50 becomes "50%"; the uint
                    // parameter keeps it non-negative, while values above 100 pass through as
                    // given.
                    element.style.width = widthInPercent.ToString() + "%";
                }
            }
        }

        /// <summary>
        /// When useParent is true the parent of the found element is shown or hidden instead of the
        /// element itself.
        /// </summary>
        public static void SetVisibility(HTMLDocument doc, string targetName, bool useParent, bool visible)
        {
            if (doc == null)
            {
                return;
            }
            IHTMLElement element = GetElementById(doc, targetName);
            if (element != null)
            {
                if (useParent == true)
                {
                    element = element.parentElement;
                }

                if (element.style != null)
                {
                    if (visible == true)
                    {
                        // Showing always sets display to block, so an element that was inline or
                        // laid out another way comes back as a block.
                        element.style.display = "block";
                    }
                    else
                    {
                        element.style.display = "none";
                    }
                }
            }
        }

        /// <summary>
        /// Read all hidden fields by a spezified form into a generic list.
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="formName"></param>
        /// <returns></returns>
        public static SortedList<string, string> GetHiddenFields(HTMLDocument doc, string formName, bool asId)
        {
            // Keys are input names, or ids when asId is true; a repeated key keeps the value of
            // the last matching input.
            return GetInputElementsByFormEx(doc, formName, "hidden", asId);
        }

        /// <summary>
        /// Read all buttons by a spezified form into a generic list.
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="formName"></param>
        /// <returns></returns>
        public static SortedList<string, string> GetButtons(HTMLDocument doc, string formName, bool asId)
        {
            return GetInputElementsByFormEx(doc, formName, "button", asId);
        }

        /// <summary>
        /// Read all reset buttons by a spezified form into a generic list.
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="formName"></param>
        /// <returns></returns>
        public static SortedList<string, string> GetResetButtons(HTMLDocument doc, string formName, bool asId)
        {
            return GetInputElementsByFormEx(doc, formName, "reset", asId);
        }

        /// <summary>
        /// Read all submit buttons by a spezified form into a generic list.
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="formName"></param>
        /// <returns></returns>
        public static SortedList<string, string> GetSubmitButtons(HTMLDocument doc, string formName, bool asId)
        {
            return GetInputElementsByFormEx(doc, formName, "submit", asId);
        }

        /// <summary>
        /// Read all radio buttons by a spezified form into a generic list.
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="formName"></param>
        /// <returns></returns>
        public static List<string> GetRadioButtons(HTMLDocument doc, string formName)
        {
            // Uses the list form so each radio of a group keeps its own "name=value" entry, where
            // the keyed form would keep only the last one per name; asId is fixed to false.
            return GetInputElementsByForm(doc, formName, "radio", false);
        }

        /// <summary>
        /// Read all text input fields by a spezified form into a generic list.
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="formName"></param>
        /// <returns></returns>
        public static SortedList<string, string> GetTextInputs(HTMLDocument doc, string formName, bool asId)
        {
            return GetInputElementsByFormEx(doc, formName, "text", asId);
        }

        /// <summary>
        /// Read all input elements by a spezified form name and element type into a generic list.
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="formName"></param>
        /// <param name="elementType"></param>
        /// <param name="asId"></param>
        /// <returns></returns>
        public static List<string> GetInputElementsByForm(HTMLDocument doc, string formName, string elementType, bool asId)
        {
            // Returns "key=value" strings, the key being the input's name or, when asId is true,
            // its id. Example: a hidden input named sid with id s1 and value 42 gives "sid=42", or
            // "s1=42" with asId.
            List<IHTMLElement> elementList = GetDocumentElements(doc, "HTMLInputElementClass");
            if (elementList != null && elementList.Count > 0)
            {
                object value;
                IHTMLElement element;
                List<string> hiddenInputs = new List<string>();
                IHTMLInputElement inputElement;

                foreach (IHTMLElement item in elementList)
                {
                    inputElement = (IHTMLInputElement)item;
                    // The type compares without case, so elementType "Hidden" also matches hidden
                    // inputs.
                    if (inputElement.type.ToLower() == elementType.ToLower())
                    {
                        // Inputs outside any form are skipped even when formName is blank.
                        if (inputElement.form != null)
                        {
                            // A blank or whitespace-only formName accepts every form; otherwise
                            // the form's name must match without case and unnamed forms are
                            // skipped.
                            if (((inputElement.form.name != null && inputElement.form.name.ToLower() == formName.ToLower()) || formName.Trim() == string.Empty) == true)
                            {
                                // Inputs with no name attribute are skipped even when asId asks
                                // for ids in the output.
                                if (inputElement.name != null)
                                {
                                    element = (IHTMLElement)inputElement;
                                    value = element.getAttribute("value", 0);
                                    // A missing value attribute is written as an empty value, e.g.
                                    // "sid=".
                                    if (value == null)
                                    {
                                        value = string.Empty;
                                    }
                                    if (asId == true)
                                    {
                                        hiddenInputs.Add(element.id + "=" + value.ToString());
                                    }
                                    else
                                    {
                                        hiddenInputs.Add(inputElement.name + "=" + value.ToString());
                                    }
                                }
                            }
                        }
                    }
                }
                // An empty result is returned as null, so callers see null both for no inputs at
                // all and for no matching inputs.
                if (hiddenInputs.Count > 0)
                {
                    return hiddenInputs;
                }
            }
            return null;
        }

        /// <summary>
        /// Read all input elements by a spezified form name and element type into a generic sorted list.
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="formName"></param>
        /// <param name="elementType"></param>
        /// <param name="asId"></param>
        /// <returns></returns>
        public static SortedList<string, string> GetInputElementsByFormEx(HTMLDocument doc, string formName, string elementType, bool asId)
        {
            // Same filtering as GetInputElementsByForm, but results go into a SortedList keyed by
            // name or id, so entries come back ordered by key rather than in document order.
            List<IHTMLElement> elementList = GetDocumentElements(doc, "HTMLInputElementClass");
            if (elementList != null && elementList.Count > 0)
            {
                object value;
                IHTMLElement element;
                SortedList<string, string> hiddenInputs = new SortedList<string, string>();
                IHTMLInputElement inputElement;

                foreach (IHTMLElement item in elementList)
                {
                    inputElement = (IHTMLInputElement)item;
                    if (inputElement.type.ToLower() == elementType.ToLower())
                    {
                        if (inputElement.form != null)
                        {
                            if (((inputElement.form.name != null && inputElement.form.name.ToLower() == formName.ToLower()) || formName.Trim() == string.Empty) == true)
                            {
                                if (inputElement.name != null)
                                {
                                    element = (IHTMLElement)inputElement;
                                    value = element.getAttribute("value", 0);
                                    if (value == null)
                                    {
                                        value = string.Empty;
                                    }
                                    if (asId == true)
                                    {
                                        // Two matched inputs with the same id (or same name, e.g.
                                        // radio groups) share one entry: the later one's value.
                                        hiddenInputs[element.id] = value.ToString();
                                    }
                                    else
                                    {
                                        hiddenInputs[inputElement.name] = value.ToString();
                                    }
                                }
                            }
                        }
                    }
                }
                if (hiddenInputs.Count > 0)
                {
                    return hiddenInputs;
                }
            }
            return null;
        }

        /// <summary>
        /// Switches the page into or out of a busy look: the body cursor becomes "wait", or its
        /// inline cursor is cleared; when setElements is true, every button and submit input also
        /// gets the wait or default cursor and is disabled while waiting and enabled afterwards.
        /// </summary>
        public static void SetDocWaitStatus(HTMLDocument doc, bool setElements, bool isWait)
        {
            if (doc == null)
            {
                return;
            }

            // Without a body nothing is changed, the buttons included.
            if (((DispHTMLDocument)doc).body != null)
            {
                if (isWait == true)
                {
                    ((DispHTMLDocument)doc).body.style.cursor = "wait";
                }
                else
                {
                    ((DispHTMLDocument)doc).body.style.cursor = null;
                }

                if (setElements == true)
                {
                    // Inputs are gathered by wrapper type the same way the form readers collect
                    // them.
                    List<IHTMLElement> elementList = GetDocumentElements(doc, "HTMLInputElementClass");
                    if (elementList != null && elementList.Count > 0)
                    {
                        IHTMLInputElement element;

                        foreach (IHTMLElement item in elementList)
                        {
                            element = item as IHTMLInputElement;
                            if (element != null)
                            {
                                // The type is compared exactly, without lowercasing, against
                                // "button" and "submit".
                                if (element.type == "button" || element.type == "submit")
                                {

                                    if (element.type == "button" || element.type == "submit")
                                    {
                                        if (isWait == true)
                                        {
                                            (element as IHTMLElement).style.cursor = "wait";
                                        }
                                        else
                                        {
                                            (element as IHTMLElement).style.cursor = "default";
                                        }
                                        // disabled follows isWait, so buttons disabled by other
                                        // code are enabled again when the wait ends.
                                        element.disabled = isWait;
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Sets attribute key on the element with id name and returns whether that element exists;
        /// a null document returns false without a lookup.
        /// </summary>
        public static bool SetElementValue(HTMLDocument doc, string name, string key, string value)
        {
            if (doc == null)
            {
                return false;
            }
            IHTMLElement element = ((DispHTMLDocument)doc).getElementById(name);
            if (element != null)
            {
                element.setAttribute(key, value, 0);
            }
            return (element != null);
        }

        public static void SetInputElementEnabled(HTMLDocument doc, string name, bool disabled)
        {
            if (doc == null)
            {
                return;
            }
            IHTMLInputElement element = (IHTMLInputElement)((DispHTMLDocument)doc).getElementById(name);
            if (element != null)
            {
                element.disabled = !(disabled);
            }
        }

        /// <summary>
        /// Checks every element sharing the name whose value equals selectValue without case by
        /// setting its checked attribute to "true"; elements with other values are not touched
        /// here.
        /// </summary>
        public static void SetRadioSelect(HTMLDocument doc, string name, string selectValue)
        {
            if (doc == null)
            {
                return;
            }
            IHTMLElementCollection elementCollection = (IHTMLElementCollection)((DispHTMLDocument)doc).getElementsByName(name);
            if (elementCollection != null && elementCollection.length > 0)
            {
                IHTMLElement element;

                foreach (IHTMLInputElement item in elementCollection)
                {
                    if (item.value.ToLower() == selectValue.ToLower())
                    {
                        element = (IHTMLElement)item;
                        element.setAttribute("checked", "true", 0);
                    }
                }
            }
        }

        public static void SetSelectIndex(HTMLDocument doc, string name, int index)
        {
            if (doc == null)
            {
                return;
            }
            IHTMLSelectElement select = (IHTMLSelectElement)((DispHTMLDocument)doc).getElementById(name);
            if (select != null)
            {
                select.selectedIndex = index;
            }
        }

        /// <summary>
        /// Selects every option whose text equals selectValue without case; options that do not
        /// match keep their current state, and a missing select is ignored.
        /// </summary>
        public static void SetSelectValue(HTMLDocument doc, string name, string selectValue)
        {
            if (doc == null)
            {
                return;
            }
            IHTMLSelectElement select = (IHTMLSelectElement)((DispHTMLDocument)doc).getElementById(name);
            if (select != null)
            {
                IHTMLOptionElement option;

                for (int i = 0; i < select.length; i++)
                {
                    option = (IHTMLOptionElement)select.item(i, null);
                    if (option.text.ToLower() == selectValue.ToLower())
                    {
                        option.selected = true;
                    }
                }
            }
        }

        /// <summary>
        /// Sets the selection to the options whose text appears in selectValues. Each visited
        /// option is written true or false, so earlier choices are cleared; a null or empty list
        /// restores each option's defaultSelected state instead.
        /// </summary>
        public static void SetSelectValue(HTMLDocument doc, string name, List<string> selectValues)
        {
            if (doc == null)
            {
                return;
            }
            IHTMLSelectElement select = (IHTMLSelectElement)((DispHTMLDocument)doc).getElementById(name);
            if (select != null)
            {
                bool isSelected;
                IHTMLOptionElement option;

                for (int i = 0; i < select.length; i++)
                {
                    option = (IHTMLOptionElement)select.item(i, null);

                    if (selectValues == null || selectValues.Count == 0)
                    {
                        isSelected = option.defaultSelected;
                    }
                    else
                    {
                        // Option text is compared with the list entries without case.
                        isSelected = (selectValues.FindIndex(v => String.Equals(v, option.text, StringComparison.OrdinalIgnoreCase)) >= 0);
                    }

                    // Example: a single select with options A, B, C and selectValues ["b"] sets A
                    // false, B true and then returns, so C is never visited and keeps its state.
                    option.selected = isSelected;

                    // if select has no multiple then we just need one option selected, so exit
                    if (isSelected == true && select.multiple == false)
                    {
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Treats each key as an element id and writes its value into that element's value
        /// attribute through SetElementValue; ids with no element are skipped because the returned
        /// bool is ignored.
        /// </summary>
        public static void SetInputDataToDoc(HTMLDocument doc, SortedList<string, string> inputData)
        {
            if (doc == null)
            {
                return;
            }

            if (inputData.Count > 0)
            {
                foreach (KeyValuePair<string, string> input in inputData)
                {
                    SetElementValue(doc, input.Key, "value", inputData[input.Key].ToString());
                }
            }
        }

        /// <summary>
        /// Each key is the id of a select and each value the option text to pick through the
        /// single-value SetSelectValue, so existing selections are added to rather than replaced.
        /// </summary>
        public static void SetSelectDataToDoc(HTMLDocument doc, SortedList<string, string> selectData)
        {
            if (doc == null)
            {
                return;
            }

            if (selectData.Count > 0)
            {
                foreach (KeyValuePair<string, string> input in selectData)
                {
                    SetSelectValue(doc, input.Key, selectData[input.Key].ToString());
                }
            }
        }

        /// <summary>
        /// Only an input element gets the color; any other element with that id is ignored.
        /// </summary>
        public static void SetInputElementBgColor(HTMLDocument doc, string elementId, string color)
        {
            if (doc == null)
            {
                return;
            }
            IHTMLInputElement element = ((DispHTMLDocument)doc).getElementById(elementId) as IHTMLInputElement;
            if (element != null)
            {
                IHTMLElement ele = element as IHTMLElement;
                if (ele.style != null)
                {
                    ele.style.backgroundColor = color;
                }
            }
        }

        /// <summary>
        /// Applies the color to every input element in the body, whatever its type or form.
        /// </summary>
        public static void SetInputElementsBgColor(HTMLDocument doc, string color)
        {
            if (doc == null)
            {
                return;
            }

            List<IHTMLElement> elementList = GetDocumentElements(doc, "HTMLInputElementClass");
            if (elementList != null)
            {
                IHTMLInputElement element;

                foreach (IHTMLElement item in elementList)
                {
                    element = (IHTMLInputElement)item;
                    if ((element as IHTMLElement).style != null)
                    {
                        (element as IHTMLElement).style.backgroundColor = color;
                    }
                }
            }
        }

        #region Script-Artikel

        /// <summary>
        /// Runs script in the document's window through execScript, with scriptName passed as the
        /// language name, and casts the result to string.
        /// </summary>
        public static string InvokeScript(HTMLDocument doc, string script, string scriptName)
        {
            if (doc == null)
            {
                return null;
            }
            HTMLWindow2 win = ((DispHTMLDocument)doc).parentWindow as HTMLWindow2;
            if (win != null)
            {
                object resVal = null;
                resVal = ((DispHTMLWindow2)win).execScript(script, scriptName);
                return ((string)resVal);
            }
            return null;
        }

        public static string InvokeJavaScript(HTMLDocument doc, string script)
        {
            // The three wrappers differ only in the language name handed to execScript.
            return InvokeScript(doc, script, "javascript");
        }

        public static string InvokeJScript(HTMLDocument doc, string script)
        {
            return InvokeScript(doc, script, "jscript");
        }

        public static string InvokeVBScript(HTMLDocument doc, string script)
        {
            return InvokeScript(doc, script, "vbscript");
        }

        /// <summary>
        /// Matches on the input's value, which for buttons is the caption, not on its name
        /// attribute; the first input whose value equals name without case is clicked and the scan
        /// stops.
        /// </summary>
        public static void ClickInputElementByName(HTMLDocument doc, string name)
        {
            if (doc == null)
            {
                return;
            }
            List<IHTMLElement> elementList = GetDocumentElements(doc, "HTMLInputElementClass");
            if (elementList != null && elementList.Count > 0)
            {
                IHTMLInputElement element;

                foreach (IHTMLElement item in elementList)
                {
                    element = (IHTMLInputElement)item;
                    if (element.value.ToLower() == name.ToLower())
                    {
                        (element as IHTMLElement).click();
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Clicks only the first element carrying that name attribute; the foreach with break just
        /// reads the first item of the collection.
        /// </summary>
        public static void ClickElementByName(HTMLDocument doc, string name)
        {
            if (doc == null)
            {
                return;
            }
            IHTMLElementCollection elementList = ((DispHTMLDocument)doc).getElementsByName(name) as IHTMLElementCollection;
            if (elementList != null)
            {
                if (elementList.length > 0)
                {
                    foreach (IHTMLElement item in elementList)
                    {
                        item.click();
                        break;
                    }
                }
            }
        }

        public static void ClickElementById(HTMLDocument doc, string id)
        {
            if (doc == null)
            {
                return;
            }
            IHTMLElement element = ((DispHTMLDocument)doc).getElementById(id) as IHTMLElement;
            if (element != null)
            {
                element.click();
            }
        }

        /// <summary>
        /// Scrolls the first element with that name into view; passing false aligns the element's
        /// bottom with the bottom of the visible area.
        /// </summary>
        public static void ScrollIntoViewByName(HTMLDocument doc, string name)
        {
            if (doc == null)
            {
                return;
            }
            IHTMLElementCollection elementList = ((DispHTMLDocument)doc).getElementsByName(name) as IHTMLElementCollection;
            if (elementList != null)
            {
                if (elementList.length > 0)
                {
                    foreach (IHTMLElement item in elementList)
                    {
                        item.scrollIntoView(false);
                        break;
                    }
                }
            }
        }

        public static void ScrollIntoViewById(HTMLDocument doc, string id)
        {
            if (doc == null)
            {
                return;
            }
            IHTMLElement element = ((DispHTMLDocument)doc).getElementById(id) as IHTMLElement;
            if (element != null)
            {
                element.scrollIntoView(false);
            }
        }

        /// <summary>
        /// For each element under the body, checks that every searchList attribute reads, without
        /// case, as the given value; when all match, writes every setList pair onto that element.
        /// </summary>
        public static void UpdateAttributes(HTMLDocument doc, List<KeyValue> searchList, List<KeyValue> setList)
        {
            if (doc == null)
            {
                return;
            }
            IHTMLElementCollection elementCollection = ((DispHTMLDocument)doc).body.all as IHTMLElementCollection;
            if (elementCollection != null)
            {
                object val = string.Empty;
                bool bMatch;

                foreach (IHTMLElement ele in elementCollection)
                {
                    bMatch = true;

                    #region Search-matching-Attributes

                    // An empty searchList leaves bMatch true, so setList is then written to every
                    // element in the body.
                    foreach (KeyValue kvs in searchList)
                    {
                        val = ele.getAttribute(kvs.key, 0);
                        // A missing attribute counts as a mismatch. Example: searchList [(type,
                        // hidden)] matches type="HIDDEN" but not an element without a type
                        // attribute.
                        if (val == null || val.ToString().ToLower() != kvs.val.ToLower())
                        {
                            bMatch = false;
                            break;
                        }
                    }

                    #endregion

                    #region Attribute-update

                    if (bMatch == true)
                    {
                        foreach (KeyValue kvs in setList)
                        {
                            // setAttribute replaces any existing value of that attribute on the
                            // matched element.
                            ele.setAttribute(kvs.key, kvs.val, 0);
                        }
                    }

                    #endregion
                }
            }
        }

        public static bool SetFormAction(HTMLDocument doc, string formName, string action)
        {
            // No target is written, because SetFormAttributes skips an empty target.
            return SetFormAttributes(doc, formName, string.Empty, action, string.Empty);
        }

        public static bool SetFormAction(HTMLDocument doc, string formName, string action, string method)
        {
            return SetFormAttributes(doc, formName, string.Empty, action, method);
        }

        /// <summary>
        /// Requires a non-empty action and returns whether at least one form was changed.
        /// </summary>
        public static bool SetFormAttributes(HTMLDocument doc, string formName, string target, string action, string method)
        {
            if (doc == null)
            {
                return false;
            }
            if (string.IsNullOrEmpty(action) == true)
            {
                return false;
            }

            int count = 0;

            IHTMLElementCollection forms = ((DispHTMLDocument)doc).forms as IHTMLElementCollection;
            if (forms != null)
            {
                if (forms.length > 0)
                {
                    IHTMLFormElement form = null;

                    for (int i = 0; i < forms.length; i++)
                    {
                        form = (forms.item(i, null)) as IHTMLFormElement;
                        if (form != null)
                        {
                            // An empty formName updates every form in the document, not just the
                            // first as Submit does; otherwise every form whose name matches
                            // without case is updated.
                            if ((formName == string.Empty || (form.name != null && form.name.ToLower() == formName.ToLower())) == true)
                            {
                                form.action = action;
                                // Target and method are written only when given, so empty values
                                // keep the form's existing ones.
                                if (string.IsNullOrEmpty(target) == false)
                                {
                                    form.target = target;
                                }
                                if (string.IsNullOrEmpty(method) == false)
                                {
                                    form.method = method;
                                }
                                count++;
                            }
                        }
                    }
                }
            }
            return (count > 0);
        }

        /// <summary>
        /// Walks the form's controls by position and returns the first input whose name equals
        /// elementName without case; null for a null form, an empty name or no match.
        /// </summary>
        public static IHTMLInputElement GetFormInputElement(IHTMLFormElement formElement, string elementName)
        {
            if (formElement == null)
            {
                return null;
            }
            if (string.IsNullOrEmpty(elementName) == true)
            {
                return null;
            }

            bool bFound = false;
            IHTMLInputElement inputField;

            for (int i = 0; i < formElement.length; i++)
            {
                // Controls that are not input elements fail the cast and are skipped.
                inputField = formElement.item(i, null) as IHTMLInputElement;
                if (inputField != null)
                {
                    // A field without a name attribute never matches.
                    bFound = (inputField.name != null && inputField.name.ToLower() == elementName.ToLower());
                    if (bFound == true)
                    {
                        return inputField;
                    }
                }
            }

            return null;
        }

        public static bool AddForm(HTMLDocument doc, string formName, string elementName, string elementValue)
        {
            return false;
        }

        /// <summary>
        /// Adds or updates one hidden input per entry, using the key as both name and id and the
        /// value as its value. Returns -1 for a null document, -2 for a null list, otherwise the
        /// number of inputs newly appended.
        /// </summary>
        public static int AddHiddenElements(HTMLDocument doc, string formName, SortedList<string, string> valueList)
        {
            if (doc == null)
            {
                return -1;
            }
            if (valueList == null)
            {
                return -2;
            }

            int count = 0;

            foreach (KeyValuePair<string, string> kvp in valueList)
            {
                // AddHiddenElement returns false when it only updates an existing field, so
                // updates are not counted. Example: with an existing field a, entries {a:1, b:2}
                // update a, append b and return 1.
                if (AddHiddenElement(doc, formName, kvp.Key, kvp.Key, kvp.Value) == true)
                {
                    count++;
                }
            }

            return count;
        }

        public static bool AddHiddenElement(HTMLDocument doc, string formName, string elementName, string elementId, string elementValue)
        {
            return AddInputElement(doc, formName, "hidden", elementName, elementId, elementValue);
        }

        /// <summary>
        /// Targets the form named formName, or the first form when formName is empty or no form has
        /// that name. If the form already holds an input named elementName, only its value is
        /// updated and false is returned; otherwise a new input is built and appended, and true
        /// means the form grew by exactly one control.
        /// </summary>
        public static bool AddInputElement(HTMLDocument doc, string formName, string elementType, string elementName, string elementId, string elementValue)
        {
            if (doc == null)
            {
                return false;
            }

            IHTMLFormElement formItem = null;

            if (formName != string.Empty)
            {
                // forms.item with a string looks the form up by that name.
                formItem = (IHTMLFormElement)(((DispHTMLDocument)doc).forms.item(formName, null)) as IHTMLFormElement;
            }
            if (formItem == null)
            {
                // The fallback to the first form also applies when the named lookup finds nothing.
                formItem = (IHTMLFormElement)(((DispHTMLDocument)doc).forms.item(0, null)) as IHTMLFormElement;
            }

            if (formItem != null)
            {
                // The length before appending is kept so the append can be confirmed afterwards.
                int count = formItem.length;
                IHTMLInputElement hidden = GetFormInputElement(formItem, elementName);
                if (hidden == null)
                {
                    // The new element is fully configured before it is attached to the form.
                    IHTMLInputElement hiddenInput = (IHTMLInputElement)((DispHTMLDocument)doc).createElement("input");
                    hiddenInput.type = elementType;
                    hiddenInput.name = elementName;
                    hiddenInput.value = elementValue;
                    (hiddenInput as IHTMLElement).id = elementId;

                    IHTMLDOMNode formNode = formItem as IHTMLDOMNode;
                    if (formNode != null)
                    {
                        formNode.appendChild(hiddenInput as IHTMLDOMNode);
                        // Example: a form with 3 controls must report 4 after the append to return
                        // true; any other length gives false.
                        return (formItem.length == ++count);
                    }
                }
                else
                {
                    // The existing field keeps its type and id; only its value changes.
                    hidden.value = elementValue;
                }
            }
            return false;
        }

        #endregion
    }
}
