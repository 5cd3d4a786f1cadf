// Stand-in for the phone host: Silverlight's data binding ({Binding Path} and
// {Binding Path, Mode=TwoWay}), focus and key input, as the app's pages use them.
using System.ComponentModel;
using System.Globalization;
using System.Reflection;
using System.Windows.Controls;

namespace System.Windows.Data
{
    public class BindingExpression
    {
        private readonly FrameworkElement target;
        private readonly string path;
        private readonly bool twoWay;
        private object source;
        private bool pushing;
        internal readonly PropertyInfo TargetProperty;

        internal BindingExpression(FrameworkElement target, PropertyInfo targetProperty, string path, bool twoWay)
        {
            this.target = target;
            TargetProperty = targetProperty;
            this.path = path;
            this.twoWay = twoWay;
        }

        /// <summary>Takes the element's current DataContext as the source and updates the target.</summary>
        internal void Refresh()
        {
            object newSource = target.DataContext;
            if (!ReferenceEquals(newSource, source))
            {
                if (source is INotifyPropertyChanged oldSource)
                {
                    oldSource.PropertyChanged -= SourceChanged;
                }

                source = newSource;
                if (source is INotifyPropertyChanged notifying)
                {
                    notifying.PropertyChanged += SourceChanged;
                }
            }

            UpdateTarget();
        }

        private void SourceChanged(object sender, PropertyChangedEventArgs e)
        {
            if (!pushing && (string.IsNullOrEmpty(e.PropertyName) || e.PropertyName == path))
            {
                UpdateTarget();
            }
        }

        private PropertyInfo SourceProperty
        {
            // The path is looked up as one property name on the source's type, so a dotted path
            // such as A.B finds no property here, and the target gets "" for a string target or
            // null otherwise; Silverlight walks each step of such a path.
            get { return source == null || path.Length == 0 ? null : source.GetType().GetProperty(path); }
        }

        private void UpdateTarget()
        {
            object value = path.Length == 0 ? source : SourceProperty?.GetValue(source);
            if (TargetProperty.PropertyType == typeof(string))
            {
                value = value == null ? "" : Convert.ToString(value, CultureInfo.CurrentCulture);
            }
            else if (value != null && !TargetProperty.PropertyType.IsInstanceOfType(value))
            {
                value = null;
            }

            TargetProperty.SetValue(target, value);
        }

        /// <summary>
        /// Pushes a TwoWay target's value to the source, converted to the source property's type;
        /// a value that does not convert is not pushed.
        /// </summary>
        public void UpdateSource()
        {
            PropertyInfo sourceProperty = SourceProperty;
            if (!twoWay || sourceProperty == null || !sourceProperty.CanWrite)
            {
                return;
            }

            object value = TargetProperty.GetValue(target);
            try
            {
                value = Convert.ChangeType(value, sourceProperty.PropertyType, CultureInfo.CurrentCulture);
            }
            catch (FormatException)
            {
                return;
            }
            catch (OverflowException)
            {
                return;
            }
            catch (InvalidCastException)
            {
                return;
            }

            pushing = true;
            try
            {
                sourceProperty.SetValue(source, value);
            }
            finally
            {
                pushing = false;
            }
        }
    }
}

namespace System.Windows.Input
{
    public delegate void KeyEventHandler(object sender, KeyEventArgs e);

    public sealed class KeyEventArgs : RoutedEventArgs
    {
        internal KeyEventArgs(int platformKeyCode)
        {
            PlatformKeyCode = platformKeyCode;
        }

        public bool Handled { get; set; }

        public int PlatformKeyCode { get; private set; }
    }

    public static class FocusManager
    {
        private static object focused;

        public static object GetFocusedElement()
        {
            return focused;
        }

        /// <summary>Moves focus; a TwoWay TextBox that loses it pushes its text to the source.</summary>
        internal static void Focus(object element)
        {
            // Only a TextBox's Text binding is ever pushed back, and only when focus moves away
            // from it. Silverlight also pushes other TwoWay targets, and it does so as soon as
            // their value changes.
            if (focused is TextBox textBox && !ReferenceEquals(focused, element))
            {
                textBox.GetBindingExpression(TextBox.TextProperty)?.UpdateSource();
            }

            focused = element;
        }
    }
}
