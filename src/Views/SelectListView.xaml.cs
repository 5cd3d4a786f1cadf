/*
 * A shared pick list for brands or retail stores: the domainObject query value chooses which App
 * collection is bound and which edit page the add and edit buttons open. Picking an item stores
 * its name in App.BrandAdded or App.RetailAdded and goes back. When either value is already set on
 * arrival, for instance by RetailView's Save, the page goes back again, passing the name on to the
 * page before it.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using Microsoft.Phone.Controls;
using CosmeticCase.Infrastructure;

namespace CosmeticCase.Views
{
    public partial class SelectListView : PhoneApplicationPage
    {
        
        /// <summary>
        /// Set from the query string on each arrival; any value other than Brand, including a
        /// missing key that leaves it null, selects retail stores.
        /// </summary>
        string domainObject = "";
        
        public SelectListView()
        {
            InitializeComponent();
        }
                     

        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
            Logger.Log("OnNavigatedTo");

            if (App.BrandAdded != null || App.RetailAdded !=null)
            {
                // GoBack does not end this method, so the list below is still bound before the
                // page leaves.
                NavigationService.GoBack();
            }

             NavigationContext.QueryString.TryGetValue("domainObject", out domainObject);

             if (domainObject == "Brand")
             {

                ItemListBox.ItemsSource = App.BrandsViewModel.Brands;
                if (App.BrandsViewModel.Brands.Count == 0)
                {
                    PageTitle.Text = "Tap the + button to add brand";
                }
                else
                {
                    PageTitle.Text = "Select brand";
                }
             }
             else
             {
                ItemListBox.ItemsSource = App.RetailsViewModel.Retails;
                if (App.RetailsViewModel.Retails.Count == 0)
                {
                    PageTitle.Text = "Tap the + button to add retail";
                }
                else
                {
                    PageTitle.Text = "Select retail";
                }
             }
         

        }

        private void ItemListBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {

            // SelectedIndex is -1 when the selection is cleared; otherwise it indexes the same
            // collection bound as ItemsSource, so position 2 in the list is Brands[2] or
            // Retails[2].
            if (ItemListBox.SelectedIndex != -1)
            {
                if (domainObject == "Brand")
                {
                    App.BrandAdded = App.BrandsViewModel.Brands[ItemListBox.SelectedIndex].Name;
                }
                else
                {
                    App.RetailAdded = App.RetailsViewModel.Retails[ItemListBox.SelectedIndex].Name;
                }

                NavigationService.GoBack();
            }
        }

        private void ApplicationBarIconBtnAdd_Click(object sender, EventArgs e)
        {
            // Neither add button passes a query value; for retail this makes RetailView create a
            // new RetailViewModel.
            if (domainObject == "Brand")
            {
                NavigationService.Navigate(new Uri("/Views/BrandView.xaml?", UriKind.Relative));
            }
            else
            {
                NavigationService.Navigate(new Uri("/Views/RetailView.xaml?", UriKind.Relative));
            }

            
        }

        private void ApplicationBarMenuItemAbout_Click(object sender, EventArgs e)
        {
            NavigationService.Navigate(new Uri("/Views/AboutView.xaml?", UriKind.Relative));
        }

        private void BtnEdit_Click(object sender, RoutedEventArgs e)
        {
            // The edit button's Tag holds the item's ID as an int, and any other type makes the
            // cast throw. It is passed as selectedBrandID or selectedRetailID, and RetailView then
            // keeps its third application bar button disabled.
            Button btnEditItem = (Button)e.OriginalSource;
            int Id = (int)btnEditItem.Tag;

            if (domainObject == "Brand")
            {

                NavigationService.Navigate(new Uri("/Views/BrandView.xaml?selectedBrandID=" + Id, UriKind.Relative));
            }
            else
            {
                NavigationService.Navigate(new Uri("/Views/RetailView.xaml?selectedRetailID=" + Id, UriKind.Relative));
            }
            
           
        }

        private void ApplicationBarIconButtonHelp_Click(object sender, EventArgs e)
        {

            if (domainObject == "Brand")
            {
                MessageBox.Show(Environment.NewLine + "SELECT BRAND" + Environment.NewLine + "Tap on the brand in list." 
                                + Environment.NewLine + Environment.NewLine + "EDIT BRAND" + Environment.NewLine + "Tap on the edit button."
                                 + Environment.NewLine + Environment.NewLine + "ADD BRAND" + Environment.NewLine + "Tap on the + button in the application bar",
        
                                    "Help", MessageBoxButton.OK);

            } else
            {

                MessageBox.Show(Environment.NewLine + "SELECT RETAIL" + Environment.NewLine + "Tap on the retail in list."
                                + Environment.NewLine + Environment.NewLine + "EDIT RETAIL" + Environment.NewLine + "Tap on the edit button."
                                 + Environment.NewLine + Environment.NewLine + "ADD RETAIL" + Environment.NewLine + "Tap on the + button in the application bar",
                                    "Help", MessageBoxButton.OK);

            }
       }

       
        

    }
}
