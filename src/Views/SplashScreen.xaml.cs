/*
 * Page whose code only loads its XAML layout and holds no logic.
 */
using System.IO.IsolatedStorage;
using Microsoft.Phone.Controls;

namespace CosmeticCase.Views
{
    public partial class SplashScreen : PhoneApplicationPage
    {
        public SplashScreen()
        {
            InitializeComponent();
        }
    }
}
