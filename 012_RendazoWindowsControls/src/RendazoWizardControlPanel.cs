using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;

namespace Rendazo.Windows.Controls
{
	/// <summary>
	/// Control panel for buttons of the RendazoWizardControl.
	/// </summary>
    public class RendazoWizardControlPanel : Panel
    {
        /// <summary>
        /// Specifies the buttons that are used.
        /// </summary>
        public enum ControlButtonType : uint
        {
            /// <summary>
            /// Cancel button
            /// </summary>
            Cancel = 0,
            /// <summary>
            /// Previous page button
            /// </summary>
            Prev = 1,
            /// <summary>
            /// Next page button
            /// </summary>
            Next = 2
        };

        /// <summary>
        /// Possible arrangement of the buttons.
        /// </summary>
        public enum ButtonsOrderType
        {
            /// <summary>
            /// The cancel button is located on the left of the prev button.
            /// </summary>
            CancelLeft = 0,
            /// <summary>
            /// The cancel button is located on the right of the next button.
            /// </summary>
            CancelRight = 1
        };

        /// <summary>
        /// Enables the use of the BitOperations AND and OR for the ControlButtonType enumeration.
        /// </summary>
        [FlagsAttribute]
        public enum ControlButtons : int
        {
            /// <summary>
            /// Bit values here differ from ControlButtonType, so Next is 2 in both enums but Cancel
            /// and Prev are not; never cast one enum to the other.
            /// </summary>
            None = 0,
            Cancel = 1,
            Next = 2,
            Prev = 4
        };

        /// <summary>
        /// Specifies the status of the buttons.
        /// </summary>
        public enum ControlButtonStatus : int
        {
            /// <summary>
            /// Button is invisible.
            /// </summary>
            Invisible = 1,
            /// <summary>
            /// Button is enabled.
            /// </summary>
            Enable = 2,
            /// <summary>
            /// Button is disabled.
            /// </summary>
            Disable = 3
        };

        /// <summary>
        /// Specifies the horizontal align of the buttons.
        /// </summary>
        public enum ButtonHorizontalAlignType
        {
            /// <summary>
            /// Buttons are arranged left.
            /// </summary>
            Left = 0,
            /// <summary>
            /// Buttons are arranged center.
            /// </summary>
            Center = 1,
            /// <summary>
            /// Buttons are arranged right.
            /// </summary>
            Right = 2
        };

        /// <summary>
        /// Specifies the vertical align of the buttons.
        /// </summary>
        public enum ButtonVerticalAlignType
        {
            /// <summary>
            /// Buttons are arranged top.
            /// </summary>
            Top = 0,
            /// <summary>
            /// Buttons are arranged middle.
            /// </summary>
            Middle = 1,
            /// <summary>
            /// Buttons are arranged bottom.
            /// </summary>
            Bottom = 2
        };

        /// <summary>
        /// Handles the OnControlButton event.
        /// </summary>
        public event EventHandler<RendazoWizardControlPanelEventArgs> OnControlButton;

        // aligning of buttons
		private RendazoWizardControlPanel.ButtonHorizontalAlignType m_buttonHorizontalAlign = RendazoWizardControlPanel.ButtonHorizontalAlignType.Right;
		/// <summary>
		/// Middle with the panel height gives top = (Height - ButtonHeight) / 2, e.g. (45 - 25) / 2
		/// = 10.
		/// </summary>
		private RendazoWizardControlPanel.ButtonVerticalAlignType m_buttonVerticalAlign = RendazoWizardControlPanel.ButtonVerticalAlignType.Middle;
        /// <summary>
        /// Holds the left-to-right display order as indexes into Buttons; it must always list each
        /// of the three button types exactly once, since ArrangeButtons places only these three
        /// slots.
        /// </summary>
        private RendazoWizardControlPanel.ControlButtonType[] m_buttorOrder = {
            RendazoWizardControlPanel.ControlButtonType.Prev,
            RendazoWizardControlPanel.ControlButtonType.Next,
            RendazoWizardControlPanel.ControlButtonType.Cancel
        };
        /// <summary>
        /// Matches the initial m_buttorOrder (Prev, Next, Cancel); the ButtonOrder setter only
        /// rewrites the order on a change, so these two defaults must stay in step.
        /// </summary>
        private RendazoWizardControlPanel.ButtonsOrderType m_buttonsOrderType = RendazoWizardControlPanel.ButtonsOrderType.CancelRight;

