/*
 * Tests the pages that manage products and items through the simulated phone host. It covers
 * adding, editing and deleting products, adding and editing items, the lists that pick a brand or
 * retail for an item, and a category's item list with its sort columns. Tests type into named
 * fields, tap buttons and pick list rows, then check the page name, the screen text, the last
 * logged message and what the services read back from storage. When a step raises a confirmation
 * box, the test queues the answer with Answer before that step.
 */
using System;
using System.Linq;
using System.Windows;
using CosmeticCase.DAL;
using Microsoft.Phone;
using Xunit;

namespace CosmeticCase.Tests
{
    /// <summary>Jobs 8, 4, 5, 12 and 3: products, adding, editing and browsing items, SelectListView.</summary>
    public class ItemTests : AppTest
    {
        /// <summary>
        /// Index of the pivot page that lists products.
        /// </summary>
        private const int ProductsPivot = 4;

        /// <summary>
        /// Row of the product with exactly this name in the products list, or -1 when it is absent.
        /// Tests use it to find a row after the list is re-sorted and to confirm a deletion.
        /// </summary>
        private static int ProductRow(string name)
        {
            return App.ProductsViewModel.Products.ToList().FindIndex(p => p.Name == name);
        }

        [Fact]
        public void ProductsAreAddedEditedAndDeletedWithTheirItems()
        {
            Start();
            PhoneHost.Select("PivotViews", ProductsPivot);
            // Walks a new product through the category choice. Visiting About and coming back
            // keeps the typed name.
            PhoneHost.Tap("Add");
            PhoneHost.Type("ProductName", "Glitter");
            PhoneHost.Tap("buttonCategory");
            Assert.Contains("-- Select Category --", Screen);
            PhoneHost.Pick(2);
            PhoneHost.Tap("About");
            PhoneHost.Back();
            Assert.Contains("[Glitter]", Screen);
            // The sub category button can be tapped only after a category is chosen; before that
            // the same tap is refused.
            Assert.True(PhoneHost.Tap("buttonSubCategory"));
            PhoneHost.Pick(1);
            Assert.Contains("Makeup", Screen);
            Assert.Contains("Eyes", Screen);
            PhoneHost.Tap("Save");

            Assert.Equal("BrowseView", PageName);
            // Each row reads index, name, category and sub category, and the saved product gets
            // sub category 6.
            Assert.Contains(ProductRow("Glitter") + ": Glitter | Makeup | Eyes", Screen);
            Assert.Equal(6, ProductService.GetProduct("Glitter").SubCategoryID);

            PhoneHost.Select("ProductsListBox", ProductRow("Glitter"));
            PhoneHost.Type("ProductName", "Eye Glitter");
            PhoneHost.Tap("Save");
            Assert.Equal("Eye Glitter", ProductService.GetProduct(ProductService.GetProduct("Eye Glitter").ID).Name);
            PhoneHost.Select("ProductsListBox", ProductRow("Eye Glitter"));
            // Changing the category and then cancelling leaves the stored product as it was.
            PhoneHost.Tap("buttonCategory");
            PhoneHost.Pick(0);
            PhoneHost.Tap("Cancel");
            Assert.Contains(ProductRow("Eye Glitter") + ": Eye Glitter | Makeup | Eyes", Screen);

            // An item is attached to the product so the test can check that deleting the product
            // removes the item too. Looking up a missing item gives ID 0.
            int item = Item("Sparkle", 6, ProductService.GetProduct("Eye Glitter").ID);
            PhoneHost.Select("ProductsListBox", ProductRow("Eye Glitter"));
            PhoneHost.Answer(MessageBoxResult.OK);
            PhoneHost.Tap("Delete");
            Assert.Equal(-1, ProductRow("Eye Glitter"));
            Assert.Equal(0, ProductDetailService.GetProductDetailByProductDetailID(item).ID);
        }

        [Fact]
        public void ProductSaveChecksRequiredFieldsDuplicatesAndTheUndeletableProduct()
        {
            Start();
            PhoneHost.Select("PivotViews", ProductsPivot);
            // The name is spelled as in the seeded data, and this product refuses deletion.
            PhoneHost.Select("ProductsListBox", ProductRow("Straigthening"));
            PhoneHost.Tap("Delete");
            Assert.Contains("This product can not be deleted", LastLog);
            PhoneHost.Tap("Cancel");

            PhoneHost.Tap("Add");
            // Save checks one field at a time in a fixed order: product name, category, sub
            // category, then a duplicate name. On any failure the page stays open. Shampoo in the
            // chosen sub category matches a seeded product.
            Assert.False(PhoneHost.Tap("buttonSubCategory"));
            PhoneHost.Tap("Save");
            Assert.Contains("Product is required", LastLog);
            PhoneHost.Type("ProductName", "Shampoo");
            PhoneHost.Tap("Save");
            Assert.Contains("Category is required", LastLog);
            PhoneHost.Tap("buttonCategory");
            PhoneHost.Pick(1);
            PhoneHost.Tap("Save");
            Assert.Contains("Sub Category is required", LastLog);
            PhoneHost.Tap("buttonSubCategory");
            PhoneHost.Pick(0);
            PhoneHost.Tap("Save");
            Assert.Contains("Product name already exist.", LastLog);
            Assert.Equal("ProductView", PageName);
        }

