using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;
using CosmeticCase.Infrastructure;

namespace CosmeticCase.Views
{
  /// <summary>
  /// Product Detail View
  /// </summary>
  public partial class ProductDetailView : PhoneApplicationPage
  {
    private Phone.Controls.PickerBoxDialog pickerCategory;
    private Phone.Controls.PickerBoxDialog pickerSubCategory;
    private Phone.Controls.PickerBoxDialog pickerProduct;
    private SubCategoriesViewModel subCategoriesViewModel;
    private ProductsViewModel productsViewModel;
    private bool productDetailLoaded;
    private bool BackKeyPressedOnPickerDialog;
    private int subCategoryID;

    private const string CONFIRM_DELETION_TITLE = "Confirm Deletion";
    private const string CONFIRM_DELETION_MSG   = "Are you sure you want to delete product detail?";
    private const string CONFIRM_SAVE_MSG       = "Do you want to save your changes?";
    private const string CONFIRM_SAVE_TITLE     = "";
    private const string SAVE_PRODUCTDETAIL     = "Save Product Detail";
    private const string TITLE_SELECT_CATEGORY    = "Select Category";
    private const string TITLE_SELECT_SUBCATEGORY = "Select Sub Category";
    private const string TITLE_SELECT_PRODUCT     = "Select Product";

    /// <summary>
    /// Constructor
    /// </summary>
    public ProductDetailView()
    {
      Logger.Log("ProductDetailView");
      InitializeComponent();
      // This turns on the toolkit's tilt feedback for the tappable controls on this page.
      Microsoft.Unsupported.TiltEffect.SetIsTiltEnabled(this, true);

      subCategoriesViewModel = new SubCategoriesViewModel();
      productsViewModel = new ProductsViewModel();

      // The shared lists are loaded once per app run. The category list must be loaded here
      // because InitPickerCategory binds to it right below.
      if (!App.CategoriesViewModel.IsDataLoaded)
        App.CategoriesViewModel.LoadData(false);
      if (!App.BrandsViewModel.IsDataLoaded)
        App.BrandsViewModel.LoadData();
      if (!App.RetailsViewModel.IsDataLoaded)
        App.RetailsViewModel.LoadData();

      InitPickerCategory();
      InitPickerSubCategory();
      InitPickerProduct();

      // Clearing these on construction means a selection left over from an earlier instance of
      // this page is not picked up on the first OnNavigatedTo.
      App.BrandAdded = null;
      App.RetailAdded = null;
    }



