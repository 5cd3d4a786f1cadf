/*
 * Holds one category: a numeric ID, a name and an optional list of sub-categories, each with plain
 * get and set access.
 */
using System;
using System.Collections.Generic;

namespace CosmeticCase.DAL
{
    public class Category
    {
        #region Private members
        private int id;
        /// <summary>
        /// subCategories stays null unless the three-argument constructor or the setter supplies a
        /// list.
        /// </summary>
        private List<SubCategory> subCategories;
        /// <summary>
        /// The name starts as empty rather than null so the trimming getter works on a new
        /// Category; each read trims, so " Lips " reads as "Lips".
        /// </summary>
        private string name = "";
        #endregion

        public Category()
        {
        }

        public Category(int id, string name)
        {
            this.id = id;
            this.name = name;
        }

        public Category(int id, string name, List<SubCategory> subCategories)
        {
            this.id = id;
            this.name = name;
            this.subCategories = subCategories;
        }

        #region Property Get/Set
        public int ID
        {
            get
            {
                return id;
            }
            set
            {
                id = value;
            }
        }

        public string Name
        {
            get
            {
                return name.Trim();
            }
            set
            {
                name = value;
            }
        }

        public List<SubCategory> SubCategories
        {
            get
            {
                return subCategories;
            }
            set
            {
                subCategories = value;
            }
        }
        #endregion
    }
}
