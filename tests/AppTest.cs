/*
 * Base for the app's UI tests. Its constructor runs before each test: it empties isolated storage,
 * clears App's static view models, callbacks, error and image cache, and sets the licence back to
 * trial. Helpers then start the app through PhoneHost and read its screen, last log line and
 * current page. Other helpers save an item straight through ProductDetailViewModel and make an
 * in-memory JPEG with SkiaSharp. Parallel runs are switched off for the assembly because all this
 * state is static and shared between tests.
 */
using System;
using System.IO;
using System.IO.IsolatedStorage;
using CosmeticCase.DAL;
using Microsoft.Phone;
using Microsoft.Phone.Marketplace;
using Microsoft.Phone.Shell;
using SkiaSharp;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace CosmeticCase.Tests
{
    /// <summary>Each test starts from an empty store, fresh App state and a trial licence.</summary>
    public abstract class AppTest
    {
        protected AppTest()
        {
            using (IsolatedStorageFile store = IsolatedStorageFile.GetUserStoreForApplication())
            {
                foreach (string file in store.GetFileNames())
                {
                    store.DeleteFile(file);
                }
            }

            LicenseInformation.PaidForTests = false;
            App.ProductsViewModel = null;
            App.BrandsViewModel = null;
            App.RetailsViewModel = null;
            App.ProductImagesViewModel = null;
            App.ProductDetailsViewModel = null;
            App.ProductDetailViewModel = null;
            App.ProductImageViewModel = null;
            App.BrandAdded = App.RetailAdded = App.ProductAdded = null;
            App.exceptionOccured = null;
            App.DictionaryProductImages.Clear();
        }

        /// <summary>Starts the app as the phone does and shows its start page, or the page given.</summary>
        protected static void Start(string page = null)
        {
            // Constructing App sets Application.Current, which XamlLoader.CreatePage uses to find
            // the pages' assembly. The phone state is cleared afterwards so that no values carry
            // over from an earlier test.
            new App();
            PhoneApplicationService.Current.State.Clear();
            PhoneHost.Start(page);
        }

        protected static string Screen
        {
            get { return PhoneHost.Screen(); }
        }

        protected static string LastLog
        {
            // With an empty log the index is -1, so this can only be read after something has been
            // recorded.
            get { return PhoneHost.Log[PhoneHost.Log.Count - 1]; }
        }

        protected static string PageName
        {
            get { return PhoneHost.Page.GetType().Name; }
        }

        /// <summary>Saves an item through its view model, as ProductDetailView does; returns its ID.</summary>
        protected static int Item(string name, int subCategoryID, int productID, string brand = "", string retail = "",
                                  int shelfLife = 12, DateTime? purchased = null, string fileName = "")
        {
            // The category is found by name from the subcategory, so the subcategory ID alone
            // fixes both IDs given to the view model. The purchase date defaults to a fixed day so
            // that results do not depend on the clock.
            Category category = CategoryService.GetCategory(CategoryService.GetCategoryNameForSubCategory(subCategoryID));
            ProductDetailViewModel item = new ProductDetailViewModel(category.ID, subCategoryID, productID)
            {
                Name = name, BrandName = brand, RetailName = retail, ShelfLife = shelfLife,
                PurchaseDate = purchased ?? new DateTime(2026, 1, 31), FileName = fileName
            };
            item.Save();
            return item.ID;
        }

        /// <summary>A JPEG photo as the camera would deliver it.</summary>
        protected static Stream Photo(int width = 640, int height = 480)
        {
            using (SKBitmap bitmap = new SKBitmap(width, height))
            {
                bitmap.Erase(new SKColor(200, 40, 90));
                MemoryStream jpeg = new MemoryStream();
                bitmap.Encode(jpeg, SKEncodedImageFormat.Jpeg, 90);
                // The stream is rewound so the reader gets the whole JPEG. It is not disposed with
                // the bitmap and belongs to the caller.
                jpeg.Position = 0;
                return jpeg;
            }
        }
    }
}
