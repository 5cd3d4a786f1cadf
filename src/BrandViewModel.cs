/*
 * Wraps one Brand record for an add or edit screen, passing reads and writes through to it and
 * raising PropertyChanged when a value actually changes. The parameterless constructor starts in
 * add state around a new Brand, and the other starts in edit state around an existing one. IsValid
 * checks the name against the brands held by a BrandsViewModel, Save writes through BrandService
 * and then reloads that list, and Cancel reloads the stored record to discard edits. Only Name and
 * WebsiteURL edits set IsModified.
 */
using System;
using System.ComponentModel;
using CosmeticCase.DAL;

namespace CosmeticCase
{
    public class BrandViewModel : INotifyPropertyChanged
    {
		/// <summary>
		/// The state strings double as the labels exposed through State, and IsValid compares State
		/// with STATE_ADD to choose its duplicate rule.
		/// </summary>
		private const string STATE_EDIT = "Edit Brand";
        private const string STATE_ADD = "Add Brand";

		#region Private members
        private Brand brand;
        private string state;
        private int itemIndex;
        private bool isModified;
        #endregion

        public BrandViewModel()
        {
            brand = new Brand();
			state = STATE_ADD;
        }

        public BrandViewModel(Brand brand)
        {
            this.brand = brand;
			state = STATE_EDIT;
        }

        #region Property Get/Set
        /// <summary>
        /// ID changes raise a notification but do not set IsModified, so Save can push the saved ID
        /// back without leaving edits pending.
        /// </summary>
        public int ID
        {
            get
            {
                return brand.ID;
            }
            set
            {
                if (value != brand.ID)
                {
                    brand.ID = value;
                    NotifyPropertyChanged("ID");
                }
            }
        }

        public string Name
        {
            get
            {
                return brand.Name;
            }
            set
            {
                if (value != brand.Name)
                {
                    isModified = true;
                    brand.Name = value;
                    NotifyPropertyChanged("Name");
                }
            }
        }

        public string WebsiteURL
        {
            get
            {
                return brand.WebsiteURL;
            }
            set
            {
                if (value != brand.WebsiteURL)
                {
                    isModified = true;
                    brand.WebsiteURL = value;
                    NotifyPropertyChanged("WebsiteURL");
                }
            }
        }

		public string State
		{
			get
			{
				return state;
			}
		}

		/// <summary>
		/// ItemIndex is stored without a change notification, so bindings do not see later updates.
		/// </summary>
		public int ItemIndex
		{
			get
			{
				return itemIndex;
			}
			set
			{
				if (value != itemIndex)
				{
					itemIndex = value;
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
        /// <returns>Is valid</returns>
        public bool IsValid(BrandsViewModel brandsViewModel)
        {
            // Names are compared lower-cased and trimmed, so " Rose " and "rose" count as
            // duplicates. When adding, any match fails; when editing, a match fails only if its ID
            // differs, so the brand being edited does not clash with its own entry.
            bool isValid = true;

            //Validation for basic fields
            if (State == STATE_ADD)
            {
                //Check for valid name - not a duplicate
                foreach (BrandViewModel item in brandsViewModel.Brands)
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
                foreach (BrandViewModel item in brandsViewModel.Brands)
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

		public void Save(BrandsViewModel brandsViewModel)
        {
            // The Brand returned by SaveBrand replaces the held one, and an ID assigned on save is
            // then pushed through the ID property.
            this.brand = BrandService.SaveBrand(this.brand);

            this.ID = brand.ID;
            // The saved brand is edited from now on, with nothing left unsaved.
            state = STATE_EDIT;
            isModified = false;

            // Reloading the list makes the saved brand appear there with its stored values.
            brandsViewModel.LoadData();
        }

        public void Cancel()
        {
            // The record is reloaded by the current ID, and Name and WebsiteURL are raised again
            // so bound fields show the stored values.
            brand = BrandService.GetBrand(ID);
            
            NotifyPropertyChanged("Name");
            NotifyPropertyChanged("WebsiteURL");

            isModified = false;
        } 

        public void Delete()
        {
            BrandService.DeleteBrand(brand);
        }
        #endregion

        public event PropertyChangedEventHandler PropertyChanged;
        private void NotifyPropertyChanged(String propertyName)
        {
            // Copying the event to a local first means a handler removed between the null check
            // and the call cannot cause a null invocation.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (null != handler)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
