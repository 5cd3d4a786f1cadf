/*
 * Tests of start-up, lifecycle, the about page, the error page, help and the splash screen drive
 * the app through a simulated phone host inherited from AppTest. Each test calls Start, with or
 * without a page path, then taps, selects or navigates and checks PageName, Screen or LastLog.
 * Persist is read directly to check what the app seeded or saved, and written directly to plant a
 * broken table before a restart.
 */
using System.Linq;
using CosmeticCase.DAL;
using CosmeticCase.Infrastructure;
using Microsoft.Phone;
using Xunit;

namespace CosmeticCase.Tests
{
    /// <summary>Jobs 1, 2, 15, 16, 17 and 18: start, lifecycle, about, error page, help, splash.</summary>
    public class StartTests : AppTest
    {
        [Fact]
        public void StartSeedsTheStoreAndListsTheCategories()
        {
            Start();

            // The six tables the first start must seed, plus backup copies of four of them.
            foreach (string file in new[] { "Category.xml", "SubCategory.xml", "Product.xml", "ProductDetail.xml", "Brand.xml", "Retail.xml",
                                            "Product_BK.xml", "ProductDetail_BK.xml", "Brand_BK.xml", "Retail_BK.xml" })
            {
                Assert.True(Persist.FileExist(file), file);
            }

            Assert.True(App.IsTrialMode);
            Assert.Equal(App.codeVersion, Persist.LoadFile("Version.txt"));
            // The seeded catalogue holds exactly 87 products.
            Assert.Equal(87, App.ProductsViewModel.Products.Count);
            Assert.True(App.BrandsViewModel.IsDataLoaded && App.RetailsViewModel.IsDataLoaded && App.ProductImagesViewModel.IsDataLoaded);
            Assert.Equal("BrowseView", PageName);
            Assert.Contains("0: All Categories | (0)", Screen);
            Assert.Contains("1: Body and Bath | (0)", Screen);
            Assert.Contains("4: Skin Care | (0)", Screen);
        }

        [Fact]
        public void ClosingSavesActivatedReopensAndACorruptTableComesBackFromItsBackup()
        {
            Start();
            BrandService.SaveBrand(new Brand(0, "Acme", "acme.example"));
            // The assertion below reads Brand.xml from storage, so deactivating must write the
            // in-memory brand table to disk.
            PhoneHost.Deactivate();
            Assert.Contains("Acme", Persist.LoadFile("Brand.xml"));

            // Clearing the cached brand table means the brand found after Activate must be
            // reloaded on reactivation, not left over in memory.
            App.XML_Brand = null;
            PhoneHost.Activate();
            Assert.Equal("Acme", BrandService.GetBrand("Acme").Name);
            PhoneHost.Close();

            // Truncated XML over Brand.xml must not stop start-up, and the single brand returned
            // must be Acme, so it has to come from Brand_BK.xml, saved earlier in this test.
            Persist.SaveToFile("<brands><brand id=", "Brand.xml");
            Start();
            Assert.Equal("BrowseView", PageName);
            Assert.Equal("Acme", BrandService.GetBrands().Single().Name);
        }

        [Fact]
        public void AboutShowsVersionTrialAndContact()
        {
            Start();
            Assert.True(PhoneHost.Tap("about..."));

            Assert.Equal("AboutView", PageName);
            Assert.Contains(": " + App.codeVersion, Screen);
            Assert.Contains(": Trial", Screen);
            Assert.Contains("contact@makeup-organizer.example", Screen);
        }

        [Fact]
        public void AnExceptionInAHandlerOpensTheErrorPageWhichMailsAReportAndQuits()
        {
            Start();
            // The empty third value makes the later "www" tap and Go fail with a
            // UriFormatException, which the report mailed from the error page must name.
            BrandService.SaveBrand(new Brand(0, "Acme", ""));
            App.BrandsViewModel.LoadData();
            PhoneHost.Select("PivotViews", 1);
            PhoneHost.TapInRow("BrandListBox", 0, "www");
            PhoneHost.Tap("Go");

            Assert.Equal("ErrorPageView", PageName);
            Assert.Contains("Unexpected Error", Screen);
            Assert.Contains("An unexpected error has occurred.", Screen);

            PhoneHost.Tap("Send Error Report");
            Assert.Contains("Cosmetic Case Error", LastLog);
            Assert.Contains("UriFormatException", LastLog);

            PhoneHost.Tap("Quit");
            Assert.True(PhoneHost.Ended);
        }

        [Fact]
        public void BackOnTheErrorPageEndsTheApp()
        {
            // The query string supplies the title and message the error page shows.
            Start("Views/ErrorPageView.xaml?ErrorMsg=Message&ErrorTitle=Title");
            Assert.Contains("Title", Screen);

            PhoneHost.Back();
            Assert.True(PhoneHost.Ended);
        }

        [Fact]
        public void HelpShowsTheTextOfThePivotItemShown()
        {
            Start();
            PhoneHost.Tap("Help");
            Assert.Contains("BROWSE PRODUCT DETAILS", LastLog);

            // Help text follows the selected pivot; index 1 yields the brand help.
            PhoneHost.Select("PivotViews", 1);
            PhoneHost.Tap("Help");
            Assert.Contains("ADD BRAND", LastLog);
        }

        [Fact]
        public void SplashScreenOpens()
        {
            Start("Views/SplashScreen.xaml");

            Assert.Equal("SplashScreen", PageName);
            Assert.Contains("Cosmetic Case", Screen);
        }
    }
}
