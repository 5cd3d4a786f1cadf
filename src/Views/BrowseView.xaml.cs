/*
 * Code-behind for a pivot page that browses categories, brands, retail stores, product images and
 * products, with an application bar rebuilt for whichever pivot item is loading. List boxes are
 * bound to the shared view models on App the first time their pivot item loads. Selecting an item
 * navigates to an edit or detail page, passing a list index, category ID or image file name in the
 * query string, and then clears the selection. Add and camera actions check trial-mode limits from
 * ProductInfo and open the purchase page once a limit is reached. Photo results are saved through
 * App.ProductImagesViewModel, whose message is copied onto the page.
 */
using System;
using System.IO;
using System.IO.IsolatedStorage;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using System.Windows.Navigation;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;
using Microsoft.Phone.Tasks;


using CosmeticCase.Infrastructure;

namespace CosmeticCase.Views
{
    public partial class BrowseView : PhoneApplicationPage
    {
        private const string DELETE_PRODUCTIMAGE_TITLE = "Delete Product Images";
        /// <summary>
        /// Shown by the delete-images menu item when the image list is empty.
        /// </summary>
        private const string DELETE_PRODUCTIMAGE_MSG = "There are no product images found";

        /// <summary>
        /// Replaced with freshly loaded data in every OnNavigatedTo;
        /// CategoryListBox_SelectionChanged reads categories by position from this instance.
        /// </summary>
        private CategoriesViewModel categoriesViewModel;

        /// <summary>
        /// Both tasks report back through cameraCaptureTask_Completed.
        /// </summary>
        private CameraCaptureTask cameraCaptureTask;
        private PhotoChooserTask photoChooserTask;

        /// <summary>
        /// Created once in the constructor and re-added to the application bar by
        /// Pivot_LoadingPivotItem for each pivot item that needs them.
        /// </summary>
        private ApplicationBarIconButton AppBarIconBtnAdd;
        private ApplicationBarIconButton AppBarIconBtnTakePhoto;
        private ApplicationBarIconButton AppBarIconBtnHelp;
        private ApplicationBarMenuItem AppBarMenuItemDeletePhotos;
        private ApplicationBarMenuItem AppBarMenuItemAbout;

        /// <summary>
        /// One flag per list box so each ItemsSource is assigned once per page instance, however
        /// often its pivot item is loaded again.
        /// </summary>
        private bool retailsItemsSourceSet = false;
        private bool brandsItemsSourceSet = false;
        private bool productsItemsSourceSet = false;
        private bool productImagesItemsSourceSet = false;

        /// <summary>
        /// Replaced on each pivot item load and shown by the Help button; it stays empty until a
        /// pivot item has loaded.
        /// </summary>
        private string helpText = "";
        


        ///  constructor
        public BrowseView()
        {
            Logger.Log("BrowseView");

            InitializeComponent();

            // ApplicationBar -------------------------------------
            ApplicationBar = new Microsoft.Phone.Shell.ApplicationBar();
            // The menu always holds at least About after any pivot item loads, so it is enabled
            // from the start.
            ApplicationBar.IsMenuEnabled = true;
            ApplicationBar.IsVisible = true;
            ApplicationBar.Opacity = 1.0;

            // ApplicationBarIconButtons
            AppBarIconBtnAdd = new ApplicationBarIconButton(new Uri("/Images/appbar.add.rest.png", UriKind.Relative));
            AppBarIconBtnAdd.Text = "Add";
            AppBarIconBtnAdd.Click += new EventHandler(AppBarIconBtnAdd_Click);

            AppBarIconBtnTakePhoto = new ApplicationBarIconButton(new Uri("/Images/appbar.feature.camera.rest.png", UriKind.Relative));
            AppBarIconBtnTakePhoto.Text = "Take Photo";
            AppBarIconBtnTakePhoto.Click += new EventHandler(AppBarIconBtnTakePhoto_Click);

            AppBarIconBtnHelp = new ApplicationBarIconButton(new Uri("/Images/appbar.questionmark.rest.png", UriKind.Relative));
            AppBarIconBtnHelp.Text = "Help";
            AppBarIconBtnHelp.Click += new EventHandler(AppBarIconBtnHelp_Click);

            // Application MenuItems
            AppBarMenuItemDeletePhotos = new ApplicationBarMenuItem("delete product images...");
            AppBarMenuItemDeletePhotos.Click += new EventHandler(AppBarMenuItemDeletePhotos_Click);

            AppBarMenuItemAbout = new ApplicationBarMenuItem("about...");
            AppBarMenuItemAbout.Click += new EventHandler(AppBarMenuItemAbout_Click);
            // ---------------- END ApplicationBar ------------------

            this.categoriesViewModel = new CategoriesViewModel();

            // Initialize the CameraCaptureTask and PhotoChooserTask objects
            // and register for the Completed event.
            cameraCaptureTask = new CameraCaptureTask();
            cameraCaptureTask.Completed += cameraCaptureTask_Completed;

            photoChooserTask = new PhotoChooserTask();
            // Shares the camera handler because both tasks complete with a PhotoResult.
            photoChooserTask.Completed += cameraCaptureTask_Completed;
        }


