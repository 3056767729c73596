/*
 * Code-behind for a WPF dialog that, once its XAML is loaded, points an image at a GIF stored in a
 * shared UI resource assembly.
 */
using System.Windows;
using System;
using System.Windows.Controls;



namespace Rendazo.DalraNex.LetsTrade.Proxy.Dialogs
{
	using System;
	using System.Windows;
	using System.Windows.Automation;
	using System.Windows.Controls;
	using System.Windows.Controls.Primitives;
	using System.Windows.Ink;
	using System.Windows.Markup;
	using System.Windows.Media.Animation;
	using System.Windows.Media.Effects;
	using Rendazo.Shared.UI.Controls;
	/// <summary>
	/// Interaction logic for LetsTradeDialog.xaml
	/// </summary>
	public partial class LetsTradeDialog
	{
		public LetsTradeDialog()
		{
			this.InitializeComponent();
			
			// The pack URI names a component in the Rendazo.Shared.UI.Resources assembly. It is
			// assigned after InitializeComponent because that call fills the named image field.
			System.Uri resourceLocater = new System.Uri("pack://application:,,,/Rendazo.Shared.UI.Resources;component/Images/Weltkugel.gif");
			image.UriSource = resourceLocater;
		}
	}
}