    /// <summary>
    /// Event emulating a page is navigated to.
    /// </summary>
    /// <param name="e"></param>
    protected override void OnNavigatedTo(NavigationEventArgs e)
    {
      Logger.Log("OnNavigatedTo");
      String selectedProductDetailID = "";
      String selectedCategoryID = "";
      String selectedFileName = "";
      int intProductDetailID = 0;
      int intCategoryID = 0;

      // Both IDs must be integer strings if present, because int.Parse throws on anything else. A
      // missing key leaves the ID at 0, which the code treats as "add".
      if (base.NavigationContext.QueryString.TryGetValue("selectedProductDetailID", out selectedProductDetailID))
        intProductDetailID = int.Parse(selectedProductDetailID);
      if (base.NavigationContext.QueryString.TryGetValue("selectedCategoryID", out selectedCategoryID))
        intCategoryID = int.Parse(selectedCategoryID);
      NavigationContext.QueryString.TryGetValue("selectedFileName", out selectedFileName);

      // The page instance stays alive while the user visits the picker, image, brand, retail and
      // product pages. OnNavigatedTo runs again on each return, so this guard builds the view
      // model only once and keeps the user's edits.
      if (!productDetailLoaded)
      {
        //==============================================================
        // Init Product Detail View Model
        //==============================================================

        //invoked from "Category", EDIT action
        if (intProductDetailID != 0)
          App.ProductDetailViewModel = new ProductDetailViewModel(intProductDetailID);
        //invoked from "Choose Product Image", ADD/EDIT action
        else if (selectedFileName != null)
          App.ProductDetailViewModel = new ProductDetailViewModel(selectedFileName);
        //invoked from "Category", ADD action
        else
          App.ProductDetailViewModel = new ProductDetailViewModel();

        // A non-zero ID means an existing record was loaded, so the form opens in edit mode with
        // the category chain already filled in.
        if (App.ProductDetailViewModel.ID != 0)   //EDIT Product Detail
        {
          if (App.ProductDetailViewModel.ImageFile == null)
          {
            AddProductImage.Visibility = Visibility.Visible;
            EditProductImage.Visibility = Visibility.Collapsed;
          }
          else
          {
            ProductImage.ImageSource = App.ProductDetailViewModel.ImageFile;
            AddProductImage.Visibility = Visibility.Collapsed;
            EditProductImage.Visibility = Visibility.Visible;
          }

          //find the category
          int index;
          // The view model holds category and subcategory names, not IDs, so the row is found by
          // comparing trimmed names. The matching index is then used to get the ID needed to load
          // the child list.
          for (index = 0; index < App.CategoriesViewModel.Categories.Count; index++)
          {
            if (App.CategoriesViewModel.Categories[index].Name.Trim() == App.ProductDetailViewModel.CategoryName.Trim())
              break;
          }
          // Subcategories have to be loaded before the subcategory search below, because that
          // search reads this list.
          subCategoriesViewModel.LoadData(App.CategoriesViewModel.Categories[index].ID);
          pickerSubCategory.ItemSource = subCategoriesViewModel.SubCategories;

          for (index = 0; index < subCategoriesViewModel.SubCategories.Count; index++)
          {
            if (subCategoriesViewModel.SubCategories[index].Name.Trim() == App.ProductDetailViewModel.SubCategoryName.Trim())
              break;
          }
          // The subcategory ID is kept in a field so the product list can be reloaded for the same
          // subcategory after a product is added on another page.
          subCategoryID = subCategoriesViewModel.SubCategories[index].ID;
          productsViewModel.LoadData(subCategoryID);
          pickerProduct.ItemSource = productsViewModel.Products;
          ((ApplicationBarIconButton)base.ApplicationBar.Buttons[2]).IsEnabled = true;    //enable Delete button
          buttonSubCategory.IsEnabled = true;
          buttonProduct.IsEnabled = true;
        }
        else            //ADD PRODUCT DETAIL
        {
          // In add mode, subcategory and product stay disabled until their parent is chosen. Only
          // a category passed in by ID unlocks the subcategory button here.
          buttonSubCategory.IsEnabled = false;
          buttonProduct.IsEnabled = false;
          //find the category
          bool category_found = false;
          int categoryIndex;
          for (categoryIndex = 0; categoryIndex < App.CategoriesViewModel.Categories.Count; categoryIndex++)
          {
            if (App.CategoriesViewModel.Categories[categoryIndex].ID == intCategoryID)
            {
              App.ProductDetailViewModel.CategoryName = App.CategoriesViewModel.Categories[categoryIndex].Name;
              category_found = true;
              break;
            }
          }
          // If no category matches intCategoryID, for example 0 when the query key is absent, the
          // user must pick a category first.
          if (category_found)
          {
            subCategoriesViewModel.LoadData(App.CategoriesViewModel.Categories[categoryIndex].ID);
            pickerSubCategory.ItemSource = subCategoriesViewModel.SubCategories;
            buttonSubCategory.IsEnabled = true;
          }
          AddProductImage.Visibility = Visibility.Visible;
          EditProductImage.Visibility = Visibility.Collapsed;
          ((ApplicationBarIconButton)base.ApplicationBar.Buttons[2]).IsEnabled = false;    //disable Delete button
        }
        productDetailLoaded = true;
      }
      // The DataContext is set on every visit, after the view model may have been replaced above,
      // so bindings always point at the current App.ProductDetailViewModel.
      base.DataContext = App.ProductDetailViewModel;

      // The image page hands its result over through App.ProductImageViewModel. The result is
      // copied into the detail model and then cleared so it is applied only once.
      if (App.ProductImageViewModel != null)
      {
        ProductImage.ImageSource = App.ProductImageViewModel.ImageFile;
        App.ProductDetailViewModel.ImageFile = App.ProductImageViewModel.ImageFile;
        App.ProductDetailViewModel.FileName = App.ProductImageViewModel.FileName;
        App.ProductImageViewModel = null;
        AddProductImage.Visibility = Visibility.Collapsed;
        EditProductImage.Visibility = Visibility.Visible;
      }

      //set the Brand Name selected from View Brand Page.
      //If the "Select" procedure was not invoked, this value will be null,
      if (App.BrandAdded != null)
      {
        App.ProductDetailViewModel.BrandName = App.BrandAdded;
        App.BrandAdded = null;
      }
      //set the Retail Name selected from View Retail Page.
      //If the "Select" procedure was not invoked, this value will be null,
      if (App.RetailAdded != null)
      {
        App.ProductDetailViewModel.RetailName = App.RetailAdded;
        App.RetailAdded = null;
      }

      // After a product is added on ProductView, the product list is reloaded for the remembered
      // subcategory so the new entry appears in the picker.
      if (App.ProductAdded != null)
      {
        productsViewModel.LoadData(subCategoryID);
        App.ProductAdded = null;
      }
      base.OnNavigatedTo(e);
    }

