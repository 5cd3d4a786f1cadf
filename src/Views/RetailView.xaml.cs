/*
 * Code-behind for the page that adds, edits or deletes one retail store. OnNavigatedTo picks the
 * RetailViewModel from App.RetailsViewModel.Retails by list position or by ID, or makes a new one,
 * and binds it as DataContext. Save checks the name, saves through the view model, stores the name
 * in App.RetailAdded and goes back. Cancel and Delete also finish by going back, and failures open
 * ErrorPageView after storing the exception in App.exceptionOccured. KeyDown handlers drop keys
 * that the Helper checks reject.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;
using CosmeticCase.Infrastructure;

namespace CosmeticCase.Views
{
    public partial class RetailView : PhoneApplicationPage
    {
        /// <summary>
        /// Once non-null it is never replaced, because OnNavigatedTo returns early; Save, Cancel,
        /// Delete and the back-key handler all work on this instance.
        /// </summary>
        private RetailViewModel retailViewModel;
        private const string CONFIRM_DELETION_TITLE = "Confirm Deletion";
        private const string CONFIRM_DELETION_MSG = "Are you sure you want to delete retail?";
        private const string SAVE_RETAIL_TITLE = "Save Retail";
        private const string SAVE_RETAIL_MSG = "Retail name already exist.";
        private const string CONFIRM_SAVE_MSG = "Do you want to save your changes?";
        private const string CONFIRM_SAVE_TITLE = "";

        public RetailView()
        {
            Logger.Log("RetailView");
            InitializeComponent();

        }

        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
            Logger.Log();
            // Coming back from About, the page keeps the retail store being edited.
            if (retailViewModel != null)
            {
                base.OnNavigatedTo(e);
                return;
            }
            string selectedRetail;
            int selectedRetailIdx = 0;
            string selectedRetailID;
            int selectedID = 0;
            bool retailSelected = false;

            if (NavigationContext.QueryString.TryGetValue("selectedRetail", out selectedRetail))
            {
                // int.Parse throws on a non-numeric value, and the indexer throws when the
                // position is outside the list, before any binding happens.
                selectedRetailIdx = int.Parse(selectedRetail);
                retailViewModel = App.RetailsViewModel.Retails[selectedRetailIdx];
                retailSelected = true;

            }

            // Searched linearly by ID; if no retail has that ID, retailViewModel stays as set
            // above (null when no position was given) while retailSelected still becomes true.
            if (NavigationContext.QueryString.TryGetValue("selectedRetailID", out selectedRetailID))
            {
                selectedID = int.Parse(selectedRetailID);
                for (int i = 0; i < App.RetailsViewModel.Retails.Count; i++)
                {
                    if (App.RetailsViewModel.Retails[i].ID == selectedID)
                    {
                        retailViewModel = App.RetailsViewModel.Retails[i];
                        break;
                    }
                }

                retailSelected = true;

            }

         

            // The third application bar button is enabled only for an existing retail, and the
            // selectedRetailID check below disables it again, so it ends enabled only when the
            // page was opened by list position; e.g. SelectListView's edit button passes
            // selectedRetailID=4 and leaves it disabled.
            if (retailSelected)
            {
                ((ApplicationBarIconButton)ApplicationBar.Buttons[2]).IsEnabled = true;

            }
            else
            {
                retailViewModel = new RetailViewModel();
                ((ApplicationBarIconButton)ApplicationBar.Buttons[2]).IsEnabled = false;
            }

            if (NavigationContext.QueryString.TryGetValue("selectedRetailID", out selectedRetailID))
            {
                ((ApplicationBarIconButton)ApplicationBar.Buttons[2]).IsEnabled = false;

            }



            DataContext = retailViewModel;

            base.OnNavigatedTo(e);


        }

        protected override void OnBackKeyPress(System.ComponentModel.CancelEventArgs e)
        {
            Logger.Log();
            // Unsaved edits prompt before leaving; either answer cancels the back navigation
            // because Save (on success) and Cancel navigate back themselves, and a second back
            // would leave two pages.
            if (retailViewModel.IsModified)
            {
                if (MessageBox.Show(CONFIRM_SAVE_MSG, CONFIRM_SAVE_TITLE, MessageBoxButton.OKCancel) == MessageBoxResult.OK)
                {
                    Save();
                    e.Cancel = true;
                }
                else
                {
                    Cancel();
                    e.Cancel = true;
                }

            }
            // When nothing is modified, the back press is not cancelled and the page closes
            // normally.
            base.OnBackKeyPress(e);
        }

        protected override void OnNavigatingFrom(NavigatingCancelEventArgs e)
        {
            Logger.Log();
            base.OnNavigatingFrom(e);
        }

        protected override void OnNavigatedFrom(NavigationEventArgs e)
        {
            Logger.Log();
            base.OnNavigatedFrom(e);
        }

        private void ApplicationBarIconButtonSave_Click(object sender, EventArgs e)
        {
            // Commits the text still being typed in a focused TextBox before Save reads the view
            // model.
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
                if (MessageBox.Show(CONFIRM_DELETION_MSG, CONFIRM_DELETION_TITLE, MessageBoxButton.OKCancel) == MessageBoxResult.OK)
                {
                    // The view model is deleted before it leaves the shared list; if Delete
                    // throws, the list keeps it and the error page opens instead of going back.
                    retailViewModel.Delete();
                    App.RetailsViewModel.Retails.Remove(retailViewModel);
                    NavigationService.GoBack();
                }
            }
            catch (Exception ex)
            {
                App.exceptionOccured = ex;
                NavigationService.Navigate(new Uri("/Views/ErrorPageView.xaml?ErrorMsg=The system was not able to delete the retail.&ErrorTitle=Error occurred while deleting the retail.", UriKind.Relative));
             }

            
        }

        private void ApplicationBarMenuItemAbout_Click(object sender, EventArgs e)
        {
            NavigationService.Navigate(new Uri("/Views/AboutView.xaml?", UriKind.Relative));
        }

        private void Save()
        {

            try
            {
                // The empty-name check comes first, so IsValid, given App.RetailsViewModel, only
                // runs for non-empty names, and when it fails the name-exists message is shown and
                // the page stays open.
                if (retailViewModel.Name.Length == 0)
                {
                    MessageBox.Show("Retail name is required", SAVE_RETAIL_TITLE, MessageBoxButton.OK);

                }
                else
                    if (retailViewModel.IsValid(App.RetailsViewModel))
                    {
                        retailViewModel.Save(App.RetailsViewModel);

                        // A non-null App.RetailAdded makes SelectListView go back as soon as it is
                        // shown again, so saving from there returns past the list.
                        App.RetailAdded = retailViewModel.Name;
                        NavigationService.GoBack();
                    }
                    else
                    {
                        MessageBox.Show(SAVE_RETAIL_MSG, SAVE_RETAIL_TITLE, MessageBoxButton.OK);

                    }
            }
            catch (Exception ex)
            {
                App.exceptionOccured = ex;
                NavigationService.Navigate(new Uri("/Views/ErrorPageView.xaml?ErrorMsg=The system was not able to save the retail.&ErrorTitle=Error occurred while saving the retail.", UriKind.Relative));

            }

        }

        private void Cancel()
        {

            // Cancel is called on the view model before leaving, and no save is made.
            retailViewModel.Cancel();

            NavigationService.GoBack();
        }

        private void RetailName_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (!Helper.IsCharacter(e.PlatformKeyCode))
            {
                e.Handled = true;
            }
        }

        private void PhoneNbr_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // IsNumeric only accepts codes 96 to 105, so any other key, including codes 48 to 57,
            // is dropped from the phone number.
            if (!Helper.IsNumeric(e.PlatformKeyCode))
            {
                e.Handled = true;// ignore
            }
        }

        private void WebsiteURL_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (!Helper.IsWebURL(e.PlatformKeyCode))
            {
                e.Handled = true;// ignore
            }
        }

    }
}
