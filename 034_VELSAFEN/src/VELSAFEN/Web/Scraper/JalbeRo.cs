/*
 * Logs in to a web site with HtmlAgilityPack and builds a map of page nodes that later calls load
 * and check. The first ScrapePage call fills and posts a login form and scans the response for
 * error text. It then finds the account table, reads the current date and collects labelled nodes
 * into fieldNodes. Every call, including the one from Login, then loads the node stored under its
 * key and checks that page's text. The instance fields carry state between steps: currentDocument
 * is replaced by each Load or Post, and isAlternateLayout switches most lookups to a second
 * selector.
 */
using System;
using System.Collections.Generic;
using System.Web;

using HtmlAgilityPack;
using HtmlAgilityPackExtensions;
using ScraperErrors;
using App.Failures;

namespace VELSAFEN.Web.Scraper
{
	public partial class JalbeRo : BACWebScraper
	{
		/// <summary>
		/// Runs the login sequence once, when hasLoadedAccountPage is false. It rebuilds fieldNodes
		/// when the layout is alternate or when the map is empty. It then maps s to an expected
		/// text, loads fieldNodes[s] and verifies that text. An unknown s throws before anything is
		/// loaded.
		/// </summary>
		private void ScrapePage(String s)
		{
		  // These two values label every PairedDataException this method raises, so failures can
		  // be traced back here.
		  string called_from = ScraperResources.StringTable.LXythNf4gK(25768);
			string source = ScraperResources.StringTable.LXythNf4gK(25836);
						
			if ( !hasLoadedAccountPage )
			{
				currentDocument = Load(loginPageUrl);
				
				// The node must exist, and its HTML-decoded text must equal a fixed table string
				// exactly; otherwise the login form is not the expected page.
				HtmlNode profileNode = SelectRequiredNodeOrFail(ScraperResources.StringTable.LXythNf4gK(25848), source, called_from, ScraperResources.StringTable.LXythNf4gK(25860));
				if (Utilities.HtmlDecode(profileNode.InnerText) != ScraperResources.StringTable.LXythNf4gK(25896))
				{
					throw new PairedDataException(source, called_from, ScraperResources.StringTable.LXythNf4gK(25940));
				}
		
				profileNode = SelectRequiredNodeOrFail(ScraperResources.StringTable.LXythNf4gK(25982), source, called_from, ScraperResources.StringTable.LXythNf4gK(26056));

				// The three substrings below need exactly 12 characters, and a shorter ID would
				// make Substring throw. For example, "123456789012" splits into "123", "4567890"
				// and "12".
				if (contact.UserID.Length != 12)
				{
					throw new PairedDataException(ScraperResources.StringTable.LXythNf4gK(26096), ScraperResources.StringTable.LXythNf4gK(26108));
				}

				// Each form field is found by id and has its attribute set in the loaded document,
				// so the Post below sends these values.
				SelectRequiredElementById(ScraperResources.StringTable.LXythNf4gK(26402), source, called_from, ScraperResources.StringTable.LXythNf4gK(26418)).SetAttributeValue(ScraperResources.StringTable.LXythNf4gK(26468), contact.UserID.Substring(0, 3));
				SelectRequiredElementById(ScraperResources.StringTable.LXythNf4gK(26482), source, called_from, ScraperResources.StringTable.LXythNf4gK(26500)).SetAttributeValue(ScraperResources.StringTable.LXythNf4gK(26552), contact.UserID.Substring(3, 7));
				SelectRequiredElementById(ScraperResources.StringTable.LXythNf4gK(26566), source, called_from, ScraperResources.StringTable.LXythNf4gK(26590)).SetAttributeValue(ScraperResources.StringTable.LXythNf4gK(26648), contact.UserID.Substring(10, 2));
				// The fourth field takes its value from the security parameters rather than from
				// the user ID.
				SelectRequiredElementById(ScraperResources.StringTable.LXythNf4gK(26662), source, called_from, ScraperResources.StringTable.LXythNf4gK(26672)).SetAttributeValue(ScraperResources.StringTable.LXythNf4gK(26716), security.getParameter(ScraperResources.StringTable.LXythNf4gK(26730)));
				
				// SelectOption returns false when the option cannot be chosen, and the login stops
				// with a TracedException.
				if ( !new HtmlAgilityPackExtensions.HtmlSelectBox( HtmlWebScraper.SafeGetElementById( currentDocument, ScraperResources.StringTable.LXythNf4gK(26740) ) ).SelectOption( ScraperResources.StringTable.LXythNf4gK(26766) ) )
				{
					throw new TracedException(ScraperResources.StringTable.LXythNf4gK(26818));
				}
				
				// From here on currentDocument is the response to the login post, and every lookup
				// below reads that response.
				currentDocument = Post(currentDocument);

				HtmlNodeCollection loginErrorLines = currentDocument.DocumentNode.SelectNodes(ScraperResources.StringTable.LXythNf4gK(26882));

				// SelectNodes returns null rather than an empty collection when nothing matches,
				// so this check is needed before the loop.
				if ( loginErrorLines != null )
				{
					foreach (HtmlNode errorLineNode in loginErrorLines)
					{
						if (Utilities.HtmlDecode(errorLineNode.InnerText).IndexOf(ScraperResources.StringTable.LXythNf4gK(26894)) != -1)
						{
							// The message is expected in the next element sibling, and one
							// intervening text node, such as whitespace, is skipped. A second text
							// node is not skipped.
							HtmlNode messageLine = errorLineNode.NextSibling;
							if (messageLine != null && messageLine.NodeType == HtmlNodeType.Text)
							{
								messageLine = messageLine.NextSibling;
							}

							if (messageLine == null)
							{
								throw new PairedDataException(source, ScraperResources.StringTable.LXythNf4gK(26946), ScraperResources.StringTable.LXythNf4gK(27000));
							}

							string messageText = Utilities.HtmlDecode(messageLine.InnerText.Trim());

							if (string.IsNullOrEmpty(messageText))
							{
								throw new PairedDataException(source, ScraperResources.StringTable.LXythNf4gK(27056), ScraperResources.StringTable.LXythNf4gK(27110));
							}

							// The message is cut at the first occurrence of a table string, or at
							// its end when that string is absent. It is then trimmed of CR, LF,
							// tab and space before it is thrown.
							int messageTextTerminalIndex = messageText.IndexOf(ScraperResources.StringTable.LXythNf4gK(27144));
							if (messageTextTerminalIndex == -1)
							{
							  messageTextTerminalIndex = messageText.Length;                            
							}
							messageText = messageText.Substring(0, messageTextTerminalIndex - 1).Trim(new char[] { '\r', '\n', '\t', ' ' });
							string msg = ScraperResources.StringTable.LXythNf4gK(27214) + messageText;
							throw new PairedDataException(ScraperResources.StringTable.LXythNf4gK(27270), msg);
						}
					}
				}

				HtmlNode mainFormNoLogin = currentDocument.DocumentNode.SelectSingleNode(ScraperResources.StringTable.LXythNf4gK(27282));

				if (mainFormNoLogin == null)
				{
					// A second selector is tried when the first finds nothing.
					mainFormNoLogin = currentDocument.DocumentNode.SelectSingleNode(ScraperResources.StringTable.LXythNf4gK(27492));
				}

				//If page contains link to "main page without login", then parse 
				//that page instead.
				if (mainFormNoLogin != null)
				{
					// This case is recorded as a load error but does not stop scraping. The
					// account name and the decoded second line, plus descriptionSuffix, are kept
					// for reporting.
					hasLoadError = true;
					accountName = Utilities.HtmlDecode(mainFormNoLogin.InnerText);

					HtmlNode mainFormNoLoginAddrLine2 = mainFormNoLogin.SelectSingleNode(ScraperResources.StringTable.LXythNf4gK(27662));
					if (mainFormNoLoginAddrLine2 != null)
					{
						loadErrorMessage = Utilities.HtmlDecode(mainFormNoLoginAddrLine2.InnerText);
						loadErrorMessage = loadErrorMessage + descriptionSuffix;
					}

					HtmlNode mainFormLink = currentDocument.DocumentNode.SelectSingleNode(ScraperResources.StringTable.LXythNf4gK(27732));

					if (mainFormLink != null)
					{
						// With no attribute the default is empty, so Load receives SiteRoot alone.
						string mainFormURL = mainFormLink.GetAttributeValue(ScraperResources.StringTable.LXythNf4gK(27810), "");
						currentDocument = Load(SiteRoot + mainFormURL);
					}
				}
				// Three selectors are tried in order. Only a match on the second sets
				// isAlternateLayout, and a match on the third leaves it false. No match at all
				// throws.
				accountTableNode = currentDocument.DocumentNode.SelectSingleNode(ScraperResources.StringTable.LXythNf4gK(27822));

				if (accountTableNode == null)
				{
					accountTableNode = currentDocument.DocumentNode.SelectSingleNode(ScraperResources.StringTable.LXythNf4gK(27922));
					
					if (accountTableNode != null)
					{
						isAlternateLayout = true;
					}
					else
					{
						accountTableNode = currentDocument.DocumentNode.SelectSingleNode(ScraperResources.StringTable.LXythNf4gK(27976));
					}
					
					if (accountTableNode == null)
					{
						throw new PairedDataException(source, ScraperResources.StringTable.LXythNf4gK(28084), ScraperResources.StringTable.LXythNf4gK(28138));
					}
				}

				// The flag is set before the date steps, so if any later step throws, the next
				// call skips the login block entirely.
				hasLoadedAccountPage = true;

				customerName = HtmlWebScraper.DEFAULT_CUSTOMER_NAME;
				HtmlNode node_ = HtmlWebScraper.SafeSelectSingleNode( currentDocument, ScraperResources.StringTable.LXythNf4gK(28176) );

				// The selected node is handed to Load and replaces currentDocument. VerifyNodeText
				// then checks the page reached.
				currentDocument = Load(node_);
				VerifyNodeText(ScraperResources.StringTable.LXythNf4gK(28246), ScraperResources.StringTable.LXythNf4gK(28254), ScraperResources.StringTable.LXythNf4gK(28284), ScraperResources.StringTable.LXythNf4gK(28338));

				HtmlNode dayNode = currentDocument.DocumentNode.SelectSingleNode(ScraperResources.StringTable.LXythNf4gK(28376));
				HtmlNode monthNode = currentDocument.DocumentNode.SelectSingleNode(ScraperResources.StringTable.LXythNf4gK(28436));
				HtmlNode yearNode = currentDocument.DocumentNode.SelectSingleNode(ScraperResources.StringTable.LXythNf4gK(28496));

				// The alternate layout finds the date parts by element id, replacing the results
				// of the three XPath queries above.
				if (isAlternateLayout)
				{
					dayNode = currentDocument.GetElementbyId(ScraperResources.StringTable.LXythNf4gK(28556));
					monthNode = currentDocument.GetElementbyId(ScraperResources.StringTable.LXythNf4gK(28584));
					yearNode = currentDocument.GetElementbyId(ScraperResources.StringTable.LXythNf4gK(28616));
				}

				if (dayNode == null || monthNode == null || yearNode == null)
				{
					throw new PairedDataException(source, ScraperResources.StringTable.LXythNf4gK(28646), ScraperResources.StringTable.LXythNf4gK(28700));
				}

				// Each part falls back to a table string when its attribute is missing.
				// Int32.Parse throws on non-numeric text, and DateTime throws on an impossible
				// date such as month 13.
				currentDate = new DateTime(
					Int32.Parse(yearNode.GetAttributeValue(ScraperResources.StringTable.LXythNf4gK(28750), ScraperResources.StringTable.LXythNf4gK(28764))),
					Int32.Parse(monthNode.GetAttributeValue(ScraperResources.StringTable.LXythNf4gK(28770), ScraperResources.StringTable.LXythNf4gK(28784))),
					Int32.Parse(dayNode.GetAttributeValue(ScraperResources.StringTable.LXythNf4gK(28790), ScraperResources.StringTable.LXythNf4gK(28804))));
			}

			// The field map is rebuilt on every call for the alternate layout, but only while it
			// is empty for the standard layout. fieldNodes must already be non-null here for Count
			// to work.
			if (isAlternateLayout || (!isAlternateLayout && (fieldNodes.Count == 0)))
			{
				transactionTableNode = currentDocument.DocumentNode.SelectSingleNode(ScraperResources.StringTable.LXythNf4gK(28810));
			
				if (isAlternateLayout)
				{
					transactionTableNode = currentDocument.DocumentNode.SelectSingleNode(ScraperResources.StringTable.LXythNf4gK(28856)); 
				}
				if ( transactionTableNode == null)
				{
					throw new PairedDataException(source, ScraperResources.StringTable.LXythNf4gK(28936), ScraperResources.StringTable.LXythNf4gK(28990));
				}

				// The transaction table node replaces currentDocument, and all the field lookups
				// below run against the loaded result.
				currentDocument = Load(transactionTableNode);
			
				HtmlNode scriptNode = currentDocument.DocumentNode.SelectSingleNode(ScraperResources.StringTable.LXythNf4gK(29084));

				if (scriptNode == null)
				{
					throw new PairedDataException(source, ScraperResources.StringTable.LXythNf4gK(29138), ScraperResources.StringTable.LXythNf4gK(29192));
				}
				// The script text is compared raw, without HTML decoding, and must match exactly.
				if (scriptNode.InnerText != ScraperResources.StringTable.LXythNf4gK(29276))
				{
					throw new PairedDataException(source, ScraperResources.StringTable.LXythNf4gK(29294), ScraperResources.StringTable.LXythNf4gK(29348));
				}

				HtmlNodeCollection productNodeList = currentDocument.DocumentNode.SelectNodes(ScraperResources.StringTable.LXythNf4gK(29442));

				if (isAlternateLayout)
				{
					productNodeList = currentDocument.DocumentNode.SelectNodes(ScraperResources.StringTable.LXythNf4gK(29480));
				}

				// An empty product list counts as failure just like a missing one.
				if (fieldNodes == null || productNodeList == null || productNodeList.Count == 0)
				{
				  throw new PairedDataException(source, ScraperResources.StringTable.LXythNf4gK(29510), ScraperResources.StringTable.LXythNf4gK(29564));
				}         
                // A fresh dictionary is made each time, so repeated rebuilds on the alternate
                // layout do not hit duplicate-key errors from Add.
                fieldNodes = new Dictionary<string, HtmlNode>();
                fieldNodes.Add(ScraperResources.StringTable.LXythNf4gK(29654),
                  SelectRequiredNodeOrFail(ScraperResources.StringTable.LXythNf4gK(29668), source,
                                    called_from, ScraperResources.StringTable.LXythNf4gK(29816)));

        // Each field below follows the same pattern. The standard XPath is tried first and
        // replaced on the alternate layout, and a null result throws unless the field is optional.
        HtmlNode pf_grid = null;

        pf_grid = currentDocument.DocumentNode.SelectSingleNode(ScraperResources.StringTable.LXythNf4gK(29906));

        if ( isAlternateLayout )
        {
          pf_grid = currentDocument.DocumentNode.SelectSingleNode(ScraperResources.StringTable.LXythNf4gK(29964));
        }

        if (pf_grid == null)
        {
          throw new PairedDataException(source, ScraperResources.StringTable.LXythNf4gK(30022), ScraperResources.StringTable.LXythNf4gK(30076));
        }
                fieldNodes.Add(ScraperResources.StringTable.LXythNf4gK(30166), pf_grid);

                pf_grid = currentDocument.DocumentNode.SelectSingleNode(ScraperResources.StringTable.LXythNf4gK(30180));

                if ( isAlternateLayout )
                {
                  pf_grid = currentDocument.DocumentNode.SelectSingleNode(ScraperResources.StringTable.LXythNf4gK(30260));
                }

                if (pf_grid == null)
                {
                  throw new PairedDataException(source, ScraperResources.StringTable.LXythNf4gK(30340), ScraperResources.StringTable.LXythNf4gK(30394));
                }
                
                fieldNodes.Add(ScraperResources.StringTable.LXythNf4gK(30484), pf_grid);
                pf_grid = currentDocument.DocumentNode.SelectSingleNode(ScraperResources.StringTable.LXythNf4gK(30498));

                if (isAlternateLayout)
                {
                  pf_grid = currentDocument.DocumentNode.SelectSingleNode(ScraperResources.StringTable.LXythNf4gK(30576));
                }
                
                if (pf_grid == null)
                {
                  throw new PairedDataException(source, ScraperResources.StringTable.LXythNf4gK(30654), ScraperResources.StringTable.LXythNf4gK(30708));
                }
                                
                fieldNodes.Add(ScraperResources.StringTable.LXythNf4gK(30798), pf_grid);
                pf_grid = currentDocument.DocumentNode.SelectSingleNode(ScraperResources.StringTable.LXythNf4gK(30812));

                if (isAlternateLayout)
                {
                  pf_grid = currentDocument.DocumentNode.SelectSingleNode(ScraperResources.StringTable.LXythNf4gK(30880));
                }

                if (pf_grid == null)
                {
                  throw new PairedDataException(source, ScraperResources.StringTable.LXythNf4gK(30948), ScraperResources.StringTable.LXythNf4gK(31002));
                }
                
                fieldNodes.Add(ScraperResources.StringTable.LXythNf4gK(31088), pf_grid);
                pf_grid = currentDocument.DocumentNode.SelectSingleNode(ScraperResources.StringTable.LXythNf4gK(31098));

                if (isAlternateLayout)
                {
                  pf_grid = currentDocument.DocumentNode.SelectSingleNode(ScraperResources.StringTable.LXythNf4gK(31174));
                }
                
                if (pf_grid == null)
                {
                  throw new PairedDataException(source, ScraperResources.StringTable.LXythNf4gK(31250), ScraperResources.StringTable.LXythNf4gK(31304));
                }
                
                fieldNodes.Add(ScraperResources.StringTable.LXythNf4gK(31394), pf_grid);

                pf_grid = currentDocument.DocumentNode.SelectSingleNode(ScraperResources.StringTable.LXythNf4gK(31408));
				
                if (isAlternateLayout)
                {
                  pf_grid = currentDocument.DocumentNode.SelectSingleNode(ScraperResources.StringTable.LXythNf4gK(31466));
                }
                
                // This entry and the next are optional and are added only when found. A later
                // request for either key then fails at the indexer.
                if (pf_grid != null)
                {
                  fieldNodes.Add(ScraperResources.StringTable.LXythNf4gK(31524), pf_grid);
                }

                pf_grid = currentDocument.DocumentNode.SelectSingleNode(ScraperResources.StringTable.LXythNf4gK(31546));

                if ( isAlternateLayout )
                {
                  pf_grid = currentDocument.DocumentNode.SelectSingleNode(ScraperResources.StringTable.LXythNf4gK(31640));
                }
                
                if (pf_grid != null)
                {
                  fieldNodes.Add(ScraperResources.StringTable.LXythNf4gK(31734), pf_grid);
                }

                pf_grid = currentDocument.DocumentNode.SelectSingleNode(ScraperResources.StringTable.LXythNf4gK(31756));

                if (isAlternateLayout)
                {
                  pf_grid = currentDocument.DocumentNode.SelectSingleNode(ScraperResources.StringTable.LXythNf4gK(31856));
                }
                
                if (pf_grid == null)
                {
                  throw new PairedDataException(source, ScraperResources.StringTable.LXythNf4gK(31956), ScraperResources.StringTable.LXythNf4gK(32010));
                }
                
                fieldNodes.Add(ScraperResources.StringTable.LXythNf4gK(32102), pf_grid);
			}

			string expectedValue;

			// The first branch accepts two different keys, and both expect the same text. Any key
			// not listed falls through to the exception.
			if (s == ScraperResources.StringTable.LXythNf4gK(32118) || s == ScraperResources.StringTable.LXythNf4gK(32132))
			{
				expectedValue = ScraperResources.StringTable.LXythNf4gK(32258);
			}
			else if (s == ScraperResources.StringTable.LXythNf4gK(32146))
			{
				expectedValue = ScraperResources.StringTable.LXythNf4gK(32300);
			}
			else if (s == ScraperResources.StringTable.LXythNf4gK(32160))
			{
				expectedValue = ScraperResources.StringTable.LXythNf4gK(32350);
			}
			else if (s == ScraperResources.StringTable.LXythNf4gK(32174))
			{
				expectedValue = ScraperResources.StringTable.LXythNf4gK(32394);
			}
			else if (s == ScraperResources.StringTable.LXythNf4gK(32188))
			{
				expectedValue = ScraperResources.StringTable.LXythNf4gK(32424);
			}
			else if (s == ScraperResources.StringTable.LXythNf4gK(32198))
			{
				expectedValue = ScraperResources.StringTable.LXythNf4gK(32454);
			}
			else if (s == ScraperResources.StringTable.LXythNf4gK(32220))
			{
				expectedValue = ScraperResources.StringTable.LXythNf4gK(32484);
			}
			else if (s == ScraperResources.StringTable.LXythNf4gK(32242))
			{
				expectedValue = ScraperResources.StringTable.LXythNf4gK(32540);
			}
			else
			{
				// The offending key is embedded in the message between two table strings.
				throw new PairedDataException(source, called_from,
				  ScraperResources.StringTable.LXythNf4gK(32592) + s + ScraperResources.StringTable.LXythNf4gK(32644));
			}

        // The dictionary indexer throws KeyNotFoundException when s is a valid name whose node was
        // not collected, such as an optional entry that was absent.
        currentDocument = Load(fieldNodes[s]);
        // The loaded page must show expectedValue. The failure message names s so the mismatching
        // field can be identified.
        VerifyNodeText(ScraperResources.StringTable.LXythNf4gK(32654), expectedValue,
                  called_from,
                  ScraperResources.StringTable.LXythNf4gK(32662) + s + ScraperResources.StringTable.LXythNf4gK(32700));
		}