        /// <summary>
        /// Transparent is the starting value, so setting ButtonColor to Transparent first does
        /// nothing to the buttons because the setter skips equal values.
        /// </summary>
        private Color m_buttonColor = Color.Transparent;
        /// <summary>
        /// Mirrors the cancel button's Visible flag as set through ButtonCancelVisible or
        /// SetButtonStatus.
        /// </summary>
        private bool m_buttonCancelVisible = true;

        /// <summary>
        /// This array of button objects allows access of a created button but no creating of a button.
        /// </summary>
        public Button[] Buttons = new Button[3];

        /// <summary>
        /// Default spacing in pixels, also used as the margin to the panel edge for Left, Right,
        /// Top and Bottom alignment.
        /// </summary>
        private int m_buttonOffset = 15;
        private int m_buttonWidth = 100;
        private int m_buttonHeight = 25;

        /// <summary>
        /// Thin black line docked at the top of the panel to separate the buttons from the page
        /// area above.
        /// </summary>
        private Splitter splitter;

        /// <summary>
        /// Constructor.
        /// </summary>
        public RendazoWizardControlPanel()
        {
            // set up buttons
            this.CreateButtons();
            // arrange buttons
            this.ArrangeButtons();
        }

		/// <summary>
		/// Raises the Layout event.
		/// </summary>
		/// <param name="levent"></param>
		protected override void OnLayout(LayoutEventArgs levent)
		{
			base.OnLayout(levent);
		}

		/// <summary>
		/// Raises the Resize event.
		/// </summary>
		/// <param name="eventargs"></param>
        protected override void OnResize(EventArgs eventargs)
		{
			// The base call must run first so Width and Height are already updated when the
			// buttons are placed.
			base.OnResize(eventargs);

            // arrange buttons new on resizing
            ArrangeButtons();
		}

		/// <summary>
		/// Raises the SizeChanged event.
		/// </summary>
		/// <param name="e"></param>
		protected override void OnSizeChanged(EventArgs e)
		{
			base.OnSizeChanged (e);
		}

		/// <summary>
		/// Raises the VisibleChanged event.
		/// </summary>
		/// <param name="e"></param>
		protected override void OnVisibleChanged(EventArgs e)
		{
			base.OnVisibleChanged(e);

			// arrange buttons new once the panel is shown
			if (this.Visible)
			{
				ArrangeButtons();
			}
		}

		/// <summary>
		/// Raises the OnControlButton event.
		/// </summary>
		/// <param name="e"></param>
        protected virtual void OnControlButtonClick(RendazoWizardControlPanelEventArgs e)
        {
			// Without subscribers the click is not reported, and DisableButton stays false so the
			// button keeps enabled.
			if (OnControlButton != null)
			{
				OnControlButton(this, e);
            }
        }

        /// <summary>
		/// Click button event handler.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
        private void ControlButtonClick(object sender, EventArgs e)
        {
            // Buttons created by CreateButtons are the only controls wired to this handler; the
            // type check guards against other senders.
            Button theSender = null;

            if (sender is Button)
            {
                theSender = sender as Button;

                // Tag must hold a ControlButtonType, as set in CreateButtons, or the unboxing cast
                // throws.
                RendazoWizardControlPanelEventArgs eventArgs = new RendazoWizardControlPanelEventArgs(
                  (RendazoWizardControlPanel.ControlButtonType)theSender.Tag, (Button)sender);

                OnControlButtonClick(eventArgs);

                // Handlers can set DisableButton to stop a second click, for example while a page
                // change is running.
                if (eventArgs.DisableButton)
                {
                    theSender.Enabled = false;
                }
            }
        }