    /// <summary>
    /// Handling the pressing on the back button
    /// </summary>
    /// <param name="e"></param>
    protected override void OnBackKeyPress(System.ComponentModel.CancelEventArgs e)
    {
      Logger.Log("OnBackKeyPress");
      // While a picker dialog is open, the back key should only close it: no save prompt is shown,
      // and the application bar hidden by the picker is restored.
      if (!BackKeyPressedOnPickerDialog)
      {
        if (App.ProductDetailViewModel.IsModified)
        {
          MessageBoxResult rs = MessageBox.Show(CONFIRM_SAVE_MSG, CONFIRM_SAVE_TITLE, MessageBoxButton.OKCancel);
          if (rs == MessageBoxResult.OK)
          {
            // Cancelling the default back navigation lets Save decide the outcome. On a validation
            // failure the user stays on the page, and on success Save calls GoBack itself.
            Save();
            e.Cancel = true;
          }
          else
          {
            // Choosing Cancel throws away the unsaved model so the next visit starts fresh; Cancel
            // goes back itself, so the back press is cancelled as well.
            Cancel();
            e.Cancel = true;
          }
        }
      }
      else
      {
        base.ApplicationBar.IsVisible = true;
        BackKeyPressedOnPickerDialog = false;
      }
      base.OnBackKeyPress(e);
    }

    /// <summary>
    /// Clean up action done before navigated to anther page
    /// </summary>
    /// <param name="e"></param>
    protected override void OnNavigatingFrom(NavigatingCancelEventArgs e)
    {
      Logger.Log("OnNavigatingFrom");
        // A pending image handoff is dropped whenever this page is left, so an image from an
        // earlier visit is not carried over.
        App.ProductImageViewModel = null;
      base.OnNavigatingFrom(e);
    }

    /// <summary>
    /// Handles click event on the Save button
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void ApplicationBarIconButtonSave_Click(object sender, EventArgs e)
    {
      // The application bar button is not a Silverlight control, so this call runs before Save so
      // the model holds what is currently typed.
      Helper.ExplicityBind();
      Save();
    }

    /// <summary>
    /// Handles click event on the Cancel button
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void ApplicationBarIconButtonCancel_Click(object sender, EventArgs e)
    {
      Cancel();
    }

