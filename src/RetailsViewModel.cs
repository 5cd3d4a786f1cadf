/*
 * Fills an observable list of retail view models in the name order RetailService.GetRetails
 * returns, numbering each entry by its position. The same objects also go into a private list, and
 * IsDataLoaded becomes true once a load finishes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Collections.ObjectModel;

using CosmeticCase.DAL;
using Microsoft.Phone.Tasks;

namespace CosmeticCase
{
    public class RetailsViewModel : INotifyPropertyChanged
    {
        List<RetailViewModel> retailsViewModels;

        public RetailsViewModel()
        {
            Retails = new ObservableCollection<RetailViewModel>();
            retailsViewModels = new List<RetailViewModel>();
        }

        public ObservableCollection<RetailViewModel> Retails { get; private set; }

        public bool IsDataLoaded
        {
            get;
            private set;
        }

        public void LoadData()
        {
            // Both lists are cleared so a reload replaces their contents rather than appending to
            // them.
            Retails.Clear();
            retailsViewModels.Clear();

            // Load Retails from retail service
            int itemIndex = -1;
            RetailViewModel retailViewModel;
            foreach (Retail retail in RetailService.GetRetails())
            {
                retailViewModel = new RetailViewModel(retail);
                // The counter starts at -1 and is incremented before use, so three retails get
                // indices 0, 1 and 2.
                itemIndex++;
                retailViewModel.ItemIndex = itemIndex;
                Retails.Add(retailViewModel);
                retailsViewModels.Add(retailViewModel);
            }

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
