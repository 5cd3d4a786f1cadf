/*
 * Fills the About labels: the version comes from App.currentVersion, which ProductInfo.GetVersion
 * sets, and App.IsTrialMode picks Trial or Full version.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using Microsoft.Phone.Controls;

namespace CosmeticCase.Views
{
    public partial class AboutView : PhoneApplicationPage
    {
        public AboutView()
        {
            InitializeComponent();

            AppName.Text = ": Cosmetic Case";
            Version.Text = ": " + App.currentVersion;
            License.Text = ": " + (App.IsTrialMode ? "Trial" : "Full version");
            Contact.Text = "contact@makeup-organizer.example";
        }
    }
}
