/*
 * Page that shows a web browser. On arrival it copies the URL and name from the query string into
 * the address box and the page title. The browser itself loads a page only when the button is
 * clicked, after Helper.MakeURLValid rewrites the typed text. Key presses in the address box are
 * filtered.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using Microsoft.Phone.Controls;
using CosmeticCase.Infrastructure;

namespace CosmeticCase.Views
{
    public partial class BrowseInternetView : PhoneApplicationPage
    {
        public BrowseInternetView()
        {
            InitializeComponent();
        }

        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
            string url = "";
            string name = "";

            // When a parameter is absent, the matching text is left unchanged.
            if (NavigationContext.QueryString.TryGetValue(Constants.QUERY_WEBSITE_URL, out url))
                this.URL.Text = url;

            if (NavigationContext.QueryString.TryGetValue(Constants.QUERY_WEBSITE_NAME, out name))
                this.PageTitle.Text = name;
        }

        private void URLButton_Click(object sender, RoutedEventArgs e)
        {
            // The Uri constructor with UriKind.Absolute throws UriFormatException if the text
            // returned by MakeURLValid is not an absolute address.
            webBrowser.Navigate(new Uri(Helper.MakeURLValid(URL.Text), UriKind.Absolute));
        }

        private void URL_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Keys rejected by Helper.IsWebURL are swallowed and never reach the text box.
            if (!Helper.IsWebURL(e.PlatformKeyCode))
                e.Handled = true;
        }
    }
}