		/// <summary>
		/// Returns the first node matching xpath in currentDocument. It throws the two-argument
		/// PairedDataException when there is no match.
		/// </summary>
		private HtmlNode SelectRequiredNode(string xpath, string source, string message)
		{
			HtmlNode node = currentDocument.DocumentNode.SelectSingleNode(xpath);
			if (node == null)
			{
				throw new PairedDataException(source, message);
			}
			return node;
		}

		/// <summary>
		/// Same lookup as SelectRequiredNode, but the exception also carries the caller label
		/// passed in calledFrom.
		/// </summary>
		private HtmlNode SelectRequiredNodeOrFail(string xpath, string source, string calledFrom, string message)
		{
			HtmlNode node = currentDocument.DocumentNode.SelectSingleNode(xpath);
			if (node == null)
			{
				throw new PairedDataException(source, calledFrom, message);
			}
			return node;
		}

		/// <summary>
		/// Looks up by element id instead of XPath. Like the helpers above, it throws when nothing
		/// is found, so callers can chain on the result.
		/// </summary>
		private HtmlNode SelectRequiredElementById(string id, string source, string calledFrom, string message)
		{
			HtmlNode node = currentDocument.GetElementbyId(id);
			if (node == null)
			{
				throw new PairedDataException(source, calledFrom, message);
			}
			return node;
		}

	  /// <summary>
	  /// Logging in is one ScrapePage call with a fixed key. That call performs the one-time login
	  /// sequence and then loads and verifies that key's page.
	  /// </summary>
	  override protected void Login()
	  {
	    ScrapePage(ScraperResources.StringTable.LXythNf4gK(32710));
	  }
	}
}
