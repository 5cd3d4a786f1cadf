// Stand-in for the phone host: the System.Windows types of Silverlight for Windows Phone that the
// app calls. Elements keep their state and bindings; nothing is drawn.
using System.Collections.Generic;
using System.Windows.Data;
using System.Windows.Interop;
using Microsoft.Phone;

namespace System.Windows
{
    public enum Visibility { Visible, Collapsed }

    public enum TextAlignment { Center, Left, Right, Justify }

    public enum MessageBoxButton { OK, OKCancel }

    public enum MessageBoxResult { None = 0, OK = 1, Cancel = 2, Yes = 6, No = 7 }

    public delegate void RoutedEventHandler(object sender, RoutedEventArgs e);

    public class RoutedEventArgs : EventArgs
    {
        public object OriginalSource { get; internal set; }
    }

    /// <summary>
    /// No GetValue or SetValue here, unlike Silverlight's DependencyObject, so every property on
    /// these elements is a plain CLR property.
    /// </summary>
    public class DependencyObject
    {
    }

    public class DependencyProperty
    {
        internal readonly string Name;

        internal DependencyProperty(string name)
        {
            Name = name;
        }
    }

    public sealed class Style
    {
    }

    public class ResourceDictionary
    {
        private readonly Dictionary<object, object> entries = new Dictionary<object, object>();

        public object this[object key]
        {
            get { return entries.TryGetValue(key, out object value) ? value : null; }
            set { entries[key] = value; }
        }
    }

    public class UIElement : DependencyObject
    {
        public Visibility Visibility { get; set; }

        public event Input.KeyEventHandler KeyDown;

        internal bool RaiseKeyDown(Input.KeyEventArgs e)
        {
            KeyDown?.Invoke(this, e);
            return !e.Handled;
        }
    }

    public class FrameworkElement : UIElement
    {
        private object dataContext;
        private bool hasDataContext;
        internal FrameworkElement ParentElement;
        internal Dictionary<string, object> NameScope;
        internal readonly List<BindingExpression> Bindings = new List<BindingExpression>();

        public string Name { get; set; }

        public object Tag { get; set; }

        public Style Style { get; set; }

        public ResourceDictionary Resources { get; } = new ResourceDictionary();

        public event RoutedEventHandler Loaded;

        public object DataContext
        {
            get { return hasDataContext ? dataContext : ParentElement?.DataContext; }
            set
            {
                dataContext = value;
                hasDataContext = true;
                RefreshBindings();
            }
        }

        public object FindName(string name)
        {
            for (FrameworkElement e = this; e != null; e = e.ParentElement)
            {
                if (e.NameScope != null)
                {
                    return e.NameScope.TryGetValue(name, out object found) ? found : null;
                }
            }

            return null;
        }

        public BindingExpression GetBindingExpression(DependencyProperty dp)
        {
            return Bindings.Find(b => b.TargetProperty.Name == dp.Name);
        }

        /// <summary>The elements below this one in the tree, in XAML order.</summary>
        internal virtual IEnumerable<FrameworkElement> Children
        {
            get { yield break; }
        }

        internal void RefreshBindings()
        {
            foreach (BindingExpression binding in Bindings)
            {
                binding.Refresh();
            }

            foreach (FrameworkElement child in Children)
            {
                child.RefreshBindings();
            }
        }

        internal void RaiseLoaded()
        {
            Loaded?.Invoke(this, new RoutedEventArgs { OriginalSource = this });
        }

        internal bool IsShown
        {
            get
            {
                for (FrameworkElement e = this; e != null; e = e.ParentElement)
                {
                    if (e.Visibility == Visibility.Collapsed)
                    {
                        return false;
                    }
                }

                return true;
            }
        }
    }

    public sealed class DataTemplate
    {
        internal readonly Xml.Linq.XElement Content;
        internal readonly object Component;

        internal DataTemplate(Xml.Linq.XElement content, object component)
        {
            Content = content;
            Component = component;
        }

        /// <summary>Builds one item tree with the item as its DataContext.</summary>
        internal FrameworkElement Build(object item, FrameworkElement parent)
        {
            FrameworkElement root = XamlLoader.Create(Content, Component, new Dictionary<string, object>()) as FrameworkElement;
            if (root != null)
            {
                root.ParentElement = parent;
                root.DataContext = item;
            }

            return root;
        }
    }

    public class ApplicationUnhandledExceptionEventArgs : EventArgs
    {
        public ApplicationUnhandledExceptionEventArgs(Exception ex, bool handled)
        {
            ExceptionObject = ex;
            Handled = handled;
        }

        public Exception ExceptionObject { get; set; }

        public bool Handled { get; set; }
    }

    public class Application
    {
        public Application()
        {
            Current = this;
        }

        public static Application Current { get; private set; }

        public SilverlightHost Host { get; } = new SilverlightHost();

        public UIElement RootVisual { get; set; }

        public event EventHandler<ApplicationUnhandledExceptionEventArgs> UnhandledException;

        internal void RaiseUnhandledException(ApplicationUnhandledExceptionEventArgs e)
        {
            UnhandledException?.Invoke(this, e);
        }

        public static void LoadComponent(object component, Uri resourceLocator)
        {
            XamlLoader.LoadComponent(component, resourceLocator);
        }
    }

    public sealed class MessageBox
    {
        private MessageBox()
        {
        }

        public static MessageBoxResult Show(string messageBoxText)
        {
            return Show(messageBoxText, "", MessageBoxButton.OK);
        }

        /// <summary>
        /// Nothing is shown, unlike Silverlight's MessageBox, which blocks on a dialog until the
        /// user answers. The text goes to the host's log instead. The result is OK for an OK-only
        /// box or when no answer is queued, and otherwise the next queued answer.
        /// </summary>
        public static MessageBoxResult Show(string messageBoxText, string caption, MessageBoxButton button)
        {
            PhoneHost.Record("MessageBox [" + caption + "] " + messageBoxText);
            if (button == MessageBoxButton.OK || PhoneHost.Answers.Count == 0)
            {
                return MessageBoxResult.OK;
            }

            return PhoneHost.Answers.Dequeue();
        }
    }
}

namespace System.Windows.Interop
{
    public sealed class SilverlightHost
    {
        public Settings Settings { get; } = new Settings();
    }

    public sealed class Settings
    {
        public bool EnableFrameRateCounter { get; set; }
    }
}

// Namespaces that the app's files only import: one empty type each.
namespace System.Windows.Ink
{
    public sealed class Stroke
    {
    }
}

namespace System.Windows.Media.Animation
{
    /// <summary>
    /// Empty here, unlike Silverlight's Storyboard, which has Begin, Stop and its child timelines.
    /// </summary>
    public sealed class Storyboard
    {
    }
}

namespace System.Windows.Resources
{
    public class StreamResourceInfo
    {
    }
}

namespace System.Windows.Threading
{
    /// <summary>
    /// Empty here, unlike Silverlight's DispatcherTimer, which has Interval, Tick, Start and Stop.
    /// </summary>
    public class DispatcherTimer
    {
    }
}
