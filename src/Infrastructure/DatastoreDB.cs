/*
 * Builds the starting contents of six XML tables and moves those tables between isolated-storage
 * files and six static XElement fields on App. CreateTable maps a file name to one of six private
 * builders. Each builder returns a new XDocument whose rows link by id: product to subCategory
 * through subcategoryID, subCategory to category through categoryID, and the product detail row to
 * the other tables through its ID elements. OpenDatabase reads all six files into App, runs four
 * DAL queries against them and then writes backup copies of four tables. If any of that throws, it
 * falls back to RestoreDatabase, which reads the four backups plus the Category and SubCategory
 * files. CloseDatabase and MakeDatabaseBackup write only the ProductDetail, Brand, Retail and
 * Product fields, so this class reads the Category and SubCategory files but never writes them.
 */
using System;
using System.IO.IsolatedStorage;
using System.Xml.Linq;

namespace CosmeticCase.Infrastructure
{
    /// <summary>
    /// Holds no fields of its own; every loaded table lives in a static App field, so whichever
    /// method last assigned a field decides what the rest of the app sees.
    /// </summary>
    public static class DatastoreDB
    {
        /// <summary>
        /// This method populats dummy data in xml for when the app is started up the 1st time
        /// </summary>
        /// <param name="fileName"></param>
        /// <returns></returns>
        public static XDocument CreateTable(string fileName)
        {
            // Stays null when the file name matches no case, and that null is what the caller
            // receives; no exception is raised for an unknown name.
            XDocument newXDocument = null;

            // A string switch compares ordinally and is case-sensitive, so "Brand.xml" reaches
            // CreateBrandTable, while "brand.xml" or a name with a folder prefix matches nothing
            // and the method returns null.
            switch (fileName)
            {
                // Every call builds a brand-new document, so two calls for the same name give two
                // independent trees, and editing one never changes the other.
                case "Category.xml": { newXDocument = CreateCategoryTable(); break; }
                // The SubCategory rows refer to category ids and the Product rows refer to
                // subCategory ids, so these builders must keep their ids consistent with one
                // another for those links to resolve.
                case "SubCategory.xml": { newXDocument = CreateSubCategoryTable(); break; }
                case "Product.xml": { newXDocument = CreateProductTable(); break; }
                case "ProductDetail.xml": { newXDocument = CreateProductDetailTable(); break; }
                case "Brand.xml": { newXDocument = CreateBrandTable(); break; }
                case "Retail.xml": { newXDocument = CreateRetailTable(); break; }
            }

            // The caller gets a whole document. The root element that App fields hold elsewhere in
            // this class is its Root, for example the categories or products element.
            return newXDocument;
        }

        #region Populate Dummy Data
        /// <summary>
        /// Builds the categories root with four category rows, ids 1 to 4, each carrying its id as
        /// an attribute and its name as a child element; these ids are the values that the
        /// categoryID elements in CreateSubCategoryTable point at.
        /// </summary>
        private static XDocument CreateCategoryTable()
        {
            // The XDeclaration belongs to the XDocument only; if such a document is saved and
            // later read through XElement.Load, as OpenDatabase does, the parser consumes the
            // declaration and only the root element is kept.
            XDocument newXDocument = new XDocument(
                new XDeclaration("1.0", "utf-8", "yes"),

                new XElement("categories",
                        new XElement("category",
                        new XAttribute("id", 1),
                            new XElement("name", "Body and Bath")
                            ),

                        new XElement("category",
                        new XAttribute("id", 2),
                            new XElement("name", "Hair Care")
                            ),

                         new XElement("category",
                        new XAttribute("id", 3),
                            new XElement("name", "Makeup")
                            ),

                         new XElement("category",
                        new XAttribute("id", 4),
                            new XElement("name", "Skin Care")
                            )
                )

            );

            // Nothing is cached in a static field, so each CreateTable call for this name repeats
            // the full construction.
            return newXDocument;
        }

