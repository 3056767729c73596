using System.Windows;

namespace Rendazo.DalraNex.LetsTrade.Proxy.Dialogs
{
    /// <summary>
    /// Asks for a new PIN for the account shown; OK closes with DialogResult true.
    /// </summary>
    public partial class NewPinDialog : Window
    {
        public NewPinDialog()
        {
            InitializeComponent();
        }

        private void OnOk(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }
    }
}
