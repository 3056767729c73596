/*
 * Makes a WinForms TabControl behave as a wizard: outside design mode it answers the native
 * TCM_ADJUSTRECT message itself and cancels every tab selection the code did not request, so pages
 * change only through Next and Prev. An ordered array of tab indices (the navigation path) and a
 * position within it decide which page comes next or before. A single button panel is moved onto
 * whichever page is selected, and its button states are refreshed from that position. Next and
 * Prev clicks raise events, and the page advances only when the handler sets Success on the event
 * args.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Rendazo.Windows.Controls
{
 	public class RendazoWizardControl : System.Windows.Forms.TabControl
	{
		/// <summary>
		/// Tab index that currently holds the button panel; -1 means no page has it yet, so
		/// SetControlPanel skips the removal step.
		/// </summary>
		private int m_lastIndex = -1;
		/// <summary>
		/// Set to true by a Cancel click and exposed read-only through Cancel; the shown code does
		/// not reset it.
		/// </summary>
		private bool m_cancel;

		/// <summary>
		/// Caches that the matching property getters overwrite on every read; m_isLastPage is also
		/// read by the NavigationPath setter.
		/// </summary>
		private bool m_hasNextPage;
		private bool m_hasPrevPage;
		private bool m_isFirstPage;
		private bool m_isLastPage;

		/// <summary>
		/// Tab indices in visiting order; when pages are added or removed it is rebuilt as 0..n-1
		/// if its length no longer matches the page count.
		/// </summary>
		private int[] m_navigationPath;
		/// <summary>
		/// Index into m_navigationPath, not a tab index; with path {0,2,3} and the third tab
		/// selected this is 1.
		/// </summary>
		private int m_navigationPos;

		/// <summary>
		/// Gate checked by OnSelecting and TabPageValidation; only SelectTabIndex opens it, and
		/// only for the duration of one assignment.
		/// </summary>
		private bool m_tabCanChange;

		/// <summary>
		/// When false, SetControlButtonStatus enables Cancel, Next and Prev regardless of position.
		/// </summary>
		protected bool m_autoDisableButtons = true;
		protected bool m_hideNavigationsButton;
		protected Color m_controlPanelBackColor = Color.Transparent;

		public RendazoWizardControlPanel ControlPanel = null;

		public RendazoWizardControl()
			: base()
		{
			CreateControlPanel();
		}

		/// <summary>
		/// At run time TCM_ADJUSTRECT is answered with 1 and never reaches the native control; in
		/// the designer every message goes to the base class, so tabs stay clickable there.
		/// </summary>
		protected override void WndProc(ref System.Windows.Forms.Message m)
		{
			bool returnValue = false;

			if (m.Msg == 0x1328)
			{
				// TCM_ADJUSTRECT 
				if (!DesignMode)
				{
					m.Result = (System.IntPtr)1;
					returnValue = true;
				}
			}

			if (returnValue == false)
			{
				base.WndProc(ref m);
			}
		}

		/// <summary>
		/// User clicks on tabs are cancelled unless SelectTabIndex has set the gate; the designer
		/// is exempt.
		/// </summary>
		protected override void OnSelecting(TabControlCancelEventArgs e)
		{
			if (!DesignMode)
			{
				e.Cancel = !m_tabCanChange;
			}	

			base.OnSelecting(e);
		}

		protected override void OnVisibleChanged(EventArgs e)
		{
			base.OnVisibleChanged(e);
			if (Visible == true)
			{
				// Refocuses the current page and re-attaches the panel each time the control
				// becomes visible.
				ActivateTabPage(true);
			}
		}

		protected override void OnResize(EventArgs e)
		{
			base.OnResize(e);
		}

		protected override void OnSizeChanged(EventArgs e)
		{
			base.OnSizeChanged (e);
		}
		
		protected override void OnEnter(EventArgs e)
		{
			base.OnEnter (e);
			ActivateTabPage(true);
		}

		protected override void OnLayout(LayoutEventArgs levent)
		{
			base.OnLayout (levent);
		}

		protected override void OnControlAdded(ControlEventArgs e)
		{
			base.OnControlAdded (e);

			// Only a length mismatch triggers a rebuild, so a custom path is replaced by the
			// default one as soon as the page count differs from its length; path {0,2} with three
			// pages becomes {0,1,2,3} when a fourth page is added.
			if (e.Control is TabPage)
			{
				if (TabPages.Count > 0)
				{
					if (m_navigationPath == null || m_navigationPath.Length != TabPages.Count)
					{
						SetNavigationPath();
					}
				}
			}
		}

		protected override void OnControlRemoved(ControlEventArgs e)
		{
			base.OnControlRemoved (e);

			if (e.Control is TabPage)
			{
				// Rebuilt only while more than one page remains after removal.
				if (TabPages.Count > 1)
				{
					if (m_navigationPath == null || m_navigationPath.Length != TabPages.Count)
					{
						SetNavigationPath();
					}
				}
			}
		}
		
		protected override void OnSelectedIndexChanged(EventArgs e)
		{
			// Moves the panel before base raises SelectedIndexChanged, so subscribers already see
			// it on the new page.
			SetControlPanel(m_lastIndex, SelectedIndex);
			
			base.OnSelectedIndexChanged (e);

			if (DesignMode)
			{
				// In the designer the position follows the clicked tab directly, which matches the
				// default 0..n-1 path.
				m_navigationPos = SelectedIndex;
			}
			m_lastIndex = SelectedIndex;
			ActivateTabPage(false);
		}

		/// <summary>
		/// Refuses validation while no programmatic tab change is in progress, then lets
		/// subscribers overwrite e.Cancel.
		/// </summary>
		protected virtual void TabPageValidation(Object sender, CancelEventArgs e)
		{
			e.Cancel = !m_tabCanChange;

			if (OnTabPageValidation != null)
			{
				OnTabPageValidation(this, e);
			}
		}

		/// <summary>
		/// Each of these raisers forwards to its event only when there are subscribers; an override
		/// that does not call base suppresses the event.
		/// </summary>
		protected virtual	void ControlCancelButton(RendazoWizardEventArgs e)
		{
			if (OnCancelPage != null)
			{
				OnCancelPage(this, e);
			}
		}

		protected virtual	void ControlNextButton(RendazoWizardEventArgs e)
		{
			if (OnNextPage != null)
			{
				OnNextPage(this, e);
			}
		}

		protected virtual	void ControlPrevButton(RendazoWizardEventArgs e)
		{
			if (OnPrevPage != null)
			{
				OnPrevPage(this, e);
			}
		}

		protected virtual	void ControlPrevFirstPage(RendazoWizardEventArgs e)
		{
			if (OnPrevFirstPage != null)
			{
				OnPrevFirstPage(this, e);
			}
		}

		protected virtual	void ControlNextLastPage(RendazoWizardEventArgs e)
		{
			if (OnNextLastPage != null)
			{
				OnNextLastPage(this, e);
			}
		}

		/// <summary>
		/// Accepts a path only if it has at least two entries, each entry lies in 0..TabCount-1,
		/// and no entry repeats its neighbour; non-adjacent repeats such as {0,1,0} pass. The loop
		/// stops at the first bad entry and the existing path is kept; with three tabs, {0,3} stops
		/// at i=1 because 3 is not below 3.
		/// </summary>
		private void SetNavigationPath(int[] navigationPath)
		{
			bool itemsFound = false;
			bool itemsDistinct = false;

			if (navigationPath != null && navigationPath.Length > 1)
			{
				int[] newNavigationPath = new int[navigationPath.Length];

				for (int i = 0; i < navigationPath.Length; i++)
				{
					itemsFound = (navigationPath[i] < TabCount && navigationPath[i] >= 0);
					itemsDistinct = (i == navigationPath.Length-1 || (navigationPath[i] != navigationPath[i+1]));
					if (!itemsFound || !itemsDistinct)
					{
						break;
					}
					newNavigationPath[i] = navigationPath[i];
				}
				if (itemsFound == true)
				{
					if (itemsDistinct == true)
					{
						m_navigationPath = newNavigationPath;
					}
				}
			}
		}

		/// <summary>
		/// Builds the identity path 0..n-1, clamped to the page count; a length of zero or less
		/// leaves the current path unchanged.
		/// </summary>
		private void SetNavigationPath(int navigationLength)
		{
			if (navigationLength > TabPages.Count)
			{
				navigationLength = TabPages.Count;
			}
			if (navigationLength > 0)
			{
				m_navigationPath = new int[navigationLength];
				for (int i = 0; i < navigationLength; i++)
				{
					m_navigationPath[i] = i;
				}
			}
		}

		private void SetNavigationPath()
		{
			SetNavigationPath(TabPages.Count);
		}

		/// <summary>
		/// Returns the tab index one step back or forward along the path, or -1 past either end.
		/// With path {0,2,3} at position 1, a forward step gives position 2 and returns 3. storePos
		/// false only probes, so event handlers still see the old position.
		/// </summary>
		private int GetNextPageIndex(bool navigateBack, bool storePos)
		{
			int nextPos;
			
			// Get the index of next page
			if (navigateBack == true)
			{
				nextPos = m_navigationPos - 1;
			}
			else
			{
				nextPos = m_navigationPos + 1;
			}																			
			if (nextPos < m_navigationPath.Length && nextPos >= 0)
			{
				if (storePos == true)
				{
					m_navigationPos = nextPos;
				}
				return m_navigationPath[nextPos];
			}
			return -1;
		}

		/// <summary>
		/// Out-of-range indices, including -1 from GetNextPageIndex, are ignored; the finally block
		/// closes the gate even if a selection handler throws.
		/// </summary>
		private void SelectTabIndex(int index)
		{
			if (index >= 0 && index < TabCount)
			{
				try
				{
					m_tabCanChange = true;

					SelectedIndex = index;
				}
				finally
				{
					m_tabCanChange = false;
				}
			}
		}

 		/// <summary>
 		/// The panel is created here but attached to a page only by SetControlPanel; Dock Bottom
 		/// overrides the Location set below.
 		/// </summary>
 		private void CreateControlPanel()
 		{
			ControlPanel = new RendazoWizardControlPanel();  

			ControlPanel.Location = new Point(10, 10);

			// Dock the panel to the bottom of the page
 			ControlPanel.Dock = DockStyle.Bottom;
			ControlPanel.Padding = new Padding(0,0,0,0);
			ControlPanel.Height = 50;
 
			// Routes every panel button click into ControlButtonClick.
			ControlPanel.OnControlButton += new EventHandler<RendazoWizardControlPanelEventArgs>(ControlButtonClick);
		} 
		

		/// <summary>
		/// One panel instance is shared by all pages, so it is removed from the previous page
		/// before being added to the new one; an out-of-range target page leaves everything
		/// unchanged.
		/// </summary>
		private void SetControlPanel(int lastIndex, int pageIndex)
		{
			if (pageIndex >= 0 && pageIndex < TabCount)
			{
				if (lastIndex >= 0 && lastIndex < TabCount)
				{
					TabPages[lastIndex].Controls.Remove(ControlPanel);
				}
				TabPages[pageIndex].Controls.Add(ControlPanel);
				SetControlButtonStatus();
				if (ControlPanel != null)
				{
					ControlPanel.ArrangeButtons();
				}
			}
		}

		/// <summary>
		/// With auto-disable on, Next and Prev are enabled, disabled or hidden from the path
		/// position, and Cancel is left as it is.
		/// </summary>
		private void SetControlButtonStatus()
		{
			// Set the buttons
			if (ControlPanel != null)
			{
				RendazoWizardControlPanel.ControlButtonStatus buttonState;
				if (m_autoDisableButtons == false)
				{
					buttonState = RendazoWizardControlPanel.ControlButtonStatus.Enable;
					ControlPanel.SetButtonStatus(RendazoWizardControlPanel.ControlButtons.Cancel 
						| RendazoWizardControlPanel.ControlButtons.Next 
						| RendazoWizardControlPanel.ControlButtons.Prev, buttonState);
					return;
				}

				if (HasNextPage == true)
				{
					buttonState = RendazoWizardControlPanel.ControlButtonStatus.Enable;
				}
				else
				{
					if (m_hideNavigationsButton == true)
					{
						buttonState = RendazoWizardControlPanel.ControlButtonStatus.Invisible;
					}
					else
					{
						buttonState = RendazoWizardControlPanel.ControlButtonStatus.Disable;
					}
				}			
				ControlPanel.SetButtonStatus(RendazoWizardControlPanel.ControlButtons.Next, buttonState);

				if (HasPrevPage == true)
				{
					buttonState = RendazoWizardControlPanel.ControlButtonStatus.Enable;
				}
				else
				{
					if (m_hideNavigationsButton == true)
					{
						buttonState = RendazoWizardControlPanel.ControlButtonStatus.Invisible;
					}
					else
					{
						buttonState = RendazoWizardControlPanel.ControlButtonStatus.Disable;
					}
				}			
				ControlPanel.SetButtonStatus(RendazoWizardControlPanel.ControlButtons.Prev, buttonState);
			}
		}	

		/// <summary>
		/// Records the cancel and raises OnCancelPage; the selected page does not change.
		/// </summary>
		private void OnControlCancelButtonClick(RendazoWizardControlPanelEventArgs e)
		{
			m_cancel = true;

			RendazoWizardEventArgs myE = new RendazoWizardEventArgs(e.ClickedButton, IsFirstPage, IsLastPage, SelectedIndex, TabCount);

			ControlCancelButton(myE);
		}

		/// <summary>
		/// Probes the next step without moving. If one exists, OnNextPage is raised and the step is
		/// committed only when the handler sets Success; past the end, OnNextLastPage is raised
		/// instead. Nothing happens when the probed index equals the current tab.
		/// </summary>
		private void OnControlNextButtonClick(RendazoWizardControlPanelEventArgs e)
		{
			int nextPageIndex = GetNextPageIndex(false, false);

			if (nextPageIndex != SelectedIndex)
			{
				if (nextPageIndex >= 0)
				{
					RendazoWizardEventArgs myE = new RendazoWizardEventArgs(e.ClickedButton, IsFirstPage, IsLastPage, SelectedIndex, TabCount);

					ControlNextButton(myE);

					if (myE.Success == true)
					{
						// Second call with storePos true commits the position the probe computed.
						nextPageIndex = GetNextPageIndex(false, true);
						SelectTabIndex(nextPageIndex);
					}
				}
				else
				{
					// Letzte Page erreicht
					RendazoWizardEventArgs myE = new RendazoWizardEventArgs(e.ClickedButton, IsFirstPage, IsLastPage, SelectedIndex, TabCount);
					
					ControlNextLastPage(myE);
				}
			}
		}

		/// <summary>
		/// Mirror of the Next handling: a backward step raises OnPrevPage, and stepping before the
		/// first entry raises OnPrevFirstPage.
		/// </summary>
		private void OnControlPrevButtonClick(RendazoWizardControlPanelEventArgs e)
		{
			int nextPageIndex = GetNextPageIndex(true, false);
			
			if (nextPageIndex != SelectedIndex)
			{
				if (nextPageIndex >= 0)
				{
					RendazoWizardEventArgs myE = new RendazoWizardEventArgs(e.ClickedButton, IsFirstPage, IsLastPage, SelectedIndex, TabCount);
						
					ControlPrevButton(myE);
					
					if (myE.Success == true)
					{
						nextPageIndex = GetNextPageIndex(true, true);
						SelectTabIndex(nextPageIndex);
					}
				}
				else
				{
					// Erste Page erreicht (Prev-Button)
					RendazoWizardEventArgs myE = new RendazoWizardEventArgs(e.ClickedButton, IsFirstPage, IsLastPage, SelectedIndex, TabCount);

					ControlPrevFirstPage(myE);
				}
			}
		}

		/// <summary>
		/// Button types other than Cancel, Next and Prev are ignored.
		/// </summary>
		private void ControlButtonClick(Object sender, RendazoWizardControlPanelEventArgs e)
		{
			switch (e.ButtonType)
			{
				case RendazoWizardControlPanel.ControlButtonType.Cancel:
				{
					OnControlCancelButtonClick(e);
					break;
				}
				case RendazoWizardControlPanel.ControlButtonType.Next:
				{
					OnControlNextButtonClick(e);
					break;
				}
				case RendazoWizardControlPanel.ControlButtonType.Prev:
				{
					OnControlPrevButtonClick(e);
					break;
				}
				default:
				{
					break;
				}
			}	
		}

		/// <summary>
		/// Re-attaches the panel to the selected page and refreshes button states, for callers that
		/// change pages or paths themselves.
		/// </summary>
		public void SetControlPanel()
		{	
			SetControlPanel(m_lastIndex, SelectedIndex);
		}

		public void SetButtonStatus(RendazoWizardControlPanel.ControlButtons buttonsToSet, RendazoWizardControlPanel.ControlButtonStatus buttonStatus)
		{
			ControlPanel.SetButtonStatus(buttonsToSet, buttonStatus);
		}

		/// <summary>
		/// Returns whether the selected page could take focus; the panel is re-attached only when
		/// initControlPanel is true. With no pages nothing happens and false is returned.
		/// </summary>
		public bool ActivateTabPage(bool initControlPanel)
		{
			bool activated = false;

			if (TabPages.Count > 0)
			{
				if (TabPages[SelectedIndex].CanFocus == true)
				{
					TabPages[SelectedIndex].Focus();
					TabPages[SelectedIndex].CausesValidation = true;
					activated = true;
				}

				if (initControlPanel == true)
				{
					SetControlPanel();
				}
			}
			return activated;
		}

		/// <summary>
		/// These appearance properties store nothing here; they read and write the panel, and the
		/// setters write only when the value differs.
		/// </summary>
		[Browsable(true)]
		[Description("The buttons color.")]
		public Color ButtonColor
		{
			get
			{
				return ControlPanel.ButtonColor;
			}
			set
			{
				if (ControlPanel.ButtonColor != value)
				{
					ControlPanel.ButtonColor = value;
				}
			}
		}

		[Browsable(true)]
		[Description("The buttons width.")]
		public int ButtonHeight
		{
			get
			{
				return ControlPanel.ButtonHeight;
			}
			set
			{
				if (ControlPanel.ButtonHeight != value)
				{
					ControlPanel.ButtonHeight = value;
				}
			}
		}

		[Browsable(true)]
		[Description("The buttons height.")]
		public int ButtonWidth
		{
			get
			{
				return ControlPanel.ButtonWidth;
			}
			set
			{
				if (ControlPanel.ButtonWidth != value)
				{
					ControlPanel.ButtonWidth = value;
				}
			}
		}

		[Browsable(true)]
		[Description("The buttons offset.")]
		public int ButtonOffset
		{
			get
			{
				return ControlPanel.ButtonOffset;
			}
			set
			{
				if (ControlPanel.ButtonOffset != value)
				{
					ControlPanel.ButtonOffset = value;
				}
			}
		}

		[Browsable(true)]
		[Description("Place the Cancel button on the left or on the right.")]
		public RendazoWizardControlPanel.ButtonsOrderType ButtonOrder
		{
			get
			{
				return ControlPanel.ButtonOrder;
			}
			set
			{
				if (value != ControlPanel.ButtonOrder)
				{
					ControlPanel.ButtonOrder = value;
				}
			}
		}
 		[Browsable(true)]
		[Description("The buttons horizontal align.")]
		public RendazoWizardControlPanel.ButtonHorizontalAlignType ButtonHorizontalAlign
		{
			get
			{
				return ControlPanel.ButtonHorizontalAlign;
			}
			set
			{
				if (value != ControlPanel.ButtonHorizontalAlign)
				{
					ControlPanel.ButtonHorizontalAlign = value;
				}
			}
		}

		[Browsable(true)]
		[Description("The buttons vertical align.")]
		public RendazoWizardControlPanel.ButtonVerticalAlignType ButtonVerticalAlign
		{
			get
			{
				return ControlPanel.ButtonVerticalAlign;
			}
			set
			{
				if (value != ControlPanel.ButtonVerticalAlign)
				{
					ControlPanel.ButtonVerticalAlign = value;
				}
			}
		}

		[Browsable(true)]
		[Description("Show or hide the cancel button.")]
		public bool ButtonCancelVisible
		{
			get
			{
				return ControlPanel.ButtonCancelVisible;
			}
			set
			{
				if (value != ControlPanel.ButtonCancelVisible)
				{
					ControlPanel.ButtonCancelVisible = value;
				}
			}
		}
		
		[Browsable(true)]
		[Description("Color of the Button Panel.")]
		public Color ControlPanelBackColor
		{
			get
			{
				return ControlPanel.BackColor;
			}
			set
			{
				if (ControlPanel.BackColor != value)
				{
					ControlPanel.BackColor = value;
				}
			}
		}
		
		[Browsable(true)]
		[Description("All control buttons are always visible end enabled")]
		public bool AutoDisableButtons
		{
			get
			{
				return m_autoDisableButtons;
			}
			set
			{
				// Button states are refreshed at once, so the change is visible without switching
				// pages.
				if (m_autoDisableButtons != value)
				{
					m_autoDisableButtons = value;
					SetControlButtonStatus();
				}
			}
		}

		/// <summary>
		/// Raised from TabPageValidation after e.Cancel has been preset from the tab-change gate.
		/// </summary>
		[Browsable(true)]
		[Description("Fires when the tab page's validating handler is called.")]
		public event EventHandler<CancelEventArgs> OnTabPageValidation;

		[Browsable(true)]
		[Description("Fires when 'Abbrechen' button is pressed.")]
		public event EventHandler<RendazoWizardEventArgs> OnCancelPage;

		[Browsable(true)]
		[Description("Fires when 'Weiter' button is pressed.")]
		public event EventHandler<RendazoWizardEventArgs> OnNextPage;

		[Browsable(true)]
		[Description("Fires when 'Zurück' button is pressed.")]
		public event EventHandler<RendazoWizardEventArgs> OnPrevPage;
		
		[Browsable(true)]
		[Description("Fires when 'Weiter' button is pressed on the last page. AutoDisableButtons must be false.")]
		public event EventHandler<RendazoWizardEventArgs> OnNextLastPage;

		[Browsable(true)]
		[Description("Fires when 'Zurück' button is pressed on the first page.  AutoDisableButtons must be false")]
		public event EventHandler<RendazoWizardEventArgs> OnPrevFirstPage;
		

		/// <summary>
		/// The getter returns the internal array itself. The setter's path may be rejected by
		/// validation, but the position is still reset and the first tab of the resulting path is
		/// selected; assigning IsFirstPage afterwards sets the position back to 0 even when
		/// m_isLastPage moved it to the end.
		/// </summary>
		public int[] NavigationPath
		{
			get
			{
				return m_navigationPath;
			}
			set
			{
				if (value != null)
				{
					SetNavigationPath(value);
					m_navigationPos = 0;
					if( m_isLastPage )
					{
						m_navigationPos = m_navigationPath.Length - 1;
					}
					IsFirstPage = true;
				}
			}
		}

		public bool Cancel
		{
			get
			{
				return m_cancel;
			}
		}

		/// <summary>
		/// True while the position is before the last path entry; Next is enabled or disabled from
		/// this.
		/// </summary>
		public bool HasNextPage
		{
			get
			{
				m_hasNextPage = (m_navigationPos < m_navigationPath.Length-1);
				return m_hasNextPage;
			}
		}

		public bool HasPrevPage
		{
			get
			{
				m_hasPrevPage = (m_navigationPos > 0);
				return m_hasPrevPage;
			}
		}

		/// <summary>
		/// The getter compares the first path entry with SelectedIndex, not with the position.
		/// Setting true jumps to the first path entry at position 0; setting false does nothing.
		/// </summary>
		public bool IsFirstPage
		{
			get
			{
				m_isFirstPage = (m_navigationPath.Length > 0 && m_navigationPath[0] == SelectedIndex);
				return m_isFirstPage;
			}
			set
			{
				if (value == true)
				{
					int selectedPage = 0;
					int selectedPos = 0;
					if (m_navigationPath.Length > 0)
					{
						selectedPage = m_navigationPath[selectedPos];
					}
					// The last-page cache is set to true only when a single page exists.
					m_isLastPage = (TabPages.Count == 1);
					m_navigationPos = selectedPos;
					
					SelectTabIndex(selectedPage);
					ActivateTabPage(false);
				}
			}
		}

		/// <summary>
		/// Setting true jumps to the last path entry and moves the position to its end; setting
		/// false does nothing.
		/// </summary>
		public bool IsLastPage
		{
			get
			{
				m_isLastPage = (m_navigationPath.Length > 0 && m_navigationPath[m_navigationPath.Length-1] == SelectedIndex);
				return m_isLastPage;
			}
			set
			{
				if (value == true)
				{
					int selectedPage = 0;
					int selectedPos = 0;
					if (m_navigationPath.Length > 0)
					{
						selectedPos = m_navigationPath.Length-1;
						selectedPage = m_navigationPath[selectedPos];
					}
					m_isFirstPage= (TabPages.Count == 1);
					m_navigationPos = selectedPos;
					
					SelectTabIndex(selectedPage);
					ActivateTabPage(false);
				}
			}
		}


	} 
}