        /// <summary>
        /// Builds thirteen subCategory rows, each with an id attribute and a categoryID child
        /// naming its parent category. Names repeat across categories, so only the id tells rows
        /// apart: subCategory 5 "Body" sits under category 3 (Makeup), while subCategory 10 "Body"
        /// sits under category 4 (Skin Care).
        /// </summary>
        private static XDocument CreateSubCategoryTable()
        {
            // Rows are grouped by parent in ascending id order. Category 1 owns ids 1 to 3,
            // category 2 owns only id 4, category 3 owns ids 5 to 9, and category 4 owns ids 10 to
            // 13, so every category id from CreateCategoryTable has at least one subCategory.
            XDocument newXDocument = new XDocument(
                new XDeclaration("1.0", "utf-8", "yes"),

                new XElement("subCategories",
                        new XElement("subCategory",
                        new XAttribute("id", 1),
                            new XElement("categoryID", 1),
                            new XElement("name", "Body")
                            ),

                        new XElement("subCategory",
                        new XAttribute("id", 2),
                            new XElement("categoryID", 1),
                            new XElement("name", "Feet")
                            ),

                         new XElement("subCategory",
                        new XAttribute("id", 3),
                            new XElement("categoryID", 1),
                            new XElement("name", "Hands")
                            ),

                         new XElement("subCategory",
                        new XAttribute("id", 4),
                            new XElement("categoryID", 2),
                            new XElement("name", "Hair")
                            ),

                         new XElement("subCategory",
                        new XAttribute("id", 5),
                            new XElement("categoryID", 3),
                            new XElement("name", "Body")
                            ),

                         new XElement("subCategory",
                        new XAttribute("id", 6),
                            new XElement("categoryID", 3),
                            new XElement("name", "Eyes")
                            ),

                         new XElement("subCategory",
                        new XAttribute("id", 7),
                            new XElement("categoryID", 3),
                            new XElement("name", "Face")
                            ),

                         new XElement("subCategory",
                        new XAttribute("id", 8),
                            new XElement("categoryID", 3),
                            new XElement("name", "Lips")
                            ),

                         new XElement("subCategory",
                        new XAttribute("id", 9),
                            new XElement("categoryID", 3),
                            new XElement("name", "Nails")
                            ),

                        new XElement("subCategory",
                        new XAttribute("id", 10),
                            new XElement("categoryID", 4),
                            new XElement("name", "Body")
                            ),

                        new XElement("subCategory",
                        new XAttribute("id", 11),
                            new XElement("categoryID", 4),
                            new XElement("name", "Face")
                            ),

                         new XElement("subCategory",
                        new XAttribute("id", 12),
                            new XElement("categoryID", 4),
                            new XElement("name", "Hands")
                            ),

                         new XElement("subCategory",
                        new XAttribute("id", 13),
                            new XElement("categoryID", 4),
                            new XElement("name", "Lips")
                            )
                )

            );

            return newXDocument;
        }

