/*
 * Drives the app through a simulated phone host to check product photos: taking one with the
 * camera, deleting it, and linking it to an item. Each test starts the app and moves to the pivot
 * that lists images. It then acts through taps and list selections, and checks the screen text,
 * the page name, the stored files and the items that refer to a file. Photos are saved as numbered
 * files, and the number comes from a counter kept in Image.xml. The file names the tests expect
 * therefore follow the order in which photos are taken.
 */
using System.IO;
using System.IO.IsolatedStorage;
using System.Linq;
using System.Windows.Controls;
using CosmeticCase.DAL;
using CosmeticCase.Infrastructure;
using Microsoft.Phone;
using SkiaSharp;
using Xunit;

namespace CosmeticCase.Tests
{
    /// <summary>Jobs 9, 10 and 11: product photos, deleting them, choosing an item's photo.</summary>
    public class ImageTests : AppTest
    {
        /// <summary>
        /// Index of the pivot page that lists product images.
        /// </summary>
        private const int LineupPivot = 3;

        /// <summary>
        /// The photo has to be supplied before the button is tapped, because a tap with nothing
        /// supplied saves no file.
        /// </summary>
        private static void TakePhoto()
        {
            PhoneHost.SupplyPhoto(Photo());
            PhoneHost.Tap("Take Photo");
        }

        [Fact]
        public void TheCameraSavesASmallJpegAndATapOpensItsItem()
        {
            Start();
            PhoneHost.Select("PivotViews", LineupPivot);
            Assert.Contains("There are no product images found.", Screen);
            // With no photo supplied, the tap stores nothing, so the file list stays empty.
            PhoneHost.Tap("Take Photo");
            Assert.Empty(Persist.GetFileNames());

            // Seeding the counter with 4 shows how names are made: the saved photo raises it to 5
            // and is stored as ProductImages5.
            Persist.SaveToFile("4", "Image.xml");
            TakePhoto();
            Assert.Equal("5", Persist.LoadFile("Image.xml"));
            // Reads the stored file back to check that it is a JPEG of 250 by 188 pixels.
            using (IsolatedStorageFile store = IsolatedStorageFile.GetUserStoreForApplication())
            using (Stream file = store.OpenFile("ProductImages5", FileMode.Open))
            using (SKCodec jpeg = SKCodec.Create(file))
            {
                Assert.Equal(SKEncodedImageFormat.Jpeg, jpeg.EncodedFormat);
                Assert.Equal((250, 188), (jpeg.Info.Width, jpeg.Info.Height));
            }

            // With one image and no item using it, a tap opens a blank item page that already has
            // that image's file name set.
            Assert.Contains("Tap on image to add/view product details", Screen);
            PhoneHost.Select("ProductImagesListBox", 0);
            Assert.Equal("ProductDetailView", PageName);
            Assert.Contains("Enter Product Details", Screen);
            Assert.Equal("ProductImages5", App.ProductDetailViewModel.FileName);
            PhoneHost.Back();

            // Once two items use the same file, a tap on it opens a chooser listing those items,
            // and picking row 1 opens the second item.
            Item("First", 1, 4, fileName: "ProductImages5");
            Item("Second", 1, 4, fileName: "ProductImages5");
            PhoneHost.Select("ProductImagesListBox", 0);
            Assert.Equal("SelectProductDetailView", PageName);
            Assert.Contains("0: First | Bar Soap", Screen);
            PhoneHost.Select("ProductListBox", 1);
            Assert.Contains("[Second]", Screen);

            // Two Backs return to the image list. With three photos in all, the next Take Photo
            // opens BuyAppView instead of saving.
            PhoneHost.Back();
            PhoneHost.Back();
            TakePhoto();
            TakePhoto();
            Assert.Equal(3, App.ProductImagesViewModel.ProductImages.Count);
            PhoneHost.Tap("Take Photo");
            Assert.Equal("BuyAppView", PageName);
        }

