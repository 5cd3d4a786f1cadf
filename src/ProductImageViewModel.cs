/*
 * Wraps one ProductImage for data binding. FileName and ImageFile read and write straight through
 * to the wrapped object, and they raise PropertyChanged only when the new value differs. Delete
 * removes the image through ProductDetailService, then drops this wrapper from the shared
 * App.ProductImagesViewModel.ProductImages list, which the image chooser page uses as its list
 * source.
 */
using System.ComponentModel;
using System.Windows.Media.Imaging;
using CosmeticCase.DAL;

namespace CosmeticCase
{
    public class ProductImageViewModel : INotifyPropertyChanged
    {
        public ProductImage ProductImage;

        public ProductImageViewModel(string fileName, WriteableBitmap imageFile)
        {
            this.ProductImage = new ProductImage(fileName, imageFile);
        }

        public ProductImageViewModel(ProductImage productImage)
        {
            this.ProductImage = productImage;
        }

        public WriteableBitmap ImageFile
        {
            get
            {
                return ProductImage.ImageFile;
            }
            set
            {
                // WriteableBitmap is a reference type, so this compares object identity: assigning
                // the same bitmap object again raises no notification.
                if (value != ProductImage.ImageFile)
                {
                    ProductImage.ImageFile = value;
                    NotifyPropertyChanged("ImageFile");
                }
            }
        }

        public string FileName
        {
            get
            {
                return ProductImage.FileName;
            }
            set
            {
                if (value != ProductImage.FileName)
                {
                    ProductImage.FileName = value;
                    NotifyPropertyChanged("FileName");
                }
            }
        }

        public void Delete(ProductImagesViewModel productImagesViewModel)
        {
           // Storage is deleted first; if that call throws, the wrapper stays in the shared list.
           ProductDetailService.DeleteProductImage(this.ProductImage);
           App.ProductImagesViewModel.ProductImages.Remove(this);
        }

        public event PropertyChangedEventHandler PropertyChanged;

        // Used to notify the page that a data property in the view model has changed
        private void NotifyPropertyChanged(string propertyName)
        {
            if (null != PropertyChanged)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
