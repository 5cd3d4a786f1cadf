/*
 * Keeps a list of product details in a private List used for sorting and mirrors it into the
 * bindable ProductDetails collection. LoadData fills both from ProductDetailService, either for
 * one category ID or for one file name, and the category overload also loads the Category that ID,
 * Name and ImageURL read. SortBy reorders the private list, rebuilds ProductDetails in that order
 * and gives each item its position and a label for the chosen column. It then raises change
 * notifications for the column. Add and Remove change both collections together so they stay in
 * step.
 */
using CosmeticCase.DAL;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace CosmeticCase
{
    public class ProductDetailsViewModel : INotifyPropertyChanged
    {
        private const string PRODUCTS_BY = "Sort By ";
        /// <summary>
        /// Set only by LoadData(int). ID, Name and ImageURL dereference it, so LoadData(int) must
        /// run before any of them is read.
        /// </summary>
        private Category category;
        /// <summary>
        /// Source for sorting; SortBy rebuilds ProductDetails from it, so both must hold the same
        /// items.
        /// </summary>
        private List<ProductDetailViewModel> productDetailsViewModels;
        /// <summary>
        /// Column of the last SortBy call; it starts as Product.
        /// </summary>
        private string columnName = "Product";
        public ObservableCollection<ProductDetailViewModel> ProductDetails { get; private set; }

        public ProductDetailsViewModel()
        {
            this.ProductDetails = new ObservableCollection<ProductDetailViewModel>();
            this.productDetailsViewModels = new List<ProductDetailViewModel>();
        }

        /// <summary>
        /// Both collections are cleared before refilling, so each call replaces the previous
        /// contents instead of appending. Each ProductDetail is wrapped in one
        /// ProductDetailViewModel that both collections share.
        /// </summary>
        public void LoadData(int categoryID)
        {
            this.category = CategoryService.GetCategory(categoryID);
            List<ProductDetail> productDetails = ProductDetailService.GetProductDetailsByCategory(categoryID);
            this.ProductDetails.Clear();
            this.productDetailsViewModels.Clear();

            foreach (ProductDetail productDetail in productDetails)
            {
                ProductDetailViewModel productDetailViewModel = new ProductDetailViewModel(productDetail);
                this.productDetailsViewModels.Add(productDetailViewModel);
                this.ProductDetails.Add(productDetailViewModel);
            }
        }

        /// <summary>
        /// Same refill as the category overload, but selected by file name. The category is not
        /// changed, so ID, Name and ImageURL still describe the category from the last
        /// LoadData(int) call.
        /// </summary>
        public void LoadData(string fileName)
        {
            List<ProductDetail> productDetails = ProductDetailService.GetProductDetailsByFileName(fileName);
            this.ProductDetails.Clear();
            this.productDetailsViewModels.Clear();

            foreach (ProductDetail productDetail in productDetails)
            {
                ProductDetailViewModel productDetailViewModel = new ProductDetailViewModel(productDetail);
                this.productDetailsViewModels.Add(productDetailViewModel);
                this.ProductDetails.Add(productDetailViewModel);
            }
        }

        /// <summary>
        /// Sorts with List.Sort, which is not stable, so items that compare equal may change order
        /// between calls. An unknown column name leaves the list unsorted and the SortBy labels
        /// untouched, yet the items are still renumbered, ColumnName reports the unknown name and
        /// DisplayColumnName reads empty.
        /// </summary>
        public void SortBy(string columnName)
        {
            this.columnName = columnName;

            switch (columnName)
            {
                case "Category":
                    this.productDetailsViewModels.Sort(ProductDetailViewModel.SortByCategory);
                    break;
                case "SubCategory":
                    this.productDetailsViewModels.Sort(ProductDetailViewModel.SortBySubCategory);
                    break;
                case "Product":
                    this.productDetailsViewModels.Sort(ProductDetailViewModel.SortByProduct);
                    break;
                case "Brand":
                    this.productDetailsViewModels.Sort(ProductDetailViewModel.SortByBrand);
                    break;
                case "PurchaseDate":
                    this.productDetailsViewModels.Sort(ProductDetailViewModel.SortByPurchaseDate);
                    break;
                case "RefillDate":
                    this.productDetailsViewModels.Sort(ProductDetailViewModel.SortByRefillDate);
                    break;
                case "Retail":
                    this.productDetailsViewModels.Sort(ProductDetailViewModel.SortByRetail);
                    break;
            }

            // ProductDetails is cleared and refilled from the sorted list, since
            // ObservableCollection has no sort method of its own.
            this.ProductDetails.Clear();

            // Starts at -1 and is incremented before use, so the first item gets ItemIndex 0;
            // three items get 0, 1 and 2.
            int ItemIndex = -1;
            foreach (ProductDetailViewModel productDetailViewModel in this.productDetailsViewModels)
            {
                ItemIndex += 1;
                productDetailViewModel.ItemIndex = ItemIndex;

                // Label for the chosen column: Product gets an empty label, PurchaseDate is
                // formatted with ToShortDateString, and the other columns copy the matching name
                // or date text.
                switch (columnName)
                {
                    case "Category":
                        productDetailViewModel.SortBy = productDetailViewModel.CategoryName;
                        break;
                    case "SubCategory":
                        productDetailViewModel.SortBy = productDetailViewModel.SubCategoryName;
                        break;
                    case "Product":
                        productDetailViewModel.SortBy = "";
                        break;
                    case "Brand":
                        productDetailViewModel.SortBy = productDetailViewModel.BrandName;
                        break;
                    case "PurchaseDate":
                        productDetailViewModel.SortBy = productDetailViewModel.PurchaseDate.ToShortDateString();
                        break;
                    case "RefillDate":
                        productDetailViewModel.SortBy = productDetailViewModel.RefillDate;
                        break;
                    case "Retail":
                        productDetailViewModel.SortBy = productDetailViewModel.RetailName;
                        break;
                }

                this.ProductDetails.Add(productDetailViewModel);
            }

            // The new column changes both ColumnName and its label DisplayColumnName.
            NotifyPropertyChanged("ColumnName");
            NotifyPropertyChanged("DisplayColumnName");
        }

        /// <summary>
        /// Reads and writes the loaded category, raising ID only when the value actually changes.
        /// </summary>
        public int ID
        {
            get
            {
                return this.category.ID;
            }
            set
            {
                if (value != this.category.ID)
                {
                    this.category.ID = value;
                    this.NotifyPropertyChanged("ID");
                }
            }
        }

        public string Name
        {
            get
            {
                // An ID of 0 is shown as All Categories, whatever name is stored.
                if (this.category.ID == 0)
                {
                    return "All Categories";
                }

                return this.category.Name;
            }
            set
            {
                if (value != this.category.Name)
                {
                    this.category.Name = value;
                    this.NotifyPropertyChanged("Name");
                }
            }
        }

        /// <summary>
        /// Maps category IDs 0 to 4 to bundled images; any other ID returns null.
        /// </summary>
        public string ImageURL
        {
            get
            {
                string ImageURL = null;
                
                switch (this.category.ID)
                {
                    case 0:
                        ImageURL = "/Images/AllCategories.jpg";
                        break;
                    case 1:
                        ImageURL = "/Images/Bodyandbath.jpg";
                        break;
                    case 2:
                        ImageURL = "/Images/Haircare.jpg";
                        break;
                    case 3:
                        ImageURL = "/Images/Makeup.jpg";
                        break;
                    case 4:
                        ImageURL = "/Images/Skincare.jpg";
                        break;
                }

                return ImageURL;
            }
        }

        public string ColumnName
        {
            get
            {
                return this.columnName;
            }
        }

        /// <summary>
        /// Turns the stored column key into a label, so PurchaseDate becomes Purchase Date; an
        /// unrecognised key gives an empty string.
        /// </summary>
        public string DisplayColumnName
        {
            get
            {
                string displayColumnName = "";
                
                switch (this.columnName)
                {
                    case "Category":
                        displayColumnName = "Category";
                        break;
                    case "SubCategory":
                        displayColumnName = "Sub Category";
                        break;
                    case "Product":
                        displayColumnName = "Product";
                        break;
                    case "Brand":
                        displayColumnName = "Brand";
                        break;
                    case "PurchaseDate":
                        displayColumnName = "Purchase Date";
                        break;
                    case "RefillDate":
                        displayColumnName = "Refill Date";
                        break;
                    case "Retail":
                        displayColumnName = "Retail";
                        break;
                }

                return displayColumnName;
            }
        }

        /// <summary>
        /// Appends to the end of both collections without re-sorting; call SortBy again to restore
        /// the order and the ItemIndex values.
        /// </summary>
        public void Add (ProductDetailViewModel productDetailViewModel)
        {
            this.productDetailsViewModels.Add (productDetailViewModel);
            this.ProductDetails.Add (productDetailViewModel);
        }

        /// <summary>
        /// Removes the first matching reference from each collection; an item that is not present
        /// leaves both unchanged.
        /// </summary>
        public void Remove (ProductDetailViewModel productDetailViewModel)
        {
            this.productDetailsViewModels.Remove(productDetailViewModel);
            this.ProductDetails.Remove(productDetailViewModel);
        }

        /// <summary>
        /// Counts the bindable collection: 1 gives "1 Product Detail", while 0 and 2 give "0
        /// Product Details" and "2 Product Details".
        /// </summary>
        public string ProductCnt
        {
            get
            {
                if (this.ProductDetails.Count == 1)
                {
                    return this.ProductDetails.Count.ToString() + " Product Detail";
                }

                return this.ProductDetails.Count.ToString() + " Product Details";
            }
        }

        /// <summary>
        /// Static and independent of any loaded list; the count comes straight from
        /// ProductDetailService.
        /// </summary>
        public static int GetProductDetailsCount()
        {
            return ProductDetailService.GetProductDetailsCount();
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Copies the event to a local before the null check, so a handler removed by another
        /// thread between the check and the call cannot cause a null invocation.
        /// </summary>
        private void NotifyPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (null != handler)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
