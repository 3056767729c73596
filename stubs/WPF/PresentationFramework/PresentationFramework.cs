// Stand-in for WPF's PresentationFramework (no WPF under Mono): windows, the controls the proxy's
// dialogs use, and Application.LoadComponent. Loading a component creates its named elements; a
// window is never shown (nothing is drawn and nobody can answer it): ShowDialog gives no result,
// and a message box answers None.
using System.Reflection;

[assembly: AssemblyVersion("4.0.0.0")]

namespace System.Windows
{
    public class Application : Threading.DispatcherObject
    {
        static Application()
        {
            // As WPF does: pack:// URIs (pack://application:,,,/...) name resources.
            if (!UriParser.IsKnownScheme("pack"))
            {
                UriParser.Register(new GenericUriParser(GenericUriParserOptions.GenericAuthority), "pack", -1);
            }
        }

        /// <summary>
        /// Loads a compiled page into its component: creates the component's named elements.
        /// </summary>
        public static void LoadComponent(object component, Uri resourceLocator)
        {
            foreach (var field in component.GetType().GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly))
            {
                if (typeof(UIElement).IsAssignableFrom(field.FieldType) && !field.FieldType.IsAbstract && field.GetValue(component) == null)
                {
                    field.SetValue(component, Activator.CreateInstance(field.FieldType));
                }
            }
        }
    }

    public class FrameworkElement : UIElement
    {
    }

    public class Window : Controls.ContentControl
    {
        public bool? DialogResult { get; set; }

        public event EventHandler Closed;

        public void Show()
        {
        }

        public bool Activate()
        {
            return false;
        }

        public bool? ShowDialog()
        {
            return DialogResult;
        }

        public void Close()
        {
            var closed = Closed;
            if (closed != null)
            {
                closed(this, EventArgs.Empty);
            }
        }
    }

    public enum MessageBoxButton
    {
        OK = 0,
        OKCancel = 1,
        YesNoCancel = 3,
        YesNo = 4
    }

    public enum MessageBoxImage
    {
        None = 0,
        Hand = 16,
        Question = 32,
        Exclamation = 48,
        Asterisk = 64
    }

    public enum MessageBoxResult
    {
        None = 0,
        OK = 1,
        Cancel = 2,
        Yes = 6,
        No = 7
    }

    public static class MessageBox
    {
        public static MessageBoxResult Show(string messageBoxText)
        {
            return MessageBoxResult.None;
        }

        public static MessageBoxResult Show(string messageBoxText, string caption, MessageBoxButton button, MessageBoxImage icon)
        {
            return MessageBoxResult.None;
        }
    }
}

namespace System.Windows.Controls
{
    public class Control : FrameworkElement
    {
    }

    public class ContentControl : Control
    {
        public object Content { get; set; }
    }

    public class Label : ContentControl
    {
    }

    public class Button : Primitives.ButtonBase
    {
    }

    public class TextBox : Control
    {
        public string Text { get; set; }
    }

    public class Image : FrameworkElement
    {
        public static readonly DependencyProperty SourceProperty = DependencyProperty.Register("Source", typeof(Media.ImageSource), typeof(Image));

        public Media.ImageSource Source { get; set; }
    }
}

namespace System.Windows.Controls.Primitives
{
    public class ButtonBase : ContentControl
    {
        public event RoutedEventHandler Click;
    }
}
