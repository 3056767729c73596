using System.Windows;

namespace Rendazo.DalraNex.LetsTrade.Proxy.Dialogs
{
    /// <summary>
    /// Asks for the PIN of the account shown; OK closes with DialogResult true.
    /// </summary>
    public partial class CustomPinDialog : Window
    {
        public CustomPinDialog()
        {
            InitializeComponent();
        }

        private void OnOk(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }
    }
}
