/*
 * Holds the product view models shown in a list, keeping a bindable ObservableCollection and a
 * plain List with the same items. Loading fills both from ProductService, either for every product
 * or for one sub-category. Add appends to both. Sort orders the List by name and copies it back
 * into the collection, which has no sort of its own.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using CosmeticCase.DAL;

namespace CosmeticCase
{
    public class ProductsViewModel : INotifyPropertyChanged
    {
        public ObservableCollection<ProductViewModel> Products { get; private set; }

        /// <summary>
        /// productViewModels mirrors Products so the items can be sorted in place with List.Sort.
        /// </summary>
        private List<ProductViewModel> productViewModels;

        public ProductsViewModel()
        {
            this.Products = new ObservableCollection<ProductViewModel>();
            this.productViewModels = new List<ProductViewModel>();
        }

        public bool IsDataLoaded
        {
            get;
            private set;
        }

        /// <summary>
        /// Both collections are cleared before filling, so a reload replaces the items instead of
        /// appending to them.
        /// </summary>
        public void LoadData()
        {
            this.Products.Clear();
            productViewModels.Clear();

            List<Product> products = ProductService.GetProducts();

            ProductViewModel productViewModel;
            foreach (Product product in products)
            {
                productViewModel = new ProductViewModel(product);
                productViewModels.Add(productViewModel);
                this.Products.Add(productViewModel);
            }

            this.IsDataLoaded = true;
        }

        public void LoadData(int subCategoryID)
        {
            this.Products.Clear();
            productViewModels.Clear();

            List<Product> products = ProductService.GetProducts(subCategoryID);

            ProductViewModel productViewModel;
            foreach (Product product in products)
            {
                productViewModel = new ProductViewModel(product);
                productViewModels.Add(productViewModel);
                this.Products.Add(productViewModel);
            }

            this.IsDataLoaded = true;
        }

        /// <summary>
        /// Add leaves the new item at the end until Sort is called.
        /// </summary>
        public void Add(ProductViewModel productViewModel)
        {
            productViewModels.Add(productViewModel);
            this.Products.Add(productViewModel);
        }

        public void Sort()
        {
            // Clearing raises a reset on the collection, followed by one add notification per item
            // as the sorted list is copied back.
            this.Products.Clear();

            productViewModels.Sort();

            foreach (ProductViewModel productViewModel in productViewModels)
            {
                this.Products.Add(productViewModel);
            }
        }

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
