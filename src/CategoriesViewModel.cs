/*
 * Fills the observable Categories collection with category view models from CategoryService and
 * gives each an image path chosen by its ID. A caller can put a synthetic "All Categories" entry
 * with ID 0 ahead of the service's categories. LoadData clears the collection first, so calling it
 * again replaces the entries rather than adding to them, and it sets IsDataLoaded when done.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using CosmeticCase.DAL;

namespace CosmeticCase
{

    public class CategoriesViewModel : INotifyPropertyChanged
    {
        public ObservableCollection<CategoryViewModel> Categories { get; private set; }

        public CategoriesViewModel()
        {
            this.Categories = new ObservableCollection<CategoryViewModel>();
        }
        
        public bool IsDataLoaded
        {
            get;
            private set;
        }

        /// <summary>
        /// Loads the categories, each with its image, into the Categories collection.
        /// </summary>
        public void LoadData(bool IncludeAllCategories)
        {
            this.Categories.Clear();

            // The synthetic entry is added before the loop, so it always sits at index 0 when
            // requested.
            if (IncludeAllCategories == true)
            {
                Category category = new Category(0, "All Categories");
                CategoryViewModel catModel = new CategoryViewModel(category);
                catModel.ImageURL = "/Images/AllCategories.jpg";
                Categories.Add(catModel);
            }

            CategoryViewModel categoryModel;
            foreach (Category category in CategoryService.GetCategories())
            {
                categoryModel = new CategoryViewModel(category);
                // Only IDs 1 to 4 get an image path here; for example ID 3 gets Makeup.jpg, while
                // any other ID leaves ImageURL as the CategoryViewModel constructor set it.
                switch (category.ID)
                {
                    case 1:
                        categoryModel.ImageURL = "/Images/Bodyandbath.jpg";
                        break;
                    case 2:
                        categoryModel.ImageURL = "/Images/Haircare.jpg";
                        break;
                    case 3:
                        categoryModel.ImageURL = "/Images/Makeup.jpg";
                        break;
                    case 4:
                        categoryModel.ImageURL = "/Images/Skincare.jpg";
                        break;
                }

                Categories.Add(categoryModel);
            }

            // Set even if the service returned no categories.
            this.IsDataLoaded = true;
        }

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        // Used to notify the page that a data property in the view model has changed
        private void NotifyPropertyChanged(string propertyName)
        {
            if (null != PropertyChanged)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion
    }
}