        /// <summary>
        /// Runs each time the page becomes active, including returns from edit pages, so the image
        /// message and the category data are refreshed on every visit.
        /// </summary>
        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
            Logger.Log("OnNavigatedTo");

            this.ProductImagesMessage.Text = App.ProductImagesViewModel.Message;
            this.ProductImagesMessage.TextAlignment = App.ProductImagesViewModel.MessageAlignment;

            this.categoriesViewModel = new CategoriesViewModel();
            this.categoriesViewModel.LoadData(true);

            // Set the data context of the categories pivot item to the categories
            this.BrowseCategories.DataContext = this.categoriesViewModel;
        }


        private void Pivot_LoadingPivotItem(object sender, PivotItemEventArgs e)
        {
            // Clearing first keeps buttons and menu items from the previous pivot item from
            // staying on the bar.
            base.ApplicationBar.Buttons.Clear();
            base.ApplicationBar.MenuItems.Clear();

            // Matched on the pivot item's name; a name with no case gets only Help and About and
            // keeps the previous helpText.
            switch (e.Item.Name)
            {
                case "BrowseCategories":
                    helpText = Environment.NewLine + "BROWSE PRODUCT DETAILS" + Environment.NewLine +
                               "Tap on a category tile.";
                    break;

                case "BrowseBrands":
                    base.ApplicationBar.Buttons.Add(AppBarIconBtnAdd);

                    // Binds to the shared App collection only on the first load of this pivot
                    // item.
                    if (!brandsItemsSourceSet)
                    {
                        BrandListBox.ItemsSource = App.BrandsViewModel.Brands;
                        brandsItemsSourceSet = true;
                    }

                    helpText = Environment.NewLine + "EDIT BRAND" + Environment.NewLine +
                               "Tap on a brand in the list." + Environment.NewLine + Environment.NewLine +
                               "ADD BRAND" + Environment.NewLine +
                               "Tap on the + button on the application bar." + Environment.NewLine + Environment.NewLine +
                               "BROWSE TO BRAND'S WEB SITE" + Environment.NewLine + 
                               "Tap on the internet icon.";
                    break;

                case "BrowseRetail":
                    base.ApplicationBar.Buttons.Add(AppBarIconBtnAdd);

                    if (!retailsItemsSourceSet)
                    {
                        RetailListBox.ItemsSource = App.RetailsViewModel.Retails;
                        retailsItemsSourceSet = true;
                    }

                    helpText = Environment.NewLine + "EDIT RETAIL" + Environment.NewLine +
                               "Tap on a retail in the list." + Environment.NewLine + Environment.NewLine +
                               "ADD RETAIL" + Environment.NewLine +
                               "Tap on the + button on the application bar." + Environment.NewLine + Environment.NewLine + 
                               "CALL RETAIL" + Environment.NewLine +
                               "Tap on the phone icon." + Environment.NewLine + Environment.NewLine +
                               "BROWSE TO RETAIL'S WEB SITE" + Environment.NewLine + 
                               "Tap on the internet icon.";
                    break;

                case "BrowseProductImages":
                    base.ApplicationBar.Buttons.Add(AppBarIconBtnTakePhoto);
                    base.ApplicationBar.MenuItems.Add(AppBarMenuItemDeletePhotos);

                    if (!productImagesItemsSourceSet)
                    {
                        ProductImagesListBox.ItemsSource = App.ProductImagesViewModel.ProductImages;
                        productImagesItemsSourceSet = true;
                    }

                    // Refreshed on every load of this pivot item so it matches the current image
                    // list.
                    ProductImagesMessage.Text = App.ProductImagesViewModel.Message;

                    helpText = Environment.NewLine + "ADD PRODUCT IMAGE" + Environment.NewLine +
                               "Tap on the camera button.  Take a picture of your product.  Tap the accept button." + Environment.NewLine + Environment.NewLine +
                               "ADD/VIEW PRODUCT DETAILS" + Environment.NewLine + 
                               "Tap the product image.";
                    break;

                case "BrowseProduct":
                    base.ApplicationBar.Buttons.Add(AppBarIconBtnAdd);

                    if (!productsItemsSourceSet)
                    {
                        ProductsListBox.ItemsSource = App.ProductsViewModel.Products;
                        productsItemsSourceSet = true;
                    }

                helpText = Environment.NewLine + "EDIT PRODUCT" + Environment.NewLine +
                               "Tap on a product in the list." + Environment.NewLine + Environment.NewLine +
                               "ADD PRODUCT" + Environment.NewLine +
                               "Tap on the + button on the application bar.";
                    break;
            }

            // add application bar icons and menu items
            base.ApplicationBar.Buttons.Add(AppBarIconBtnHelp);
            base.ApplicationBar.MenuItems.Add(AppBarMenuItemAbout);
        }


