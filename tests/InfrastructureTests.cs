/*
 * Tests helper and startup routines that sit outside the pages: key code filters for text boxes,
 * URL completion, license and version checks, and how the XML tables are seeded, backed up and
 * restored. Each test works on files in isolated storage through Persist and checks what was
 * written back.
 */
using System.IO;
using System.Linq;
using System.Xml.Linq;
using CosmeticCase.Infrastructure;
using Microsoft.Phone.Marketplace;
using Xunit;

namespace CosmeticCase.Tests
{
    public class InfrastructureTests : AppTest
    {
        [Fact]
        public void KeyFiltersAcceptOnlyTheirKeys()
        {
            // Each filter accepts some key codes and rejects others. IsNumeric and IsCurrency
            // disagree on 48 and 96, so they do not test the same codes.
            Assert.True(Helper.IsNumeric(96) && Helper.IsNumeric(105));
            Assert.False(Helper.IsNumeric(48) || Helper.IsNumeric(190));
            Assert.True(Helper.IsNumericPlusDot(190) && Helper.IsNumericPlusDot(100));
            Assert.False(Helper.IsNumericPlusDot(57));
            Assert.True(Helper.IsCurrency(48) && Helper.IsCurrency(190));
            Assert.False(Helper.IsCurrency(96));
            Assert.True(Helper.IsCurrencyPlusDollarSign(52));
            Assert.True(Helper.IsCharacter(65) && Helper.IsCharacter(122) && Helper.IsCharacter(32) && Helper.IsCharacter(50));
            Assert.False(Helper.IsCharacter(190) || Helper.IsCharacter(96));
            Assert.True(Helper.IsWebURL(190) && Helper.IsWebURL(191) && Helper.IsWebURL(186) && Helper.IsWebURL(70));
            Assert.False(Helper.IsWebURL(13));
        }

        [Fact]
        public void MakeURLValidAddsHttpOnlyWhenNoSchemeIsGiven()
        {
            // A scheme is added only when the text has none. The check ignores case, so an
            // upper-case HTTPS scheme is left as it is.
            Assert.Equal("http://shop.example", Helper.MakeURLValid("shop.example"));
            Assert.Equal("HTTPS://shop.example", Helper.MakeURLValid("HTTPS://shop.example"));
            Assert.Equal("http://shop.example", Helper.MakeURLValid("http://shop.example"));
        }

        [Fact]
        public void LicenseModeFollowsLicenseFileThenStore()
        {
            // With no license file and no purchase reported by the store, the app stays in trial
            // and writes no file.
            ProductInfo.GetLicenseMode();
            Assert.True(App.IsTrialMode);
            Assert.False(Persist.FileExist(Constants.FILENAME_LICENSE));

            // A license file is checked before the store. Once the file is gone and the store
            // reports paid, the app records the purchase in a new license file.
            Persist.SaveToFile("Purchased", Constants.FILENAME_LICENSE);
            ProductInfo.GetLicenseMode();
            Assert.False(App.IsTrialMode);

            Persist.DeleteFile(Constants.FILENAME_LICENSE);
            LicenseInformation.PaidForTests = true;
            ProductInfo.GetLicenseMode();
            Assert.False(App.IsTrialMode);
            Assert.StartsWith("Purchased on ", Persist.LoadFile(Constants.FILENAME_LICENSE));
        }

        [Fact]
        public void VersionFileIsRewrittenWhenItDiffers()
        {
            // A version file that differs from the code version is overwritten, and the app's
            // current version follows it.
            Persist.SaveToFile("0.9", Constants.FILENAME_VERSION);
            ProductInfo.GetVersion();
            Assert.Equal(App.codeVersion, Persist.LoadFile(Constants.FILENAME_VERSION));
            Assert.Equal(App.codeVersion, App.currentVersion);
        }

        [Fact]
        public void LoadFromFileSeedsAMissingTable()
        {
            // The category file does not exist yet, so loading it seeds four categories and writes
            // the file.
            using (Stream stream = Persist.LoadFromFile(Constants.FILENAME_CATEGORY))
            {
                Assert.Equal(4, XElement.Load(stream).Elements("category").Count());
            }

            Assert.True(Persist.FileExist(Constants.FILENAME_CATEGORY));
        }

        [Fact]
        public void OpenDatabaseSeedsBacksUpAndRestoresACorruptTable()
        {
            DatastoreDB.OpenDatabase();
            // Opening a fresh database seeds the product table and writes a backup of each of the
            // four tables.
            Assert.Equal(87, App.XML_Product.Elements("product").Count());
            foreach (string backup in new[] { "ProductDetail_BK.xml", "Brand_BK.xml", "Retail_BK.xml", "Product_BK.xml" })
            {
                Assert.True(Persist.FileExist(backup));
            }

            // A brand is added and then backed up, so the backup holds it. After that the brand
            // file is overwritten with XML that cannot be parsed.
            App.XML_Brand.Add(new XElement("brand", new XAttribute("id", 1), new XElement("name", "Kept"), new XElement("websiteURL", "")));
            DatastoreDB.MakeDatabaseBackup();
            Persist.SaveToFile("<brands><brand", Constants.FILENAME_BRAND);

            // Reopening meets the broken table and restores it from the backup, so the added brand
            // is read back.
            DatastoreDB.OpenDatabase();
            Assert.Equal("Kept", DAL.BrandService.GetBrand(1).Name);
        }
    }
}
