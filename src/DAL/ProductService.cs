/*
 * Reads and edits product records held in memory in App.XML_Product. Each record is a product
 * element with an id attribute and subcategoryID and name child elements. The list getters turn
 * matching elements into Product objects sorted by raw name text. SaveProduct either appends a new
 * element with the next free id or rewrites the element whose id matches. DeleteProduct removes
 * the element and then hands the same product to ProductDetailService.DeleteProductDetails.
 * Nothing here writes to a file.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace CosmeticCase.DAL
{
    public static class ProductService
    {
        #region Get Products (Retrieve List of Products)
        
        public static List<Product> GetProducts()
        {
            List<Product> products = new List<Product>();

            var newXmlProducts = from product in App.XML_Product.Elements("product") orderby product.Element("name").Value select product;
            Product productTemp;

            foreach (var xProduct in newXmlProducts)
            {
                // SaveProduct stores subcategoryID padded to 5 characters, for example "3    ".
                // Convert.ToInt32 accepts trailing white space, so this parses to 3. The name is
                // passed on with its padding.
                productTemp = new Product(Convert.ToInt32(xProduct.Attribute("id").Value), xProduct.Element("name").Value, Convert.ToInt32(xProduct.Element("subcategoryID").Value));

                products.Add(productTemp);
            }

            return products;
        }

        public static List<Product> GetProducts(int subCategoryID)
        {
            List<Product> productList = new List<Product>();

            // The (int) cast on an XElement parses its text while allowing surrounding white
            // space, so a padded subcategoryID such as "3    " still matches 3.
            var newXmlProducts = from productType in App.XML_Product.Elements("product")
                          where (int)productType.Element("subcategoryID") == subCategoryID
                          orderby productType.Element("name").Value
                          select productType;

            Product productTemp;

            foreach (var xProduct in newXmlProducts)
            {
                productTemp = new Product(
                    Convert.ToInt32(xProduct.Attribute("id").Value),
                    xProduct.Element("name").Value,
                    Convert.ToInt32(xProduct.Element("subcategoryID").Value));

                productList.Add(productTemp);
            }

            return productList;
        }
  
        #endregion

        #region Get (Retrieve) Product

        public static Product GetProduct(int ProductID)
        {
            // If no element matches, the empty Product created here is returned. If several match,
            // the loop keeps overwriting, so the last one in name order wins.
            Product product = new Product();

            var newXmlProduct = from xProduct in App.XML_Product.Elements("product")
                                where (int)xProduct.Attribute("id") == ProductID
                                orderby xProduct.Element("name").Value
                                select xProduct;

            foreach (var xProduct in newXmlProduct)
            {
                product = new Product(
                    Convert.ToInt32(xProduct.Attribute("id").Value),
                    xProduct.Element("name").Value,
                    Convert.ToInt32(xProduct.Element("subcategoryID").Value));
            }

            return product;
        }

        public static Product GetProduct(string productName)
        {
            Product product = new Product();

            // Both sides are trimmed, so the 50-character padded names written by SaveProduct
            // still match a plain name. With several matches, the last in document order is
            // returned, since this query has no ordering.
            var newXmlProduct = from xProduct in App.XML_Product.Elements("product")
                                where xProduct.Element("name").Value.Trim() == productName.Trim()
                                select xProduct;

            foreach (var xProduct in newXmlProduct)
            {
                product = new Product(
                    Convert.ToInt32(xProduct.Attribute("id").Value),
                    xProduct.Element("name").Value,
                    Convert.ToInt32(xProduct.Element("subcategoryID").Value));
            }

            return product;
        }

        #endregion

        #region Save (Add and Edit) Product
        
        public static Product SaveProduct(Product product)
        {
            // This is the caller's own object, so the ID assigned below is also visible through
            // the argument.
            Product productTemp = product;

            if (product.ID == 0) //Add
            {
                // The new id is one above the highest existing one: ids 1, 2 and 7 give 8, and no
                // products gives 1. Deleting the highest-numbered product frees its id for the
                // next add.
                int productID = GetNextProductID(App.XML_Product);
                productTemp.ID = productID;

                // subcategoryID 3 is written as "3    ". "Lipstick" becomes "Lipstick " and is
                // then right-padded to 50 characters. PadRight never shortens, so a name of 50 or
                // more characters is kept at full length.
                var newXElement = new XElement("product", new XAttribute("id", productID),
                                        new XElement("subcategoryID", product.SubCategoryID.ToString().PadRight(5)),
                                        new XElement("name", (product.Name + " ").PadRight(50)));

                App.XML_Product.Add(newXElement);
            }
            else //Edit
            {
                // The id attribute is compared as text with ID.ToString(), so only an exact string
                // match is edited. If none matches, nothing is changed and no element is added.
                var newXmlProducts = from p in App.XML_Product.Elements("product")
                                             where ((string)p.Attribute("id")).Equals(product.ID.ToString())
                                             select p;

                foreach (var thisProduct in newXmlProducts)
                {
                    thisProduct.SetElementValue("subcategoryID", product.SubCategoryID.ToString().PadRight(5));
                    thisProduct.SetElementValue("name", (product.Name + " ").PadRight(50));
                }
            }
  
            return productTemp;
        }

        #endregion

        #region Delete (Product)

        public static void DeleteProduct(Product product)
        {
            // Descendants matches product elements at any depth, not just direct children as the
            // other queries do.
            IEnumerable<XElement> nodesToDelete = from element in App.XML_Product.Descendants("product")
                                                  where (int)element.Attribute ("id") == product.ID
                                                  select element;
            // ToArray takes the matches first, because removing elements while the lazy query is
            // still enumerating would disturb the enumeration.
            foreach (var element in nodesToDelete.ToArray())
                element.Remove();

            // Runs after the product element is gone, with the same product object.
            ProductDetailService.DeleteProductDetails(product);
        }

        #endregion

        #region GetNextProductID (Internal)

        private static int GetNextProductID(XElement doc)
        {
            int highestID = 0;

            IEnumerable<XAttribute> query = from p in doc.Elements("product")
                                              select p.Attribute("id");

            foreach (XAttribute attribute in query)
            {
                if (Convert.ToInt32(attribute.Value) > highestID)
                    highestID = Convert.ToInt32(attribute.Value);
            }

            return highestID + 1;
        }

        #endregion

    }
}