        /// <summary>
        /// Create buttons and add it to the control collection.
        /// </summary>
        public void CreateButtons()
        {
            // Each button's slot in Buttons equals its ControlButtonType value (Cancel 0, Prev 1,
            // Next 2), which the indexer and ArrangeButtons rely on.
            Button button = null;

            // create cancel button
            button = new Button();
            button.Name = "cancelButton";
            // The ampersand makes the following letter the keyboard mnemonic (Alt+A).
            button.Text = "&Abbrechen";
            button.Tag = Rendazo.Windows.Controls.RendazoWizardControlPanel.ControlButtonType.Cancel;
            // Reads the size properties, so the field defaults apply because this runs from the
            // constructor before any property is set.
            button.Width = this.ButtonWidth;
            button.Height = this.ButtonHeight;
            button.Visible = true;
            button.Enabled = true;
            button.Click += this.ControlButtonClick;
            button.Location = new System.Drawing.Point(10, 10);
            // Tab order is Next, then Prev, then Cancel, independent of the on-screen order.
            button.TabIndex = 2;
            // Calling CreateButtons again replaces the array entries but adds another set of
            // controls, leaving the earlier buttons in Controls.
            this.Buttons[0] = button;
            this.Controls.Add(button);

            // create next button
            button = new Button();
            button.Name = "nextButton";
            button.Text = "&Weiter >";
            button.Tag = Rendazo.Windows.Controls.RendazoWizardControlPanel.ControlButtonType.Next;
            button.Width = this.ButtonWidth;
            button.Height = this.ButtonHeight;
            button.Visible = true;
            button.Enabled = true;
            button.Click += this.ControlButtonClick;
            button.Location = new System.Drawing.Point(10, 10);
            button.TabIndex = 0;
            this.Buttons[2] = button;
            this.Controls.Add(button);

            // create prev button
            button = new Button();
            button.Name = "prevButton";
            button.Text = "< &Zurück";
            button.Tag = Rendazo.Windows.Controls.RendazoWizardControlPanel.ControlButtonType.Prev;
            button.Width = this.ButtonWidth;
            button.Height = this.ButtonHeight;
            button.Visible = true;
            button.Enabled = true;
            button.Click += this.ControlButtonClick;
            button.Location = new System.Drawing.Point(10, 10);
            button.TabIndex = 1;
            this.Buttons[1] = button;
            this.Controls.Add(button);

            // Added after the buttons; with Dock Top it spans the panel width, so the given
            // location and size are overridden by docking.
            splitter = new Splitter();
            splitter.BackColor = Color.Black;
            splitter.Dock = DockStyle.Top;
            splitter.Location = new System.Drawing.Point(0, 503);
            splitter.Name = "splitter";
            splitter.Size = new System.Drawing.Size(712, 1);
            splitter.Enabled = false;
            splitter.TabIndex = 1;
            splitter.TabStop = false;
            this.Controls.Add(splitter);
        }

        /// <summary>
        /// Arrange buttons on the screen depending on the 
        /// current alignet mode and depending in the number
        /// of buttons.
        /// </summary>
        public void ArrangeButtons1()
        {
            int buttonCount = 0;
            Button button = null;

            int left = 0;
            int width = 0;
            int top = 0;
            int height = 0;

            // Bool to int gives 0 or 1, so this counts the visible buttons from 0 to 3.
            buttonCount = (Convert.ToInt32(this.Buttons[(uint)ControlButtonType.Cancel].Visible) +
                           Convert.ToInt32(this.Buttons[(uint)ControlButtonType.Next].Visible) +
                           Convert.ToInt32(this.Buttons[(uint)ControlButtonType.Prev].Visible));

            if (buttonCount > 0)
            {
                bool arrangedButton = false;

                // calculate horizontal offset of buttons 
                switch (this.m_buttonHorizontalAlign)
                {
                    case ButtonHorizontalAlignType.Left:					
                        left = 0; 
                        break;

                    case ButtonHorizontalAlignType.Right:
                        left = this.Width;
                        break;

                    case ButtonHorizontalAlignType.Center:
                        // Centres the whole row: with Width 400, three buttons of 100 and offset
                        // 15, left = (400 - 330) / 2 = 35.
                        left = (this.Width - (buttonCount * this.ButtonWidth + (buttonCount - 1) * this.ButtonOffset)) / 2;
                        break;
                }

                // calculate vertical offset of buttons
                switch (this.m_buttonVerticalAlign)
                {
                    case ButtonVerticalAlignType.Top:
                        top = this.ButtonOffset;
                        break;

                    case ButtonVerticalAlignType.Middle:
                        top = (this.Height - this.ButtonHeight) / 2;
                        break;

                    case ButtonVerticalAlignType.Bottom:
                        top = (this.Height - (this.ButtonHeight + this.ButtonOffset));
                        break;
                }

                width = this.ButtonWidth;
                height = this.ButtonHeight;

                // arrange first button
                button = this.Buttons[(uint)this.m_buttorOrder[0]];

                if (button.Visible)
                {
                    button.Top = top;
                    button.Height = height;
                    button.Width = width;
                    
                    // calculate offset depending on the offset
                    // between the buttons
                    if (m_buttonHorizontalAlign == RendazoWizardControlPanel.ButtonHorizontalAlignType.Right)
                    {					
                        left -= (this.ButtonOffset + width);
                    }
                    if (m_buttonHorizontalAlign == RendazoWizardControlPanel.ButtonHorizontalAlignType.Left)
                    {					
                        left += this.ButtonOffset;					
                    }
                    
                    button.Left = left;

                    arrangedButton = true;
                }

                button = this.Buttons[(uint)this.m_buttorOrder[1]];

                if (button.Visible)
                {
                    button.Top = top;
                    button.Height = height;
                    button.Width = width;

                    // calculate offset depending on the offset
                    // between the buttons
                    if (m_buttonHorizontalAlign == RendazoWizardControlPanel.ButtonHorizontalAlignType.Right)
                    {					
                        left -= (this.ButtonOffset + width);
                    }
                    if (m_buttonHorizontalAlign == RendazoWizardControlPanel.ButtonHorizontalAlignType.Left)
                    {					
                        left = left + Convert.ToInt32(arrangedButton) * this.ButtonWidth + this.ButtonOffset;				
                    }
                    if (m_buttonHorizontalAlign == RendazoWizardControlPanel.ButtonHorizontalAlignType.Center)
                    {					
                        left = left + Convert.ToInt32(arrangedButton) * this.ButtonWidth + Convert.ToInt32(arrangedButton) * this.ButtonOffset;
                    }
                    
                    button.Left = left;

                    arrangedButton = true;
                }

                button = this.Buttons[(uint)this.m_buttorOrder[2]];

                if (button.Visible)
                {
                    button.Top = top;
                    button.Height = height;
                    button.Width = width;

                    // calculate offset depending on the offset
                    // between the buttons
                    if (m_buttonHorizontalAlign == RendazoWizardControlPanel.ButtonHorizontalAlignType.Right)
                    {					
                        left -= (this.ButtonOffset + width);
                    }
                    if (m_buttonHorizontalAlign == RendazoWizardControlPanel.ButtonHorizontalAlignType.Left)
                    {					
                        left = left + Convert.ToInt32(arrangedButton) * this.ButtonWidth + this.ButtonOffset;					
                    }
                    if (m_buttonHorizontalAlign == RendazoWizardControlPanel.ButtonHorizontalAlignType.Center)
                    {					
                        left = left + Convert.ToInt32(arrangedButton) * this.ButtonWidth + Convert.ToInt32(arrangedButton) * this.ButtonOffset;
                    }
                    
                    button.Left = left;
                    
                    arrangedButton = true;
                }
            }
        }