        /// <summary>
        /// Builds the product rows, each with an id attribute, a subcategoryID child and a name.
        /// The child is spelled subcategoryID with a lower-case c, unlike the subCategories root;
        /// XML names are case-sensitive, so readers must use this exact spelling. Trace: product 19
        /// "Shampoo" has subcategoryID 4, subCategory 4 is "Hair" with categoryID 2, and category 2
        /// is "Hair Care".
        /// </summary>
        private static XDocument CreateProductTable()
        {
            // Ids run 1 to 86 in order and end with one row whose id is 99999. Rows are not sorted
            // by subcategory: subcategory 11 products (54 to 63) come before subcategory 10
            // products (64 to 68), and subcategory 4 appears at 19 to 23 and again at 75 to 86 and
            // 99999, eighteen rows in all. Names also repeat, for example "Bronzer" is product 34
            // under subcategory 7 and product 55 under subcategory 11, so a lookup by name alone
            // can match more than one row.
            XDocument newXDocument = new XDocument(
                new XDeclaration("1.0", "utf-8", "yes"),
                new XElement("products",
                        new XElement("product",
                        new XAttribute("id", 1),
                            new XElement("subcategoryID", 1),
                            new XElement("name", "Body Wash")
                        ),

                        new XElement("product",
                        new XAttribute("id", 2),
                            new XElement("subcategoryID", 1),
                            new XElement("name", "Body Lotion")
                        ),

                        new XElement("product",
                        new XAttribute("id", 3),
                            new XElement("subcategoryID", 1),
                            new XElement("name", "Body Treatment")
                        ),

                        new XElement("product",
                        new XAttribute("id", 4),
                            new XElement("subcategoryID", 1),
                            new XElement("name", "Bar Soap")
                        ),

                        new XElement("product",
                        new XAttribute("id", 5),
                            new XElement("subcategoryID", 1),
                            new XElement("name", "Body Butter")
                        ),

                        new XElement("product",
                        new XAttribute("id", 6),
                            new XElement("subcategoryID", 1),
                            new XElement("name", "Body Cream")
                        ),

                        new XElement("product",
                        new XAttribute("id", 7),
                            new XElement("subcategoryID", 1),
                            new XElement("name", "Body Scrub")
                        ),

                        new XElement("product",
                        new XAttribute("id", 8),
                            new XElement("subcategoryID", 1),
                            new XElement("name", "Bubble Bath")
                        ),

                        new XElement("product",
                        new XAttribute("id", 9),
                            new XElement("subcategoryID", 1),
                            new XElement("name", "Shower Gel")
                        ),

                        new XElement("product",
                        new XAttribute("id", 10),
                            new XElement("subcategoryID", 1),
                            new XElement("name", "Eau De Toilette")
                        ),

                        new XElement("product",
                        new XAttribute("id", 11),
                            new XElement("subcategoryID", 1),
                            new XElement("name", "Hair Removal")
                        ),

                        new XElement("product",
                        new XAttribute("id", 12),
                            new XElement("subcategoryID", 2),
                            new XElement("name", "Foot Lotion")
                        ),

                        new XElement("product",
                        new XAttribute("id", 13),
                            new XElement("subcategoryID", 2),
                            new XElement("name", "Foot Cream")
                        ),

                        new XElement("product",
                        new XAttribute("id", 14),
                            new XElement("subcategoryID", 3),
                            new XElement("name", "Hand Lotion")
                        ),

                        new XElement("product",
                        new XAttribute("id", 15),
                            new XElement("subcategoryID", 3),
                            new XElement("name", "Hand Cream")
                        ),

                        new XElement("product",
                        new XAttribute("id", 16),
                            new XElement("subcategoryID", 3),
                            new XElement("name", "Hand Washes")
                        ),

                        new XElement("product",
                        new XAttribute("id", 17),
                            new XElement("subcategoryID", 3),
                            new XElement("name", "Anti-bacterial Hand Soap")
                        ),

                        new XElement("product",
                        new XAttribute("id", 18),
                            new XElement("subcategoryID", 3),
                            new XElement("name", "Anti-bacterial Waterless Sanitizer")
                        ),

                        new XElement("product",
                        new XAttribute("id", 19),
                            new XElement("subcategoryID", 4),
                            new XElement("name", "Shampoo")
                        ),

                        new XElement("product",
                        new XAttribute("id", 20),
                            new XElement("subcategoryID", 4),
                            new XElement("name", "Conditioner")
                        ),

                        new XElement("product",
                        new XAttribute("id", 21),
                            new XElement("subcategoryID", 4),
                            new XElement("name", "Hair Treatment")
                        ),

                        new XElement("product",
                        new XAttribute("id", 22),
                            new XElement("subcategoryID", 4),
                            new XElement("name", "Gel")
                        ),

                        new XElement("product",
                        new XAttribute("id", 23),
                            new XElement("subcategoryID", 4),
                            new XElement("name", "Hair Color")
                        ),

                        new XElement("product",
                        new XAttribute("id", 24),
                            new XElement("subcategoryID", 5),
                            new XElement("name", "Body Makeup")
                        ),

                        new XElement("product",
                        new XAttribute("id", 25),
                            new XElement("subcategoryID", 5),
                            new XElement("name", "Self Tanner")
                        ),

                        new XElement("product",
                        new XAttribute("id", 26),
                            new XElement("subcategoryID", 5),
                            new XElement("name", "Shimmer")
                        ),

                        new XElement("product",
                        new XAttribute("id", 27),
                            new XElement("subcategoryID", 6),
                            new XElement("name", "Eyebrow")
                        ),

                        new XElement("product",
                        new XAttribute("id", 28),
                            new XElement("subcategoryID", 6),
                            new XElement("name", "Eyelashes")
                        ),

                        new XElement("product",
                        new XAttribute("id", 29),
                            new XElement("subcategoryID", 6),
                            new XElement("name", "Eyeliner")
                        ),

                        new XElement("product",
                        new XAttribute("id", 30),
                            new XElement("subcategoryID", 6),
                            new XElement("name", "Eye Makeup Remover")
                        ),

                        new XElement("product",
                        new XAttribute("id", 31),
                            new XElement("subcategoryID", 6),
                            new XElement("name", "Eyeshadow")
                        ),

                        new XElement("product",
                        new XAttribute("id", 32),
                            new XElement("subcategoryID", 6),
                            new XElement("name", "Eyeshadow Primer")
                        ),

                        new XElement("product",
                        new XAttribute("id", 33),
                            new XElement("subcategoryID", 6),
                            new XElement("name", "Mascara")
                        ),

                        new XElement("product",
                        new XAttribute("id", 34),
                            new XElement("subcategoryID", 7),
                            new XElement("name", "Bronzer")
                        ),

                        new XElement("product",
                        new XAttribute("id", 35),
                            new XElement("subcategoryID", 7),
                            new XElement("name", "Concealer")
                        ),

                        new XElement("product",
                        new XAttribute("id", 36),
                            new XElement("subcategoryID", 7),
                            new XElement("name", "Foundation")
                        ),

                        new XElement("product",
                        new XAttribute("id", 37),
                            new XElement("subcategoryID", 7),
                            new XElement("name", "Makeup Remover")
                        ),

                        new XElement("product",
                        new XAttribute("id", 38),
                            new XElement("subcategoryID", 7),
                            new XElement("name", "Powder")
                        ),

                        new XElement("product",
                        new XAttribute("id", 39),
                            new XElement("subcategoryID", 7),
                            new XElement("name", "Primer")
                        ),

                        new XElement("product",
                        new XAttribute("id", 40),
                            new XElement("subcategoryID", 7),
                            new XElement("name", "Shimmer")
                        ),

                        new XElement("product",
                        new XAttribute("id", 41),
                            new XElement("subcategoryID", 7),
                            new XElement("name", "Shine Control")
                        ),

                        new XElement("product",
                        new XAttribute("id", 42),
                            new XElement("subcategoryID", 7),
                            new XElement("name", "Tinted Moisturizer")
                        ),

                        new XElement("product",
                        new XAttribute("id", 43),
                            new XElement("subcategoryID", 7),
                            new XElement("name", "Blush")
                        ),

                        new XElement("product",
                        new XAttribute("id", 44),
                            new XElement("subcategoryID", 8),
                            new XElement("name", "Lip Color")
                        ),

                        new XElement("product",
                        new XAttribute("id", 45),
                            new XElement("subcategoryID", 8),
                            new XElement("name", "Lip Stain")
                        ),

                        new XElement("product",
                        new XAttribute("id", 46),
                            new XElement("subcategoryID", 8),
                            new XElement("name", "Lip Gloss")
                        ),

                        new XElement("product",
                        new XAttribute("id", 47),
                            new XElement("subcategoryID", 8),
                            new XElement("name", "Lip Liner")
                        ),

                        new XElement("product",
                        new XAttribute("id", 48),
                            new XElement("subcategoryID", 8),
                            new XElement("name", "Lip Plumper")
                        ),

                        new XElement("product",
                        new XAttribute("id", 49),
                            new XElement("subcategoryID", 8),
                            new XElement("name", "Lipstick")
                        ),
                        
                        new XElement("product",
                        new XAttribute("id", 50),
                            new XElement("subcategoryID", 9),
                            new XElement("name", "Nail Polish")
                        ),

                        new XElement("product",
                        new XAttribute("id", 51),
                            new XElement("subcategoryID", 9),
                            new XElement("name", "Nail Treatment")
                        ),

                        new XElement("product",
                        new XAttribute("id", 52),
                            new XElement("subcategoryID", 9),
                            new XElement("name", "Nail Remover")
                        ),

                        new XElement("product",
                        new XAttribute("id", 53),
                            new XElement("subcategoryID", 9),
                            new XElement("name", "Artificial Nails")
                        ),

                        new XElement("product",
                        new XAttribute("id", 54),
                            new XElement("subcategoryID", 11),
                            new XElement("name", "After Sun")
                        ),

                        new XElement("product",
                        new XAttribute("id", 55),
                            new XElement("subcategoryID", 11),
                            new XElement("name", "Bronzer")
                        ),

                        new XElement("product",
                        new XAttribute("id", 56),
                            new XElement("subcategoryID", 11),
                            new XElement("name", "Self Tanning")
                        ),

                        new XElement("product",
                        new XAttribute("id", 57),
                            new XElement("subcategoryID", 11),
                            new XElement("name", "Sunscreen")
                        ),

                        new XElement("product",
                        new XAttribute("id", 58),
                            new XElement("subcategoryID", 11),
                            new XElement("name", "Moisturizer")
                        ),

                        new XElement("product",
                        new XAttribute("id", 59),
                            new XElement("subcategoryID", 11),
                            new XElement("name", "Toner")
                        ),

                        new XElement("product",
                        new XAttribute("id", 60),
                            new XElement("subcategoryID", 11),
                            new XElement("name", "Facial Mist")
                        ),

                        new XElement("product",
                        new XAttribute("id", 61),
                            new XElement("subcategoryID", 11),
                            new XElement("name", "Mask")
                        ),

                        new XElement("product",
                        new XAttribute("id", 62),
                            new XElement("subcategoryID", 11),
                            new XElement("name", "Peel")
                        ),

                        new XElement("product",
                        new XAttribute("id", 63),
                            new XElement("subcategoryID", 11),
                            new XElement("name", "Eye Care")
                        ),

                        new XElement("product",
                        new XAttribute("id", 64),
                            new XElement("subcategoryID", 10),
                            new XElement("name", "Exfoliant")
                        ),

                        new XElement("product",
                        new XAttribute("id", 65),
                            new XElement("subcategoryID", 10),
                            new XElement("name", "Scrub")
                        ),

                        new XElement("product",
                        new XAttribute("id", 66),
                            new XElement("subcategoryID", 10),
                            new XElement("name", "Cleanser")
                        ),

                        new XElement("product",
                        new XAttribute("id", 67),
                            new XElement("subcategoryID", 10),
                            new XElement("name", "Eye Treatment")
                        ),

                        new XElement("product",
                        new XAttribute("id", 68),
                            new XElement("subcategoryID", 10),
                            new XElement("name", "Night Treatment")
                        ),

                        new XElement("product",
                        new XAttribute("id", 69),
                            new XElement("subcategoryID", 12),
                            new XElement("name", "Hand Moisturizer")
                        ),

                        new XElement("product",
                        new XAttribute("id", 70),
                            new XElement("subcategoryID", 12),
                            new XElement("name", "Hand Treatment")
                        ),

                        new XElement("product",
                        new XAttribute("id", 71),
                            new XElement("subcategoryID", 13),
                            new XElement("name", "Balm")
                        ),

                        new XElement("product",
                        new XAttribute("id", 72),
                            new XElement("subcategoryID", 13),
                            new XElement("name", "Exfoliant")
                        ),

                        new XElement("product",
                        new XAttribute("id", 73),
                            new XElement("subcategoryID", 13),
                            new XElement("name", "Plumper")
                        ),

                        new XElement("product",
                        new XAttribute("id", 74),
                            new XElement("subcategoryID", 13),
                            new XElement("name", "Lip Treatment")
                        ),

                        new XElement("product",
                        new XAttribute("id", 75),
                            new XElement("subcategoryID", 4),
                            new XElement("name", "Styling Lotion")
                        ),

                        new XElement("product",
                        new XAttribute("id", 76),
                            new XElement("subcategoryID", 4),
                            new XElement("name", "Styling Creme")
                        ),

                        new XElement("product",
                        new XAttribute("id", 77),
                            new XElement("subcategoryID", 4),
                            new XElement("name", "Hair Spray")
                        ),

                        new XElement("product",
                        new XAttribute("id", 78),
                            new XElement("subcategoryID", 4),
                            new XElement("name", "Thickening Spray")
                        ),

                        new XElement("product",
                        new XAttribute("id", 79),
                            new XElement("subcategoryID", 4),
                            new XElement("name", "Brilliantine")
                        ),

                        new XElement("product",
                        new XAttribute("id", 80),
                            new XElement("subcategoryID", 4),
                            new XElement("name", "Styling Wax")
                        ),

                        new XElement("product",
                        new XAttribute("id", 81),
                            new XElement("subcategoryID", 4),
                            new XElement("name", "Shine")
                        ),

                        new XElement("product",
                        new XAttribute("id", 82),
                            new XElement("subcategoryID", 4),
                            new XElement("name", "Curls/Waves")
                        ),

                        new XElement("product",
                        new XAttribute("id", 83),
                            new XElement("subcategoryID", 4),
                            new XElement("name", "Smoothing")
                        ),

                        new XElement("product",
                        new XAttribute("id", 84),
                            new XElement("subcategoryID", 4),
                            new XElement("name", "Volume")
                        ),

                        new XElement("product",
                        new XAttribute("id", 85),
                            new XElement("subcategoryID", 4),
                            new XElement("name", "Prep")
                        ),

                        new XElement("product",
                        new XAttribute("id", 86),
                            new XElement("subcategoryID", 4),
                            new XElement("name", "Texture/Define")
                        ),

                        new XElement("product",
                        new XAttribute("id", 99999),
                            new XElement("subcategoryID", 4),
                            new XElement("name", "Straigthening")
                        )
                )
            );

            // Every subcategory id from 1 to 13 is used by at least one product in this document,
            // so no subCategory built above is left without products.
            return newXDocument;
        }