        [Fact]
        public void AnItemIsAddedFromItsCategoryWithItsRefillDate()
        {
            Start();
            BrandService.SaveBrand(new Brand(0, "Acme", ""));
            RetailService.SaveRetail(new Retail(0, "Corner Shop", "5551234567", ""));
            App.BrandsViewModel.LoadData();
            App.RetailsViewModel.LoadData();
            PhoneHost.Select("CategoryListBox", 1);
            Assert.Equal("ProductDetailsView", PageName);
            PhoneHost.Tap("Add");

            // The item page reports a missing product first, and a missing item name only after
            // that.
            PhoneHost.Tap("Save");
            Assert.Contains("Product is required", LastLog);
            PhoneHost.Tap("buttonSubCategory");
            PhoneHost.Pick(0);
            PhoneHost.Tap("buttonProduct");
            PhoneHost.Pick(0);
            PhoneHost.Tap("Save");
            Assert.Contains("Product Name is required", LastLog);

            // Brand and retail are each picked from a list page at row 0, which holds the record
            // saved above.
            PhoneHost.Tap("buttonProductBrand");
            PhoneHost.Select("ItemListBox", 0);
            PhoneHost.Tap("buttonRetail");
            PhoneHost.Select("ItemListBox", 0);
            // The shelf life box accepts key 102 and rejects 54, as its key filter decides.
            Assert.True(PhoneHost.Key("ShelfLife", 102));
            Assert.False(PhoneHost.Key("ShelfLife", 54));
            PhoneHost.Type("ProductDetailName", "Lavender soap");
            // One month after a purchase on the last day of January gives the last day of
            // February, and this is shown before saving.
            PhoneHost.Type("PurchaseDate", new DateTime(2026, 1, 31).ToString());
            PhoneHost.Type("ShelfLife", "1");
            PhoneHost.Type("Price", "4.5");
            Assert.Contains(new DateTime(2026, 2, 28).ToShortDateString(), Screen);
            PhoneHost.Tap("Save");

            Assert.Equal("ProductDetailsView", PageName);
            Assert.Contains("1 Product Detail", Screen);
            ProductDetail saved = ProductDetailService.GetProductDetailsByCategory(1).Single();
            // The saved item carries its product, brand, retail and price, and its refill date is
            // stored as it was shown.
            Assert.Equal(("Lavender soap", "Bar Soap", "Acme", "Corner Shop", 4.5m), (saved.Name, saved.Product.Name, saved.Brand.Name, saved.Retail.Name, saved.Price));
            Assert.Equal(new DateTime(2026, 2, 28), saved.RefillDate);

            // With three items, Add opens BuyAppView instead of a new item page.
            Item("Two", 1, 2);
            Item("Three", 1, 3);
            PhoneHost.Tap("Add");
            Assert.Equal("BuyAppView", PageName);
        }

        [Fact]
        public void TheProductButtonOpensProductViewWhenTheSubCategoryHasNoProducts()
        {
            Start();
            // Deleting both products of that sub category leaves it empty, so the product button
            // opens ProductView to create one.
            ProductService.DeleteProduct(ProductService.GetProduct("Foot Lotion"));
            ProductService.DeleteProduct(ProductService.GetProduct("Foot Cream"));
            PhoneHost.Select("CategoryListBox", 1);
            PhoneHost.Tap("Add");
            PhoneHost.Tap("buttonSubCategory");
            PhoneHost.Pick(1);
            PhoneHost.Tap("buttonProduct");

            Assert.Equal("ProductView", PageName);
            // Back from the product page returns to the item page. Back there asks to save, and
            // the queued Cancel drops the new item and returns to the list.
            PhoneHost.Back();
            PhoneHost.Answer(MessageBoxResult.Cancel);
            PhoneHost.Back();
            Assert.Contains("Do you want to save your changes?", LastLog);
            Assert.Equal("ProductDetailsView", PageName);
        }

