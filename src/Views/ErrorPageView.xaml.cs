/*
 * Shows an error title and message passed in the navigation query string, and lets the user send
 * an email report or quit the app. The report body is built from the exception that the failing
 * page stored in App.exceptionOccured before navigating here. Both the Quit button and the
 * hardware back key call App.Quit instead of returning to the page that failed.
 */
using System;
using System.Linq;
using System.ComponentModel;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using Microsoft.Phone.Controls;
using System.Windows.Navigation;
using Microsoft.Phone.Tasks;

namespace CosmeticCase.Views
{
    public partial class ErrorPageView : PhoneApplicationPage
    {
		#region Variables
		/// <summary>
		/// Both fields stay null when the matching query key is missing, because TryGetValue writes
		/// the default value on failure.
		/// </summary>
		public string errorMsg;
		public string errorTitle;
		#endregion

		public ErrorPageView()
        {
			InitializeComponent();
		}

		protected override void OnNavigatedTo(NavigationEventArgs e)
		{
            this.NavigationContext.QueryString.TryGetValue("ErrorMsg", out errorMsg);
            this.NavigationContext.QueryString.TryGetValue("ErrorTitle", out errorTitle);

			this.SetErrorDisplayText();
		}

        private void ApplicationBarMenuItemAbout_Click(object sender, EventArgs e)
        {
            NavigationService.Navigate(new Uri("/Views/AboutView.xaml?", UriKind.Relative));
        }

		/// <summary>
		/// Prepare the error email body with details of the error and the exception message and stack trace.
		/// </summary>
        private string BuildErrorReportBody()
		{
			StringBuilder errorReportBody = new StringBuilder();

			errorReportBody.AppendLine("Please describe what you were doing when the error happened: ");
			errorReportBody.AppendLine();
			errorReportBody.AppendLine();
			errorReportBody.AppendLine("Technical Error Details");
			// The line under the heading is twenty '=' characters.
			errorReportBody.AppendLine(new String('=', 20));

			// The exception's ToString gives its type, message and stack trace. If no exception
			// was stored, this call throws, the send handler's catch swallows it, and no email
			// opens.
			var exceptionDetails = App.exceptionOccured.ToString();
			
            errorReportBody.AppendLine(exceptionDetails);

			return errorReportBody.ToString();
		}

		/// <summary>
        /// Encodes a string to Base64 - needed in order to pass a email body to the Email Task
		/// </summary>
        private String EncodeString(String s)
		{
			// Encoding.Unicode is UTF-16 little-endian with two bytes per character, so "A"
			// becomes bytes 41 00 and encodes as "QQA=".
			var bytes = Encoding.Unicode.GetBytes(s);
			var encodedString = Convert.ToBase64String(bytes);

			return encodedString;
		}
		
		/// <summary>
		/// Decodes a string from Base64
		/// </summary>
        private String DecodeString(String str)
		{
			var decbuff = Convert.FromBase64String(str);
			// The characters come back unchanged only when the text was encoded with the same
			// UTF-16 encoding.
			String dStr = Encoding.Unicode.GetString(decbuff, 0, decbuff.ToArray().Length);

			return dStr;
		}

		/// <summary>
		/// Set the error messages on the screen.
		/// </summary>
		private void SetErrorDisplayText()
        {
			StringBuilder message = new StringBuilder();

			//Override message if set.
			if (!String.IsNullOrEmpty(errorMsg))
			{
				// AppendLine after the message and a newline leaves a blank line after it; with no
				// message the text block is set to empty.
				message.AppendLine(this.errorMsg + System.Environment.NewLine);
			}
			
			this.ErrorTitle.Text = this.errorTitle;
			this.ErrorMessage.Text = message.ToString();
		}

		#region Button click events
		private void btnSend_Click(object sender, RoutedEventArgs e)
		{
			try
			{
				EmailComposeTask emailcomposer = new EmailComposeTask();
                {
					emailcomposer.Body = this.BuildErrorReportBody();
                    emailcomposer.Subject = "Cosmetic Case Error";
                    emailcomposer.To = "support@app.example";
				}

				emailcomposer.Show();
			}
			catch (System.Exception)
			{
				//Quietly handle this exception.
			}
		}

		private void btnQuit_Click(object sender, RoutedEventArgs e)
		{
            App.Quit();
		}
		#endregion

		#region Event Handlers
        private void PhoneApplicationPage_BackKeyPress(object sender, System.ComponentModel.CancelEventArgs e)
        {
			App.Quit();
        }		
		#endregion
	}
}