        /// <summary>
        /// Builds a brands root with exactly one brand row: id as an attribute, and name and
        /// websiteURL as child elements. The one product detail row built in
        /// CreateProductDetailTable has brandID 0, which matches no brand here because the only
        /// brand id is 9999.
        /// </summary>
        private static XDocument CreateBrandTable()
        {
            // Integer arguments to XAttribute and XElement are stored as their decimal text, so
            // this id reads back as the string "9999", and a reader must convert it before
            // comparing it with a number.
            XDocument newXDocument = new XDocument(
                new XDeclaration("1.0", "utf-8", "yes"),

                new XElement("brands",
                        new XElement("brand",
                        new XAttribute("id", 9999),
                            new XElement("name", "b$"),
                            new XElement("websiteURL", "x")
                            )
                )

            );

            // With a single row, code that lists brands from a freshly built table sees exactly
            // one entry.
            return newXDocument;
        }

        /// <summary>
        /// Builds a retails root with exactly one retail row. It carries an id attribute and nine
        /// child elements: name, phoneNbr, websiteURL, addrLine1, addrLine2, city, state, zipcode
        /// and gpsCordinate. As with brands, the product detail row's retailID of 0 matches no
        /// retail id here.
        /// </summary>
        private static XDocument CreateRetailTable()
        {
            // phoneNbr, zipcode and gpsCordinate are given integers, which become element text
            // such as "99" and "9"; the other children are given strings, which are stored as
            // written. The child name gpsCordinate is spelled as shown, and readers must match it
            // exactly.
            XDocument newXDocument = new XDocument(
                new XDeclaration("1.0", "utf-8", "yes"),

                new XElement("retails",
                        new XElement("retail",
                        new XAttribute("id", 9999),
                            new XElement("name", "r$"),
                            new XElement("phoneNbr", 99),
                            new XElement("websiteURL", "x"),
                            new XElement("addrLine1", "x"),
                            new XElement("addrLine2", "x"),
                            new XElement("city", "x"),
                            new XElement("state", "x"),
                            new XElement("zipcode", 9),
                            new XElement("gpsCordinate", 9)
                            )
                )

            );

            return newXDocument;
        }

