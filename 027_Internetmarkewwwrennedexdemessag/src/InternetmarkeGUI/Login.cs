using System;
using System.Windows.Forms;

namespace InternetmarkeGUI
{
	/// <summary>
	/// Anmeldung am Internetmarke-Konto (Portokasse), geöffnet über das Menü "Login" von Info.
	/// </summary>
	public class Login : System.Windows.Forms.Form
	{
		private IMarke internetmarke;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.TextBox tbEmail;
		private System.Windows.Forms.TextBox tbPassword;
		private System.Windows.Forms.CheckBox cbStore;
		private System.Windows.Forms.Button bLogin;
		private System.Windows.Forms.Button bCancel;

		public IMarke Internetmarke
		{
			get
			{
				return internetmarke;
			}
			set
			{
				internetmarke=value;
			}
		}

		public Login()
		{
			InitializeComponent();
		}

		private void InitializeComponent()
		{
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.tbEmail = new System.Windows.Forms.TextBox();
			this.tbPassword = new System.Windows.Forms.TextBox();
			this.cbStore = new System.Windows.Forms.CheckBox();
			this.bLogin = new System.Windows.Forms.Button();
			this.bCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(12, 12);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(80, 20);
			this.label1.Text = "E-Mail:";
			// 
			// tbEmail
			// 
			this.tbEmail.Location = new System.Drawing.Point(95, 10);
			this.tbEmail.Name = "tbEmail";
			this.tbEmail.Size = new System.Drawing.Size(170, 20);
			this.tbEmail.TabIndex = 0;
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(12, 40);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(80, 20);
			this.label2.Text = "Passwort:";
			// 
			// tbPassword
			// 
			this.tbPassword.Location = new System.Drawing.Point(95, 38);
			this.tbPassword.Name = "tbPassword";
			this.tbPassword.PasswordChar = '*';
			this.tbPassword.Size = new System.Drawing.Size(170, 20);
			this.tbPassword.TabIndex = 1;
			// 
			// cbStore
			// 
			this.cbStore.Location = new System.Drawing.Point(95, 64);
			this.cbStore.Name = "cbStore";
			this.cbStore.Size = new System.Drawing.Size(170, 22);
			this.cbStore.TabIndex = 2;
			this.cbStore.Text = "Portokasse speichern";
			// 
			// bLogin
			// 
			this.bLogin.Location = new System.Drawing.Point(95, 94);
			this.bLogin.Name = "bLogin";
			this.bLogin.Size = new System.Drawing.Size(82, 22);
			this.bLogin.TabIndex = 3;
			this.bLogin.Text = "Anmelden";
			this.bLogin.Click += new System.EventHandler(this.BLoginClick);
			// 
			// bCancel
			// 
			this.bCancel.Location = new System.Drawing.Point(183, 94);
			this.bCancel.Name = "bCancel";
			this.bCancel.Size = new System.Drawing.Size(82, 22);
			this.bCancel.TabIndex = 4;
			this.bCancel.Text = "Abbrechen";
			this.bCancel.Click += new System.EventHandler(this.BCancelClick);
			// 
			// Login
			// 
			this.AcceptButton = this.bLogin;
			this.CancelButton = this.bCancel;
			this.ClientSize = new System.Drawing.Size(278, 126);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.tbEmail);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.tbPassword);
			this.Controls.Add(this.cbStore);
			this.Controls.Add(this.bLogin);
			this.Controls.Add(this.bCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.Name = "Login";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Internetmarke Login";
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		private void BLoginClick(object sender, EventArgs e)
		{
			// loginInternetMarke updates the title and buttons of Info and shows the error box itself.
			internetmarke.loginInternetMarke(tbEmail.Text, tbPassword.Text, cbStore.Checked, false);
			this.Close();
		}

		private void BCancelClick(object sender, EventArgs e)
		{
			this.Close();
		}
	}
}
