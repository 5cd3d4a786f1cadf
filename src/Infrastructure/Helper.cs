/*
 * Static helpers for pages: turning an image stream into a WriteableBitmap, checking key codes for
 * text input, prefixing URLs with a scheme, starting a phone call, and pushing a focused TextBox's
 * text into its binding. The key-code checks return true for accepted codes, and callers such as
 * RetailView's KeyDown handlers set Handled to drop keys that fail.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media.Imaging;
using Microsoft.Phone.Controls;
using System.IO;
using Microsoft.Phone.Tasks;
using System.Windows.Input;

namespace CosmeticCase.Infrastructure
{
    public static class Helper
    {

        public static WriteableBitmap CreateBitmap(Stream stream)
        {
            BitmapImage imgSrc = new BitmapImage();
            imgSrc.SetSource(stream);
            return new WriteableBitmap(imgSrc);
        }

        public static bool IsNumeric(int keyCode)
        {

            // Accepts codes 96 through 105 inclusive, so 95 and 106 are rejected.
            if (!(keyCode >= 96 && keyCode <= 105))
                return false;
            else
                return true;
        }

        public static bool IsNumericPlusDot(int keyCode)
        {

            if (!(keyCode >= 96 && keyCode <= 105 || keyCode == 190))
                return false;
            else
                return true;
        }

        public static bool IsCurrency(int keyCode)
        {

            // Accepts 48 through 57 and 190, a different digit range from IsNumeric's 96 through
            // 105.
            if (!((keyCode >= 48 && keyCode <= 57) | keyCode == 190))
                return false;
            else
                return true;
        }

        public static bool IsCurrencyPlusDollarSign(int keyCode)
        {

            if (!((keyCode >= 48 && keyCode <= 57) || keyCode == 190 || keyCode == 52))
                return false;
            else
                return true;
        }

        public static bool IsCharacter(int keyCode)
        {
            // Accepts 65 to 90, 97 to 122, 48 to 57 and 32; IsWebURL below takes the same set plus
            // 12, 55, 186, 190 and 191.
            if (!((keyCode >= 65 && keyCode <= 90) || (keyCode >= 97 && keyCode <= 122) || keyCode == 32 || (keyCode >= 48 && keyCode <= 57)))
                return false;
            else
                return true;
        }

        public static bool IsWebURL(int keyCode)
        {
            if (!((keyCode >= 65 && keyCode <= 90) || (keyCode >= 97 && keyCode <= 122) || keyCode == 32 || keyCode == 190
                ||  keyCode == 191  ||  keyCode == 186 || keyCode == 12  ||  keyCode == 55  || (keyCode >= 48 && keyCode <= 57)))
                return false;
            else
                return true;
        }

        public static string MakeURLValid(string URL)
        {
            string retVal = URL;
            if (!(URL.ToLower().StartsWith("http://") || URL.ToLower().StartsWith("https://")))
                retVal = "http://" + URL;
            return retVal;

        }

        public static void MakePhoneCall(string displayName, string phoneNumber)
        {
            // Any string shorter than 7 characters, such as a 6-digit one, gets a message box and
            // no call; longer strings go to PhoneCallTask with no further check.
            if (phoneNumber.Length < 7)
            {
                MessageBox.Show("No valid phone number was found.",
                                                    "Call " + displayName,
                                                    MessageBoxButton.OK);

                return;
            }
            PhoneCallTask phoneCallTask = new PhoneCallTask
            {
                DisplayName = displayName,
                PhoneNumber = phoneNumber

            };
            phoneCallTask.Show();
        }


        public static void ExplicityBind()
        {

            // A TextBox binding normally writes back when focus leaves, and tapping an application
            // bar button does not move focus, so callers run this before saving to get the text
            // still being typed.
            object focusedItem = FocusManager.GetFocusedElement();
            if (focusedItem != null && focusedItem is TextBox)
            {
                // Force binding change
                BindingExpression bindingExpression = (focusedItem as TextBox).GetBindingExpression(TextBox.TextProperty);
                bindingExpression.UpdateSource();



            }
        }

        public static string GetVersion()
        {
            return null;
        }
    }
}