        [Fact]
        public void DeletingAPhotoRemovesItsFileAndClearsItsItems()
        {
            Start();
            PhoneHost.Select("PivotViews", LineupPivot);
            PhoneHost.Tap("delete product images...");
            // With no images, the delete command shows a message box instead of opening the delete
            // page.
            Assert.Equal("MessageBox [] There are no product images found", LastLog);

            TakePhoto();
            TakePhoto();
            // The item refers to the second photo, so deleting that photo must also clear the
            // item's file name.
            int item = Item("Tinted", 1, 4, fileName: "ProductImages2");
            PhoneHost.Tap("delete product images...");
            Assert.Equal("DeleteProductImageView", PageName);
            ListBox images = (ListBox)PhoneHost.Element("ProductImagesListBox");
            // The image shown in row 1 is the same object the view model holds, not a copy.
            Assert.Same(App.ProductImagesViewModel.ProductImages[1].ImageFile, ((Image)images.ItemTrees[1]).Source);

            PhoneHost.Select("ProductImagesListBox", 1);
            PhoneHost.Tap("delete");
            Assert.Equal(new[] { "ProductImages1" }, Persist.GetFileNames());
            Assert.Equal("", ProductDetailService.GetProductDetailByProductDetailID(item).ProductImage.FileName);

            // Deleting the last remaining image leaves nothing to show, so the app returns to
            // BrowseView.
            PhoneHost.Select("ProductImagesListBox", 0);
            PhoneHost.Tap("delete");
            Assert.Equal("BrowseView", PageName);
            Assert.Empty(Persist.GetFileNames());
        }

        [Fact]
        public void AnItemsPhotoIsChosenTakenOrRemoved()
        {
            Start();
            PhoneHost.Select("PivotViews", LineupPivot);
            TakePhoto();
            // Opens the page for a new item in category row 1 and picks its photo from the
            // existing images.
            PhoneHost.Select("CategoryListBox", 1);
            PhoneHost.Tap("Add");
            PhoneHost.Tap("add product image");
            Assert.Equal("ChooseProductImageView", PageName);
            Assert.Contains("Select product image", Screen);
            PhoneHost.Select("ProductImagesListBox", 0);

            Assert.Equal("ProductDetailView", PageName);
            // Once a photo is chosen, the add image button is no longer visible.
            Assert.False(((Button)PhoneHost.Element("AddProductImage")).Visibility == System.Windows.Visibility.Visible);
            PhoneHost.Tap("buttonSubCategory");
            PhoneHost.Pick(0);
            PhoneHost.Tap("buttonProduct");
            PhoneHost.Pick(0);
            PhoneHost.Type("ProductDetailName", "Photo soap");
            PhoneHost.Tap("Save");
            // The item is found again through its file name, which shows that Save stored the
            // link.
            int id = ProductDetailService.GetProductDetailByFileName("ProductImages1").ID;
            Assert.Equal("Photo soap", ProductDetailService.GetProductDetailByProductDetailID(id).Name);

            PhoneHost.Select("ProductListBox", 0);
            // A new photo taken from the edit button and picked from row 1, the second file,
            // replaces the item's photo on Save.
            PhoneHost.Tap("EditProductImage");
            PhoneHost.SupplyPhoto(Photo());
            PhoneHost.Tap("Take Photo");
            PhoneHost.Select("ProductImagesListBox", 1);
            PhoneHost.Tap("Save");
            Assert.Equal("ProductImages2", ProductDetailService.GetProductDetailByProductDetailID(id).ProductImage.FileName);

            PhoneHost.Select("ProductListBox", 0);
            // Removing the photo makes the add image button tappable again. Back leaves the
            // chooser, and Save then stores an empty file name.
            PhoneHost.Tap("remove product image");
            Assert.True(PhoneHost.Tap("add product image"));
            PhoneHost.Back();
            PhoneHost.Tap("Save");
            Assert.Equal("", ProductDetailService.GetProductDetailByProductDetailID(id).ProductImage.FileName);
        }
    }
}
