/*
 * Keeps the observable list of product image view models and the prompt texts that depend on how
 * many there are. LoadData rebuilds the list from ProductDetailService, SaveProductImage stores a
 * picture stream and appends it, and DeleteProductImage removes an entry from the list and from
 * storage. Message, MessageAlignment and MessageforImageChooser are computed from the list count
 * and have no backing fields. For that reason each of these three methods raises change
 * notifications for all three after changing the list.
 */
using System;
using System.IO;
using System.ComponentModel;
using System.Collections.ObjectModel;
using System.Windows;

using CosmeticCase.DAL;
using CosmeticCase.Infrastructure;

namespace CosmeticCase
{
    public class ProductImagesViewModel : INotifyPropertyChanged
    {
        bool isDataLoaded;

        public ProductImagesViewModel()
        {
            ProductImages = new ObservableCollection<ProductImageViewModel>();
        }

        public ObservableCollection<ProductImageViewModel> ProductImages { get; private set; }

        public bool IsDataLoaded
        {
            get { return this.isDataLoaded; }
            set { this.isDataLoaded = value; }
        }

        public void LoadData()
        {
            // Clearing first makes a repeated load replace the list rather than add duplicates.
            ProductImages.Clear();

            foreach (ProductImage productImage in ProductDetailService.GetProductImages())
            {
                ProductImageViewModel p = new ProductImageViewModel(productImage);
                ProductImages.Add(p);
            }

            this.isDataLoaded = true;

            // Use this call to update "Message"
            NotifyPropertyChanged("Message");
            NotifyPropertyChanged("MessageAlignment");
            NotifyPropertyChanged("MessageforImageChooser");
        }

        public void SaveProductImage(Stream stream)
        {
            try
            {
                ProductImage productImage = ProductDetailService.SaveProductImage(stream);

                // The entry is built from the saved image's file name and bitmap, so it is added
                // only after the service call has returned.
                this.ProductImages.Add(new ProductImageViewModel(productImage.FileName, productImage.ImageFile));

                // Use this call to update "Message"
                NotifyPropertyChanged("Message");
                NotifyPropertyChanged("MessageAlignment");
                NotifyPropertyChanged("MessageforImageChooser");
            }
            catch (Exception e)
            {
                // Any exception here is only logged by its message; if the save itself fails, the
                // list and prompts stay as they were, and the caller is not told either way.
                Logger.Log(e.Message);
            }
        }

        public void DeleteProductImage(ProductImageViewModel productImageViewModel)
        {
            // The entry leaves the list before the service deletes the stored image, so if that
            // delete throws, the entry is already gone from the list.
            this.ProductImages.Remove(productImageViewModel);

            // Delete image
            ProductDetailService.DeleteProductImage(productImageViewModel.ProductImage);

            // Use this call to update "Message"
            NotifyPropertyChanged("Message");
            NotifyPropertyChanged("MessageAlignment");
            NotifyPropertyChanged("MessageforImageChooser");
        }

        /// <summary>
        /// This property controls the user message that is displayed on the screen
        /// It uses the ProductImages property to count how many items are there.
        /// If any items are present, the screen instructs the user to touch an image
        /// Otherwise, an instruction to add a picture is displayed
        /// </summary>
        public string Message
        {
            get
            {
                if (ProductImages.Count > 0)
                    return "Tap on image to add/view product details";
                else
                    return "There are no product images found.  Tap on the camera button to add";
            }
        }
        public TextAlignment MessageAlignment
        {
            get
            {
                // Centres the short prompt when images exist and left-aligns the longer empty-list
                // instruction.
                if (this.ProductImages.Count > 0)
                    return TextAlignment.Center;
                else
                    return TextAlignment.Left;
            }
        }
        public string MessageforImageChooser
        {
            get
            {
                if (ProductImages.Count > 0)
                    return "Select product image";
                else
                    return "There are no product images found.  Tap on the camera button to add";
            }
        }

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        private void NotifyPropertyChanged(String propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (null != handler)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion

    }
}
