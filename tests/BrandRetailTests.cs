/*
 * UI tests for the brand and retail-store pivots. They drive the pages through PhoneHost taps,
 * typing, row selections, key presses and queued message-box answers, then check the current page,
 * the screen text, the last log line and the stored records. They cover adding, editing and
 * deleting, the www and call row buttons, the required-name and duplicate-name checks, key
 * filtering, and the trial limit that sends a fourth Add to BuyAppView. They also check that
 * buying leaves the app in trial.
 */
using System;
using System.Linq;
using CosmeticCase.DAL;
using Microsoft.Phone;
using Xunit;

namespace CosmeticCase.Tests
{
    /// <summary>Jobs 6, 7, 13 and 14: brands, retail stores, browsing their sites, buying the app.</summary>
    public class BrandRetailTests : AppTest
    {
        /// <summary>
        /// Indexes passed to PhoneHost.Select on PivotViews to bring up the brand and retail lists.
        /// </summary>
        private const int BrandsPivot = 1, RetailPivot = 2;

        private static void AddBrand(string name, string site)
        {
            PhoneHost.Tap("Add");
            PhoneHost.Type("BrandName", name);
            PhoneHost.Type("Website", site);
            PhoneHost.Tap("Save");
        }

        private static void AddRetail(string name, string phone)
        {
            PhoneHost.Tap("Add");
            PhoneHost.Type("RetailName", name);
            PhoneHost.Type("PhoneNbr", phone);
            // The retail page is tapped with lower-case button names (save, cancel, delete,
            // about), while the brand page uses capitalised ones.
            PhoneHost.Tap("save");
        }

        private static int ItemWith(Brand brand, Retail retail)
        {
            // Saved through the service, bypassing the UI, so that a delete test can check the
            // item survives with its brand or store ID back to 0.
            ProductDetail item = new ProductDetail { Name = "Tint", Brand = brand, Retail = retail };
            return ProductDetailService.SaveProductDetail(item).ID;
        }

        [Fact]
        public void BrandsAreAddedEditedBrowsedAndDeleted()
        {
            Start();
            PhoneHost.Select("PivotViews", BrandsPivot);
            // The address holds ? and &, and the test expects both unchanged in storage and on the
            // browse page.
            AddBrand("Acme", "acme.example/?a&b");

            Assert.Equal("BrowseView", PageName);
            Assert.Contains("0: <www> | Acme", Screen);
            Assert.Equal("acme.example/?a&b", BrandService.GetBrand("Acme").WebsiteURL);

            PhoneHost.TapInRow("BrandListBox", 0, "www");
            Assert.Equal("BrowseInternetView", PageName);
            Assert.Contains("Acme", Screen);
            Assert.Contains("[acme.example/?a&b]", Screen);
            PhoneHost.Back();

            PhoneHost.Select("BrandListBox", 0);
            Assert.Contains("[Acme]", Screen);
            PhoneHost.Type("BrandName", "Acme Co");
            PhoneHost.Tap("Save");
            Assert.Contains("0: <www> | Acme Co", Screen);

            int item = ItemWith(BrandService.GetBrand("Acme Co"), new Retail());
            PhoneHost.Select("BrandListBox", 0);
            // The answer is queued before Delete so the confirmation's MessageBox.Show takes it.
            // An OKCancel box with nothing queued would also return OK.
            PhoneHost.Answer(System.Windows.MessageBoxResult.OK);
            PhoneHost.Tap("Delete");
            Assert.Equal("BrowseView", PageName);
            Assert.Empty(App.BrandsViewModel.Brands);
            Assert.Equal(0, ProductDetailService.GetProductDetailByProductDetailID(item).Brand.ID);
        }

        [Fact]
        public void BrandSaveRefusesNoNameADuplicateAndAFourthBrandInTrial()
        {
            Start();
            PhoneHost.Select("PivotViews", BrandsPivot);
            AddBrand("", "");
            Assert.Contains("Brand name is required", LastLog);
            Assert.Equal("BrandView", PageName);
            PhoneHost.Type("BrandName", "Kept");
            // Leaving for About and coming back must keep the typed but unsaved name in the box.
            PhoneHost.Tap("About");
            PhoneHost.Back();
            Assert.Contains("[Kept]", Screen);
            // Key is true when the press is left unhandled, as in UIElement.RaiseKeyDown. Here
            // code 65 is let through and 190 is blocked.
            Assert.True(PhoneHost.Key("BrandName", 65));
            Assert.False(PhoneHost.Key("BrandName", 190));
            PhoneHost.Tap("Cancel");

            AddBrand("Acme", "");
            // A leading space and a different case still match Acme, so this counts as a
            // duplicate.
            AddBrand(" acme", "");
            Assert.Contains("Brand name already exist.", LastLog);
            PhoneHost.Tap("Cancel");
            AddBrand("Beta", "");
            AddBrand("Gamma", "");
            Assert.Equal(3, App.BrandsViewModel.Brands.Count);

            // Three brands is the trial limit, so this fourth Add opens BuyAppView instead of the
            // brand page.
            PhoneHost.Tap("Add");
            Assert.Equal("BuyAppView", PageName);
        }

