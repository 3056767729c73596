using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Rendazo.Zalbenix.Dialogs
{
  partial class SelectUserDlg
  {
    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Windows Form Designer generated code

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.btOk = new System.Windows.Forms.Button();
      this.btCancel = new System.Windows.Forms.Button();
      this.cbUserName = new System.Windows.Forms.ComboBox();
      this.edPassword = new System.Windows.Forms.TextBox();
      this.label1 = new System.Windows.Forms.Label();
      this.label2 = new System.Windows.Forms.Label();
      this.lbCaption = new System.Windows.Forms.Label();

      this.edUserName = new System.Windows.Forms.TextBox();

      this.SuspendLayout();
      // 
      // btOk
      // 
      this.btOk.DialogResult = System.Windows.Forms.DialogResult.OK;
      this.btOk.Enabled = false;
      this.btOk.Location = new System.Drawing.Point(90, 159);
      this.btOk.Name = "btOk";
      this.btOk.Size = new System.Drawing.Size(75, 23);
      this.btOk.TabIndex = 5;
      this.btOk.Text = "&Ok";
      this.btOk.UseVisualStyleBackColor = true;
      // 
      // btCancel
      // 
      this.btCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.btCancel.Location = new System.Drawing.Point(171, 159);
      this.btCancel.Name = "btCancel";
      this.btCancel.Size = new System.Drawing.Size(75, 23);
      this.btCancel.TabIndex = 6;
      this.btCancel.Text = "&Abbrechen";
      this.btCancel.UseVisualStyleBackColor = true;
      // 
      // cbUserName
      // 
      this.cbUserName.FormattingEnabled = true;
      this.cbUserName.Location = new System.Drawing.Point(73, 76);
      this.cbUserName.Name = "cbUserName";
      this.cbUserName.Size = new System.Drawing.Size(173, 21);
      this.cbUserName.TabIndex = 1;
      this.cbUserName.SelectedIndexChanged += new System.EventHandler(this.cbUserName_SelectedIndexChanged);
      this.cbUserName.TextChanged += new System.EventHandler(this.cbUserName_SelectedIndexChanged);
      // 
      // edPassword
      // 
      this.edPassword.Location = new System.Drawing.Point(73, 115);
      this.edPassword.MaxLength = 255;
      this.edPassword.Name = "edPassword";
      this.edPassword.PasswordChar = '*';
      this.edPassword.Size = new System.Drawing.Size(173, 20);
      this.edPassword.TabIndex = 4;
      this.edPassword.TextChanged += new System.EventHandler(this.cbUserName_SelectedIndexChanged);
      // 
      // label1
      // 
      this.label1.AccessibleName = "";
      this.label1.AutoSize = true;
      this.label1.Location = new System.Drawing.Point(12, 80);
      this.label1.Name = "label1";
      this.label1.Size = new System.Drawing.Size(52, 13);
      this.label1.TabIndex = 0;
      this.label1.Text = "&Benutzer:";
      // 
      // label2
      // 
      this.label2.AccessibleName = "edPassword";
      this.label2.AutoSize = true;
      this.label2.Location = new System.Drawing.Point(12, 118);
      this.label2.Name = "label2";
      this.label2.Size = new System.Drawing.Size(53, 13);
      this.label2.TabIndex = 3;
      this.label2.Text = "&Passwort:";
      // 
      // lbCaption
      // 
      this.lbCaption.Location = new System.Drawing.Point(13, 9);
      this.lbCaption.Name = "lbCaption";
      this.lbCaption.Size = new System.Drawing.Size(234, 58);
      this.lbCaption.TabIndex = 6;
      this.lbCaption.Text = "Bitte wählen Sie einen Benutzer und geben Sie das dazugehörige Passwort ein.";
      // 
      // edUserName
      // 
      this.edUserName.Location = new System.Drawing.Point(72, 77);
      this.edUserName.MaxLength = 255;
      this.edUserName.Name = "edUserName";
      this.edUserName.Size = new System.Drawing.Size(173, 20);
      this.edUserName.TabIndex = 2;
      this.edUserName.Visible = false;
      this.edUserName.TextChanged += new System.EventHandler(this.cbUserName_SelectedIndexChanged);

      // 
      // SelectUserDlg
      // 
      this.CancelButton = this.btCancel;
      this.ClientSize = new System.Drawing.Size(259, 197);
      this.Controls.Add(this.lbCaption);
      this.Controls.Add(this.label2);
      this.Controls.Add(this.label1);
      this.Controls.Add(this.edPassword);
      this.Controls.Add(this.cbUserName);
      this.Controls.Add(this.btCancel);
      this.Controls.Add(this.btOk);
      this.Controls.Add(this.edUserName);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
      this.KeyPreview = true;
      this.Name = "SelectUserDlg";
      this.ShowInTaskbar = false;
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
      this.Text = " Benurtzerdaten";
      this.Load += new System.EventHandler(this.SelectUserDlg_Load);
      this.Shown += new System.EventHandler(this.SelectUserDlg_Shown);
      this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.SelectUserDlg_FormClosed);
      this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.SelectUserDlg_KeyDown);

      this.ResumeLayout(false);
      this.PerformLayout();

    }

    #endregion

    private Button btOk;
    private Button btCancel;
    private TextBox edPassword;
    private ComboBox cbUserName;
    private Label label1;
    private Label label2;
    private Label lbCaption;
    private TextBox edUserName;

  }
}