        private void AppBarMenuItemDeletePhotos_Click(object sender, EventArgs e)
        {
            // Opens the delete page only when there is at least one image; otherwise a message box
            // explains why nothing happens.
            if (App.ProductImagesViewModel.ProductImages.Count > 0)
            {
                base.NavigationService.Navigate(new Uri("/Views/DeleteProductImageView.xaml?", UriKind.Relative));
            }
            else
            {
                MessageBox.Show(DELETE_PRODUCTIMAGE_MSG);
            }
        }


        private void AppBarMenuItemAbout_Click(object sender, EventArgs e)
        {
            base.NavigationService.Navigate(new Uri("/Views/AboutView.xaml?", UriKind.Relative));
        }


        private void AppBarIconBtnAdd_Click(object sender, EventArgs e)
        {
            bool isValidAddOperation = true;

            // Chooses the target by the selected pivot position, so these numbers must follow the
            // order of pivot items in the page markup; positions 0 and 3 have no add action.
            switch (this.PivotViews.SelectedIndex)
            {
                case 1: // Brands

                    // The test is >=, so a brand count already equal to the trial limit blocks the
                    // add and opens the purchase page instead of the editor.
                    if (App.IsTrialMode && App.BrandsViewModel.Brands.Count >= ProductInfo.Brands)
                    {
                        isValidAddOperation = false;
                        base.NavigationService.Navigate(new Uri("/Views/BuyAppView.xaml?", UriKind.Relative));
                    }

                    if (isValidAddOperation)
                        base.NavigationService.Navigate(new Uri("/Views/BrandView.xaml?", UriKind.Relative));

                    break;

                case 2: // Retail Stores

                    // Same trial rule as brands, using the retail-store limit.
                    if (App.IsTrialMode && App.RetailsViewModel.Retails.Count >= ProductInfo.Retails)
                    {
                        isValidAddOperation = false;
                        base.NavigationService.Navigate(new Uri("/Views/BuyAppView.xaml?", UriKind.Relative));
                    }

                    if (isValidAddOperation)
                        base.NavigationService.Navigate(new Uri("/Views/RetailView.xaml?", UriKind.Relative));

                    break;

                case 4: // Products

                    // Products are added without any trial-mode limit check.
                    base.NavigationService.Navigate(new Uri("/Views/ProductView.xaml?", UriKind.Relative));
                    break;
            }
        }


        private void AppBarIconBtnTakePhoto_Click(object sender, EventArgs e)
        {
            bool isValidAddOperation = true;

            // Uses the same trial rule as the add button: once the image count reaches
            // ProductImages, the purchase page opens and the camera is not shown.
            if (App.IsTrialMode && App.ProductImagesViewModel.ProductImages.Count >= ProductInfo.ProductImages)
            {
                isValidAddOperation = false;
                base.NavigationService.Navigate(new Uri("/Views/BuyAppView.xaml?", UriKind.Relative));
            }

            if (isValidAddOperation)
                cameraCaptureTask.Show();
        }


