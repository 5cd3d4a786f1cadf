/*
 * Wraps one ProductDetail for data binding. Most editable properties read from the wrapped object,
 * write only when the value differs, set the modified flag and raise PropertyChanged. The
 * name-based setters for brand, retail, category, subcategory and product swap in an object looked
 * up through the matching service; they don't rename the current one. The constructors decide
 * where the detail comes from and which State label applies. Save and Delete hand the detail to
 * ProductDetailService, and the static Comparison fields and CompareTo provide sort orders for
 * lists of these view models.
 */
using System;
using System.Windows;
using System.ComponentModel;

using CosmeticCase.DAL;

namespace CosmeticCase
{
    public class ProductDetailViewModel : INotifyPropertyChanged, IComparable<ProductDetailViewModel>
    {
        /// <summary>
        /// State holds one of these two display strings: STATE_ADD for a detail not yet stored and
        /// STATE_EDIT for one loaded from storage.
        /// </summary>
        private const string STATE_EDIT = "Product Details";
        private const string STATE_ADD = "Enter Product Details";

        // Reference to product detail object
        ProductDetail productDetail;

        string sortBy;
        string state;
        int itemIndex;
        /// <summary>
        /// Set by the first real change through most setters and cleared only by Save; the ID,
        /// CategoryName, ImageFile and FileName setters leave it untouched.
        /// </summary>
        bool isModified = false;

        // Sorting
        public static Comparison<ProductDetailViewModel> SortByCategory = new Comparison<ProductDetailViewModel>(
                                    (ProductDetailViewModel p1, ProductDetailViewModel p2) => p1.CategoryName.CompareTo(p2.CategoryName));
        /// <summary>
        /// These delegates suit List&lt;T&gt;.Sort(Comparison&lt;T&gt;); the string ones use
        /// culture-aware CompareTo on the displayed names.
        /// </summary>
        public static Comparison<ProductDetailViewModel> SortBySubCategory = new Comparison<ProductDetailViewModel>(
                                    (ProductDetailViewModel p1, ProductDetailViewModel p2) => p1.SubCategoryName.CompareTo(p2.SubCategoryName));
        public static Comparison<ProductDetailViewModel> SortByProduct = new Comparison<ProductDetailViewModel>(
                                    (ProductDetailViewModel p1, ProductDetailViewModel p2) => p1.ProductName.CompareTo(p2.ProductName));
        public static Comparison<ProductDetailViewModel> SortByBrand = new Comparison<ProductDetailViewModel>(
                                    (ProductDetailViewModel p1, ProductDetailViewModel p2) => p1.BrandName.CompareTo(p2.BrandName));
        public static Comparison<ProductDetailViewModel> SortByPurchaseDate = new Comparison<ProductDetailViewModel>(
                                    (ProductDetailViewModel p1, ProductDetailViewModel p2) => p1.PurchaseDate.CompareTo(p2.PurchaseDate));
        /// <summary>
        /// Compares the underlying DateTime rather than the short-date text from the RefillDate
        /// property, so the order is chronological; short-date text does not sort chronologically
        /// as plain text.
        /// </summary>
        public static Comparison<ProductDetailViewModel> SortByRefillDate = new Comparison<ProductDetailViewModel>(
                                    (ProductDetailViewModel p1, ProductDetailViewModel p2) => p1.productDetail.RefillDate.CompareTo(p2.productDetail.RefillDate));
        public static Comparison<ProductDetailViewModel> SortByRetail = new Comparison<ProductDetailViewModel>(
                                    (ProductDetailViewModel p1, ProductDetailViewModel p2) => p1.RetailName.CompareTo(p2.RetailName));

        /// <summary>
        /// Starts a new, unsaved detail in add mode.
        /// </summary>
        public ProductDetailViewModel() 
        {
            this.productDetail = new ProductDetail();
            state = STATE_ADD;
        }

        public ProductDetailViewModel(ProductDetail product)
        {
            this.productDetail = product;
        }

        /// <summary>
        /// Loads the stored detail by its id and sets edit mode whatever the lookup returns.
        /// </summary>
        public ProductDetailViewModel(int productID)
        {
            this.productDetail = ProductDetailService.GetProductDetailByProductDetailID(productID);

            // Set state
            this.state = STATE_EDIT;
        }

