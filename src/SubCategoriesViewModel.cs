/*
 * Holds a bindable list of subcategory view models for one category, filled on demand. LoadData
 * empties the shared collection, fetches that category's subcategories from SubCategoryService,
 * wraps each one and appends it in the service's order, then flags the data as loaded.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using CosmeticCase.DAL;

namespace CosmeticCase
{
    public class SubCategoriesViewModel : INotifyPropertyChanged
    {

        public ObservableCollection<SubCategoryViewModel> SubCategories { get; private set; }

        public SubCategoriesViewModel()
        {
            SubCategories = new ObservableCollection<SubCategoryViewModel>();
        }

        public bool IsDataLoaded
        {
            get;
            private set;
        }

        public void LoadData(int categoryID)
        {
            // Clearing first makes each call replace the previous category's items rather than
            // append; the collection instance itself is kept, so existing bindings remain
            // attached.
            this.SubCategories.Clear();

            List<DAL.SubCategory> subCategoryList = SubCategoryService.GetSubCategories(categoryID);

            foreach (DAL.SubCategory subCategoryItem in subCategoryList)
            {
                SubCategoryViewModel itemViewModel = new SubCategoryViewModel(subCategoryItem);
                this.SubCategories.Add(itemViewModel);
            }

            // Not reached if the service call or a wrapper constructor throws.
            this.IsDataLoaded = true;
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
