/*
 * Wraps one Product for a product list and its add or edit screen, passing reads and writes
 * through to the Product and raising PropertyChanged on real changes. Alongside the product's own
 * fields it keeps the category and sub-category names as text. The edit constructor and Cancel
 * look these names up from SubCategoryID, and Save turns them back into a SubCategoryID before
 * saving through ProductService. After a save, a new item is added to the owning
 * ProductsViewModel, and that list is re-sorted by name through CompareTo.
 */
using System;
using System.ComponentModel;
using CosmeticCase.DAL;

namespace CosmeticCase
{
    public class ProductViewModel : INotifyPropertyChanged, IComparable<ProductViewModel>
    {
        /// <summary>
        /// The mode strings double as labels. IsValid and Save test Mode against MODE_ADD, and Save
        /// moves a newly saved product to MODE_EDIT.
        /// </summary>
        private const string MODE_EDIT = "Edit Product";
        private const string MODE_ADD = "Add Product";

        #region Private members
        private Product product;
        private string categoryName = "";
        private string subCategoryName = "";
        private string mode;
        private bool isModified;
        #endregion

        public ProductViewModel()
        {
            this.product = new Product();
            mode = MODE_ADD;
        }

        public ProductViewModel(Product product)
        {
            this.product = product;
            // Both names come from the product's SubCategoryID: the category name through the
            // sub-category's categoryID, and the sub-category name from the sub-category itself.
            categoryName = CategoryService.GetCategoryNameForSubCategory(product.SubCategoryID);
            subCategoryName = SubCategoryService.GetSubCategory(product.SubCategoryID).Name;
            mode = MODE_EDIT;
        }

        #region Property Get/Set
        public int ID
        {
            get
            {
                return product.ID;
            }
            set
            {
                if (value != product.ID)
                {
                    product.ID = value;
                    NotifyPropertyChanged("ID");
                }
            }
        }

        public string Name
        {
            get
            {
                return product.Name;
            }
            set
            {
                if (value != product.Name)
                {
                    isModified = true;
                    product.Name = value;
                    NotifyPropertyChanged("Name");
                }
            }
        }

        /// <summary>
        /// Changing CategoryName or SubCategoryName only updates the local text and IsModified; the
        /// Product is not changed until Save resolves the names.
        /// </summary>
        public string CategoryName
        {
            get
            {
                return categoryName;
            }
            set
            {
                if (value != categoryName)
                {
                    isModified = true;
                    categoryName = value;
                    NotifyPropertyChanged("CategoryName");
                }
            }
        }

        public string SubCategoryName
        {
            get
            {
                return subCategoryName;
            }
            set
            {
                if (value != subCategoryName)
                {
                    isModified = true;
                    subCategoryName = value;
                    NotifyPropertyChanged("SubCategoryName");
                }
            }
        }

        /// <summary>
        /// Unlike the name fields, SubCategoryID changes do not set IsModified.
        /// </summary>
        public int SubCategoryID
        {
            get
            {
                return product.SubCategoryID;
            }
            set
            {
                if (value != product.SubCategoryID)
                {
                    product.SubCategoryID = value;
                    NotifyPropertyChanged("SubCategoryID");
                }
            }
        }

        /// <summary>
        /// Mode can be set from outside and raises a notification, so a caller can switch the view
        /// model between add and edit.
        /// </summary>
        public string Mode
        {
            get
            {
                return mode;
            }
            set
            {
                if (value != mode)
                {
                    mode = value;
                    NotifyPropertyChanged("Mode");
                }
            }
        }

        public bool IsModified
        {
            get
            {
                return isModified;
            }
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Validates to see if this product name is unique.
        /// </summary>
        /// <returns>Is valid</returns>
        public bool IsValid(ProductsViewModel productsViewModel)
        {
            // Names match lower-cased and trimmed, so " Rose Balm" clashes with "rose balm".
            // Adding fails on any match in the list, while editing ignores a match that shares
            // this product's ID.
            bool isValid = true;

            //Validation for basic fields
            if (Mode == MODE_ADD)
            {
                //Check for valid name - not a duplicate
                foreach (ProductViewModel item in productsViewModel.Products)
                {
                    if (item.Name.ToLower().Trim() == this.Name.ToLower().Trim())
                    {
                        isValid = false;
                        break;
                    }
                }
            }
            else
            {
                //Check for valid name - not a duplicate
                foreach (ProductViewModel item in productsViewModel.Products)
                {
                    if (item.Name.ToLower().Trim() == Name.ToLower().Trim() && item.ID != ID)
                    {
                        isValid = false;
                        break;
                    }
                }
            }

            return isValid;
        }

        public void Save(ProductsViewModel productsViewModel)
        {
            // The category is found by its exact name, and its ID is then passed with the
            // sub-category name to find the sub-category. If the category name matches nothing,
            // GetCategory yields ID 0 and the sub-category is looked up under that ID.
            Category category = CategoryService.GetCategory(categoryName);
            SubCategory subCategory = SubCategoryService.GetSubCategory(subCategoryName, category.ID);
            product.SubCategoryID = subCategory.ID;

            // The Product returned by ProductService replaces the held one, so an ID assigned on
            // save is kept.
            product = ProductService.SaveProduct(product);
            product.ID = product.ID;
            isModified = false;

            // A new product is added to the list once, on its first save; after that Mode is edit
            // and later saves only re-sort.
            if (mode == MODE_ADD)
            {
                this.mode = MODE_EDIT;

                productsViewModel.Add(this);
            }

            // Sort rebuilds the visible list in name order, so a new or renamed product moves to
            // its place.
            productsViewModel.Sort();
        }

        public void Cancel()
        {
            // Discards unsaved edits by reloading the product and looking its category and
            // sub-category names up again, as the constructor does.
            product = ProductService.GetProduct(ID);
            categoryName = CategoryService.GetCategoryNameForSubCategory(product.SubCategoryID);
            subCategoryName = SubCategoryService.GetSubCategory(product.SubCategoryID).Name;

            // Only the three text properties are raised again; ID and SubCategoryID are read from
            // the reloaded product without a notification.
            NotifyPropertyChanged("Name");
			NotifyPropertyChanged("CategoryName");
			NotifyPropertyChanged("SubCategoryName");

            isModified = false;
        }

        public void Delete()
        {
            ProductService.DeleteProduct(product);
        }

        /// <summary>
        /// String.CompareTo gives a culture-sensitive comparison of names, and List.Sort in
        /// ProductsViewModel.Sort relies on it.
        /// </summary>
        public int CompareTo(ProductViewModel other)
        {
            return this.Name.CompareTo(other.Name);
        }
        #endregion

        public event PropertyChangedEventHandler PropertyChanged;
        private void NotifyPropertyChanged(String propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (null != handler)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