        private void AppBarIconBtnHelp_Click(object sender, EventArgs e)
        {
            MessageBox.Show(helpText, "Help", MessageBoxButton.OK);
        }


        private void CategoryListBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Resetting SelectedIndex below raises SelectionChanged again; this guard makes that
            // second call return at once.
            if (CategoryListBox.SelectedIndex == -1) return;

            // Position in the list box is used to index categoriesViewModel.Categories, and the
            // category ID, not the position, is passed on.
            string selectedCategoryID = categoriesViewModel.Categories[CategoryListBox.SelectedIndex].ID.ToString();

            NavigationService.Navigate(new Uri("/Views/ProductDetailsView.xaml?selectedCategoryID=" + selectedCategoryID, UriKind.Relative));

            // Reset selected index to -1 (no selection)
            CategoryListBox.SelectedIndex = -1;

        }


        private void ProductsListBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (ProductsListBox.SelectedIndex == -1) return;

            // Passes the position within App.ProductsViewModel.Products, the collection bound to
            // this list box, rather than a product ID.
            NavigationService.Navigate(new Uri("/Views/ProductView.xaml?selectedProduct=" + ProductsListBox.SelectedIndex, UriKind.Relative));
            
            // Reset selected index to -1 (no selection)
            ProductsListBox.SelectedIndex = -1;

        }

        private void BrandListBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (BrandListBox.SelectedIndex == -1) return;

            // Passes the position within App.BrandsViewModel.Brands, the collection bound to this
            // list box.
            NavigationService.Navigate(new Uri("/Views/BrandView.xaml?selectedBrand=" + BrandListBox.SelectedIndex, UriKind.Relative));

            // Reset selected index to -1 (no selection)
            BrandListBox.SelectedIndex = -1;
        }


        private void RetailListBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (RetailListBox.SelectedIndex == -1) return;

            // Passes the position within App.RetailsViewModel.Retails, the collection bound to
            // this list box.
            NavigationService.Navigate(new Uri("/Views/RetailView.xaml?selectedRetail=" + RetailListBox.SelectedIndex, UriKind.Relative));

            // Reset selected index to -1 (no selection)
            RetailListBox.SelectedIndex = -1;
        }



        // occurs when the user selects an existing product image.
        // the system will find all product details for that product image and navigate
        // to the product details screen.
        private void ProductImagesListBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (ProductImagesListBox.SelectedIndex == -1) return;

            // File name and bitmap come from the same selected entry and replace the App-wide
            // ProductImageViewModel before navigating.
            string fileName = App.ProductImagesViewModel.ProductImages[ProductImagesListBox.SelectedIndex].FileName;
            WriteableBitmap bitMap = App.ProductImagesViewModel.ProductImages[ProductImagesListBox.SelectedIndex].ImageFile;
            App.ProductImageViewModel = new ProductImageViewModel(fileName, bitMap);


            // if more than one product detail associated with the selected product image, the system
            // defaults will direct the user to SelectProductDetailView.
            ProductDetailsViewModel productDetailsViewModel = new ProductDetailsViewModel();
            productDetailsViewModel.LoadData(fileName);

            // Two or more details for one image lead to the selection page; zero or one go
            // straight to the detail page, which receives the same file name.
            if (productDetailsViewModel.ProductDetails.Count > 1)
            {
                NavigationService.Navigate(new Uri("/Views/SelectProductDetailView.xaml?selectedFileName=" + fileName, UriKind.Relative));
            }
            else
            {
                NavigationService.Navigate(new Uri("/Views/ProductDetailView.xaml?selectedFileName=" + fileName, UriKind.Relative));
            }
        
               
            // Reset selected index to -1 (no selection)
            ProductImagesListBox.SelectedIndex = -1;
        }


        private void cameraCaptureTask_Completed(object sender, PhotoResult e)
        {
            // A cancelled capture or choice reaches this handler too but is ignored.
            if (e.TaskResult == TaskResult.OK)
            {
                try
                {
                    Stream imageStream = e.ChosenPhoto;

                    // save the product image
                    App.ProductImagesViewModel.SaveProductImage(imageStream);

                    // Copies the message and alignment the view model sets after saving so the
                    // product images pivot shows the new state.
                    ProductImagesMessage.Text = App.ProductImagesViewModel.Message;
                    ProductImagesMessage.TextAlignment = App.ProductImagesViewModel.MessageAlignment;

                }
                catch (Exception ex)
                {
                    // The exception is kept on App and the message and title reach the error page
                    // as the ErrorMsg and ErrorTitle query values.
                    App.exceptionOccured = ex;
                    NavigationService.Navigate(new Uri("/Views/ErrorPageView.xaml?ErrorMsg=The system did not save the product image." + "&ErrorTitle=Error occurred while saving the product image.", UriKind.Relative)); // ?ErrorMsg=text&ErrorTitle=title
                }
            }
        }


        private void RetailPhoneButton_Click(object sender, RoutedEventArgs e)
        {
            // The button's Tag must hold the retail store ID as a boxed int, or the cast throws.
            Button button = (Button)e.OriginalSource;
            int retailID = (int)button.Tag;
            // The ID is turned into a list position because the call below reads the store by
            // index from App.RetailsViewModel.Retails.
            int selectedRetailIndex = getSelectedRetailIndex(retailID);

            Helper.MakePhoneCall(App.RetailsViewModel.Retails[selectedRetailIndex].Name, App.RetailsViewModel.Retails[selectedRetailIndex].PhoneNbr);
        }



        private void RetailWebURLButton_Click(object sender, RoutedEventArgs e)
        {
            Button button = (Button)e.OriginalSource;
            int retailID = (int)button.Tag;
            int selectedRetailIndex = getSelectedRetailIndex(retailID);

            string websiteURL = App.RetailsViewModel.Retails[selectedRetailIndex].WebsiteURL;
            string websiteName = App.RetailsViewModel.Retails[selectedRetailIndex].Name;

            // Both values are escaped so characters such as & or ? inside a URL or name do not
            // split the query string; "a&b" becomes "a%26b".
            NavigationService.Navigate(new Uri("/Views/BrowseInternetView.xaml?websiteURL=" + Uri.EscapeDataString(websiteURL) + "&websiteName=" + Uri.EscapeDataString(websiteName), UriKind.Relative));
        }


        private void BrandWebURLButton_Click(object sender, RoutedEventArgs e)
        {
            Button button = (Button)e.OriginalSource;
            // The Tag carries the brand ID, which is mapped to a position in
            // App.BrandsViewModel.Brands before reading the URL and name.
            int brandID = (int)button.Tag;
            int selectedBrandIndex = getSelectedBrandIndex(brandID);

            string websiteURL = App.BrandsViewModel.Brands[selectedBrandIndex].WebsiteURL;
            string websiteName = App.BrandsViewModel.Brands[selectedBrandIndex].Name;

            NavigationService.Navigate(new Uri("/Views/BrowseInternetView.xaml?websiteURL=" + Uri.EscapeDataString(websiteURL) + "&websiteName=" + Uri.EscapeDataString(websiteName), UriKind.Relative));
        }

     
        
        /// <summary>
        /// Linear search returning the position of the first brand with this ID; if no ID matches,
        /// the result stays 0, the first brand.
        /// </summary>
        private int getSelectedBrandIndex(int brandID)
        {
            int selectedIndex = 0;

            for (int i = 0; i < App.BrandsViewModel.Brands.Count; i++)
            {
                if (App.BrandsViewModel.Brands[i].ID == brandID)
                {
                    selectedIndex = i;
                    break;
                }
            }

            return selectedIndex;
        }


        /// <summary>
        /// Same search over App.RetailsViewModel.Retails; an unmatched ID also yields position 0.
        /// </summary>
        private int getSelectedRetailIndex(int retailID)
        {
            int selectedIndex = 0;

            for (int i = 0; i < App.RetailsViewModel.Retails.Count; i++)
            {
                if (App.RetailsViewModel.Retails[i].ID == retailID)
                {
                    selectedIndex = i;
                    break;
                }
            }

            return selectedIndex;
        }

        
    }
}