        /// <summary>
        /// Builds a productDetails root with exactly one productDetail row. Its id and its brandID,
        /// retailID, categoryID, subcategoryID and productID are all 0. Every id created by the
        /// other builders is 1 or higher, so this row joins to nothing in the starting tables.
        /// </summary>
        private static XDocument CreateProductDetailTable()
        {
            // shelfLife, price, color, size and image are created with no content, so they
            // serialize as empty elements; code that converts one of them to a number gets a
            // format exception until a value is written. details2 holds the text "3.4", not a
            // numeric value, so it likewise needs converting before any arithmetic.
            XDocument newXDocument = new XDocument(
                new XDeclaration("1.0", "utf-8", "yes"),

                new XElement("productDetails",
                        new XElement("productDetail",
                        new XAttribute("id", 0),
                            new XElement("brandID", 0),
                            new XElement("name", "p$"),
                            new XElement("purchaseDate", "2009-01-01"),
                            new XElement("shelfLife"),
                            new XElement("price"),
                            new XElement("color"),
                            new XElement("size"),
                            new XElement("details1", "style-prep smoother"),
                            new XElement("details2", "3.4"),
                            new XElement("image"),
                            new XElement("retailID", 0),
                            new XElement("categoryID", 0),
                            new XElement("subcategoryID", 0),
                            new XElement("productID", 0)
                            )
                )

            );

            return newXDocument;
        }
        #endregion Populate Dummy Data