        [Fact]
        public void AnItemIsEditedDeletedAndBackAsksToSaveChanges()
        {
            Start();
            int id = Item("Rose lotion", 1, 2);
            PhoneHost.Select("CategoryListBox", 1);
            PhoneHost.Select("ProductListBox", 0);
            Assert.Contains("[Rose lotion]", Screen);
            PhoneHost.Type("ProductDetailName", "Rose body lotion");
            PhoneHost.Tap("Save");
            // After the rename the list row still shows the item's product, and the stored name
            // follows the new text.
            Assert.Contains("0: Body Lotion", Screen);
            Assert.Equal("Rose body lotion", ProductDetailService.GetProductDetailByProductDetailID(id).Name);

            // Cancel at the save prompt keeps the stored name, while OK at the same prompt saves
            // the change.
            PhoneHost.Select("ProductListBox", 0);
            PhoneHost.Type("ProductDetailName", "Changed");
            PhoneHost.Answer(MessageBoxResult.Cancel);
            PhoneHost.Back();
            Assert.Contains("Do you want to save your changes?", LastLog);
            Assert.Equal("ProductDetailsView", PageName);
            Assert.Equal("Rose body lotion", ProductDetailService.GetProductDetailByProductDetailID(id).Name);

            PhoneHost.Select("ProductListBox", 0);
            PhoneHost.Type("ProductDetailName", "Changed");
            PhoneHost.Answer(MessageBoxResult.OK);
            PhoneHost.Back();
            Assert.Equal("ProductDetailsView", PageName);
            Assert.Equal("Changed", ProductDetailService.GetProductDetailByProductDetailID(id).Name);

            // OK confirms the delete, and the category's list is then empty.
            PhoneHost.Select("ProductListBox", 0);
            PhoneHost.Answer(MessageBoxResult.OK);
            PhoneHost.Tap("Delete");
            Assert.Contains("0 Product Details", Screen);
            Assert.Empty(ProductDetailService.GetProductDetailsByCategory(1));
        }

        [Fact]
        public void SelectListViewPicksAddsAndEditsABrandForTheItem()
        {
            Start();
            BrandService.SaveBrand(new Brand(0, "Acme", ""));
            App.BrandsViewModel.LoadData();
            PhoneHost.Select("CategoryListBox", 1);
            PhoneHost.Tap("Add");

            // From the brand list, adding a brand and saving returns to the item with that new
            // brand already set.
            PhoneHost.Tap("buttonProductBrand");
            Assert.Contains("Select brand", Screen);
            PhoneHost.Tap("add");
            PhoneHost.Type("BrandName", "Zeta");
            PhoneHost.Tap("Save");
            Assert.Equal("ProductDetailView", PageName);
            Assert.Equal("Zeta", App.ProductDetailViewModel.BrandName);

            PhoneHost.Tap("buttonProductBrand");
            // Editing row 0 opens that brand, and saving the new name returns to the item with the
            // renamed brand.
            PhoneHost.TapInRow("ItemListBox", 0, "edit");
            Assert.Contains("[Acme]", Screen);
            PhoneHost.Type("BrandName", "Acme Co");
            PhoneHost.Tap("Save");
            Assert.Equal("ProductDetailView", PageName);
            Assert.Equal("Acme Co", App.ProductDetailViewModel.BrandName);

            // With no retail records, the retail list shows a hint to add one.
            PhoneHost.Tap("buttonRetail");
            Assert.Contains("Tap the + button to add retail", Screen);
        }

        [Fact]
        public void ACategorysItemsAreListedSortedAndCalled()
        {
            Start();
            RetailService.SaveRetail(new Retail(0, "Beta Store", "5550000002", ""));
            RetailService.SaveRetail(new Retail(0, "Alpha Store", "5550000001", ""));
            // The two items differ in retail and shelf life so that the sort columns give
            // different orders. The retails are saved in reverse name order.
            Item("Later", 1, 1, retail: "Beta Store", shelfLife: 12);
            Item("Sooner", 1, 9, retail: "Alpha Store", shelfLife: 2);
            PhoneHost.Select("CategoryListBox", 1);

            Assert.Contains("Body and Bath", Screen);
            Assert.Contains("2 Product Details", Screen);
            Assert.Contains("0: Body Wash", Screen);
            // Switching the pivot title changes the value shown beside each row. Title 5 shows the
            // retail with a call link, sorted by name, so the store saved second comes first.
            PhoneHost.Select("PivotTitle", 1);
            Assert.Contains("0: " + new DateTime(2026, 3, 31).ToShortDateString(), Screen);
            PhoneHost.Select("PivotTitle", 5);
            Assert.Contains("0: Alpha Store | <call>", Screen);
            // Calling row 1 logs that retail's name and phone number.
            PhoneHost.TapInRow("RetailListBox", 1, "call");
            Assert.Equal("PhoneCall: Beta Store 5550000002", LastLog);

            // The more button opens a second list page sorted by the current column, which is
            // stored in the page state. Sorted by retail, Sooner comes first.
            PhoneHost.Tap("...");
            Assert.Equal("ProductDetails2View", PageName);
            Assert.Equal("Retail", Microsoft.Phone.Shell.PhoneApplicationService.Current.State["SortByColumnName"]);
            Assert.Equal("Sooner", App.ProductDetailsViewModel.ProductDetails[0].Name);
            PhoneHost.Select("ListBox", 1);
            Assert.Contains("[Later]", Screen);
        }
    }
}