        /// <summary>
        /// Arrange buttons on the screen depending on the 
        /// current alignet mode and depending in the number
        /// of buttons.
        /// </summary>
        public void ArrangeButtons()
        {
            int buttonCount = 0;
            Button button = null;

            int left = 0;
            int width = 0;
            int top = 0;
            int height = 0;

            // Only visible buttons take space, so hidden ones close up and the row stays
            // contiguous.
            buttonCount = (Convert.ToInt32(this.Buttons[(uint)ControlButtonType.Cancel].Visible) +
                           Convert.ToInt32(this.Buttons[(uint)ControlButtonType.Next].Visible) +
                           Convert.ToInt32(this.Buttons[(uint)ControlButtonType.Prev].Visible));

            // With no visible button there is nothing to place and positions stay as they were.
            if (buttonCount > 0)
            {
                // calculate horizontal offset of buttons 
                switch (this.m_buttonHorizontalAlign)
                {
                    case ButtonHorizontalAlignType.Left:					
                        left = this.ButtonOffset; 
                        break;

                    case ButtonHorizontalAlignType.Right:
                        // Reserves one offset per button so the last button keeps one offset from
                        // the right edge: Width 400, three buttons, left = 400 - (300 + 45) = 55.
                        left = (this.Width - (buttonCount * this.ButtonWidth + (buttonCount * this.ButtonOffset)));
                        break;

                    case ButtonHorizontalAlignType.Center:
                        // Same centring as for Left/Right but with one offset fewer, since no edge
                        // margin is needed: (400 - 330) / 2 = 35.
                        left = (this.Width - (buttonCount * this.ButtonWidth + (buttonCount - 1) * this.ButtonOffset)) / 2;
                        break;
                }

                // calculate vertical offset of buttons
                switch (this.m_buttonVerticalAlign)
                {
                    case ButtonVerticalAlignType.Top:
                        top = this.ButtonOffset;
                        break;

                    case ButtonVerticalAlignType.Middle:
                        // Integer division rounds down, so an odd spare height leaves the extra
                        // pixel below the buttons.
                        top = (this.Height - this.ButtonHeight) / 2;
                        break;

                    case ButtonVerticalAlignType.Bottom:
                        // Keeps one offset between the button bottom and the panel bottom edge.
                        top = (this.Height - (this.ButtonHeight + this.ButtonOffset));
                        break;
                }

                // arrange first button
                button = this.Buttons[(uint)this.m_buttorOrder[0]];

                if (button.Visible)
                {
                    button.Top = top;
                    button.Height = this.ButtonHeight;
                    button.Width = this.ButtonWidth;

                    button.Left = left;

                    left += (this.ButtonWidth + this.ButtonOffset);
                }

                // arrange second button
                button = this.Buttons[(uint)this.m_buttorOrder[1]];

                if (button.Visible)
                {
                    button.Top = top;
                    button.Height = this.ButtonHeight;
                    button.Width = this.ButtonWidth;

                    button.Left = left;

                    left += (this.ButtonWidth + this.ButtonOffset);
                }

                // arrange third button
                button = this.Buttons[(uint)this.m_buttorOrder[2]];

                if (button.Visible)
                {
                    button.Top = top;
                    button.Height = this.ButtonHeight;
                    button.Width = this.ButtonWidth;

                    button.Left = left;
                }
            }
        }

