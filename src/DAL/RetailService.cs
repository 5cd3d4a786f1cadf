/*
 * Reads and edits retail records kept as "retail" elements under the in-memory App.XML_Retail
 * element, turning each into a Retail built from its id attribute and its name, phoneNbr and
 * websiteURL children. The lookups sort by raw name text and rebuild Retail objects from the
 * element text. SaveRetail either appends a new element with an id from GetNextID or rewrites the
 * matching elements in place, padding the stored text. DeleteRetail removes the matching elements
 * first and only then calls ProductDetailService. The methods in this file change only
 * App.XML_Retail and write nothing anywhere else.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using System.Windows;

namespace CosmeticCase.DAL
{
    public static class RetailService
    {
        public static List<Retail> GetRetails()
        {
            List<Retail> retails = new List<Retail>();
            // Skips the record whose id attribute is 9999; every other element needs name,
            // phoneNbr and websiteURL children, or reading Element(...).Value fails on the missing
            // child.
            var tempRetails = from xretail in App.XML_Retail.Elements("retail")
                              let xretailName = xretail.Element("name").Value
                              orderby xretailName
                              where !((int)xretail.Attribute("id") == 9999)
                              select xretail;

            Retail retail;
            foreach (var current in tempRetails)
            {
                retail = new Retail(Convert.ToInt32(current.Attribute("id").Value),
                                    current.Element("name").Value,
                                    current.Element("phoneNbr").Value,
                                    current.Element("websiteURL").Value);
                retails.Add(retail);
            }
            return retails;
        }

        public static Retail GetRetail(int RetailID)
        {
            Retail retail = new Retail();
            var queriedRetail = from xretail in App.XML_Retail.Elements("retail")
                                   let xretailName = xretail.Element("name").Value
                                   orderby xretailName
                                   where (int)xretail.Attribute("id") == RetailID
                                   select xretail;
            // If no element has this id, the blank Retail from the parameterless constructor is
            // returned; if several do, the loop keeps overwriting, so the last one in name order
            // wins.
            foreach (var current in queriedRetail)
            {
                retail = new Retail(Convert.ToInt32(current.Attribute("id").Value),
                                    current.Element("name").Value,
                                    current.Element("phoneNbr").Value,
                                    current.Element("websiteURL").Value);
            }
            return retail;
        }

        public static Retail GetRetail(string RetailName)
        {
            Retail retail = new Retail();
            // Both sides are trimmed, so the padding SaveRetail adds does not block a match: a
            // stored "Corner Shop" padded to 50 characters still matches a lookup for "Corner Shop
            // ".
            var queriedRetail = from xretail in App.XML_Retail.Elements("retail")
                                let xretailName = xretail.Element("name").Value
                                orderby xretailName
                                where xretail.Element("name").Value.Trim() == RetailName.Trim()
                                select xretail;
            foreach (var current in queriedRetail)
            {
                retail = new Retail(Convert.ToInt32(current.Attribute("id").Value),
                                    current.Element("name").Value,
                                    current.Element("phoneNbr").Value,
                                    current.Element("websiteURL").Value);
            }
            return retail;
        }

        public static Retail SaveRetail(Retail retail)
        {
            // Insert or update to XML database using this logic
            // if (retail.ID == 0) => Create retail
            // else => Update retail
            Retail returnRetail = retail;
            int retailID;
            // When no element carries this non-zero id, the update loop below changes nothing and
            // the retail is returned with its values as passed in.
            if (retail.ID == 0)
            {
                // Find new Retail ID
                retailID = GetNextID(App.XML_Retail);
                returnRetail.ID = retailID;
                
                // Each value gets a trailing space and is then padded to a fixed width: "Corner
                // Shop" (11 characters) becomes "Corner Shop " plus spaces up to 50. PadRight
                // never truncates, so longer values are stored whole.
                XElement newRetail = new XElement("retail",
                            new XAttribute("id", retailID),
                            new XElement("name", (retail.Name + " ").PadRight(50)),
                            new XElement("phoneNbr", (retail.PhoneNbr + " ").PadRight(50)),
                            new XElement("websiteURL", (retail.WebsiteURL + " ").PadRight(120)));
                App.XML_Retail.Add(newRetail);
            }
            else
            {
                // Update
                var updateRetail = from p in App.XML_Retail.Elements("retail")
                                   where (int)p.Attribute("id") == retail.ID
                                   select p;

                foreach (XElement current in updateRetail)
                {
                    current.SetElementValue("retailID", retail.ID);
                    current.SetElementValue("name", (retail.Name + " ").PadRight(50));
                    current.SetElementValue("phoneNbr", (retail.PhoneNbr + " ").PadRight(50));
                    current.SetElementValue("websiteURL", (retail.WebsiteURL + " ").PadRight(120));
                }
            }
            return returnRetail;
        }

        public static void DeleteRetail(Retail retail)
        {
            // Delete retails that match the passed in retailID
            var deleteRetail = from e in App.XML_Retail.Descendants("retail")
                              where (int)e.Attribute("id") == retail.ID
                              select e;

            // ToArray takes a snapshot of the matches first, because removing elements while the
            // deferred query is still walking the tree can skip some matches.
            foreach (var current in deleteRetail.ToArray())
            {
                current.Remove();
            }

            // Set the retail to null in the products 
            ProductDetailService.SetRetailtoNull(retail);
        }

        /// <summary>
        /// Returns one more than the largest id among the retail elements, or 1 when there are
        /// none; for example, ids 2, 5 and 3 give 6. Unlike GetRetails, this scan includes the
        /// id-9999 record, so when that record exists new ids come out as 10000 or higher.
        /// </summary>
        private static int GetNextID(XElement doc)
        {
            int Max = 0;
            var records = from p in doc.Elements("retail")
                          select p.Attribute("id");

            foreach (var current in records)
            {
                if (Convert.ToInt32(current.Value) > Max)
                    Max = Convert.ToInt32(current.Value);
            }
            return Max + 1;
        }
    }
}