        /// <summary>
        /// This function opens DB for read/write
        /// </summary>
        public static void OpenDatabase()
        {
            //if DB not exist or corrupt, create new one
            IsolatedStorageFileStream stream = null;
            // The stream variable is reused for each file in turn. Each XElement.Load reads its
            // whole file into memory, and the stream is closed before the next file is opened so
            // that CloseDatabase can write the files again.
            try
            {
                // The six tables load one after another, and each result is assigned to its App
                // field straight away. If Retail.xml fails to load, for example,
                // App.XML_ProductDetail and App.XML_Brand already hold the freshly read trees,
                // while App.XML_Retail and the rest keep their earlier values until the catch
                // block's RestoreDatabase call replaces them one by one.
                stream = Persist.LoadFromFile("ProductDetail.xml");
                App.XML_ProductDetail = XElement.Load(stream);
                stream.Dispose();

                stream = Persist.LoadFromFile("Brand.xml");
                App.XML_Brand = XElement.Load(stream);
                stream.Dispose();

                stream = Persist.LoadFromFile("Retail.xml");
                App.XML_Retail = XElement.Load(stream);
                stream.Dispose();

                // Product rows refer to SubCategory ids, which load after them, but nothing in
                // this method reads across tables before the DAL queries below, so the load order
                // among the six does not affect those links.
                stream = Persist.LoadFromFile("Product.xml");
                App.XML_Product = XElement.Load(stream);
                stream.Dispose();

                // This class writes no backup files for Category and SubCategory, so
                // RestoreDatabase rereads these same two files; a failure on either of them here
                // is followed by a second read of the same file during the restore.
                stream = Persist.LoadFromFile("Category.xml");
                App.XML_Category = XElement.Load(stream);
                stream.Dispose();

                stream = Persist.LoadFromFile("SubCategory.xml");
                App.XML_SubCategory = XElement.Load(stream);
                stream.Dispose();


                // query some data to make sure db exist
                DAL.ProductDetailService.GetProductDetailsByCategory(1);
                // The query results are discarded; only whether a call throws matters, and a throw
                // here is handled exactly like a failed load: the catch runs and the tables are
                // restored from backup.
                DAL.ProductService.GetProducts();
                DAL.BrandService.GetBrands();
                // The backup call below is reached only after all six loads and all four queries
                // have returned, so backups are written only from data that got this far. If the
                // backup write itself throws, the catch also runs the restore.
                DAL.RetailService.GetRetails();

                //backup database to start off
                DatastoreDB.MakeDatabaseBackup();
            }
            catch (Exception)
            {
                //if db not exist or corrupt restore from backup
                if (stream != null)
                    stream.Dispose();
                // RestoreDatabase has no catch of its own, so if a backup file is also unreadable,
                // its exception leaves OpenDatabase from inside this catch block, after the
                // finally clause runs.
                DatastoreDB.RestoreDatabase();
            }
            finally
            {
                // Disposing a stream twice is harmless, so the last one is disposed here again.
                if (stream != null)
                    stream.Dispose();
            }
        }