        public ProductDetailViewModel(string fileName)
        {
            // Looks the detail up by its image file name, so a chosen image opens either its
            // stored detail or, on an ID of 0, a new entry.
            this.productDetail = ProductDetailService.GetProductDetailByFileName(fileName);
            
            if(productDetail.ID == 0)
            {
                // Not found, so, it's new
                this.state = STATE_ADD;
            }
            else
            {
                // Found, so, it's an edit
                this.state = STATE_EDIT;
            }
        }

        /// <summary>
        /// Builds a new detail from chosen category, subcategory and product ids. Brand, Retail and
        /// ProductImage get fresh empty objects so the getters that read through them find an
        /// object; BrandName, for instance, reads "" from a new Brand.
        /// </summary>
        public ProductDetailViewModel(int categoryID, int subCategoryID, int productID)
        {
            this.productDetail = new ProductDetail();
            productDetail.Category = CategoryService.GetCategory(categoryID);
            productDetail.SubCategory = SubCategoryService.GetSubCategory(subCategoryID);
            productDetail.Product = ProductService.GetProduct(productID);
            productDetail.Brand = new Brand();
            productDetail.Retail = new Retail();
            productDetail.ProductImage = new ProductImage();

            this.state = STATE_ADD;
        }

        public string State { get { return this.state; } }

        public int ItemIndex
        {
            get { return this.itemIndex; }
            set
            {
                if (value != itemIndex)
                {
                    itemIndex = value;
                }
            }
        }

        public int ID
        {
            get { return productDetail.ID; }
            set
            {
                if (value != productDetail.ID)
                {
                    productDetail.ID = value;
                    NotifyPropertyChanged("ID");
                }
            }
        }

        public string Name
        {
            get { return productDetail.Name; }
            set
            {
                if (value != productDetail.Name)
                {
                    isModified = true;
                    productDetail.Name = value;
                    NotifyPropertyChanged("Name");
                }
            }
        }

        public string BrandName
        {
            get { return productDetail.Brand.Name; }
            set
            {
                if (value != productDetail.Brand.Name)
                {
                    isModified = true;
                    // Compares against the trimmed brand name, then replaces the whole Brand with
                    // the one BrandService finds for the new name, without editing the current
                    // Brand object.
                    productDetail.Brand = BrandService.GetBrand(value);
                    NotifyPropertyChanged("BrandName");
                }
            }
        }

        public DateTime PurchaseDate
        {
            get { return productDetail.PurchaseDate; }
            set
            {
                if (value != productDetail.PurchaseDate)
                {
                    isModified = true;
                    productDetail.PurchaseDate = value;
                    NotifyPropertyChanged("PurchaseDate");

                    // Calculated field, update display too!
                    NotifyPropertyChanged("RefillDate");
                }
            }
        }

        public int ShelfLife
        {
            get { return productDetail.ShelfLife; }
            set
            {
                if (value != productDetail.ShelfLife)
                {
                    isModified = true;
                    productDetail.ShelfLife = value;
                    NotifyPropertyChanged("ShelfLife");

                    // Calculated field, update display too!
                    NotifyPropertyChanged("RefillDate");
                }
            }
        }

        public decimal Price
        {
            get { return productDetail.Price; }
            set
            {
                if (value != productDetail.Price)
                {
                    isModified = true;
                    productDetail.Price = value;
                    NotifyPropertyChanged("Price");
                }
            }
        }

        public string RefillDate
        {
            // Formatted with the current culture's short date pattern and read-only; bindings
            // refresh it through the notifications the PurchaseDate and ShelfLife setters raise.
            get { return productDetail.RefillDate.ToShortDateString(); }
        }

        public string Details1
        {
            get { return productDetail.Details1; }
            set
            {
                if (value != productDetail.Details1)
                {
                    isModified = true;
                    productDetail.Details1 = value;
                    NotifyPropertyChanged("Details1");
                }
            }
        }

        public string Details2
        {
            get { return productDetail.Details2; }
            set
            {
                if (value != productDetail.Details2)
                {
                    isModified = true;
                    productDetail.Details2 = value;
                    NotifyPropertyChanged("Details2");
                }
            }
        }

