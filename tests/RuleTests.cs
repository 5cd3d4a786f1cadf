/*
 * Checks the data and view model rules that the page tests rest on, calling services and view
 * models directly instead of going through pages. The constructor opens the database, so every
 * test starts from seeded tables. The tests cover how values are stored and looked up, how new ids
 * are chosen, name uniqueness, the item list's sort columns, cancel on a retail, refill dates and
 * image messages.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using CosmeticCase.DAL;
using CosmeticCase.Infrastructure;
using Xunit;

namespace CosmeticCase.Tests
{
    /// <summary>The DAL and view model rules that the jobs rest on.</summary>
    public class RuleTests : AppTest
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so this runs before each one.
        /// </summary>
        public RuleTests()
        {
            DatastoreDB.OpenDatabase();
        }

        [Fact]
        public void ValuesAreStoredPaddedAndReadTrimmed()
        {
            // Values are stored padded to fixed widths, 50 for names and 5 for sub category IDs,
            // and are read back trimmed. Lookups by name trim their argument too.
            Product product = ProductService.SaveProduct(new Product(0, "Toner", 11));
            System.Xml.Linq.XElement stored = App.XML_Product.Elements("product").Last();
            Assert.Equal("Toner".PadRight(50), stored.Element("name").Value);
            Assert.Equal("11   ", stored.Element("subcategoryID").Value);
            Assert.Equal("Toner", ProductService.GetProduct(" Toner ").Name);
            Assert.Equal(11, ProductService.GetProducts(11).Single(p => p.ID == product.ID).SubCategoryID);

            Brand brand = BrandService.SaveBrand(new Brand(0, "Acme", "acme.example"));
            Assert.Equal("acme.example", BrandService.GetBrand(brand.ID).WebsiteURL);
            Assert.Equal(brand.ID, BrandService.GetBrand(" Acme ").ID);
        }

        [Fact]
        public void NextIdsFollowTheHighestIdAndPlaceholdersStayOutOfListsAndCounts()
        {
            // On seeded tables the first new product gets 100000, and the first brand and the
            // first retail each get 10000. Each further record takes the next number.
            Assert.Equal(100000, ProductService.SaveProduct(new Product(0, "Toner", 11)).ID);
            Assert.Equal(10000, BrandService.SaveBrand(new Brand(0, "Acme", "")).ID);
            Assert.Equal(10000, RetailService.SaveRetail(new Retail(0, "Shop", "", "")).ID);
            Assert.Equal(10001, RetailService.SaveRetail(new Retail(0, "Shop 2", "", "")).ID);
            // Only the saved brand is listed and both saved retails are counted, so no placeholder
            // record shows up.
            Assert.Equal(new[] { "Acme" }, BrandService.GetBrands().Select(b => b.Name));
            Assert.Equal(2, RetailService.GetRetails().Count);

            // Before any item exists, category 0 lists nothing and its count is 0. After one item,
            // both the query and the count for 0 see it, while category 2 stays empty.
            Assert.Empty(ProductDetailService.GetProductDetailsByCategory(0));
            Assert.Equal(0, ProductDetailService.GetProductDetailsCount());
            Assert.Equal(1, Item("Gel", 1, 4));
            Assert.Equal(1, ProductDetailService.GetProductCntByCategory(0));
            Assert.Single(ProductDetailService.GetProductDetailsByCategory(0));
            Assert.Empty(ProductDetailService.GetProductDetailsByCategory(2));
        }

        [Fact]
        public void CategoryNamesAreFoundForSubCategories()
        {
            // A sub category ID missing from the tables gives an empty name instead of failing.
            Assert.Equal("Makeup", CategoryService.GetCategoryNameForSubCategory(7));
            Assert.Equal("Skin Care", CategoryService.GetCategoryNameForSubCategory(11));
            Assert.Equal("", CategoryService.GetCategoryNameForSubCategory(99));
            // The same sub category name exists in two categories, so the lookup needs the
            // category to pick 7 or 11.
            Assert.Equal(7, SubCategoryService.GetSubCategory("Face", 3).ID);
            Assert.Equal(11, SubCategoryService.GetSubCategory("Face", 4).ID);
        }

        [Fact]
        public void NamesMustBeUniqueIgnoringCaseAndSpacesButNotAgainstThemselves()
        {
            BrandService.SaveBrand(new Brand(0, "Acme", ""));
            BrandService.SaveBrand(new Brand(0, "Beta", ""));
            App.BrandsViewModel.LoadData();
            // Names are compared ignoring case and surrounding spaces. An existing entry does not
            // clash with itself, but once renamed to another existing name it fails.
            Assert.False(new BrandViewModel { Name = " ACME " }.IsValid(App.BrandsViewModel));
            Assert.True(new BrandViewModel { Name = "Gamma" }.IsValid(App.BrandsViewModel));
            BrandViewModel acme = App.BrandsViewModel.Brands[0];
            Assert.True(acme.IsValid(App.BrandsViewModel));
            acme.Name = "beta";
            Assert.False(acme.IsValid(App.BrandsViewModel));

            RetailService.SaveRetail(new Retail(0, "Shop", "", ""));
            App.RetailsViewModel.LoadData();
            Assert.False(new RetailViewModel { Name = "shop " }.IsValid(App.RetailsViewModel));
            Assert.True(App.RetailsViewModel.Retails[0].IsValid(App.RetailsViewModel));

            App.ProductsViewModel.LoadData();
            Assert.False(new ProductViewModel { Name = " shampoo" }.IsValid(App.ProductsViewModel));
            ProductViewModel shampoo = App.ProductsViewModel.Products.Single(p => p.Name == "Shampoo");
            Assert.True(shampoo.IsValid(App.ProductsViewModel));
            shampoo.Name = "GEL";
            Assert.False(shampoo.IsValid(App.ProductsViewModel));
        }

        [Fact]
        public void SortByOrdersEachColumnAndNumbersAndLabelsTheRows()
        {
            BrandService.SaveBrand(new Brand(0, "Zeta", ""));
            BrandService.SaveBrand(new Brand(0, "Alpha", ""));
            RetailService.SaveRetail(new Retail(0, "Main St", "", ""));
            RetailService.SaveRetail(new Retail(0, "Corner", "", ""));
            // Each item's refill date is its purchase date plus its shelf life in months, as the
            // trailing notes show.
            Item("A", 3, 14, "Zeta", "Corner", 2, new DateTime(2026, 9, 1));    // refill 2026-11-01
            Item("B", 1, 2, "Alpha", "Main St", 10, new DateTime(2026, 1, 5));  // refill 2026-11-05
            Item("C", 2, 12, "Zeta", "Main St", 3, new DateTime(2025, 12, 1));  // refill 2026-03-01

            ProductDetailsViewModel list = new ProductDetailsViewModel();
            list.LoadData(1);
            List<string> changed = new List<string>();
            list.PropertyChanged += (s, e) => changed.Add(e.PropertyName);
            var expected = new Dictionary<string, string>
            {
                { "Product", "BCA" }, { "SubCategory", "BCA" }, { "Brand", "B" }, { "Retail", "A" },
                { "PurchaseDate", "CBA" }, { "RefillDate", "CAB" }
            };
            // For each column, the expected string gives the leading names. Brand and Retail pin
            // only the first name, because the other two items share a brand or retail and their
            // order is not fixed. After each sort the rows are renumbered 0, 1, 2.
            foreach (KeyValuePair<string, string> column in expected)
            {
                list.SortBy(column.Key);
                string order = string.Concat(list.ProductDetails.Select(p => p.Name));
                Assert.StartsWith(column.Value, order);
                Assert.Equal(new[] { 0, 1, 2 }, list.ProductDetails.Select(p => p.ItemIndex));
            }

            // Each row's SortBy label shows its value in the sorted column. After the refill date
            // sort, the last row shows its refill date as a short date, while the product sort
            // shows no label.
            Assert.Equal(new DateTime(2026, 11, 5).ToShortDateString(), list.ProductDetails[2].SortBy);
            list.SortBy("Brand");
            Assert.Equal("Alpha", list.ProductDetails[0].SortBy);
            // DisplayColumnName is the readable title for the column key, and both names raise
            // PropertyChanged when the sort changes.
            Assert.Equal("Brand", list.DisplayColumnName);
            list.SortBy("PurchaseDate");
            Assert.Equal("Purchase Date", list.DisplayColumnName);
            Assert.Contains("ColumnName", changed);
            Assert.Contains("DisplayColumnName", changed);
            list.SortBy("Product");
            Assert.Equal("", list.ProductDetails[0].SortBy);
        }

        [Fact]
        public void RetailCancelReloadsAndAnnouncesEveryField()
        {
            RetailService.SaveRetail(new Retail(0, "Shop", "", ""));
            App.RetailsViewModel.LoadData();
            RetailViewModel shop = App.RetailsViewModel.Retails[0];
            shop.City = "Springfield";
            List<string> changed = new List<string>();
            shop.PropertyChanged += (s, e) => changed.Add(e.PropertyName);

            // Cancel reloads the stored values, which undoes the unsaved city. It also announces
            // each field and clears the modified flag.
            shop.Cancel();
            Assert.Equal("", shop.City);
            Assert.Contains("City", changed);
            Assert.False(shop.IsModified);
        }

        [Fact]
        public void RefillDateFollowsPurchaseDateAndShelfLife()
        {
            ProductDetailViewModel item = new ProductDetailViewModel();
            List<string> changed = new List<string>();
            item.PropertyChanged += (s, e) => changed.Add(e.PropertyName);

            // Each change raises its own property and then RefillDate. A month-end purchase day
            // beyond the next month's length moves to that month's last day, here a leap-year
            // February.
            item.PurchaseDate = new DateTime(2024, 1, 31);
            item.ShelfLife = 1;
            Assert.Equal(new[] { "PurchaseDate", "RefillDate", "ShelfLife", "RefillDate" }, changed);
            Assert.Equal(new DateTime(2024, 2, 29).ToShortDateString(), item.RefillDate);
            Assert.True(item.IsModified);
        }

        [Fact]
        public void ImageMessagesFollowWhetherThereAreImages()
        {
            ProductImagesViewModel images = new ProductImagesViewModel();
            // With no images the chooser text is left-aligned and starts with the no-images
            // message. After one photo it is centered and tells the user to pick or tap an image.
            images.LoadData();
            Assert.Equal(TextAlignment.Left, images.MessageAlignment);
            Assert.StartsWith("There are no product images found.", images.MessageforImageChooser);

            images.SaveProductImage(Photo());
            Assert.Equal(TextAlignment.Center, images.MessageAlignment);
            Assert.Equal("Select product image", images.MessageforImageChooser);
            Assert.Equal("Tap on image to add/view product details", images.Message);
        }
    }
}