        [Fact]
        public void RetailStoresAreAddedEditedCalledAndDeleted()
        {
            Start();
            PhoneHost.Select("PivotViews", RetailPivot);
            AddRetail("Corner Shop", "5551234567");
            Assert.Contains("0: <call> | <www> | Corner Shop", Screen);

            PhoneHost.TapInRow("RetailListBox", 0, "call");
            Assert.Equal("PhoneCall: Corner Shop 5551234567", LastLog);

            PhoneHost.Select("RetailListBox", 0);
            // A three-digit number is still saved, but the call button then refuses it with a
            // message.
            PhoneHost.Type("PhoneNbr", "555");
            PhoneHost.Tap("save");
            PhoneHost.TapInRow("RetailListBox", 0, "call");
            Assert.Contains("No valid phone number was found.", LastLog);

            int item = ItemWith(new Brand(), RetailService.GetRetail("Corner Shop"));
            PhoneHost.Select("RetailListBox", 0);
            PhoneHost.Answer(System.Windows.MessageBoxResult.OK);
            PhoneHost.Tap("delete");
            Assert.Empty(App.RetailsViewModel.Retails);
            Assert.Equal(0, ProductDetailService.GetProductDetailByProductDetailID(item).Retail.ID);
        }

        [Fact]
        public void RetailSaveRefusesNoNameADuplicateAndAFourthStoreInTrial()
        {
            Start();
            PhoneHost.Select("PivotViews", RetailPivot);
            AddRetail("", "");
            Assert.Contains("Retail name is required", LastLog);
            PhoneHost.Type("RetailName", "Kept");
            PhoneHost.Tap("about");
            PhoneHost.Back();
            Assert.Contains("[Kept]", Screen);
            // For the phone box the reverse codes apply: 48 is blocked and 97 is let through.
            Assert.False(PhoneHost.Key("PhoneNbr", 48));
            Assert.True(PhoneHost.Key("PhoneNbr", 97));
            PhoneHost.Tap("cancel");

            AddRetail("Shop", "");
            // The duplicate check ignores case: SHOP matches Shop.
            AddRetail("SHOP", "");
            Assert.Contains("Retail name already exist.", LastLog);
            PhoneHost.Tap("cancel");
            AddRetail("Two", "");
            AddRetail("Three", "");

            PhoneHost.Tap("Add");
            Assert.Equal("BuyAppView", PageName);
        }

        [Fact]
        public void BrowseInternetOpensTheTypedAddressWithHttpAdded()
        {
            Start();
            PhoneHost.Select("PivotViews", RetailPivot);
            PhoneHost.Tap("Add");
            PhoneHost.Type("RetailName", "Shop");
            PhoneHost.Type("WebsiteURL", "shop.example/?a&b");
            PhoneHost.Tap("save");
            PhoneHost.TapInRow("RetailListBox", 0, "www");
            Assert.Contains("[shop.example/?a&b]", Screen);

            // In the address box codes 70 and 190 pass and 13 is handled by the page.
            Assert.True(PhoneHost.Key("URL", 70));
            Assert.True(PhoneHost.Key("URL", 190));
            Assert.False(PhoneHost.Key("URL", 13));
            PhoneHost.Type("URL", "shop.example/offers");
            PhoneHost.Tap("Go");
            Assert.Equal("WebBrowser: http://shop.example/offers", LastLog);
        }

        [Fact]
        public void BuyOpensTheMarketplaceAndTheAppStaysInTrial()
        {
            Start();
            PhoneHost.Select("PivotViews", BrandsPivot);
            AddBrand("One", "");
            AddBrand("Two", "");
            AddBrand("Three", "");
            PhoneHost.Tap("Add");

            PhoneHost.Tap("Buy");
            // Buy only opens the marketplace. PaidForTests stays false from the base constructor,
            // so the app remains in trial and the about page shows it.
            Assert.StartsWith("Marketplace", LastLog);
            Assert.True(App.IsTrialMode);
            PhoneHost.Back();
            PhoneHost.Tap("about...");
            Assert.Contains(": Trial", Screen);
        }
    }
}