        /// <summary>
        /// This method closes DB and persist DB to device storage
        /// </summary>
        public static void CloseDatabase()
        {
            //Persist the lists to device storage
            Persist.SaveToFile(App.XML_ProductDetail, "ProductDetail.xml");
            // These saves follow the ProductDetail save above in sequence, with no exception
            // handling. A failure on one file leaves the files after it unwritten, while earlier
            // ones are already saved. Changes made in memory to App.XML_Category or
            // App.XML_SubCategory are not written by this method.
            Persist.SaveToFile(App.XML_Brand, "Brand.xml");
            Persist.SaveToFile(App.XML_Retail, "Retail.xml");
            Persist.SaveToFile(App.XML_Product, "Product.xml");
        }

        /// <summary>
        /// This method creates backup for all 4 DB
        /// </summary>
        public static void MakeDatabaseBackup()
        {
            //Persist the lists to device storage
            Persist.SaveToFile(App.XML_ProductDetail, "ProductDetail_BK.xml");
            // Each backup name is the main name with "_BK" inserted before ".xml", and
            // RestoreDatabase reads exactly these four names; a name changed here must be changed
            // there too, or the restore opens a different file. As in CloseDatabase, the Category
            // and SubCategory tables are not written.
            Persist.SaveToFile(App.XML_Brand, "Brand_BK.xml");
            Persist.SaveToFile(App.XML_Retail, "Retail_BK.xml");
            // OpenDatabase calls this after every successful load, so each normal start replaces
            // the previous backups with the data just read and queried.
            Persist.SaveToFile(App.XML_Product, "Product_BK.xml");
        }

