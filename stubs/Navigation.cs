// Stand-in for the phone host: Silverlight's page navigation (System.Windows.Navigation) and the
// phone's frame. Page instances are kept on a back stack; a Navigate or GoBack asked for inside a
// handler is carried out after that handler returns, and a later request replaces a pending one.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Navigation;

namespace System.Windows.Navigation
{
    public delegate void NavigatedEventHandler(object sender, NavigationEventArgs e);

    public delegate void NavigationFailedEventHandler(object sender, NavigationFailedEventArgs e);

    /// <summary>
    /// Carries no Uri or Content, which Silverlight's navigation arguments give, so a page here
    /// cannot read the address or the page it was navigated with from these arguments.
    /// </summary>
    public class NavigationEventArgs : EventArgs
    {
    }

    public sealed class NavigatingCancelEventArgs : CancelEventArgs
    {
    }

    public sealed class NavigationFailedEventArgs : EventArgs
    {
    }

    public sealed class NavigationContext
    {
        internal NavigationContext(IDictionary<string, string> queryString)
        {
            QueryString = queryString;
        }

        public IDictionary<string, string> QueryString { get; private set; }
    }

    public sealed class NavigationService
    {
        private readonly Microsoft.Phone.Controls.PhoneApplicationFrame frame;

        internal NavigationService(Microsoft.Phone.Controls.PhoneApplicationFrame frame)
        {
            this.frame = frame;
        }

        public bool Navigate(Uri source)
        {
            return frame.Navigate(source);
        }

        public void GoBack()
        {
            frame.GoBack();
        }
    }
}

namespace Microsoft.Phone.Controls
{
    public class PhoneApplicationFrame : ContentControl
    {
        private readonly List<PhoneApplicationPage> journal = new List<PhoneApplicationPage>();
        private readonly NavigationService service;
        private Uri pendingUri;
        private bool pendingBack;

        public PhoneApplicationFrame()
        {
            service = new NavigationService(this);
            PhoneHost.Frame = this;
        }

        public event NavigatedEventHandler Navigated;

        public event NavigationFailedEventHandler NavigationFailed;

        public Uri Source
        {
            set { Navigate(value); }
        }

        internal bool CanGoBack
        {
            get { return journal.Count > 1; }
        }

        internal PhoneApplicationPage CurrentPage
        {
            get { return journal.Count == 0 ? null : journal[journal.Count - 1]; }
        }

        internal bool HasPending
        {
            get { return pendingUri != null || pendingBack; }
        }

        internal bool Navigate(Uri source)
        {
            pendingUri = source;
            pendingBack = false;
            return true;
        }

        internal void GoBack()
        {
            if (!CanGoBack)
            {
                throw new InvalidOperationException("There is no page to go back to.");
            }

            pendingUri = null;
            pendingBack = true;
        }

        /// <summary>Carries out the pending Navigate or GoBack.</summary>
        internal void RunPending()
        {
            Uri uri = pendingUri;
            bool back = pendingBack;
            pendingUri = null;
            pendingBack = false;
            PhoneApplicationPage old = CurrentPage;
            // Cancel on these arguments is never read afterwards, so a page that sets it in
            // OnNavigatingFrom is still left. In Silverlight, setting Cancel stops the navigation.
            old?.RaiseNavigatingFrom(new NavigatingCancelEventArgs());

            PhoneApplicationPage page;
            if (back)
            {
                page = journal[journal.Count - 2];
            }
            else
            {
                string location = uri.OriginalString;
                int query = location.IndexOf('?');
                string path = query < 0 ? location : location.Substring(0, query);
                page = XamlLoader.CreatePage(path) as PhoneApplicationPage;
                if (page == null)
                {
                    NavigationFailed?.Invoke(this, new NavigationFailedEventArgs());
                    throw new ArgumentException("No page at " + path);
                }

                page.NavigationService = service;
                page.NavigationContext = new NavigationContext(ParseQuery(query < 0 ? "" : location.Substring(query + 1)));
            }

            FocusManager.Focus(null);
            old?.RaiseNavigatedFrom(new NavigationEventArgs());
            if (back)
            {
                journal.RemoveAt(journal.Count - 1);
            }
            else
            {
                journal.Add(page);
            }

            Content = page;
            NavigationEventArgs e = new NavigationEventArgs();
            page.RaiseNavigatedTo(e);
            Navigated?.Invoke(this, e);
            // Loaded is raised only for a newly created page. Silverlight raises it again when a
            // page comes back from the back stack, so work done in a Loaded handler runs once per
            // page instance here.
            if (!back)
            {
                page.RaiseLoaded();
                RaisePivotLoading(page);
            }
        }

        private static void RaisePivotLoading(FrameworkElement element)
        {
            if (element is Pivot pivot)
            {
                pivot.RaiseLoadingPivotItem();
            }

            foreach (FrameworkElement child in element.Children)
            {
                RaisePivotLoading(child);
            }
        }

        private static IDictionary<string, string> ParseQuery(string query)
        {
            Dictionary<string, string> pairs = new Dictionary<string, string>();
            foreach (string pair in query.Split('&', StringSplitOptions.RemoveEmptyEntries))
            {
                int equals = pair.IndexOf('=');
                string key = Uri.UnescapeDataString(equals < 0 ? pair : pair.Substring(0, equals));
                pairs[key] = equals < 0 ? "" : Uri.UnescapeDataString(pair.Substring(equals + 1));
            }

            return pairs;
        }
    }
}
