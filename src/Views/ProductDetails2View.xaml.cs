/*
 * Shows the products of one category, given as selectedCategoryID in the query string, through
 * App.ProductDetailsViewModel. On each arrival it reloads the details, returns to the previous
 * page when the category has none, applies the saved sort column and binds the list. Tapping an
 * entry opens ProductDetailView for that entry's ID.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;

namespace CosmeticCase.Views
{
    public partial class ProductDetails2View : PhoneApplicationPage
    {
        int categoryID;
        public ProductDetails2View()
        {
            InitializeComponent();
        }

        protected override void OnNavigatedTo(System.Windows.Navigation.NavigationEventArgs e)
        {
            //Get all details based on clicked category
            string selectedCategoryID;
            if (NavigationContext.QueryString.TryGetValue("selectedCategoryID", out selectedCategoryID))
            {
                // int.Parse throws FormatException if the query value is not a whole number.
                categoryID = int.Parse(selectedCategoryID);
                App.ProductDetailsViewModel.LoadData(categoryID);
                if (App.ProductDetailsViewModel.ProductDetails.Count == 0)
                    this.NavigationService.GoBack();
                this.DataContext = App.ProductDetailsViewModel;
                this.PageSubTitle.Text = App.ProductDetailsViewModel.ProductCnt;

                //Sorting
                string sortBy = "Product";
                // The sort column is kept in the phone application state under SortByColumnName,
                // so it carries between pages; without that entry the list sorts by Product.
                var state = Microsoft.Phone.Shell.PhoneApplicationService.Current.State;
                if (state.ContainsKey("SortByColumnName"))
                {
                    App.ProductDetailsViewModel.SortBy((string)state["SortByColumnName"]);
                    sortBy = (string)state["SortByColumnName"];
                }
                App.ProductDetailsViewModel.SortBy(sortBy);

                // ListBox_SelectionChanged indexes ProductDetails by the list's SelectedIndex, so
                // the list must stay bound to this same collection in the same order.
                ListBox.ItemsSource = App.ProductDetailsViewModel.ProductDetails;
            }
            // The base call runs whether or not the query value was present.
            base.OnNavigatedTo(e);
        }

        private void ListBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (ListBox.SelectedIndex == -1)
                return;

            // Example: tapping the third row reads ProductDetails[2].ID and passes it on as
            // selectedProductDetailID.
            string selectedProductDetailID = App.ProductDetailsViewModel.ProductDetails[ListBox.SelectedIndex].ID.ToString();
            // Navigate to product details edit page
            this.NavigationService.Navigate(new Uri("/Views/ProductDetailView.xaml?selectedProductDetailID=" + selectedProductDetailID, UriKind.Relative));
            // Reset selected index to -1 (no selection)
            ListBox.SelectedIndex = -1;
        }

        private void ApplicationBarIconButtonHelp_Click(object sender, EventArgs e)
        {
            string txtHelp = Environment.NewLine + "SCROLL LIST" + Environment.NewLine + "Swipe left and right." +
                Environment.NewLine + Environment.NewLine + "VIEW/EDIT PRODUCT DETAILS" + Environment.NewLine + "Tap on product detail text." +
                Environment.NewLine + Environment.NewLine + "SCROLL VERTICALLY" + Environment.NewLine + "Tap on product image.";

            MessageBox.Show(txtHelp, "Help", MessageBoxButton.OK);
        }

        private void ApplicationBarMenuItemAbout_Click(object sender, EventArgs e)
        {
            this.NavigationService.Navigate(new Uri("/Views/AboutView.xaml?", UriKind.Relative));
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // The in-page button does the same as the hardware back key.
            this.NavigationService.GoBack();
        }
    }
}