        /// <summary>
        /// This method restores 4 DB and into 4 global variable in App.cs
        /// </summary>
        public static void RestoreDatabase()
        {
            // Declared outside the try so that the finally clause can reach whichever stream was
            // opened last. With no catch, any load failure goes to the caller after the finally
            // runs, and App fields already assigned from earlier files in the sequence keep their
            // newly loaded values.
            IsolatedStorageFileStream stream = null;

            try
            {
                //Read 4 of our lists from file into global objects

                stream = Persist.LoadFromFile("ProductDetail_BK.xml");
                // Each backup is read into the same App field that OpenDatabase fills from the
                // main file, so after a successful restore the rest of the app sees the backup
                // data exactly as if it had been loaded normally.
                App.XML_ProductDetail = XElement.Load(stream);
                stream.Dispose();

                stream = Persist.LoadFromFile("Brand_BK.xml");
                App.XML_Brand = XElement.Load(stream);
                stream.Dispose();

                stream = Persist.LoadFromFile("Retail_BK.xml");
                App.XML_Retail = XElement.Load(stream);
                stream.Dispose();

                stream = Persist.LoadFromFile("Product_BK.xml");
                App.XML_Product = XElement.Load(stream);
                stream.Dispose();

                //read Category & SubCategory xml file and load into global variables

                stream = Persist.LoadFromFile("Category.xml");
                // Category and SubCategory come from the main files, because MakeDatabaseBackup
                // writes no backup of them.
                App.XML_Category = XElement.Load(stream);
                stream.Dispose();

                stream = Persist.LoadFromFile("SubCategory.xml");
                // After this assignment, all six App fields have been set by this call; on
                // success, both the Dispose on the next line and the one in the finally clause
                // run.
                App.XML_SubCategory = XElement.Load(stream);

                stream.Dispose();
            }
            finally
            {
                // A load that throws leaves its stream open; it is closed here. Disposing a stream
                // twice is harmless.
                if (stream != null)
                    stream.Dispose();
            }
        }
    }
}
