using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Rendazo.Windows.Controls
{
	/// <summary>
	/// The offline registration wizard. Page 1 takes the warranty number and the way to activate:
	/// directly, or with an activation key obtained by phone (page 2). Each activation is handed to
	/// the host through OnExternalAction, which runs it against the licence library and reports
	/// Success and the activation key (or a message) in ActionParamOut; the wizard makes no key
	/// itself. The last page shows the result; its button closes the wizard (forced mode) or goes
	/// on to the start page. Cancel asks the host to cancel.
	/// </summary>
	public class RendazoRegistrationControl : RendazoWizardControl
	{
		public enum PageType
		{
			PageNone = -1,
			PageSerial = 0,
			PageActivationKey = 1,
			PageResult = 2
		}

		public enum ExternActionType
		{
			None,
			ExternActionCancel,
			ExternActionClose,
			ExternActionStartPage,
			ExternActionDrmGarantieActivate,
			ExternActionDrmPreActivate
		}

		private string m_activationKey = string.Empty;
		private string m_phoneActivation = string.Empty;
		private string m_controlTextXmlLocation = string.Empty;
		private bool m_isForcedMode;

		private readonly TextBox m_serialBox = new TextBox();
		private readonly RadioButton m_directOption = new RadioButton();
		private readonly RadioButton m_phoneOption = new RadioButton();
		private readonly Label m_phoneLabel = new Label();
		private readonly TextBox m_keyBox = new TextBox();
		private readonly Label[] m_errorLabels = new Label[3];
		private readonly Label m_resultLabel = new Label();

		public event EventHandler<PelreLinEventArgs> OnExternalAction;

		public RendazoRegistrationControl()
		{
			TabPage serialPage = AddPage("Garantie-Nummer", "Bitte geben Sie Ihre Garantie-Nummer ein:");
			m_serialBox.SetBounds(20, 50, 300, 20);
			m_directOption.SetBounds(20, 85, 450, 20);
			m_directOption.Text = "Jetzt aktivieren";
			m_directOption.Checked = true;
			m_phoneOption.SetBounds(20, 110, 450, 20);
			m_phoneOption.Text = "Ich habe einen Aktivierungs-Schlüssel (telefonische Aktivierung)";
			m_phoneLabel.SetBounds(40, 135, 450, 20);
			m_directOption.CheckedChanged += delegate { SetPath(); };
			serialPage.Controls.AddRange(new Control[] { m_serialBox, m_directOption, m_phoneOption, m_phoneLabel });

			TabPage keyPage = AddPage("Aktivierungs-Schlüssel", "Bitte geben Sie den Aktivierungs-Schlüssel ein:");
			m_keyBox.SetBounds(20, 50, 300, 20);
			keyPage.Controls.Add(m_keyBox);

			TabPage resultPage = AddPage("Aktivierung", "Die Aktivierung war erfolgreich.");
			m_resultLabel.SetBounds(20, 50, 450, 40);
			resultPage.Controls.Add(m_resultLabel);

			SetPath();
		}

		private TabPage AddPage(string title, string text)
		{
			TabPage page = new TabPage(title);
			Label caption = new Label();
			caption.SetBounds(20, 20, 450, 20);
			caption.Text = text;
			Label error = new Label();
			error.SetBounds(20, 170, 450, 40);
			error.ForeColor = Color.Red;
			page.Controls.Add(caption);
			page.Controls.Add(error);
			m_errorLabels[TabPages.Count] = error;
			TabPages.Add(page);
			return page;
		}

		/// <summary>
		/// The key page is on the path only when the key comes by phone.
		/// </summary>
		private void SetPath()
		{
			NavigationPath = m_phoneOption.Checked ? new int[] { 0, 1, 2 } : new int[] { 0, 2 };
		}

		/// <summary>
		/// Shows the first page with the current Serial, ActivationKey and PhoneActivation.
		/// </summary>
		public void Activate()
		{
			m_serialBox.Text = Serial;
			m_keyBox.Text = m_activationKey;
			m_phoneLabel.Text = m_phoneActivation;
			Array.ForEach(m_errorLabels, l => l.Text = string.Empty);
			m_resultLabel.Text = string.Empty;
			ControlPanel[RendazoWizardControlPanel.ControlButtonType.Cancel].Text = "&Abbrechen";
			SetPath();
			Focus();
		}

		private PelreLinEventArgs RaiseExternalAction(PageType page, ExternActionType action, object param)
		{
			PelreLinEventArgs e = new PelreLinEventArgs(page, action, param);
			if (OnExternalAction != null)
			{
				OnExternalAction(this, e);
			}
			return e;
		}

		protected override void ControlNextButton(RendazoWizardEventArgs e)
		{
			PageType page = (PageType)SelectedIndex;
			e.Success = true;
			if (page == PageType.PageSerial && m_directOption.Checked)
			{
				e.Success = RequestActivation(ExternActionType.ExternActionDrmGarantieActivate, m_serialBox.Text.Trim());
			}
			else if (page == PageType.PageActivationKey)
			{
				e.Success = RequestActivation(ExternActionType.ExternActionDrmPreActivate, m_serialBox.Text.Trim() + ";" + m_keyBox.Text.Trim());
			}
			if (e.Success && (PageType)GetNextPage() == PageType.PageResult)
			{
				ControlPanel[RendazoWizardControlPanel.ControlButtonType.Cancel].Text = "&Fertig";
			}
			base.ControlNextButton(e);
		}

		private int GetNextPage()
		{
			int[] path = NavigationPath;
			int pos = Array.IndexOf(path, SelectedIndex);
			return pos >= 0 && pos < path.Length - 1 ? path[pos + 1] : -1;
		}

		/// <summary>
		/// Hands the request to the host. On success the key the host returns is kept and shown;
		/// otherwise its message stays on the page and the wizard does not move on.
		/// </summary>
		private bool RequestActivation(ExternActionType action, string param)
		{
			PelreLinEventArgs e = RaiseExternalAction((PageType)SelectedIndex, action, param);
			string answer = e.ActionParamOut as string ?? string.Empty;
			// Without a host nothing was activated, whatever the default of Success says.
			bool activated = OnExternalAction != null && e.Success;
			if (activated)
			{
				Serial = m_serialBox.Text.Trim();
				m_activationKey = answer;
				m_resultLabel.Text = "Aktivierungs-Schlüssel: " + answer;
			}
			m_errorLabels[SelectedIndex].Text = activated ? string.Empty : answer;
			return activated;
		}

		protected override void ControlCancelButton(RendazoWizardEventArgs e)
		{
			base.ControlCancelButton(e);
			if ((PageType)SelectedIndex != PageType.PageResult)
			{
				RaiseExternalAction((PageType)SelectedIndex, ExternActionType.ExternActionCancel, null);
			}
			else if (m_isForcedMode)
			{
				RaiseExternalAction(PageType.PageResult, ExternActionType.ExternActionClose, null);
			}
			else
			{
				RaiseExternalAction(PageType.PageResult, ExternActionType.ExternActionStartPage, string.Empty);
			}
		}

		[DefaultValue("")]
		public string Serial { get; set; } = string.Empty;

		[DefaultValue("")]
		public string ActivationKey
		{
			get { return m_activationKey; }
			set { m_activationKey = value ?? string.Empty; }
		}

		/// <summary>The text telling the user where to call for an activation key.</summary>
		[DefaultValue("")]
		public string PhoneActivation
		{
			get { return m_phoneActivation; }
			set { m_phoneActivation = value ?? string.Empty; }
		}

		/// <summary>The registration is required: finishing closes the program instead of going on.</summary>
		[DefaultValue(false)]
		public bool IsForcedMode
		{
			get { return m_isForcedMode; }
			set { m_isForcedMode = value; }
		}

		/// <summary>The configuration file of the product the wizard registers.</summary>
		[DefaultValue("")]
		public string ControlTextXmlLocation
		{
			get { return m_controlTextXmlLocation; }
			set { m_controlTextXmlLocation = value ?? string.Empty; }
		}

		public int PanelHeight
		{
			get { return ControlPanel.Height; }
			set { ControlPanel.Height = value; }
		}
	}
}
