/*
 * Holds a product's id, name and subcategory id as plain properties with no validation.
 */
using System;

namespace CosmeticCase.DAL
{
    public class Product
    {

        private int id;
        private int subCategoryID;
        private string name = "";
                     
        public Product()
        {
           
        }

        public Product(int id, string name, int subCategoryID)
        {
            this.id = id;
            this.name = name;
            this.subCategoryID = subCategoryID;
        }

        public int ID
        {
            get
            {
                return this.id;
            }
            set
            {
                this.id = value;
            }
        }

        public string Name
        {
            get
            {
                // The setter keeps the text as given and the getter trims it, so a name stored
                // with trailing padding reads back without it; name starts as an empty string, so
                // Trim has a value unless null is assigned.
                return this.name.Trim();
            }
            set
            {
                this.name = value;
            }
        }


        public int SubCategoryID
        {
            get
            {
                return this.subCategoryID;
            }
            set
            {
                this.subCategoryID = value;
            }
        }


    }
}
