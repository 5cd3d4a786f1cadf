/*
 * Wraps a Category entity for data binding. ID and Name read and write straight through to the
 * wrapped category, while ImageURL is held only in this view model. Each setter raises
 * PropertyChanged only when the new value differs from the current one. ProductCnt raises no
 * notification and asks ProductDetailService for a fresh count of the category's products on every
 * read.
 */
using System.IO.IsolatedStorage;
using System.Windows;
using System.Resources;
using System.Windows.Resources;
using Microsoft.Phone.Controls;
using System.ComponentModel;
using CosmeticCase.Infrastructure;
using CosmeticCase.DAL;

namespace CosmeticCase
{
    public class CategoryViewModel : INotifyPropertyChanged
    {
        public CategoryViewModel(CosmeticCase.DAL.Category category)
        {
            this.category = category;
        }

        /// <summary>
        /// Shared with whoever passed it in, so ID and Name writes change that entity directly.
        /// </summary>
        CosmeticCase.DAL.Category category;

        public int ID
        {
            get
            {
                return category.ID;
            }
            set
            {
                if (value != category.ID)
                {
                    category.ID = value;
                    NotifyPropertyChanged("ID");
                }
            }
        }

        public string Name
        {
            get
            {
                return category.Name;
            }
            set 
            {
                if (value != category.Name)
                {
                    category.Name = value;
                    NotifyPropertyChanged("Name");
                }
            }
        }

        string imageURL;
        public string ImageURL
        {
            get
            {
                return imageURL;
            }
            set 
            {
                if (value != imageURL)
                {
                    imageURL = value;
                    NotifyPropertyChanged("ImageURL");
                }

            }
        }

 

        /// <summary>
        /// Formats the live product count in parentheses, for example a count of 3 gives "(3)" and
        /// a count of 1 gives "(1)".
        /// </summary>
        public string ProductCnt
        {
            get
            { 
                // Called on every read, so the count reflects the store at the moment the binding
                // asks for it.
                int count = ProductDetailService.GetProductCntByCategory(this.category.ID);
                if (count == 1)
                {
                    return "(" + count.ToString() + ")";
                }
                else
                {
                    return "(" + count.ToString() + ")";
                }
             
            }
        }
      

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        private void NotifyPropertyChanged(string propertyName)
        {
            // With no subscribers the event is null, and the check keeps the call from throwing.
            if (null != PropertyChanged)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion
    }
}
