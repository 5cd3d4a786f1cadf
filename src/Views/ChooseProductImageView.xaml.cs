/*
 * Lets the user pick a product image from App.ProductImagesViewModel.ProductImages or add one with
 * the camera. Tapping an image stores its view model in App.ProductImageViewModel and goes back,
 * so the calling page reads the choice from there. The constructor clears that field first, so
 * leaving without a tap leaves it null. Camera and photo chooser results both go through one
 * Completed handler that saves the photo stream, and a save failure opens the error page.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Tasks;
using CosmeticCase.Infrastructure;

namespace CosmeticCase.Views
{
    public partial class ChooseProductImageView : PhoneApplicationPage
    {
        //-----------Gallery------------
        private CameraCaptureTask cameraCaptureTask;
        private PhotoChooserTask photoChooserTask;


        public ChooseProductImageView()
        {
            Logger.Log("ChooseProductImageView Constructor");

            InitializeComponent();

            //ProductImages
            ProductImagesListBox.ItemsSource = App.ProductImagesViewModel.ProductImages;

            App.ProductImageViewModel = null;

            //-----------Gallery------------
            cameraCaptureTask = new CameraCaptureTask();
            cameraCaptureTask.Completed += cameraCaptureTask_Completed;
            photoChooserTask = new PhotoChooserTask();
            photoChooserTask.Completed += cameraCaptureTask_Completed;


        }

        //-----------Gallery------------
        protected override void OnNavigatedTo(System.Windows.Navigation.NavigationEventArgs e)
        {
            // Clearing the selection on every arrival lets the same image be tapped again; the
            // SelectionChanged call this causes sees -1 and does nothing.
            ProductImagesListBox.SelectedIndex = -1;
            ApplicationTitle.Text = App.ProductImagesViewModel.MessageforImageChooser;
        }

        private void ProductImagesListBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            Logger.Log("Go back");
            if (ProductImagesListBox.SelectedIndex != -1)
            {
                App.ProductImageViewModel = (ProductImageViewModel)ProductImagesListBox.SelectedItem;
                base.NavigationService.GoBack();
                return;
            }
        }

        private void AppBarIconBtnTakePhoto_Click(object sender, EventArgs e)
        {
            // In trial mode the image count is capped by ProductInfo.ProductImages: with that set
            // to 3 and three images stored, 3 >= 3 holds and the buy page opens instead of the
            // camera.
            if ( App.IsTrialMode)
                if (App.ProductImagesViewModel.ProductImages.Count >= ProductInfo.ProductImages)
                {
                    this.NavigationService.Navigate(new Uri("/Views/BuyAppView.xaml?", UriKind.Relative));
                    return;
                }

            cameraCaptureTask.Show();
        }

        private void ApplicationBarIconBtnHelp_Click(object sender, EventArgs e)
        {
            string txtHelp = Environment.NewLine + "ADD PRODUCT IMAGE" + Environment.NewLine + "Tap on the camera button.  Take a picture of your product.  Tap the accept button." + 
                Environment.NewLine + Environment.NewLine + "SELECT PRODUCT" + Environment.NewLine + "Tap the product image.";

            MessageBox.Show(txtHelp, "Help", MessageBoxButton.OK);
        }

        private void ApplicationBarMenuItemAbout_Click(object sender, EventArgs e)
        {
            this.NavigationService.Navigate(new Uri("/Views/AboutView.xaml?", UriKind.Relative));
        }

        //-----------Gallery------------
        void cameraCaptureTask_Completed(object sender, PhotoResult e)
        {
            try
            {
                // Cancelling the camera or the chooser gives a result other than OK, so nothing is
                // saved.
                if (e.TaskResult == TaskResult.OK)
                    App.ProductImagesViewModel.SaveProductImage(e.ChosenPhoto);
            }
            catch (Exception ex)
            {
                // The exception is kept on App, and the message and title travel in the query
                // string for the error page to show.
                App.exceptionOccured = ex;
                base.NavigationService.Navigate(new Uri("/Views/ErrorPageView.xaml?ErrorMsg=The system did not save the product image." +
                    "&ErrorTitle=Error occurred while saving the product image.", UriKind.Relative));
                return;
            }
        }
    }
}
