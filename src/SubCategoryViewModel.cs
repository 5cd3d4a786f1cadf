/*
 * Exposes one SubCategory for binding, writing ID, Name and CategoryID straight to the wrapped
 * object and raising PropertyChanged only when a value actually changes. The category's name is
 * not held here but fetched from CategoryService using the current CategoryID.
 */
using System;
using System.Windows;
using System.ComponentModel;

using Microsoft.Phone.Controls;

using CosmeticCase.DAL;

namespace CosmeticCase
{
    public class SubCategoryViewModel : INotifyPropertyChanged
    {
        SubCategory subCategory;

        public SubCategoryViewModel(SubCategory subCategory)
        {
            this.subCategory = subCategory;
        }

        public int ID
        {
            get { return subCategory.ID; }
            set
            {
                // Writing back an unchanged value raises no event, so two-way bindings don't
                // trigger needless updates.
                if (value != subCategory.ID)
                {
                    subCategory.ID = value;
                    NotifyPropertyChanged("ID");
                }
            }
        }

        public string Name
        {
            get { return subCategory.Name; }
            set
            {
                if (value != subCategory.Name)
                {
                    subCategory.Name = value;
                    NotifyPropertyChanged("Name");
                }
            }
        }

        public int CategoryID
        {
            get { return subCategory.CategoryID; }
            set 
            {
                if (value != subCategory.CategoryID)
                {
                    subCategory.CategoryID = value;
                    NotifyPropertyChanged("CategoryID"); 
                    NotifyPropertyChanged("CategoryName");
                }
            }
        }

        /// <summary>
        /// Looked up on every read; the CategoryID setter announces it with CategoryID.
        /// </summary>
        public string CategoryName
        {
            get { return CategoryService.GetCategoryName(subCategory.CategoryID); }
        }


        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Reads the event into a local so that a handler removed after the null check cannot lead
        /// to invoking a null delegate.
        /// </summary>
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
