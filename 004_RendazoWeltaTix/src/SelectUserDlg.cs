using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Security;

namespace Rendazo.Zalbenix.Dialogs
{
  /// <summary>
  /// Dialog zur Auswahl eines Benutzers und Eingabe seines Kennwortes - möglicherweise 
  /// für eine Anmeldung für einen Dienst - z.B. SMTP-Mail
  /// </summary>
  public partial class SelectUserDlg : Form
  {
    #region Consts
    // constants
    private const int LEN_MIN_PASSWORD = 5;
    /// <summary>
    /// A full name must have at least two characters after trimming before Ok is enabled.
    /// </summary>
    private const int LEN_MIN_NAME = 2;
    #endregion
    #region private fields
    // private user list
    private List<String> m_userList = null;

    // control fields
    private bool m_isWaitCursor;
    /// <summary>
    /// Defaults to true, so a password is required unless the caller clears PwdMandatory before
    /// showing the dialog.
    /// </summary>
    private bool m_pwdMandatory = true;
    private string m_userName = String.Empty;
    private string m_password = String.Empty;
    #endregion

    #region ctor
    /// <summary>
    /// Standard ctor
    /// </summary>
    public SelectUserDlg()
      : base()
    {
      this.InitializeComponent();
    }
    #endregion
    #region Private Functions
    /// <summary>
    /// splits a user name (<userdomain>\<username> to its parts)
    /// </summary>
    /// <param name="userName">returns the name of the user</param>
    /// <param name="userDomain">returns the domain of the user</param>
    /// <returns>true, if user/ domain were found </returns>
    private bool SplitUserName(ref string userName, ref string userDomain)
    {
      userName = String.Empty;
      userDomain = String.Empty;
      // An empty full name yields empty name and domain, and the method returns false.
      if (m_userName != String.Empty )
      {
        // Only the first two parts are used: "A\B\C" gives domain "A" and name "B", and anything
        // after the second backslash is dropped.
        string[] sList = m_userName.Split('\\');
        if (sList.Length > 0)
        {
          if (sList.Length == 1)
          {
            userName = sList[0];
          }
          else
          {
            userDomain = sList[0];
            userName = sList[1];
          }
        }
      }
      return userName != String.Empty ;
    }
    /// <summary>
    /// checks the fields in the dialog 
    /// </summary>
    private void CheckInput()
    {
      // The password length is measured after trimming, so "  abc  " counts as 3 and falls short
      // of the minimum of 5.
      btOk.Enabled = (m_userName.Length >= LEN_MIN_NAME )
        && (!m_pwdMandatory || (edPassword.Text.Trim().Length >= LEN_MIN_PASSWORD));
    }
    #endregion
    #region Public Functions
    /// <summary>
    /// setup of the dialog - filling the controls 
    /// </summary>
    public void SetupDialog()
    {
      // A null or empty UserList switches to the free-text box, prefilled with the login user as
      // domain\name.
      bool useComboUserBox = ((m_userList != null) && (m_userList.Count > 0));
      cbUserName.Visible = useComboUserBox;
      edUserName.Visible = !useComboUserBox;

      if (useComboUserBox)
      {
        // fill and activate the combo box
        cbUserName.Items.Clear();
        foreach (string s in m_userList)
        {
          cbUserName.Items.Add(s);
        }
        // This runs from Shown rather than Load, so the control is visible when it takes focus.
        cbUserName.Focus();
      }
      else
      {
        cbUserName.Enabled = false ;

        // put the current login user to the text box
        this.edUserName.Text = string.Format("{0}\\{1}", Environment.UserDomainName, Environment.UserName);
        this.edUserName.Focus();
      }
    }
    #endregion
    #region Public Props
    /// <summary>
    /// is the password mandatory
    /// </summary>
    public bool PwdMandatory
    {
      get { return m_pwdMandatory; }
      set { m_pwdMandatory = value; }
    }
    
    /// <summary>
    /// user list to be presented
    /// </summary>
    public List <String > UserList 
    {
       get { return m_userList ; }
       set { m_userList = value ; } 
    }

    /// <summary>
    /// Dialog caption
    /// </summary>
    public string Caption
    {
      get { return Text; }
      set { Text = value; }
    }

    /// <summary>
    /// Information text in the dialog
    /// </summary>
    public string Info
    {
      get { return lbCaption.Text.Trim ();   }
      set { lbCaption.Text = value ; }
    }

    /// <summary>
    /// Full user name (includes the domain)
    /// </summary>
    public string UserNameFull
    {
      get{ return  m_userName;}
    }

    /// <summary>
    /// a single user name gleaned from the full user name, e.g. DUMKOPF\Dumme Kuh, Name=Dumme Kuh
    /// </summary>
    public string UserName
    {
      get {
        string s = String.Empty;
        string d = String.Empty;
        // The return value is ignored, so a name without a user part gives an empty string.
        SplitUserName(ref s, ref d);
        return s;
      }
    }

    /// <summary>
    /// a single user domain gleaned from the full user name, e.g. DUMKOPF\Dumme Kuh, Domain=DUMKOPF
    /// </summary>
    public string UserDomain{
      get{
        string userName = String.Empty;
        string userDomain = String.Empty;
        SplitUserName(ref userName, ref userDomain);
        return userDomain;
      }
    }

    /// <summary>
    /// password as string 
    /// </summary>
    public string Passwort{
      get { return m_password; }
    }
    /// <summary>
    /// password as secure string for service password requests 
    /// </summary>
    public SecureString PasswortSecure{
      get{
        // A new read-only copy is built on every read, so the caller owns and disposes each
        // instance.
        SecureString sx = new SecureString();
        string s = m_password;
        foreach (char c in s )
        {
          sx.AppendChar(c);
        }
        sx.MakeReadOnly();
        return sx;
      }
    }
    #endregion
    #region EventHandler
    private void SelectUserDlg_Load(object sender, EventArgs e)
    {
     
      // The application-wide wait cursor is saved and cleared while the dialog is open, then
      // restored in FormClosed.
      m_isWaitCursor = Application.UseWaitCursor;
      if (m_isWaitCursor)
      {
        Application.UseWaitCursor = false;
      }
    }
    private void SelectUserDlg_Shown(object sender, EventArgs e)
    {
      SetupDialog();
    }
    private void SelectUserDlg_FormClosed(object sender, FormClosedEventArgs e)
    {
      Application.UseWaitCursor = m_isWaitCursor;
    }
    private void cbUserName_SelectedIndexChanged(object sender, EventArgs e)
    {
      // This handler serves the combo box and both text boxes, so the sender decides which field
      // is updated.
      if (sender == edUserName) { m_userName = edUserName.Text.Trim(); }
      if (sender == cbUserName) { m_userName = cbUserName.Text.Trim(); }
      // The password is stored trimmed, so leading and trailing spaces are never part of Passwort.
      if (sender == edPassword) { m_password = edPassword.Text.Trim(); }
      this.CheckInput();
    }
    private void SelectUserDlg_KeyDown(object sender, KeyEventArgs e)
    {
      // KeyPreview lets the form see Return before the focused control, but Return closes the
      // dialog only while Ok is enabled.
      if (e.KeyCode == Keys.Return && btOk.Enabled)
      {
        this.DialogResult = DialogResult.OK;
      }
    }
    #endregion
  }
}