        /// <summary>
        /// Applies one status to every button whose flag is set in buttonsToSet; flags not set
        /// leave that button unchanged.
        /// </summary>
        public void SetButtonStatus(RendazoWizardControlPanel.ControlButtons buttonsToSet, RendazoWizardControlPanel.ControlButtonStatus buttonStatus)
        {
            bool visible = false;
            bool enable = false;

            // Both Enable and Disable show the button; only Invisible hides it, and hidden buttons
            // are also disabled.
            if (buttonStatus != ControlButtonStatus.Invisible)
            {
                visible = true;
            }

            if (buttonStatus == ControlButtonStatus.Enable)
            {
                enable = true;
            }

            // Maps the ControlButtons flag to the ControlButtonType slot, since the two enums use
            // different numbers.
            if ((buttonsToSet & RendazoWizardControlPanel.ControlButtons.Cancel) == 
                RendazoWizardControlPanel.ControlButtons.Cancel)
            {
                // The layout is not recalculated here; call ArrangeButtons afterwards so the row
                // closes up or opens for the change.
                this.Buttons[(uint)RendazoWizardControlPanel.ControlButtonType.Cancel].Visible = visible;
                this.Buttons[(uint)RendazoWizardControlPanel.ControlButtonType.Cancel].Enabled = enable;
                m_buttonCancelVisible = visible;
            }

            if ((buttonsToSet & RendazoWizardControlPanel.ControlButtons.Next) ==
                RendazoWizardControlPanel.ControlButtons.Next)
            {
                this.Buttons[(uint)RendazoWizardControlPanel.ControlButtonType.Next].Visible = visible;
                this.Buttons[(uint)RendazoWizardControlPanel.ControlButtonType.Next].Enabled = enable;
            }

            if ((buttonsToSet & RendazoWizardControlPanel.ControlButtons.Prev) ==
                RendazoWizardControlPanel.ControlButtons.Prev)
            {
                this.Buttons[(uint)RendazoWizardControlPanel.ControlButtonType.Prev].Visible = visible;
                this.Buttons[(uint)RendazoWizardControlPanel.ControlButtonType.Prev].Enabled = enable;
            }
        }

        /// <summary>
        /// Returns the button control element specified by an enum value of ControlButtonType.
        /// </summary>
        public Button this[RendazoWizardControlPanel.ControlButtonType index]
        {
            get
            {
                // The enum value is the array index, so values outside 0 to 2 throw
                // IndexOutOfRangeException.
                return this.Buttons[(uint)index];
            }
        }

        /// <summary>
        /// Gets or sets the color of the buttons.
        /// </summary>
        [Browsable(true), Description("The buttons color.")]
        public Color ButtonColor
        {
            get
            {
                return m_buttonColor;
            }

            set
            {
                // Equal values are skipped, so setting the current colour does not touch the
                // buttons.
                if (m_buttonColor != value)
                {
                    m_buttonColor = value;

                    // change the color of the buttons
                    this.Buttons[(uint)ControlButtonType.Cancel].BackColor = m_buttonColor;
                    this.Buttons[(uint)ControlButtonType.Next].BackColor   = m_buttonColor;
                    this.Buttons[(uint)ControlButtonType.Prev].BackColor   = m_buttonColor;
                }
            }
        }

