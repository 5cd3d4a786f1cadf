/*
 * Plain data holder for a sub category: an ID, a name, the ID of the category it belongs to, and
 * an optional product list. The constructors only fill these properties, so ProductTypes stays
 * null unless the four-argument constructor or its setter supplies a list.
 */
using System.Collections.Generic;

namespace CosmeticCase.DAL
{
    public class SubCategory
    {
        public SubCategory()
        {
        }

        public SubCategory(int id, string name, int categoryID)
        {
            this.ID = id;
            this.Name = name;
            this.CategoryID = categoryID;
        }

        public SubCategory(int id, string name, int categoryID, List<Product> productTypes)
        {
            this.ID = id;
            this.Name = name;
            this.CategoryID = categoryID;
            this.ProductTypes = productTypes;

        }

        private int id;
        public int ID { get { return id; } set { id = value; } }

        private string name = "";
        public string Name { get { return name; } set { name = value; } }

        private int categoryID;
        public int CategoryID { get { return categoryID; } set { categoryID = value; } }

        private List<Product> products;
        public List<Product> ProductTypes { get { return products; } set { products = value; } }

    }
}
