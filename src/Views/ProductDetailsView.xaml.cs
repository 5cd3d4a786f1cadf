/*
 * Pivot page that lists the product details of one category, with one ListBox per sort column.
 * OnNavigatedTo loads the shared App.ProductDetailsViewModel for the category in the query string.
 * It then restores the last sort column from PhoneApplicationService state, defaulting to
 * "Product", and binds ProductDetails to that column's list. Pivot_LoadingPivotItem clears every
 * list, sorts by the pivot item's Name and binds only that item's list, so pivot item names must
 * match the column names SortBy accepts. OnNavigatedFrom stores the current ColumnName back into
 * state. Selecting a row opens ProductDetailView for that item, and adding a product is subject to
 * the trial limit.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Windows.Navigation;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;
using CosmeticCase.Infrastructure;
using System.Collections;
using System.Windows.Resources;
using System.Windows.Threading;
using Microsoft.Phone.Tasks;

namespace CosmeticCase.Views
{
    public partial class ProductDetailsView : PhoneApplicationPage
    {
        /// <summary>
        /// Set from the query string in OnNavigatedTo and passed on by the add and Button_Click
        /// navigations. It stays 0 when no selectedCategoryID was given.
        /// </summary>
        int categoryID;
        /// <summary>
        /// Null until the first pivot item loads, then filled in by Pivot_LoadingPivotItem for the
        /// help button.
        /// </summary>
        string helpText; 
        
        public ProductDetailsView()
        {
            Logger.Log("ProductDetailsView");
            InitializeComponent();
        }

        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
            string selectedCategoryID = "";

            Logger.Log("OnNavigated"); 
            if (NavigationContext.QueryString.TryGetValue("selectedCategoryID", out selectedCategoryID))
            {
                 categoryID = int.Parse(selectedCategoryID);

                // Data must be loaded before ProductCnt is read and before sorting, since both use
                // the freshly loaded category.
                App.ProductDetailsViewModel.LoadData(categoryID);
                DataContext = App.ProductDetailsViewModel;

                PageSubTitle.Text = App.ProductDetailsViewModel.ProductCnt;

                System.Collections.Generic.IDictionary<string, object> state = PhoneApplicationService.Current.State;
                string sortBy = "Product";
                // A saved column replaces the "Product" default. The SortBy call after this block
                // applies whichever value won.
                if (state.ContainsKey("SortByColumnName"))
                {
                    App.ProductDetailsViewModel.SortBy((string)state["SortByColumnName"]);
                    sortBy = (string)state["SortByColumnName"];    
                }

                App.ProductDetailsViewModel.SortBy(sortBy);

                // Each list shares the same ProductDetails collection. A saved name outside these
                // cases sorts the data but binds no list.
                switch (sortBy)
                {
                    case "Category":
                        CategoryListBox.ItemsSource = App.ProductDetailsViewModel.ProductDetails; 
                        break;
                    case "SubCategory":
                        SubCategoryListBox.ItemsSource = App.ProductDetailsViewModel.ProductDetails;
                        break;
                    case "Product":
                        ProductListBox.ItemsSource = App.ProductDetailsViewModel.ProductDetails;
                        break;
                    case "Brand":
                        BrandListBox.ItemsSource = App.ProductDetailsViewModel.ProductDetails;
                        break;
                    case "PurchaseDate":
                        PurchaseDateListBox.ItemsSource = App.ProductDetailsViewModel.ProductDetails;
                        break;
                    case "RefillDate":
                        RefillDateListBox.ItemsSource = App.ProductDetailsViewModel.ProductDetails;
                        break;

                    case "Retail":
                        RetailListBox.ItemsSource = App.ProductDetailsViewModel.ProductDetails;
                        break;
                }
 
       
              
            }
                 
            base.OnNavigatedTo(e);
        }

        protected override void OnNavigatedFrom(System.Windows.Navigation.NavigationEventArgs e)
        {
            System.Collections.Generic.IDictionary<string, object> state = PhoneApplicationService.Current.State;

            // Saves the active column so the next visit to the page restores the same sort order.
            state["SortByColumnName"] = App.ProductDetailsViewModel.ColumnName;
            base.OnNavigatedFrom(e);
        }

        private void Pivot_LoadingPivotItem(object sender, PivotItemEventArgs e)
        {
            // Clearing every list first leaves at most one list bound at a time, the one for the
            // pivot item being loaded.
            CategoryListBox.ItemsSource = null;
            SubCategoryListBox.ItemsSource = null;
            ProductListBox.ItemsSource = null;
            BrandListBox.ItemsSource = null;
            PurchaseDateListBox.ItemsSource = null;
            RefillDateListBox.ItemsSource = null;
            RetailListBox.ItemsSource = null;
            

            // The pivot item's Name is used directly as the sort column.
            App.ProductDetailsViewModel.SortBy(e.Item.Name);


             // The default help text applies to every column except RefillDate, which replaces it
             // below.
             helpText = System.Environment.NewLine + "ADD PRODUCT DETAIL" + System.Environment.NewLine +
                                     "Tap on the + button on the application bar." + System.Environment.NewLine + System.Environment.NewLine +
                                     
                                     "SORT LIST" + System.Environment.NewLine +
                                     "Tap on the page header subtitles." + System.Environment.NewLine + System.Environment.NewLine +

                                     "VIEW/EDIT PRODUCT DETAILS"  + System.Environment.NewLine +
                                     "Tap on product detail text." + System.Environment.NewLine + System.Environment.NewLine +

                                     "To enlarge product image and scroll horizontally".ToUpper() + System.Environment.NewLine +
                                     "Tap on product image.";


            switch (e.Item.Name)
            {
                case "Category":
                    CategoryListBox.ItemsSource = App.ProductDetailsViewModel.ProductDetails; 
                   
                    break;

                case "SubCategory":
                    SubCategoryListBox.ItemsSource = App.ProductDetailsViewModel.ProductDetails;
                    break;

                case "Product":
                    ProductListBox.ItemsSource = App.ProductDetailsViewModel.ProductDetails;
                    break;

                case "Brand":
                    BrandListBox.ItemsSource = App.ProductDetailsViewModel.ProductDetails;
                    break;

                case "PurchaseDate":
                    PurchaseDateListBox.ItemsSource = App.ProductDetailsViewModel.ProductDetails;
                    break;

                case "RefillDate":
                    RefillDateListBox.ItemsSource = App.ProductDetailsViewModel.ProductDetails;

                  
                    // The RefillDate column gets an extended help text that adds the CALL RETAIL
                    // instructions.
                    helpText = System.Environment.NewLine + "ADD PRODUCT DETAIL" + System.Environment.NewLine +
                                     "Tap on the + button on the application bar." + System.Environment.NewLine + System.Environment.NewLine +

                                     "SORT LIST" + System.Environment.NewLine +
                                     "Tap on the page header subtitles." + System.Environment.NewLine + System.Environment.NewLine +

                                     "VIEW/EDIT PRODUCT DETAILS" + System.Environment.NewLine +
                                     "Tap on product detail text." + System.Environment.NewLine + System.Environment.NewLine +

                                     "To enlarge product image and scroll horizontally.".ToUpper() + System.Environment.NewLine +
                                     "Tap on product image." + System.Environment.NewLine + System.Environment.NewLine +
                                     
                                     "CALL RETAIL" + System.Environment.NewLine +
                                     "Tap on phone icon";


                   
                    break;

                case "Retail":
                    RetailListBox.ItemsSource = App.ProductDetailsViewModel.ProductDetails;
                    break;
            }

           
        }
        
        private void ProductListBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            NavigateToProductDetailView(ProductListBox);
        }

        private void CategoryListBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            NavigateToProductDetailView(CategoryListBox);
        }
        private void SubCategoryListBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            NavigateToProductDetailView(SubCategoryListBox);
        }
        private void BrandListBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            NavigateToProductDetailView(BrandListBox);
        }
        private void PurchaseDateListBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            NavigateToProductDetailView(PurchaseDateListBox);
        }
        private void RefillDateListBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            NavigateToProductDetailView(RefillDateListBox);
        }
        private void RetailListBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            NavigateToProductDetailView(RetailListBox);
        }

        /// <summary>
        /// Each list is bound to ProductDetails, so a list's SelectedIndex is also a position in
        /// that collection. For example, selecting row 2 whose item has ID 17 opens
        /// "...?selectedProductDetailID=17".
        /// </summary>
        private void NavigateToProductDetailView(ListBox listBox)
        {
            // Resetting SelectedIndex to -1 below raises SelectionChanged again, and this guard
            // ignores that second call.
            if (listBox.SelectedIndex == -1)
            {
                return;
            }

            string selectedProductDetailID = App.ProductDetailsViewModel.ProductDetails[listBox.SelectedIndex].ID.ToString();

            NavigationService.Navigate(new Uri("/Views/ProductDetailView.xaml?selectedProductDetailID=" + selectedProductDetailID, UriKind.Relative));
            // Clearing the selection lets the same row be tapped again on return.
            listBox.SelectedIndex = -1; 
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            Button button = (Button)e.OriginalSource;
            
            // Opens ProductDetails2View for the same category that was read in OnNavigatedTo.
            NavigationService.Navigate(new Uri("/Views/ProductDetails2View.xaml?selectedCategoryID=" + categoryID, UriKind.Relative)); 
        }

        private void ApplicationBarIconButtonAdd_Click(object sender, EventArgs e)
        {
            bool isContinue = true;
             // In trial mode, reaching the ProductInfo.ProductDetails limit sends the user to
             // BuyAppView. For example, with a limit of 10 and 10 saved details, the add page is
             // not opened.
             if (App.IsTrialMode == true && ProductDetailsViewModel.GetProductDetailsCount() >= ProductInfo.ProductDetails)
            {
                isContinue = false;
                NavigationService.Navigate(new Uri("/Views/BuyAppView.xaml?", UriKind.Relative));
            }

             if (isContinue)
             {
                 // Passes the current category so the new detail is created under it.
                 NavigationService.Navigate(new Uri("/Views/ProductDetailView.xaml?selectedCategoryID=" + categoryID, UriKind.Relative));
             }

        }

        private void ApplicationBarIconButtonHelp_Click(object sender, EventArgs e)
        {
            // Shows whichever help text the last loaded pivot item set.
            MessageBox.Show(helpText, "Help", MessageBoxButton.OK);
        }

        private void ApplicationBarMenuItemAbout_Click(object sender, EventArgs e)
        {
            NavigationService.Navigate(new Uri("/Views/AboutView.xaml?", UriKind.Relative));
        }

        private void RetailPhoneButton_Click(object sender, RoutedEventArgs e)
        {
            Button button = (Button)e.OriginalSource;
            // Tag is bound to the item's ItemIndex and unboxed as int. A null or non-int Tag throws.
            // ItemIndex must match the position in ProductDetails.
            int idx = (int)button.Tag;
            // The retail name and phone number of the tapped row are handed to
            // Helper.MakePhoneCall.
            Helper.MakePhoneCall(App.ProductDetailsViewModel.ProductDetails[idx].RetailName, App.ProductDetailsViewModel.ProductDetails[idx].RetailPhoneNbr);
        }
    }
}
