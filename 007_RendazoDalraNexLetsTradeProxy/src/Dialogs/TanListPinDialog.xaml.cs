using System.Windows;

namespace Rendazo.DalraNex.LetsTrade.Proxy.Dialogs
{
    /// <summary>
    /// Asks for a TAN and/or the TAN list number; the caller shows only the rows the request needs.
    /// </summary>
    public partial class TanListPinDialog : Window
    {
        public TanListPinDialog()
        {
            InitializeComponent();
        }

        private void OnOk(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }
    }
}
