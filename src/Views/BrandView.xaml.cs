/*
 * Page for editing one brand or creating a new one. OnNavigatedTo chooses the BrandViewModel once,
 * either from App.BrandsViewModel.Brands by position ("selectedBrand") or by ID
 * ("selectedBrandID"), or as a new instance, and binds it as DataContext. Save checks for a
 * non-empty, unique name through the view model before saving into App.BrandsViewModel and going
 * back. Cancel and delete act on the same view model and then return. Failures while saving or
 * deleting set App.exceptionOccured and navigate to the error page with a message in the query
 * string.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Navigation;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;
using System.ComponentModel;
using CosmeticCase.Infrastructure;

namespace CosmeticCase.Views
{
    public partial class BrandView : PhoneApplicationPage
    {

        private const string CONFIRM_DELETION_TITLE = "Confirm Deletion";
        private const string CONFIRM_DELETION_MSG = "Are you sure you want to delete brand?";
        private const string SAVE_BRAND_TITLE = "Save Brand";
        private const string SAVE_BRAND_MSG = "Brand name already exist.";
        private const string CONFIRM_SAVE_MSG = "Do you want to save your changes?";
        /// <summary>
        /// An empty title shows the save prompt with no caption.
        /// </summary>
        private const string CONFIRM_SAVE_TITLE = "";

        /// <summary>
        /// Set on the first OnNavigatedTo. It is either an entry of App.BrandsViewModel.Brands (edited
        /// in place) or a fresh BrandViewModel for a new brand.
        /// </summary>
        BrandViewModel brandViewModel;
        
        public BrandView()
        {
            Logger.Log("BrandView");
            InitializeComponent();
        }

        private void PhoneApplicationPage_Loaded(object sender, RoutedEventArgs e)
        {

        }

        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
            Logger.Log("");
            // Coming back from About, the page keeps the brand being edited.
            if (brandViewModel != null)
            {
                base.OnNavigatedTo(e);
                return;
            }
            // Defaults used when the query string carries neither key: no index, no ID, and a new
            // brand.
            string selectedBrandID = "";
            int id = 0;
            string selectedBrand = "";
            int selectedIndex = 0;
            bool existingBrand = false;

            // selectedBrand is a position in Brands. int.Parse throws on non-numeric text, and an
            // index past the end throws too.
            if (NavigationContext.QueryString.TryGetValue("selectedBrand", out selectedBrand))
            {
                selectedIndex = int.Parse(selectedBrand);
                brandViewModel = App.BrandsViewModel.Brands[selectedIndex];
                existingBrand = true;
            }

            // This is checked after selectedBrand, so when both keys are present a matching ID
            // replaces the brand chosen by index.
            if (NavigationContext.QueryString.TryGetValue("selectedBrandID", out selectedBrandID))
            {
                id = int.Parse(selectedBrandID); 
                // Linear search by ID. If no brand matches, brandViewModel keeps its value from an
                // earlier navigation, or stays null on first use, while existingBrand is still set.
                for (int i=0; i<App.BrandsViewModel.Brands.Count; i++)
                {
                    if (App.BrandsViewModel.Brands[i].ID == id)
                    {
                        brandViewModel = App.BrandsViewModel.Brands[i];
                        break;
                    }
                }
                existingBrand = true;
            }

            // The third application bar button is enabled only for a brand that already exists.
            if (existingBrand)
            {
                ((ApplicationBarIconButton) ApplicationBar.Buttons[2]).IsEnabled = true;
            }
            else
            {
                // A fresh view model is created only when neither query key was supplied.
                brandViewModel = new BrandViewModel();
                ((ApplicationBarIconButton)ApplicationBar.Buttons[2]).IsEnabled = false;
               
            }

            // The ID route turns the third button back off, so only index-based navigation leaves
            // it enabled. For example, "?selectedBrandID=5" enables it above and then disables it
            // here.
            if (NavigationContext.QueryString.TryGetValue("selectedBrandID", out selectedBrandID))
            {
                ((ApplicationBarIconButton)ApplicationBar.Buttons[2]).IsEnabled = false; 
            }

            // Bindings on the page now read and write this view model, which for an existing brand
            // is the same object held in the shared list.
            DataContext = brandViewModel;
            base.OnNavigatedTo(e);
        }

        protected override void OnBackKeyPress(CancelEventArgs e)
        {
            Logger.Log("OnBackKeyPress");
            // When there are no edits, the default back navigation goes ahead.
            if (brandViewModel.IsModified)
            {
                MessageBoxResult result = MessageBox.Show(CONFIRM_SAVE_MSG, CONFIRM_SAVE_TITLE, MessageBoxButton.OKCancel);

                if (result == MessageBoxResult.OK)
                {
                    // Back is cancelled because Save navigates on its own. If validation fails,
                    // Save shows a message and the user stays on the page.
                    Save();
                    e.Cancel = true;
                }
                else
                {
                    // Cancel navigates back itself too.
                    Cancel();
                    e.Cancel = true;
                }
            }

 
            base.OnBackKeyPress(e);

        }

        protected override void OnNavigatingFrom(NavigatingCancelEventArgs e)
        {
            Logger.Log("");
            base.OnNavigatingFrom(e);
        }

        protected override void OnNavigatedFrom(NavigationEventArgs e)
        {
            Logger.Log("");

           base.OnNavigatedFrom(e);
        }


        private void ApplicationBarIconButtonSave_Click(object sender, EventArgs e)
        {
            // Helper.ExplicityBind runs before Save, whose checks read brandViewModel.Name.
            Helper.ExplicityBind();
            Save();
        }


        private void ApplicationBarIconButtonCancel_Click(object sender, EventArgs e)
        {
            Cancel();
        }

        private void ApplicationBarIconButtonDelete_Click(object sender, EventArgs e)
        {
            try
            {
                MessageBoxResult result = MessageBox.Show(CONFIRM_DELETION_MSG, CONFIRM_DELETION_TITLE, MessageBoxButton.OKCancel);

                if (result.Equals(MessageBoxResult.OK))
                {
                    // Deletes from storage first. If that throws, the brand stays in the shared
                    // list and the error page opens.
                    brandViewModel.Delete();
                    // Removing the item from the shared collection keeps the brand list in step
                    // with storage.
                    App.BrandsViewModel.Brands.Remove(brandViewModel);

                    NavigationService.GoBack();
                }
            }
            catch (Exception ex)
            {
                App.exceptionOccured = ex;
                NavigationService.Navigate(new Uri("/Views/ErrorPageView.xaml?ErrorMsg=The system was not able to delete the brand.&ErrorTitle=Error occurred while deleting the brand.", UriKind.Relative));
            }
        }

        private void Save()
        {
            try
            {
                // The empty-name check comes before uniqueness. A null Name throws here and ends
                // on the error page.
                if (brandViewModel.Name.Length == 0)
                {
                    MessageBox.Show("Brand name is required", SAVE_BRAND_TITLE, MessageBoxButton.OK);
                }
                else if (brandViewModel.IsValid(App.BrandsViewModel) == true)
                {
                    brandViewModel.Save(App.BrandsViewModel);
                    // Records the saved name in App.BrandAdded before returning to the previous
                    // page.
                    App.BrandAdded = brandViewModel.Name;
                    NavigationService.GoBack();
                }
                else
                {
                    MessageBox.Show(SAVE_BRAND_MSG, SAVE_BRAND_TITLE, MessageBoxButton.OK);
                }
            }
            catch (Exception ex)
            {
                App.exceptionOccured = ex;
                NavigationService.Navigate(new Uri("/Views/ErrorPageView.xaml?ErrorMsg=The system did not save your changes.&ErrorTitle=Error occurred while saving the brand information.", UriKind.Relative));
                
            }
        }

        /// <summary>
        /// Used by the cancel button and by the back key when the user declines to save.
        /// </summary>
        private void Cancel()
        {
            brandViewModel.Cancel();
            NavigationService.GoBack();
        }


        private void Website_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Marking the event handled drops any key that Helper.IsWebURL rejects.
            if (Helper.IsWebURL(e.PlatformKeyCode) == false)
            {
                e.Handled = true;
            } 
        }

        private void BrandName_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Keys that Helper.IsCharacter rejects are dropped the same way for the brand name.
            if (Helper.IsCharacter(e.PlatformKeyCode) == false)
            {
                e.Handled = true;
            } 
        }

        private void ApplicationBarMenuItemAbout_Click(object sender, EventArgs e)
        {
            NavigationService.Navigate(new Uri("/Views/AboutView.xaml?", UriKind.Relative));
        }


    }
}
