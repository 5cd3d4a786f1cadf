// Stand-in for the phone host: the System.Windows.Controls types of Silverlight for Windows Phone
// that the app calls. Controls keep their state; the host's input goes through PhoneHost.
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Windows.Navigation;

namespace System.Windows.Controls
{
    public delegate void SelectionChangedEventHandler(object sender, SelectionChangedEventArgs e);

    /// <summary>
    /// Carries no AddedItems or RemovedItems, which Silverlight's arguments list, so a handler here
    /// can learn the new choice only from the list's SelectedIndex or SelectedItem.
    /// </summary>
    public class SelectionChangedEventArgs : RoutedEventArgs
    {
    }

    public class Control : FrameworkElement
    {
        public bool IsEnabled { get; set; } = true;
    }

    public class ContentControl : Control
    {
        private object content;

        public object Content
        {
            get { return content; }
            set
            {
                content = value;
                if (value is FrameworkElement element)
                {
                    element.ParentElement = this;
                    element.RefreshBindings();
                }
            }
        }

        internal override IEnumerable<FrameworkElement> Children
        {
            get
            {
                if (content is FrameworkElement element)
                {
                    yield return element;
                }
            }
        }
    }

    public class Page : ContentControl
    {
        public NavigationService NavigationService { get; internal set; }

        public NavigationContext NavigationContext { get; internal set; }

        protected virtual void OnNavigatedTo(NavigationEventArgs e)
        {
        }

        protected virtual void OnNavigatedFrom(NavigationEventArgs e)
        {
        }

        protected virtual void OnNavigatingFrom(NavigatingCancelEventArgs e)
        {
        }

        internal void RaiseNavigatedTo(NavigationEventArgs e)
        {
            OnNavigatedTo(e);
        }

        internal void RaiseNavigatedFrom(NavigationEventArgs e)
        {
            OnNavigatedFrom(e);
        }

        internal void RaiseNavigatingFrom(NavigatingCancelEventArgs e)
        {
            OnNavigatingFrom(e);
        }
    }

    public class Button : ContentControl
    {
        public event RoutedEventHandler Click;

        internal void RaiseClick()
        {
            Click?.Invoke(this, new RoutedEventArgs { OriginalSource = this });
        }
    }

    public class TextBlock : FrameworkElement
    {
        public string Text { get; set; } = "";

        public TextAlignment TextAlignment { get; set; }
    }

    public class TextBox : Control
    {
        public static readonly DependencyProperty TextProperty = new DependencyProperty("Text");

        public string Text { get; set; } = "";
    }

    public class Image : FrameworkElement
    {
        public Media.ImageSource Source { get; set; }
    }

    public class Panel : FrameworkElement
    {
        internal readonly List<UIElement> Items = new List<UIElement>();

        internal override IEnumerable<FrameworkElement> Children
        {
            get
            {
                foreach (UIElement item in Items)
                {
                    if (item is FrameworkElement element)
                    {
                        yield return element;
                    }
                }
            }
        }
    }

    public class Grid : Panel
    {
    }

    public class StackPanel : Panel
    {
    }

    public class ListBox : Control
    {
        private IEnumerable itemsSource;
        private int selectedIndex = -1;
        internal readonly List<object> Items = new List<object>();
        internal readonly List<FrameworkElement> ItemTrees = new List<FrameworkElement>();

        public DataTemplate ItemTemplate { get; set; }

        /// <summary>
        /// Stored but never applied, whereas Silverlight styles each row's ListBoxItem container
        /// with it.
        /// </summary>
        public Style ItemContainerStyle { get; set; }

        public event SelectionChangedEventHandler SelectionChanged;

        public IEnumerable ItemsSource
        {
            get { return itemsSource; }
            set
            {
                if (itemsSource is INotifyCollectionChanged oldSource)
                {
                    oldSource.CollectionChanged -= ItemsChanged;
                }

                itemsSource = value;
                if (value is INotifyCollectionChanged newSource)
                {
                    newSource.CollectionChanged += ItemsChanged;
                }

                Rebuild();
            }
        }

        public int SelectedIndex
        {
            get { return selectedIndex; }
            set
            {
                if (value == selectedIndex || value < -1 || value >= Items.Count)
                {
                    return;
                }

                selectedIndex = value;
                SelectionChanged?.Invoke(this, new SelectionChangedEventArgs { OriginalSource = this });
            }
        }

        public object SelectedItem
        {
            get { return selectedIndex == -1 ? null : Items[selectedIndex]; }
        }

        internal override IEnumerable<FrameworkElement> Children
        {
            get { return ItemTrees; }
        }

        /// <summary>
        /// Every change to the source, even a single added item, rebuilds all rows and resets the
        /// selection to -1. That reset raises SelectionChanged if a row was selected. Silverlight
        /// keeps the selected item when others are added.
        /// </summary>
        private void ItemsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            Rebuild();
        }

        private void Rebuild()
        {
            SelectedIndex = -1;
            Items.Clear();
            ItemTrees.Clear();
            if (itemsSource == null)
            {
                return;
            }

            foreach (object item in itemsSource)
            {
                Items.Add(item);
                FrameworkElement tree = ItemTemplate?.Build(item, this);
                if (tree != null)
                {
                    ItemTrees.Add(tree);
                }
            }
        }
    }
}
