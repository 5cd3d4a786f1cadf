/*
 * Page that lists the app-wide product images and deletes the selected one from the application
 * bar. When the last image is deleted, it goes back to the previous page. Its navigation and
 * selection handlers do nothing.
 */
using System;
using System.Windows.Controls;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;
using CosmeticCase.Infrastructure;
using System.Windows;

namespace CosmeticCase.Views
{
    public partial class DeleteProductImageView : PhoneApplicationPage
    {
        public DeleteProductImageView()
        {
            Logger.Log("DeleteProductImageView Constructor");
            InitializeComponent();
            // Binds straight to App.ProductImagesViewModel.ProductImages, so this page shows the
            // same image collection that other code uses.
            this.ProductImagesListBox.ItemsSource = App.ProductImagesViewModel.ProductImages;
            this.ProductImagesListBox.ItemContainerStyle = this.Resources["SelectionBorderedListBoxItemStyle"] as Style; 
        }

        protected override void OnNavigatedTo(System.Windows.Navigation.NavigationEventArgs e)
        {
        }

        private void ProductImagesListBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
        }

        private void AppBarIconBtnDeletePhoto_Click(object sender, EventArgs e)
        {
            // With no item selected, SelectedItem is null and the cast gives null, which is passed
            // on unchanged.
            ProductImageViewModel selectedImage = (ProductImageViewModel)this.ProductImagesListBox.SelectedItem;
            App.ProductImagesViewModel.DeleteProductImage(selectedImage);

            // Once the collection is empty there is nothing left to delete, so the page returns to
            // the previous one.
            if (App.ProductImagesViewModel.ProductImages.Count == 0)
            { this.NavigationService.GoBack(); }
        }

        private void ApplicationBarMenuItemAbout_Click(object sender, EventArgs e)
        {
            this.NavigationService.Navigate(new Uri(Constants.NAV_ABOUT_VIEW, UriKind.Relative));
        }
    }
}
