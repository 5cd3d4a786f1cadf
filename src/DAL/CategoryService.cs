/*
 * Reads categories from the category XML held by App and turns matching elements into Category
 * objects or names. Lookups work by ID or by name. GetCategoryNameForSubCategory first finds a
 * sub-category's categoryID in the sub-category XML and then resolves that ID through
 * GetCategoryName. None of these methods fills the SubCategories list of the Category objects it
 * builds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace CosmeticCase.DAL
{
    public static class CategoryService
    {
        public static List<Category> GetCategories()
        {
            List<Category> categories = new List<Category>();

			// Ordering by the name text returns the list in alphabetical order of the stored
			// names.
			var xCategories = from category in App.XML_Category.Elements("category")
							  orderby category.Element("name").Value
							  select category;

            foreach (var item in xCategories)
            {
                Category category = new Category(Convert.ToInt32(item.Attribute("id").Value), item.Element("name").Value);

                categories.Add(category);
            }

            return categories;
        }

        public static Category GetCategory(int categoryID)
        {
            // If no element has the ID, the empty Category with ID 0 is returned; if several
            // match, the loop keeps the last one in name order.
            Category category = new Category();

            var xCategories = from xCategory in App.XML_Category.Elements("category")
                              where (int)xCategory.Attribute("id") == categoryID
                              orderby xCategory.Element("name").Value
                              select xCategory;

            foreach (var item in xCategories)
            {
                category = new Category(Convert.ToInt32(item.Attribute("id").Value), item.Element("name").Value);
            }

            return category;
        }

        public static Category GetCategory(String categoryName)
        {
            Category category = new Category();

            // Only the argument is trimmed, and the stored name must match it exactly, case
            // included, so "lips " finds "lips" but not "Lips".
            var xCategories = from xCategory in App.XML_Category.Elements("category")
                              where (string)xCategory.Element("name") == categoryName.Trim()
                              select xCategory;

            foreach (var item in xCategories)
            {
                category = new Category(Convert.ToInt32(item.Attribute("id").Value), item.Element("name").Value);
            }

            return category;
        }

        public static string GetCategoryName(int categoryID)
        {
            string categoryName = "";

			var xCategories = from category in App.XML_Category.Elements("category")
                              where category.Attribute("id").Value == categoryID.ToString().Trim()
							  orderby category.Element("name").Value
							  select category;
		
			foreach (var item in xCategories)
            {
                categoryName = item.Element("name").Value;
			}

            return categoryName;
        }

        public static string GetCategoryNameForSubCategory(int subCategoryID)
        {
            // categoryID stays 0 when no sub-category has the given ID, and that 0 is passed on to
            // GetCategoryName.
            int categoryID = 0;

            var xSubCategories = from subCategory in App.XML_SubCategory.Elements("subCategory")
                              where (int)subCategory.Attribute("id") == subCategoryID
                              orderby subCategory.Element("categoryID").Value
                              select subCategory;

            foreach (var item in xSubCategories)
            {
                categoryID = Convert.ToInt32(item.Element("categoryID").Value);
            }

            return GetCategoryName(categoryID);
        }
    }
}
