/*
 * Builds the brand list a page binds to, from BrandService.GetBrands, and numbers each brand by
 * its position. LoadData empties and refills both the observable Brands collection and a private
 * list with the same BrandViewModel instances, then sets IsDataLoaded. PropertyChanged is raised
 * only through NotifyPropertyChanged.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using CosmeticCase.DAL;

namespace CosmeticCase
{
    public class BrandsViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// Holds the same BrandViewModel objects as Brands, in the same order, and is cleared and
        /// refilled alongside it in LoadData.
        /// </summary>
        private List<BrandViewModel> brandsViewModels;

        public ObservableCollection<BrandViewModel> Brands { get; private set; }

        public BrandsViewModel()
        {
            this.Brands = new ObservableCollection<BrandViewModel>();
            brandsViewModels = new List<BrandViewModel>();
        }
        
        public bool IsDataLoaded
        {
            get;
            private set;
        }

        /// <summary>
        /// Loads the brands, each with its item index, into the Brands collection.
        /// </summary>
        public void LoadData()
        {
            Brands.Clear();
            brandsViewModels.Clear();
            // Starts at -1 so the first brand gets ItemIndex 0. With three brands the indexes are
            // 0, 1 and 2, which equal their positions in Brands.
            int itemIndex = -1;

            BrandViewModel brandViewModel;
            foreach (Brand brand in BrandService.GetBrands())
            {
                brandViewModel = new BrandViewModel(brand);
                itemIndex++;
                brandViewModel.ItemIndex = itemIndex;
                Brands.Add(brandViewModel);
                brandsViewModels.Add(brandViewModel);
            }
   
            
            // Set even when the service returns no brands, so an empty list still counts as
            // loaded.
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
