using System;
using System.Windows.Forms;

namespace Rendazo.Windows.Controls
{
	/// <summary>
	/// EventArgs for the button click event in the RendazoWizardControlPanel.
	/// </summary>
    public class RendazoWizardControlPanelEventArgs : EventArgs
    {
		/// <summary>
		/// Prev is only the field default; the constructor always replaces it with the clicked
		/// button's type.
		/// </summary>
		private RendazoWizardControlPanel.ControlButtonType m_buttonType = RendazoWizardControlPanel.ControlButtonType.Prev;
		private Button m_clickedButton = null;
		private bool m_disableButton = false;

		/// <summary>
		/// EventArgs constructor.
		/// </summary>
		/// <param name="buttonType"></param>
		/// <param name="clickedButton"></param>
		public RendazoWizardControlPanelEventArgs(RendazoWizardControlPanel.ControlButtonType buttonType, Button clickedButton)
		{
			// Starts false on each click, so a button is disabled only if a handler asks for it
			// during this event.
			this.m_disableButton = false;
			
			this.m_buttonType = buttonType;
			this.m_clickedButton = clickedButton;
		}

		/// <summary>
		/// Returns an enumeration value of the type RendazoWizardControlPanel.ControlButtonType.
		/// </summary>
		public RendazoWizardControlPanel.ControlButtonType ButtonType
		{
			get
			{
				return m_buttonType;
			}
		}

		/// <summary>
		/// Returns the button control element which was clicked by the user.
		/// </summary>
		public Button ClickedButton
		{
			get
			{
				return m_clickedButton;
			}
		}

		/// <summary>
		/// If set to true, the button is getting disabled.
		/// </summary>
		public bool DisableButton
		{
			get
			{
				return m_disableButton;
			}
			set
			{
				// Read by the panel right after all handlers return; setting it later has no
				// effect.
				m_disableButton = value;
			}
		}
    }
}
