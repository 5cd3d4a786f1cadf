/*
 * Looks up subcategories stored as subCategory elements in App.XML_SubCategory, each with an id
 * attribute and name and categoryID child elements, and turns matches into SubCategory objects.
 * One method lists a category's subcategories sorted by name; the other two return a single match
 * by id or by name within a category.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace CosmeticCase.DAL
{
    public static class SubCategoryService
    {

        public static List<SubCategory> GetSubCategories(int categoryID)
        {
            List<SubCategory> lSubCategory = new List<SubCategory>();
            // The (int) cast on categoryID throws if that element is missing or its text is not an
            // integer.
            var data = from subCategory in App.XML_SubCategory.Elements("subCategory")
                       where (int)subCategory.Element("categoryID") == categoryID
                       orderby subCategory.Element("name").Value
                       select subCategory;
            SubCategory curSubCategory;
            foreach (var subCategory in data)
            {
                curSubCategory = new SubCategory(Convert.ToInt32(subCategory.Attribute("id").Value), subCategory.Element("name").Value, Convert.ToInt32(subCategory.Element("categoryID").Value));
                lSubCategory.Add(curSubCategory);
            }

            return lSubCategory;

        }

        public static SubCategory GetSubCategory(int subCategoryID)
        {
            SubCategory subCategory = new SubCategory();
            var data = from xSubCategory in App.XML_SubCategory.Elements("subCategory")
                       where (int)xSubCategory.Attribute("id") == subCategoryID
                       orderby xSubCategory.Element("name").Value
                       select xSubCategory;

            // No match returns the default-constructed SubCategory; with several matches the last
            // one in name order wins.
            foreach (var xSubCategory in data)
            {
                subCategory = new SubCategory(Convert.ToInt32(xSubCategory.Attribute("id").Value), xSubCategory.Element("name").Value, Convert.ToInt32(xSubCategory.Element("categoryID").Value));
            }
            return subCategory;

        }

        public static SubCategory GetSubCategory(string subCategoryName, int categoryID)
        {
            SubCategory subCategory = new SubCategory();
            // categoryID is compared as trimmed text, so a stored value of 3 with surrounding
            // spaces matches 3 but 03 does not; the name is also matched after trimming both
            // sides.
            var data = from xSubCategory in App.XML_SubCategory.Elements("subCategory")
                       where xSubCategory.Element("name").Value.Trim() == subCategoryName.Trim() && xSubCategory.Element("categoryID").Value.Trim() == categoryID.ToString().Trim()
                       select xSubCategory;

            foreach (var xSubCategory in data)
            {
                subCategory = new SubCategory(Convert.ToInt32(xSubCategory.Attribute("id").Value), xSubCategory.Element("name").Value, categoryID);
            }
            return subCategory;

        }
    }

}