    /// <summary>
    /// Handles click event on the Delete button
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void ApplicationBarIconButtonDelete_Click(object sender, EventArgs e)
    {
      try
      {
        MessageBoxResult rs = MessageBox.Show(CONFIRM_DELETION_MSG, CONFIRM_DELETION_TITLE, MessageBoxButton.OKCancel);
        if (rs.Equals(MessageBoxResult.OK))
        {
          App.ProductDetailViewModel.Delete();
          // The model is released after deletion for the same reason as in Save.
          App.ProductDetailViewModel = null;
          NavigationService.GoBack();
        }
      }
      catch (Exception ex)
      {
        App.exceptionOccured = ex;
        // On failure, the exception is parked on App for the error page, and the message and title
        // are sent to it in the query string.
        NavigationService.Navigate(new Uri("/Views/ErrorPageView.xaml?ErrorMsg="
            + "The system did was not able to delete the product detail." + "&ErrorTitle="
            + "Error occurred while deleting the product detail."
            , UriKind.Relative));
      }
    }

    /// <summary>
    /// Saving the changes
    /// </summary>
    private void Save()
    {
      try
      {
        // Two required fields are checked: ProductName, chosen from the product picker, and Name,
        // typed by the user. The first one that is empty stops the save and keeps the page open.
        if (App.ProductDetailViewModel.ProductName.Trim() == "")
        {
          MessageBox.Show("Product is required", SAVE_PRODUCTDETAIL, MessageBoxButton.OK);
          return;
        }
        if (App.ProductDetailViewModel.Name.Trim() == "")
        {
          MessageBox.Show("Product Name is required", SAVE_PRODUCTDETAIL, MessageBoxButton.OK);
          return;
        }
        App.ProductDetailViewModel.Save();
        // The model is released after saving so the next visit to this page builds a new one.
        App.ProductDetailViewModel = null;
        NavigationService.GoBack();
      }
      catch (Exception e)
      {
        App.exceptionOccured = e;
        NavigationService.Navigate(new Uri("/Views/ErrorPageView.xaml?ErrorMsg="
            + "The " + "system" + " "
            + "did" + " "
            + "not" + " "
            + "save" + " "
            + "your" + " "
            + "changes."
            + "&ErrorTitle="
            + "Error occurred while saving the product detail."
            , UriKind.Relative));
      }
    }

    /// <summary>
    /// Cancelling the edits
    /// </summary>
    private void Cancel()
    {
        App.ProductDetailViewModel = null;
        NavigationService.GoBack();
    }



    /// <summary>
    /// Handling the [Add] button labeled Product Image
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void btnAddProductImage_Click(object sender, System.Windows.RoutedEventArgs e)
    {
      Logger.Log("Add Product Image");
      // Leaving for another page means no picker is open, so the flag is reset. Otherwise the
      // first back press after returning would skip the save prompt.
      NavigationService.Navigate(new Uri("/Views/ChooseProductImageView.xaml?", UriKind.Relative));
      //set this flag to false in case an event of choosing the product image was invoked.
      BackKeyPressedOnPickerDialog = false;
    }

    /// <summary>
    /// Handling the [Edit] button labeled Product Image
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void btnEditProductImage_Click(object sender, System.Windows.RoutedEventArgs e)
    {
      Logger.Log("Edit Product Image");
      NavigationService.Navigate(new Uri("/Views/ChooseProductImageView.xaml?", UriKind.Relative));
      //set this flag to false in case an event of choosing the product image was invoked.
      BackKeyPressedOnPickerDialog = false;
    }

    /// <summary>
    /// Handling the [Retail] button
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void buttonRetail_Click(object sender, System.Windows.RoutedEventArgs e)
    {
      NavigationService.Navigate(new Uri("/Views/SelectListView.xaml?domainObject=Retail", UriKind.Relative));
    }

    /// <summary>
    /// Handling the [Product Brand] button
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void buttonProductBrand_Click(object sender, System.Windows.RoutedEventArgs e)
    {
      NavigationService.Navigate(new Uri("/Views/SelectListView.xaml?domainObject=Brand", UriKind.Relative));
    }


    /// <summary>
    /// Initializing the Category picker
    /// </summary>
    private void InitPickerCategory()
    {
      pickerCategory = new Phone.Controls.PickerBoxDialog();
      pickerCategory.Title = TITLE_SELECT_CATEGORY;
      // All three pickers share the "Custom" style from the page resources. If that key is
      // missing, the 'as' cast returns null.
      pickerCategory.Style = Resources["Custom"] as Style ;
      pickerCategory.ItemSource = App.CategoriesViewModel.Categories;
      pickerCategory.Closed += new EventHandler(pickerCategory_Closed);
    }

