/*
 * Reads and records the app's license and version state in small files through Persist, and stores
 * the results in App.IsTrialMode and App.currentVersion. GetLicenseMode accepts an existing
 * License.txt as proof of a full license. Otherwise it asks the marketplace license, and for a
 * full license it writes License.txt so later launches skip that check. GetVersion rewrites
 * Version.txt when the file is missing or differs from App.codeVersion.
 */
using Microsoft.Phone.Marketplace;
using System;
using CosmeticCase.Infrastructure;

namespace CosmeticCase.Infrastructure
{
    public static class ProductInfo
    {
        /// <summary>
        /// Trial limits. ChooseProductImageView compares ProductImages against the image count, so
        /// a trial user who already has 3 images is sent to the buy page.
        /// </summary>
        public static int Retails = 3;
        public static int Brands = 3;
        public static int ProductDetails = 3;
        public static int ProductImages = 3;

        public static void GetLicenseMode()
        {
            LicenseInformation license = new LicenseInformation();
            bool hasLicenseFileCreated = false;
            if (Persist.FileExist("License.txt"))
            {
                hasLicenseFileCreated = true;
                App.IsTrialMode = false;
            }

            if (!hasLicenseFileCreated)
            {
                if (license.IsTrial())
                {
                    App.IsTrialMode = true;
                    return;
                }

                App.IsTrialMode = false;
                Persist.SaveToFile("Purchased on " + System.DateTime.Now.ToShortDateString(), "License.txt");
            }
        }

        public static void GetVersion()
        {
            if ( Persist.FileExist("Version.txt"))
            {
                App.currentVersion = Persist.LoadFile("Version.txt");
                if (App.currentVersion != App.codeVersion)
                    CommitVersion();

            }
            else
            {
                CommitVersion();
            }
        }

        private static void CommitVersion()
        {
            Persist.SaveToFile(App.codeVersion, "Version.txt");
            App.currentVersion = App.codeVersion;
        }
    }
}