        /// <summary>
        /// Gets or sets the button height.
        /// </summary>
        [Browsable(true), Description("The buttons height.")]
        public int ButtonHeight
        {
            get
            {
                return m_buttonHeight;
            }

            set
            {
                // Existing buttons get the new size in ArrangeButtons, but only visible ones;
                // hidden buttons keep the old size until shown and rearranged.
                m_buttonHeight = value;

                // arrange buttons new because buttons sizes have changed
                ArrangeButtons();
            }
        }

        /// <summary>
        /// Gets or sets the button width.
        /// </summary>
        [Browsable(true), Description("The buttons width.")]
        public int ButtonWidth
        {
            get
            {
                return m_buttonWidth;
            }

            set
            {
                m_buttonWidth = value;

                // arrange buttons new because buttons sizes have changed
                ArrangeButtons();
            }
        }

        /// <summary>
        /// Gets or sets the offset between the buttons in pixel.
        /// </summary>
        [Browsable(true), Description("The buttons offset.")]
        public int ButtonOffset
        {
            get
            {
                return m_buttonOffset;
            }

            set
            {
                m_buttonOffset = value;

                // arrange buttons new because offset changed
                ArrangeButtons();
            }
        }

        /// <summary>
        /// Gets or sets the order of the cancel button.
        /// </summary>
        [Browsable(true), Description("Place the Cancel button on the left or on the right.")]
        public RendazoWizardControlPanel.ButtonsOrderType ButtonOrder
        {
            get
            {
                return m_buttonsOrderType;
            }

            set
            {
                // The order array is rewritten only on a real change, so it stays in step with
                // m_buttonsOrderType.
                if (value != m_buttonsOrderType)
                {
                    m_buttonsOrderType = value;

                    // change order of buttons
                    if (m_buttonsOrderType == RendazoWizardControlPanel.ButtonsOrderType.CancelRight)
                    {
                        // CancelRight shows Prev, Next, Cancel from left to right.
                        this.m_buttorOrder[0] = RendazoWizardControlPanel.ControlButtonType.Prev;
                        this.m_buttorOrder[1] = RendazoWizardControlPanel.ControlButtonType.Next;
                        this.m_buttorOrder[2] = RendazoWizardControlPanel.ControlButtonType.Cancel;
                    }
                    if (m_buttonsOrderType == RendazoWizardControlPanel.ButtonsOrderType.CancelLeft)
                    {
                        // CancelLeft shows Cancel, Prev, Next from left to right.
                        this.m_buttorOrder[0] = RendazoWizardControlPanel.ControlButtonType.Cancel;
                        this.m_buttorOrder[1] = RendazoWizardControlPanel.ControlButtonType.Prev;
                        this.m_buttorOrder[2] = RendazoWizardControlPanel.ControlButtonType.Next;
                    }

                    // arrange buttons new because order changed
                    ArrangeButtons();
                }
            }
        }

        /// <summary>
        /// Gets or sets the horizontal align of the buttons.
        /// </summary>
        [Browsable(true), Description("The buttons horizontal align.")]
        public RendazoWizardControlPanel.ButtonHorizontalAlignType ButtonHorizontalAlign
        {
            get
            {
                return m_buttonHorizontalAlign;
            }

            set
            {
                m_buttonHorizontalAlign = value;

                // arrange buttons new because align changed
                ArrangeButtons();
            }
        }

        /// <summary>
        /// Gets or sets the vertical align of the buttons.
        /// </summary>
        [Browsable(true), Description("The buttons vertical align.")]
        public RendazoWizardControlPanel.ButtonVerticalAlignType ButtonVerticalAlign
        {
            get
            {
                return m_buttonVerticalAlign;
            }

            set
            {
                m_buttonVerticalAlign = value;

                // arrange buttons new because align has changed
                ArrangeButtons();
            }
        }

        /// <summary>
        /// Gets or sets the visibility of the cancel button.
        /// </summary>
        [Browsable(true), Description("Show or hide the cancel button.")]
        public bool ButtonCancelVisible
        {
            get
            {
                return m_buttonCancelVisible;
            }

            set
            {
                if (value != m_buttonCancelVisible)
                {
                    m_buttonCancelVisible = value;

                    // Visibility changes the visible button count, so the row must be rearranged
                    // afterwards.
                    this.Buttons[(uint)ControlButtonType.Cancel].Visible = m_buttonCancelVisible;

                    // arrange buttons new because visibility has changed
                    ArrangeButtons();
                }
            }
        }
    }
}