    /// <summary>
    /// Opens the Category picker dialog
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void buttonCategory_Click(object sender, System.Windows.RoutedEventArgs e)
    {
        // The application bar is hidden while a dialog is open. The flag tells OnBackKeyPress that
        // back should close the dialog and not leave the page.
        pickerCategory.Show();
        base.ApplicationBar.IsVisible = false;
        BackKeyPressedOnPickerDialog = true;
    }

    /// <summary>
    /// Handles closing picker event 
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void pickerCategory_Closed(object sender, EventArgs e)
    {
      // SelectedIndex is -1 when the dialog closes without a choice. In that case the existing
      // category, subcategory and product are left unchanged.
      if (pickerCategory.SelectedIndex != -1)
      {
        App.ProductDetailViewModel.CategoryName = App.CategoriesViewModel.Categories[pickerCategory.SelectedIndex].Name;
        //if category changed, reset subcategory and product name
        App.ProductDetailViewModel.SubCategoryName = "";
        App.ProductDetailViewModel.ProductName = "";
        subCategoriesViewModel.LoadData(App.CategoriesViewModel.Categories[pickerCategory.SelectedIndex].ID);
        pickerSubCategory.ItemSource = subCategoriesViewModel.SubCategories;
        buttonSubCategory.IsEnabled = true;
        buttonProduct.IsEnabled = false;
      }
      BackKeyPressedOnPickerDialog = false;
      base.ApplicationBar.IsVisible = true;
    }



    /// <summary>
    /// Initializing the SubCategory picker
    /// </summary>
    private void InitPickerSubCategory()
    {
        pickerSubCategory = new Phone.Controls.PickerBoxDialog();
        pickerSubCategory.Style = Resources["Custom"] as Style;
        pickerSubCategory.Title = TITLE_SELECT_SUBCATEGORY;
        pickerSubCategory.Closed += new EventHandler(pickerSubCategory_Closed);
    }

    /// <summary>
    /// Opens the SubCategory picker dialog
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void buttonSubCategory_Click(object sender, System.Windows.RoutedEventArgs e)
    {
        pickerSubCategory.Show();
        base.ApplicationBar.IsVisible = false;
        BackKeyPressedOnPickerDialog = true;
    }

    /// <summary>
    /// Handles closing picker event 
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void pickerSubCategory_Closed(object sender, EventArgs e)
    {
      if (pickerSubCategory.SelectedIndex != -1)
      {
        App.ProductDetailViewModel.SubCategoryName = subCategoriesViewModel.SubCategories[pickerSubCategory.SelectedIndex].Name;
        //if subcategory changed, reset product name
        App.ProductDetailViewModel.ProductName = "";
        // The ID is stored so that returning from ProductView can reload the products for this
        // subcategory.
        subCategoryID = subCategoriesViewModel.SubCategories[pickerSubCategory.SelectedIndex].ID;
        productsViewModel.LoadData(subCategoryID);
        pickerProduct.ItemSource = productsViewModel.Products;
        buttonProduct.IsEnabled = true;
      }
      BackKeyPressedOnPickerDialog = false;
      base.ApplicationBar.IsVisible = true;
    }



    /// <summary>
    /// Initializing the Product picker
    /// </summary>
    private void InitPickerProduct()
    {
      pickerProduct = new Phone.Controls.PickerBoxDialog();
      pickerProduct.Title = TITLE_SELECT_PRODUCT;
      pickerProduct.Style = Resources["Custom"] as Style;
      pickerProduct.ItemSource = productsViewModel.Products;
      pickerProduct.Closed += new EventHandler(pickerProduct_Closed);
    }

