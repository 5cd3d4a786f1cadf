/*
 * Lists the product details tied to one image file, named by the selectedFileName query value, and
 * opens ProductDetailView for the detail that is tapped. When the file has at most one detail, the
 * page goes straight back instead of showing a list. The help button explains the page, and the
 * menu links to About.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Windows.Navigation;
using Microsoft.Phone.Controls;
using System.IO.IsolatedStorage;
using System.Windows.Resources;
using CosmeticCase.Infrastructure;

namespace CosmeticCase.Views
{
    public partial class SelectProductDetailView : PhoneApplicationPage
    {
        #region Private members
        /// <summary>
        /// This is set on each navigation that carries selectedFileName. The selection handler
        /// indexes its ProductDetails by the list's selected position, which matches because the
        /// list is bound to that same collection.
        /// </summary>
        ProductDetailsViewModel productDetailsViewModel;
        #endregion

        #region Event Handlers
        #region page handling
        public SelectProductDetailView()
        {
            Logger.Log("SelectProductDetailView");

            InitializeComponent();
        }

        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
            string strSelectedFileName = "";
            // Without the query value nothing is loaded, and the list keeps whatever it showed
            // before.
            if (this.NavigationContext.QueryString.TryGetValue("selectedFileName", out strSelectedFileName))
            {
                productDetailsViewModel = new ProductDetailsViewModel();
                productDetailsViewModel.LoadData(strSelectedFileName);

				//If there's only one product detail don't display this page.
                if (productDetailsViewModel.ProductDetails.Count > 1)
                {
                    ProductListBox.ItemsSource = productDetailsViewModel.ProductDetails;
                }
                else
                {
                    // GoBack returns to the calling page before anything is displayed.
                    NavigationService.GoBack();
                }
            }

            base.OnNavigatedTo(e);
        }
        #endregion
		
	    #region Active Ui Controls

		#region ListBox
        private void ProductListBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Setting SelectedIndex back to -1 below raises this handler again, and this check
            // makes that second call do nothing. Clearing the selection also lets the same row be
            // tapped again after returning.
            if (ProductListBox.SelectedIndex == -1)
            {
                return;
            }

            string selectedProductDetailID = productDetailsViewModel.ProductDetails[ProductListBox.SelectedIndex].ID.ToString();

            NavigationService.Navigate(new Uri("/Views/ProductDetailView.xaml?selectedProductDetailID=" + selectedProductDetailID, UriKind.Relative));

            // Reset selected index to -1 (no selection)
            ProductListBox.SelectedIndex = -1;
        }
		#endregion
		#endregion
		
		#region Messages
        private void ApplicationBarIconButtonHelp_Click(object sender, EventArgs e)
        {
            String message = System.Environment.NewLine + "Product Image has multiple details associated with it.  Please select the product detail you wish to view/edit.";
			MessageBox.Show(message, "Help", MessageBoxButton.OK);
        }
		#endregion

		#region Menu Items
        private void ApplicationBarMenuItemAbout_Click(object sender, EventArgs e)
        {
            NavigationService.Navigate(new Uri("/Views/AboutView.xaml?", UriKind.Relative));
        }
		#endregion
        #endregion
    }
}
