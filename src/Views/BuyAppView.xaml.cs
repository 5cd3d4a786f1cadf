/*
 * Page that opens the platform's marketplace details for the app when the buy button is pressed,
 * and links to the About page from its menu.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Tasks;

namespace CosmeticCase.Views
{
    public partial class BuyAppView : PhoneApplicationPage
    {
		#region Variables
		private MarketplaceDetailTask marketplaceDetailTask;
		#endregion
		
        #region Event Handlers
        #region page handling
        public BuyAppView()
        {
            InitializeComponent();
            // The task is created once with the page and reused for each button press.
            this.marketplaceDetailTask = new MarketplaceDetailTask();
        }
        #endregion
		
		#region Active Ui Controls

		#region Buttons
        private void btnBuy_Click(object sender, RoutedEventArgs e)
        {
			try
			{
				this.marketplaceDetailTask.Show();
			}
			catch (Exception ex)
			{
				// The exception is kept on App so the error page can put its details in a report,
				// and the message and title travel as the ErrorMsg and ErrorTitle query values
				// that ErrorPageView reads.
				App.exceptionOccured = ex;
				NavigationService.Navigate(new Uri("/Views/ErrorPageView.xaml?ErrorMsg=The system was not able to make a connection to the marketplace.  Please try later." + "&ErrorTitle=Error occurred while attempting to make a connection to the marketplace.", UriKind.Relative));
			}
        }	
		#endregion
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