    /// <summary>
    /// Opens Product picker dialog
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    /// <remarks>
    /// If the Product picker box is empty (no products exist, display, AddProducts dialog.
    /// </remarks>
    private void buttonProduct_Click(object sender, System.Windows.RoutedEventArgs e)
    {
      // With no products in the chosen sub category to choose from, the user is sent to
      // ProductView to add one instead of being shown an empty picker.
      if (productsViewModel.Products.Count == 0)
      {
        NavigationService.Navigate(new Uri("/Views/ProductView.xaml?", UriKind.Relative));
      }
      else
      {
        pickerProduct.Show();
        base.ApplicationBar.IsVisible = false;
        BackKeyPressedOnPickerDialog = true;
      }
    }

    /// <summary>
    /// Handles closing picker event 
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void pickerProduct_Closed(object sender, EventArgs e)
    {
      if (pickerProduct.SelectedIndex != -1)
        App.ProductDetailViewModel.ProductName = productsViewModel.Products[pickerProduct.SelectedIndex].Name;
      BackKeyPressedOnPickerDialog = false;
      base.ApplicationBar.IsVisible = true;
    }

    /// <summary>
    /// Handles the event of Remove Product Image clicking
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void ApplicationBarMenuRemoveProductImage_Click(object sender, EventArgs e)
    {
      ProductImage.ImageSource = null;
      App.ProductDetailViewModel.ImageFile = null;
      // FileName is set to an empty string, not null, and together with the null ImageFile this
      // marks the item as having no photo.
      App.ProductDetailViewModel.FileName = "";
      AddProductImage.Visibility = Visibility.Visible;
      EditProductImage.Visibility = Visibility.Collapsed;
    }

    /// <summary>
    /// Handles the event of Add Brand clicking
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void ApplicationBarMenuAddBrand_Click(object sender, EventArgs e)
    {
      NavigationService.Navigate(new Uri("/Views/BrandView.xaml?", UriKind.Relative));
      BackKeyPressedOnPickerDialog = false;
    }

    /// <summary>
    /// Handles the event of Add Retail clicking
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void ApplicationBarMenuAddRetail_Click(object sender, EventArgs e)
    {
      NavigationService.Navigate(new Uri("/Views/RetailView.xaml?", UriKind.Relative));
      BackKeyPressedOnPickerDialog = false;
    }

    /// <summary>
    /// Handles the event of Add Product clicking for Add Product
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void ApplicationBarMenuAddProduct_Click(object sender, EventArgs e)
    {
      NavigationService.Navigate(new Uri("/Views/ProductView.xaml?", UriKind.Relative));
      BackKeyPressedOnPickerDialog = false;
    }

    /// <summary>
    /// Handles the event of About menu item clicking
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void ApplicationBarMenuItemAbout_Click(object sender, EventArgs e)
    {
      NavigationService.Navigate(new Uri("/Views/AboutView.xaml?", UriKind.Relative));
    }

    /// <summary>
    /// Control the Product name input
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void ProductName_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
    {
      // Marking a key as handled stops it from reaching the text box. The same filtering pattern
      // is used below, with numeric-only or numeric-plus-dot checks for the number fields.
      if (!Helper.IsCharacter(e.PlatformKeyCode))
        e.Handled = true;
    }

    /// <summary>
    /// Control the Color input
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void Color_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
    {
      if (!Helper.IsCharacter(e.PlatformKeyCode))
        e.Handled = true;
    }

    /// <summary>
    /// Control the Size input
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void Size_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
    {
      if (!Helper.IsNumericPlusDot(e.PlatformKeyCode))
        e.Handled = true;
    }

    /// <summary>
    /// control the Detail1 input
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void Details1_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
    {
      if (!Helper.IsCharacter(e.PlatformKeyCode))
        e.Handled = true;
    }

    /// <summary>
    /// control the Detail2 input
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void Details2_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
    {
      if (!Helper.IsCharacter(e.PlatformKeyCode))
        e.Handled = true;
    }

    /// <summary>
    /// control the ShelfLife input
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void ShelfLife_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
    {
      if (!Helper.IsNumeric(e.PlatformKeyCode))
        e.Handled = true;
    }

    /// <summary>
    /// control the Price input
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void Price_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
    {
      if (!Helper.IsNumericPlusDot(e.PlatformKeyCode))
        e.Handled = true;
    }

  }
}
