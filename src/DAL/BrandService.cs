/*
 * Reads and edits brand entries in the in-memory XML element App.XML_Brand, where each brand
 * element carries an integer id attribute plus name and websiteURL children. The lookups turn
 * matching elements into Brand objects. SaveBrand appends a new element numbered by GetNextID or
 * rewrites the one with the brand's id, and DeleteBrand removes it before calling
 * ProductDetailService.SetBrandtoNull. Stored text is padded with spaces and compared after
 * trimming.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace CosmeticCase.DAL
{
    public static class BrandService
    {

        /// <summary>
        /// Gets a List of brands.
        /// </summary>
        public static List<Brand> GetBrands()
        {
            List<Brand> lBrand = new List<Brand>();
            // The (int) cast throws if an id attribute is missing or is not an integer; id 9999 is
            // left out, and sorting uses the stored padded name.
            var data = from xBrand in App.XML_Brand.Elements("brand")
                       orderby xBrand.Element("name").Value
                       where (int)xBrand.Attribute("id") != 9999
                       select xBrand;
            Brand brand;
            foreach (var xBrand in data)
            {
                brand = new Brand(Convert.ToInt32(xBrand.Attribute("id").Value), xBrand.Element("name").Value, xBrand.Element("websiteURL").Value);
                lBrand.Add(brand);

            }
            return lBrand;
        }

        /// <summary>
        /// Gets a brand based on brandID.
        /// </summary>
        public static Brand GetBrand(int brandID)
        {
            // If no element matches, the Brand from the parameterless constructor is returned; if
            // several match, each overwrites the last, so the final one in name order wins.
            Brand brand = new Brand();

            var data = from xBrand in App.XML_Brand.Elements("brand")
                       orderby xBrand.Element("name").Value
                       where (int)xBrand.Attribute("id") == brandID
                       select xBrand;

            foreach (var xBrand in data)
            {
                brand = new Brand(Convert.ToInt32(xBrand.Attribute("id").Value), xBrand.Element("name").Value, xBrand.Element("websiteURL").Value);
            }
            return brand;
        }




        public static Brand GetBrand(string brandName)
        {
            Brand brand = new Brand();

            var data = from xBrand in App.XML_Brand.Elements("brand")
                       orderby xBrand.Element("name").Value
                       where xBrand.Element("name").Value.Trim() == brandName.Trim()
                       select xBrand;

            foreach (var xBrand in data)
            {
                brand = new Brand(Convert.ToInt32(xBrand.Attribute("id").Value), xBrand.Element("name").Value, xBrand.Element("websiteURL").Value);
            }
            return brand;
        }



        public static Brand SaveBrand(Brand brand)
        {
            
            Brand newBrand = brand;

            // ID 0 means the brand is not yet stored, so a new element is added; any other ID
            // rewrites the element with that id, and an unknown ID changes nothing.
            if (brand.ID == 0)
            {
                int ID = GetNextID(App.XML_Brand);
                newBrand.ID = ID;

                // Added new brand
                XElement newElement = new XElement("brand",
                    new XAttribute("id", ID),
                    new XElement("name", (brand.Name + " ").PadRight(50)),
                    new XElement("websiteURL", (brand.WebsiteURL+ " ").PadRight(120))
                    );
                App.XML_Brand.Add(newElement);

            }
            else
            {
                var DataToUpdate = from p in App.XML_Brand.Elements("brand")
                                    where (int)p.Attribute("id") == brand.ID
                                   select p;

                foreach (var xBrand in DataToUpdate)
                {
                    // As for new elements, each value gets one trailing space and is padded to 50
                    // or 120 characters: a 10-character name becomes 11 characters plus 39 spaces,
                    // and longer values are not cut.
                    xBrand.SetElementValue("name", (brand.Name + " ").PadRight(50));
                    xBrand.SetElementValue("websiteURL", (brand.WebsiteURL+ " ").PadRight(120));
                }

            }

            return newBrand;
        }

        public static void DeleteBrand(Brand brand)
        {
            var results = from e in App.XML_Brand.Descendants("brand")
                          where (int)e.Attribute("id") == brand.ID
                          select e;
            // ToArray collects the matches first, so removing elements does not disturb the query
            // being enumerated.
            foreach (var item in results.ToArray())
            {
                item.Remove();
            }

            ProductDetailService.SetBrandtoNull(brand);
           
        }


        /// <summary>
        /// Returns next ID to be used as an id for a node being added to an XML document.
        /// </summary>
        /// <returns>Next ID to be used</returns>
        private static int GetNextID(XElement doc)
        {
            int retVal = 0;

            var numericIDs = from p in doc.Elements("brand") select p.Attribute("id");
            foreach (var a in numericIDs)
            {
                // Example: ids 2, 5 and 3 give 5, so 6 is returned; with no brand elements the
                // result is 1.
                if ((Convert.ToInt32(a.Value)) > retVal)
                    retVal = Convert.ToInt32(a.Value);
            }
            return retVal + 1;
        }


    }

}
