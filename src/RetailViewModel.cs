/*
 * Wraps one DAL.Retail record for a retail-store edit screen, exposing each field as a bindable
 * property that writes straight into the record, raises PropertyChanged and sets a modified flag
 * only when the value actually changes. The view model starts in add mode with a fresh record or
 * in edit mode with an existing one, and that mode decides how IsValid checks name uniqueness
 * against the RetailsViewModel list. Save and Cancel both go through DAL.RetailService and clear
 * the modified flag. Save also switches to edit mode and reloads the list, while Cancel re-reads
 * the stored record and re-announces every field.
 */
using System;
using System.ComponentModel;

using CosmeticCase.Infrastructure;


namespace CosmeticCase
{
    public class RetailViewModel : INotifyPropertyChanged
    {

        /// <summary>
        /// Mode text is exposed through Mode, and IsValid compares Mode against MODE_ADD to choose
        /// its duplicate rule.
        /// </summary>
        private const string MODE_EDIT = "Edit Retail Store";
        private const string MODE_ADD = "Add Retail Store";

        /// <summary>
        /// Record that every property setter writes into; Save and Cancel replace it with the
        /// record returned by DAL.RetailService.
        /// </summary>
        private DAL.Retail retail;
        private DAL.Retail retailCached;

        private string mode;
        private int itemIndex;
        /// <summary>
        /// Set by any setter whose value differs from the stored one; only Save and Cancel reset it
        /// to false.
        /// </summary>
        private bool isModified;


        /// load the existing retail store into a viewModel object
        public RetailViewModel(DAL.Retail retail)
        {
            this.retailCached = retail;
            this.retail = retail;
            this.mode = MODE_EDIT;
        }


        // new retail store - add
        public RetailViewModel()
        {
            this.retail = new DAL.Retail();
            mode = MODE_ADD;
        }


        #region Properties

        
        public int ID
        {
            get { return retail.ID; }
            set
            {
                // Assigning the current value neither marks the record modified nor raises
                // PropertyChanged; for the string properties below, != compares text, not
                // references.
                if (value != retail.ID)
                {
                    isModified = true;
                    retail.ID = value;
                    NotifyPropertyChanged("ID");
                }
            }
        }   


        public string Name
        {
            get { return retail.Name; }
            set
            {
                if (value != retail.Name)
                {
                    isModified = true;
                    retail.Name = value;
                    NotifyPropertyChanged("Name");
                }
            }
        }

        public string PhoneNbr
        {
            get { return retail.PhoneNbr; }
            set
            {
                if (value != retail.PhoneNbr)
                {
                    isModified = true;
                    retail.PhoneNbr = value;
                    NotifyPropertyChanged("PhoneNbr");
                }
            }
        }


        public string WebsiteURL
        {
            get { return retail.WebsiteURL; }
            set
            {
                if (value != retail.WebsiteURL)
                {
                    isModified = true;
                    retail.WebsiteURL = value;
                    NotifyPropertyChanged("WebsiteURL");
                }
            }
        }



        public string AddrLine1
        {
            get { return retail.AddrLine1; }
            set
            {
                if (value != retail.AddrLine1)
                {
                    isModified = true;
                    retail.AddrLine1 = value;
                    NotifyPropertyChanged("AddrLine1");
                }
            }
        }


        public string AddrLine2
        {
            get { return retail.AddrLine2; }
            set
            {
                if (value != retail.AddrLine2)
                {
                    isModified = true;
                    retail.AddrLine2 = value;
                    NotifyPropertyChanged("AddrLine2");
                }
            }
        }


        public string City
        {
            get { return retail.City; }
            set
            {
                if (value != retail.City)
                {
                    isModified = true;
                    retail.City = value;
                    NotifyPropertyChanged("City");
                }
            }
        }


        public string State
        {
            get { return retail.State; }
            set
            {
                if (value != retail.State)
                {
                    isModified = true;
                    retail.State = value;
                    NotifyPropertyChanged("State");
                }
            }
        }


        public string Zipcode
        {
            get { return retail.Zipcode; }
            set
            {
                if (value != retail.Zipcode)
                {
                    isModified = true;
                    retail.Zipcode = value;
                    NotifyPropertyChanged("Zipcode");
                }
            }
        }     


        public string Mode
        {
            get { return mode; }
        }

        /// <summary>
        /// Stored only; changes raise no notification and do not set isModified.
        /// </summary>
        public int ItemIndex
        {
            get { return itemIndex; }
            set
            {
                if (value != itemIndex)
                {
                    itemIndex = value;
                }
            }
        }
        #endregion



        public bool IsModified
        {
            get { return isModified; }
        }


        
        /// <summary>
        /// Determines if the current retail store name is not already used by another retail store.
        /// </summary>
        /// <param name="retailsViewModel"></param>
        /// <returns></returns>
        public bool IsValid(RetailsViewModel retailsViewModel)
        {
            // An empty Retails list leaves this true, so the first store is always valid.
            bool isValid = true;

            // new retail store - the name must not already be in the database
            if (this.Mode == RetailViewModel.MODE_ADD)
            {
                // In add mode any existing store with the same name makes the new one invalid.
                foreach (RetailViewModel item in retailsViewModel.Retails)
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
                foreach (RetailViewModel item in retailsViewModel.Retails)
                {
                    // In edit mode the record's own entry in the list is skipped by comparing IDs,
                    // so saving without renaming stays valid.
                    if (item.Name.ToLower().Trim() == this.Name.ToLower().Trim() && item.ID != this.ID)
                    {
                        isValid = false;
                        break;
                    }
                }
            }

            return isValid;
        }



        ///<summary>
        /// Saves the values in the ViewModel to the data store.
        ///
        /// called from RetailView.Save_Click
        /// </summary>
        public void Save(RetailsViewModel retailsViewModel)
        {
            // The record returned by the service replaces the local one before the flags are
            // reset.
            this.retail = DAL.RetailService.SaveRetail(retail);
            retail.ID = this.ID;
            // Switching to edit mode means later IsValid calls skip this record's own ID instead
            // of rejecting its name.
            this.mode = MODE_EDIT;
            this.isModified = false;

            // Reloads the shared list so it reflects the saved record.
            retailsViewModel.LoadData();
        }


        // UNDO any changes
        public void Cancel()
        {
            // Reloads the stored record by ID, dropping unsaved edits, and announces every field
            // so that bindings show the stored values again.
            this.retail = DAL.RetailService.GetRetail(this.ID);

            this.NotifyPropertyChanged("ID");
            this.NotifyPropertyChanged("Name");
            this.NotifyPropertyChanged("PhoneNbr");
            this.NotifyPropertyChanged("WebsiteURL");
            this.NotifyPropertyChanged("AddrLine1");
            this.NotifyPropertyChanged("AddrLine2");
            this.NotifyPropertyChanged("City");
            this.NotifyPropertyChanged("State");
            this.NotifyPropertyChanged("Zipcode");
            this.isModified = false;
        }



        /// <summary>
        /// Deletes the Retail data in RetailViewModel
        /// 
        /// called from RetailView.Delete_Click
        /// </summary>
        public void Delete()
        {
            // Only the service call is made; the mode, the modified flag and the RetailsViewModel
            // list are left as they are.
            DAL.RetailService.DeleteRetail(this.retail);
        }

        



        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        private void NotifyPropertyChanged(String propertyName)
        {
            // The event is null while no handler is attached, so raising it without this check
            // would throw.
            if (null != PropertyChanged)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion


    }
}
