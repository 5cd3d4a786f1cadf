/*
 * Add and edit page for a product, bound to a ProductViewModel. A selectedProduct query value,
 * which is an index into App.ProductsViewModel.Products, opens that product for editing. Without
 * that value a new view model is made and the third app bar button is disabled. Category and sub
 * category are chosen through two PickerBoxDialog instances; picking a category clears the sub
 * category and loads that category's sub categories into the second picker. Save checks required
 * fields and IsValid before saving and going back, and the back key offers to save changes unless
 * it is closing a picker.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;
using CosmeticCase.DAL;
using CosmeticCase.Infrastructure;
using Phone.Controls;

namespace CosmeticCase.Views
{
    public partial class ProductView : PhoneApplicationPage
    {
        private const string TITLE_SELECT_CATEGORY = "Select Category";
        private const string TITLE_SELECT_SUBCATEGORY = "Select Sub Category";

        private const string CONFIRM_DELETION_TITLE = "Confirm Deletion";
        private const string CONFIRM_DELETION_MSG = "Are you sure you want to delete product?";

        private const string SAVE_PRODUCT_TITLE = "Save Product";
        private const string SAVE_PRODUCT_MSG = "Product name already exist.";
        private const string SAVE_PRODUCT = "Save Product";

        private const string CONFIRM_SAVE_MSG = "Do you want to save your changes?";
        private const string CONFIRM_SAVE_TITLE = "";

        private const string PRODUCT_REQUIRED = "Product is required";
        private const string CATEGORY_REQUIRED = "Category is required";
        private const string SUBCATEGORY_REQUIRED = "Sub Category is required";

        /// <summary>
        /// Stays null until the first OnNavigatedTo; once it is set, later arrivals keep the page
        /// as the user left it.
        /// </summary>
        private ProductViewModel productViewModel;
        private SubCategoriesViewModel subCategoriesViewModel;

        /// <summary>
        /// Created in OnNavigatedTo and reused for every opening; pickerSubCategory gets its item
        /// source only once a category is known.
        /// </summary>
        PickerBoxDialog pickerCategory;
        PickerBoxDialog pickerSubCategory;
        /// <summary>
        /// Index into App.CategoriesViewModel.Categories, which is also the category picker's item
        /// source, so one index names the same category in both.
        /// </summary>
        int selectedCategoryIndex;
        /// <summary>
        /// True while a picker dialog is open, so the next back key press closes the dialog instead
        /// of prompting to save.
        /// </summary>
        bool keyPressedOnPickerDialog;
        string selectedProductIndex = "";

        public ProductView()
        {
            Logger.Log("ProductView");
            InitializeComponent();
        }

        protected override void OnNavigatedTo(System.Windows.Navigation.NavigationEventArgs e)
        {
            Logger.Log("OnNavigatedTo");
            // Coming back from About, the page keeps its view model, pickers and buttons as the
            // user left them.
            if (productViewModel != null)
            {
                base.OnNavigatedTo(e);
                return;
            }
            int iSelectedProductIndex = 0;
            bool isSelectedProduct = false;

            // The value is a position in App.ProductsViewModel.Products, not a product ID;
            // int.Parse throws if it is not numeric.
            if (NavigationContext.QueryString.TryGetValue("selectedProduct", out selectedProductIndex))
            {
                iSelectedProductIndex = int.Parse(selectedProductIndex);

                isSelectedProduct = true;
            }

            //in case it didnt come from the category screen
            if (!App.CategoriesViewModel.IsDataLoaded)
            {
                // The category picker binds to this collection, so it has to be loaded before
                // InitPickerCategory runs.
                App.CategoriesViewModel.LoadData(false);
            }
            //Init Category
            InitPickerCategory();
            //Init Sub category
            InitPickerSubCategory();

            // if selectedItem is in the QueryString, this is for edit
            if (isSelectedProduct)
            {
                // The page edits the same instance that the products list holds, not a copy.
                productViewModel = App.ProductsViewModel.Products[iSelectedProductIndex];

                ((ApplicationBarIconButton)ApplicationBar.Buttons[2]).IsEnabled = true;
                buttonSubCategory.Visibility = Visibility.Visible;

                //select selected category index
                for (int i = 0; i < App.CategoriesViewModel.Categories.Count; i++)
                {
                    // Categories are matched by name. If none matches, selectedCategoryIndex keeps
                    // its starting value of 0, so the first category's sub categories are loaded.
                    if (App.CategoriesViewModel.Categories[i].Name == productViewModel.CategoryName)
                    {
                        selectedCategoryIndex = i;
                        break;
                    }
                }

                //create sub category viewmodel when category is clicked
                subCategoriesViewModel = new SubCategoriesViewModel();
                // Edit mode shows the sub category button before any category is picked, so its
                // picker needs a source now.
                subCategoriesViewModel.LoadData(App.CategoriesViewModel.Categories[selectedCategoryIndex].ID);

                //add data source to sub category picker
                pickerSubCategory.ItemSource = subCategoriesViewModel.SubCategories;
            }
            else //add
            {
                productViewModel = new ProductViewModel();

                ((ApplicationBarIconButton)ApplicationBar.Buttons[2]).IsEnabled = false;
                // Hidden until a category is picked, because the sub category picker has no item
                // source yet.
                buttonSubCategory.Visibility = Visibility.Collapsed;
            }

            this.DataContext = productViewModel;
            base.OnNavigatedTo(e);
        }

        protected override void OnBackKeyPress(System.ComponentModel.CancelEventArgs e)
        {
            Logger.Log("OnBackKeyPress");
           
            //called when Back hardware button is pressed
            ApplicationBar.IsVisible = true;
            // The app bar, hidden while a picker is open, has just been restored. A back press
            // while a picker is open only closes the dialog, so the save prompt is skipped.
            if (!keyPressedOnPickerDialog)
            {
                if (productViewModel.IsModified)
                {
                    MessageBoxResult result = MessageBox.Show(CONFIRM_SAVE_MSG, CONFIRM_SAVE_TITLE, MessageBoxButton.OKCancel);
                    if (result == MessageBoxResult.OK)
                    {
                        // Save goes back by itself on success and keeps the page open when
                        // validation fails, so the original back navigation is cancelled.
                        Save();
                        e.Cancel = true;
                    }
                    else
                    {
                        // Cancel goes back itself, so the back press is cancelled here too.
                        Cancel();  // not saving
                        e.Cancel = true;
                    }
                }
            }
            // Cleared on every back press, so the next press is handled as a normal page back.
            keyPressedOnPickerDialog = false;
            base.OnBackKeyPress(e);
        }

        protected override void OnNavigatingFrom(System.Windows.Navigation.NavigatingCancelEventArgs e)
        {
            Logger.Log("");
            base.OnNavigatingFrom(e);
        }
       
        private void ApplicationBarIconButtonSave_Click(object sender, EventArgs e)
        {
            Helper.ExplicityBind();
            Save();
        }

        private void ApplicationBarIconButtonCancel_Click(object sender, EventArgs e)
        {
            this.Cancel();
        }

        private void ApplicationBarMenuItemAbout_Click(object sender, EventArgs e)
        {
            this.NavigationService.Navigate(new Uri("/Views/AboutView.xaml?", UriKind.Relative));
        }

        private void ApplicationBarIconButtonDelete_Click(object sender, EventArgs e)
        {
            try
            {
                // Deletion is refused for the product whose ID is 99999; it can still be edited
                // and saved.
                if ( productViewModel.ID == 99999)
                {
                    MessageBox.Show("This product can not be deleted, however you can edit the product", CONFIRM_DELETION_TITLE,
                    MessageBoxButton.OK);
                    return;

                }

                MessageBoxResult result = MessageBox.Show(CONFIRM_DELETION_MSG, CONFIRM_DELETION_TITLE,
                    MessageBoxButton.OKCancel);
                // If the user clicked OK
                if (result.Equals(MessageBoxResult.OK))
                {
                    // Call the ViewModel Delete method
                    productViewModel.Delete();
                    // Remove the product from properties
                    App.ProductsViewModel.Products.Remove(productViewModel);
                    // The stored product is deleted first, then the instance is removed from
                    // App.ProductsViewModel.Products, then the page closes. An exception at any
                    // step skips the later steps and opens the error page.
                    this.NavigationService.GoBack();
                }
            }
            catch (Exception ex)
            {
                App.exceptionOccured = ex;
                base.NavigationService.Navigate(new Uri("/Views/ErrorPageView.xaml?ErrorMsg=The system was not able to delete the product." +
                    "&ErrorTitle=Error occurred while deleting the product information.", UriKind.Relative));
                return;
            }
        }

        // Called when OK button is clicked. 
        // - Initiate validation.
        // - Cancel out of page.
        private void Save()
        {
            // Checks run in the order Name, CategoryName, SubCategoryName and stop at the first
            // value that is empty after Trim. For example, a name of three spaces trims to empty
            // and shows Product is required. A null value makes Trim throw, and the catch turns
            // that into the error page.
            try
            {
                //Validate         

                if (productViewModel.Name.Trim() == "")
                {
                    MessageBox.Show(PRODUCT_REQUIRED, SAVE_PRODUCT_TITLE, MessageBoxButton.OK);
                    return;
                }
                if (productViewModel.CategoryName.Trim() == "")
                {
                    MessageBox.Show(CATEGORY_REQUIRED, SAVE_PRODUCT_TITLE, MessageBoxButton.OK);
                    return;
                }
                // SubCategoryName is emptied whenever a new category is picked, so this check
                // forces a fresh sub category choice after a category change.
                if (productViewModel.SubCategoryName.Trim() == "")
                {
                    MessageBox.Show(SUBCATEGORY_REQUIRED, SAVE_PRODUCT_TITLE, MessageBoxButton.OK);
                    return;
                }

                //check to see if the Item just edited doesnt exists.
                if (productViewModel.IsValid(App.ProductsViewModel))
                {
                    //Save the changes
                    productViewModel.Save(App.ProductsViewModel);

                    App.ProductAdded = productViewModel.Name;
                    this.NavigationService.GoBack();
                }
                else
                {
                    // A false IsValid shows the name-exists message and leaves the page open with
                    // the edits intact.
                    MessageBox.Show(SAVE_PRODUCT_MSG, SAVE_PRODUCT_TITLE, MessageBoxButton.OK);
                }

            }
            catch (Exception ex)
            {
                App.exceptionOccured = ex;
                base.NavigationService.Navigate(new Uri("/Views/ErrorPageView.xaml?ErrorMsg=The system did not save your changes." +
                    "&ErrorTitle=Error occurred while saving the product information.", UriKind.Relative));
                return;
            }
        }

        // Called when Cancel button is clicked or screen is not in edit mode and user tapped back key.
        // - Remove database changes.
        // - Cancel out of page.
        private void Cancel()
        {
            // Reverse any changes made to the properties and bindings
            productViewModel.Cancel();
            // Also called from the back key when the user declines to save; that back navigation
            // is then cancelled.
            this.NavigationService.GoBack();
        }

        private void InitPickerCategory()
        {
            pickerCategory = new PickerBoxDialog();
            pickerCategory.Title = TITLE_SELECT_CATEGORY;
            pickerCategory.Style = this.Resources["Custom"] as Style;
            pickerCategory.ItemSource = App.CategoriesViewModel.Categories;
            pickerCategory.Closed += new EventHandler(pickerCategory_Closed);
        }

        private void InitPickerSubCategory()
        {
            pickerSubCategory = new PickerBoxDialog();
            pickerSubCategory.Title = TITLE_SELECT_SUBCATEGORY;
            pickerSubCategory.Style = this.Resources["Custom"] as Style;
            // No item source is set here; it is set when a category is chosen, or in OnNavigatedTo
            // when editing.
            pickerSubCategory.Closed += new EventHandler(pickerSubCategory_Closed);
        }

        private void buttonCategory_Click(object sender, RoutedEventArgs e)
        {
            pickerCategory.Show();
            // The app bar stays hidden while the dialog is open and is restored by the Closed
            // handler or by the back key.
            ApplicationBar.IsVisible = false;
            keyPressedOnPickerDialog = true;
        }

        private void buttonSubCategory_Click(object sender, RoutedEventArgs e)
        {
            pickerSubCategory.Show();
            ApplicationBar.IsVisible = false;
            keyPressedOnPickerDialog = true;
        }

        void pickerCategory_Closed(object sender, EventArgs e)
        {
            // SelectedIndex is -1 when the dialog closes without a choice; the field takes that -1
            // too, but the product stays unchanged.
            selectedCategoryIndex = pickerCategory.SelectedIndex;
            //if nothing is selected do nothing
            if (selectedCategoryIndex != -1)
            {
                // Get selection and set Property.
                productViewModel.CategoryName = App.CategoriesViewModel.Categories[selectedCategoryIndex].Name;
                // Clearing the old value keeps a sub category from another category off the
                // product until a new one is chosen.
                productViewModel.SubCategoryName = "";

                //create sub category viewmodel when category is clicked
                subCategoriesViewModel = new SubCategoriesViewModel();
                // A fresh SubCategoriesViewModel is built on each pick, so the picker and
                // pickerSubCategory_Closed index the same new list.
                subCategoriesViewModel.LoadData(App.CategoriesViewModel.Categories[selectedCategoryIndex].ID);

                //add data source to sub category picker
                pickerSubCategory.ItemSource = subCategoriesViewModel.SubCategories;

                buttonSubCategory.Visibility = Visibility.Visible;
            }

            ApplicationBar.IsVisible = true;
            keyPressedOnPickerDialog = false;
        }

        void pickerSubCategory_Closed(object sender, EventArgs e)
        {
            // The index points into subCategoriesViewModel.SubCategories, the collection last
            // given to this picker as its item source.
            int selectedSubCategoryIndex = pickerSubCategory.SelectedIndex;

            //if nothing is selected do nothing
            if (selectedSubCategoryIndex != -1)
            {
                // Get selection and set Property.
                productViewModel.SubCategoryName = subCategoriesViewModel.SubCategories[selectedSubCategoryIndex].Name;
            }

            ApplicationBar.IsVisible = true;
            keyPressedOnPickerDialog = false;
        }

        private void Product_KeyDown(object sender, KeyEventArgs e)
        {
            // Marking a key as handled keeps it from the control, so only keys that
            // Helper.IsCharacter accepts get through.
            if (!Helper.IsCharacter(e.PlatformKeyCode))
                e.Handled = true;
        }

    }
}