        public string Color
        {
            get { return productDetail.Color; }
            set
            {
                if (value != productDetail.Color)
                {
                    isModified = true;
                    productDetail.Color = value;
                    NotifyPropertyChanged("Color");
                }
            }
        }

        public string Size
        {
            get { return productDetail.Size; }
            set
            {
                if (value != productDetail.Size)
                {
                    isModified = true;
                    productDetail.Size = value;
                    NotifyPropertyChanged("Size");
                }
            }
        }

        public System.Windows.Media.Imaging.WriteableBitmap ImageFile
        {
            get { return productDetail.ProductImage.ImageFile; }
            set
            {
                if (value != productDetail.ProductImage.ImageFile)
                {
                    // Image and file-name changes go into the wrapped ProductImage and don't set
                    // the modified flag.
                    productDetail.ProductImage.ImageFile = value;
                    NotifyPropertyChanged("ImageFile");
                }
            }
        }

        public string FileName
        {
            get { return productDetail.ProductImage.FileName; }
            set
            {
                if (value != productDetail.ProductImage.FileName)
                {
                    productDetail.ProductImage.FileName = value;
                    NotifyPropertyChanged("FileName");
                }
            }
        }

        public string RetailName
        {
            get { return productDetail.Retail.Name; }
            set
            {
                if (value != productDetail.Retail.Name)
                {
                    isModified = true;
                    // GetRetail(string) matches trimmed names and returns a blank Retail when
                    // nothing matches, so an unknown name leaves the detail with an empty retail
                    // rather than null.
                    productDetail.Retail = RetailService.GetRetail(value);
                    NotifyPropertyChanged("RetailName");
                }
            }
        }

        public string RetailPhoneNbr
        {
            // Follows whichever Retail the RetailName setter last looked up; there is no setter of
            // its own.
            get { return productDetail.Retail.PhoneNbr; }
        }

        public string CategoryName
        {
            get { return productDetail.Category.Name; }
            set
            {
                if (value != productDetail.Category.Name)
                {
                    productDetail.Category = CategoryService.GetCategory(value);
                    NotifyPropertyChanged("CategoryName");
                }
            }
        }

        public string SubCategoryName
        {
            get { return productDetail.SubCategory.Name; }
            set
            {
                if (value != productDetail.SubCategory.Name)
                {
                    isModified = true;
                    // The name is resolved within the category currently held, so set CategoryName
                    // before SubCategoryName when changing both.
                    productDetail.SubCategory = SubCategoryService.GetSubCategory(value, this.productDetail.Category.ID);
                    NotifyPropertyChanged("SubCategoryName");
                }
            }
        }

        public string ProductName
        {
            get { return productDetail.Product.Name; }
            set
            {
                if (value != productDetail.Product.Name)
                {
                    isModified = true;
                    productDetail.Product = ProductService.GetProduct(value);
                    NotifyPropertyChanged("ProductName");
                }
            }
        }

        public string SortBy
        {
            get { return this.sortBy; }
            set
            {
                if (value != sortBy)
                {
                    sortBy = value;
                }
            }
        }

        public bool IsModified
        {
            get { return isModified; }
        }

        // Implement IComparable interface.
        public int CompareTo(ProductDetailViewModel other)
        {
            // Orders by the detail's Name with culture-aware string comparison; a null Name on
            // this side throws.
            return ( this.Name.CompareTo(other.Name) );
        }

        public void Save()
        {
            // The service's returned detail replaces the wrapped one, so an id assigned on insert
            // is kept. The modified flag is cleared only after the call returns, so a save that
            // throws leaves it set.
            productDetail = ProductDetailService.SaveProductDetail(productDetail);
            ID = productDetail.ID;
            isModified = false;
        }

        public void Delete()
        {
            // Only the stored detail is deleted; this view model still holds it afterwards.
            ProductDetailService.DeleteProductDetail(productDetail);
        }

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        private void NotifyPropertyChanged(String propertyName)
        {
            // Copies the event to a local first, so a handler removed between the null check and
            // the call cannot leave a null delegate to invoke.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (null != handler)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion

    }
}
