/*
 * Reads, creates, updates and deletes product-detail records kept as productDetail elements under
 * the in-memory App.XML_ProductDetail element, and manages the JPEG images those records point to.
 * Readers run LINQ to XML queries sorted by name, then build ProductDetail objects by looking up
 * brand, retail, category, subcategory and product through their own services and the bitmap
 * through App.DictionaryProductImages. Writers pad text fields with trailing spaces, so readers
 * trim values such as the image file name before comparing them or using them as cache keys.
 * Images sit in isolated storage under names built from a counter kept in Image.xml. A reader
 * attaches a bitmap only if its file name is already in the cache, which GetProductImages and
 * SaveProductImage fill.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using System.IO.IsolatedStorage;
using System.IO;
using System.Windows.Media.Imaging;
using Microsoft.Phone;
using CosmeticCase.Infrastructure;

namespace CosmeticCase.DAL
{
    /// <summary>
    /// Holds no state of its own: every method reads or changes the shared App.XML_ProductDetail
    /// tree or App.DictionaryProductImages, so changes made here are seen at once by any other code
    /// using them.
    /// </summary>
    public static class ProductDetailService
    {
        /// <summary>
        /// Returns one record by its id attribute, or a blank ProductDetail when no element has
        /// that id.
        /// </summary>
        public static ProductDetail GetProductDetailByProductDetailID(int productDetailID)
        {
            // The cast of the id attribute to int throws if an element has no id attribute; the
            // orderby only matters if several elements share an id.
            IEnumerable<XElement> doc = from xProduct in App.XML_ProductDetail.Elements("productDetail")
                                        where (int)xProduct.Attribute("id") == productDetailID
                                        orderby xProduct.Element("name").Value
                                        select xProduct;

            return GetProductDetail(doc);
        }

        /// <summary>
        /// Looks a record up by its image file name; both sides are trimmed because stored names
        /// carry padding, e.g. "ProductImages7" is stored as "ProductImages7 " padded to 20
        /// characters.
        /// </summary>
        public static ProductDetail GetProductDetailByFileName(string fileName)
        {
            IEnumerable<XElement> doc = from xProduct in App.XML_ProductDetail.Elements("productDetail")
                                        where xProduct.Element("image").Value.Trim() == fileName.Trim()
                                        orderby xProduct.Element("name").Value
                                        select xProduct;

            return GetProductDetail(doc);
        }

        /// <summary>
        /// Builds the record from the query results; each pass overwrites productDetail, so with
        /// several matches the last one in name order wins, and with none the blank object from the
        /// constructor comes back.
        /// </summary>
        private static ProductDetail GetProductDetail(IEnumerable<XElement> xElements)
        {
            ProductDetail productDetail = new ProductDetail();
            foreach (var p in xElements)
            {
                // Convert.ToInt32 accepts trailing white space, so IDs padded by
                // SaveProductDetail, such as brandID "12   ", still parse.
                Category category = CategoryService.GetCategory(Convert.ToInt32(p.Element("categoryID").Value));
                SubCategory subCategory = SubCategoryService.GetSubCategory(Convert.ToInt32(p.Element("subcategoryID").Value));
                Product product = ProductService.GetProduct(Convert.ToInt32(p.Element("productID").Value));
                Brand brand = BrandService.GetBrand(Convert.ToInt32(p.Element("brandID").Value));
                Retail retail = RetailService.GetRetail(Convert.ToInt32(p.Element("retailID").Value));

                string fileName = p.Element("image").Value.Trim();
                ProductImage productImage;
                // Only a file name already loaded into the cache gets its bitmap; a blank image
                // element trims to an empty string, which does not match a cache key filled from
                // file names, so it falls to the empty ProductImage below.
                if (App.DictionaryProductImages.ContainsKey(fileName))
                {
                    WriteableBitmap writableBitmap = (WriteableBitmap)App.DictionaryProductImages[p.Element("image").Value.Trim()];
                    productImage = new ProductImage(p.Element("image").Value.Trim(), writableBitmap);
                }
                else
                {
                    productImage = new ProductImage();
                }

                // Name, details1 and details2 are passed as stored here, trailing padding
                // included, unlike GetProductDetailsByCategory, which trims them.
                productDetail = new ProductDetail(Convert.ToInt32(p.Attribute("id").Value),
                                        brand,
                                        p.Element("name").Value,
                                        Convert.ToDateTime(p.Element("purchaseDate").Value),
                                            Convert.ToInt32(p.Element("shelfLife").Value),
                                            Convert.ToDecimal(p.Element("price").Value),
                                            p.Element("color").Value,
                                            p.Element("size").Value,
                                            p.Element("details1").Value,
                                            p.Element("details2").Value,
                                            productImage,
                                            retail,
                                            category,
                                            subCategory,
                                            product);
            }

            return productDetail;

        }

        /// <summary>
        /// Lists records of one category in name order; categoryID 0 means every record whose
        /// category is not 0, so records with category 0 never appear in either list.
        /// </summary>
        public static List<ProductDetail> GetProductDetailsByCategory(int categoryID)
        {
            List<ProductDetail> productDetails = new List<ProductDetail>();
            ProductDetail productDetail = new ProductDetail();
            IEnumerable<XElement> doc = null;
            if (categoryID == 0)
            {
                // The int cast on the categoryID element throws if a record lacks that element,
                // which stops the whole listing.
                doc = from xProduct in App.XML_ProductDetail.Elements("productDetail")
                      where (int)xProduct.Element("categoryID") != 0
                      orderby xProduct.Element("name").Value
                      select xProduct;
            }
            else
            {
                doc = from xProduct in App.XML_ProductDetail.Elements("productDetail")
                      where (int)xProduct.Element("categoryID") == categoryID
                      orderby xProduct.Element("name").Value
                      select xProduct;
            }

            // Same lookup and image steps as GetProductDetail, but every match is kept, so an
            // empty query gives an empty list rather than a blank record.
            foreach (var p in doc)
            {
                Product product = ProductService.GetProduct(Convert.ToInt32(p.Element("productID").Value));
                Category category = CategoryService.GetCategory(Convert.ToInt32(p.Element("categoryID").Value));
                SubCategory subCategory = SubCategoryService.GetSubCategory(Convert.ToInt32(p.Element("subcategoryID").Value));
                Brand brand = BrandService.GetBrand(Convert.ToInt32(p.Element("brandID").Value));
                Retail retail = RetailService.GetRetail(Convert.ToInt32(p.Element("retailID").Value));

                string fileName = p.Element("image").Value.Trim();
                ProductImage productImage;
                if (App.DictionaryProductImages.ContainsKey(fileName))
                {
                    WriteableBitmap writableBitmap = (WriteableBitmap)App.DictionaryProductImages[p.Element("image").Value.Trim()];
                    productImage = new ProductImage(p.Element("image").Value.Trim(), writableBitmap);
                }
                else
                {
                    productImage = new ProductImage();
                }

                productDetail = new ProductDetail(Convert.ToInt32(p.Attribute("id").Value),
                                        brand,
                                        p.Element("name").Value.Trim(),
                                        Convert.ToDateTime(p.Element("purchaseDate").Value),
                                            Convert.ToInt32(p.Element("shelfLife").Value),
                                            Convert.ToDecimal(p.Element("price").Value),
                                            p.Element("color").Value,
                                            p.Element("size").Value,
                                            p.Element("details1").Value.Trim(),
                                            p.Element("details2").Value.Trim(),
                                            productImage,
                                            retail,
                                            category,
                                            subCategory,
                                            product);
                // A new ProductDetail is built on every pass, so each list entry is a separate
                // object.
                productDetails.Add(productDetail);
            }
            return productDetails;
        }

        /// <summary>
        /// Counts records with a non-zero category, the same number GetProductCntByCategory(0)
        /// gives; the orderby does not change the count.
        /// </summary>
        public static int GetProductDetailsCount()
        {
            IEnumerable<XElement> doc = null;

            doc = from xProduct in App.XML_ProductDetail.Elements("productDetail")
                  where (int)xProduct.Element("categoryID") != 0
                  orderby xProduct.Element("name").Value
                  select xProduct;

            return doc.Count();
        }

        /// <summary>
        /// Returns every record using the given image file; only the product is looked up, while
        /// brand, retail, category, subcategory and image are left as new blank objects, so callers
        /// get IDs, text fields and product but no linked data.
        /// </summary>
        public static List<ProductDetail> GetProductDetailsByFileName(string fileName)
        {
            List<ProductDetail> productDetails = new List<ProductDetail>();
            ProductDetail productDetail = new ProductDetail();
            IEnumerable<XElement> doc = null;

            doc = from xProduct in App.XML_ProductDetail.Elements("productDetail")
                  where xProduct.Element("image").Value.Trim() == fileName.Trim()
                  orderby xProduct.Element("name").Value
                  select xProduct;

            foreach (var p in doc)
            {
                Product product = ProductService.GetProduct(Convert.ToInt32(p.Element("productID").Value));
                Category category = new Category();
                SubCategory subCategory = new SubCategory();
                Brand brand = new Brand();
                Retail retail = new Retail();
                ProductImage productImage = new ProductImage();

                productDetail = new ProductDetail(Convert.ToInt32(p.Attribute("id").Value),
                                        brand,
                                        p.Element("name").Value.Trim(),
                                        Convert.ToDateTime(p.Element("purchaseDate").Value),
                                            Convert.ToInt32(p.Element("shelfLife").Value),
                                            Convert.ToDecimal(p.Element("price").Value),
                                            p.Element("color").Value,
                                            p.Element("size").Value,
                                            p.Element("details1").Value.Trim(),
                                            p.Element("details2").Value.Trim(),
                                            productImage,
                                            retail,
                                            category,
                                            subCategory,
                                            product);
                productDetails.Add(productDetail);
            }

            return productDetails;
        }

        /// <summary>
        /// Counts matches by walking the query; the category rules match
        /// GetProductDetailsByCategory, so the count equals that list's length.
        /// </summary>
        public static int GetProductCntByCategory(int categoryID)
        {
            IEnumerable<XElement> doc = null;
            int cntProduct = 0;
            if (categoryID == 0)
            {
                doc = from xProduct in App.XML_ProductDetail.Elements("productDetail")
                      where (int)xProduct.Element("categoryID") != 0
                      orderby xProduct.Element("name").Value
                      select xProduct;
            }
            else
            {
                doc = from xProduct in App.XML_ProductDetail.Elements("productDetail")
                      where (int)xProduct.Element("categoryID") == categoryID
                      orderby xProduct.Element("name").Value
                      select xProduct;
            }

            foreach (var p in doc)
            {
                cntProduct = cntProduct + 1;
            }

            return cntProduct;
        }

        /// <summary>
        /// ID 0 marks a new record to add; any other ID updates the matching elements in place. The
        /// tree is changed only in memory; no file is written here.
        /// </summary>
        public static ProductDetail SaveProductDetail(ProductDetail productDetail)
        {
            // savedProductDetail is the same object as the argument, so the new ID set below is
            // also visible to the caller's reference.
            ProductDetail savedProductDetail = productDetail;

            int productDetailID;
            if (productDetail.ID == 0)
            {
                productDetailID = GetNextProductDetailID(App.XML_ProductDetail);

                savedProductDetail.ID = productDetailID;

                // Text is padded to fixed widths with a space added first, so a null Name becomes
                // a blank rather than throwing; e.g. "Red" in color becomes "Red " padded to 50
                // characters. PadRight never cuts longer values.
                XElement xml = new XElement("productDetail",
                    new XAttribute("id", productDetailID),
                    new XElement("brandID", productDetail.Brand.ID.ToString().PadRight(5)),
                    new XElement("name", (productDetail.Name + " ").PadRight(50)),
                    new XElement("purchaseDate", productDetail.PurchaseDate),
                    new XElement("shelfLife", productDetail.ShelfLife),
                    new XElement("price", productDetail.Price),
                    new XElement("image", (productDetail.ProductImage.FileName + " ").PadRight(20)),
                    new XElement("color", (productDetail.Color + " ").PadRight(50)),
                    new XElement("size", (productDetail.Size + " ").PadRight(10)),
                    new XElement("details1", (productDetail.Details1 + " ").PadRight(50)),
                    new XElement("details2", (productDetail.Details2 + " ").PadRight(130)),
                    new XElement("retailID", productDetail.Retail.ID),
                    new XElement("categoryID", productDetail.Category.ID),
                    new XElement("subcategoryID", productDetail.SubCategory.ID),
                    new XElement("productID", productDetail.Product.ID));

                App.XML_ProductDetail.Add(xml);
            }
            else
            {
                // If no element has this ID, the loop does nothing and the object is returned
                // unchanged, without being added.
                IEnumerable<XElement> productDetails =
                    from p in App.XML_ProductDetail.Elements("productDetail")
                    where (int)p.Attribute("id") == productDetail.ID
                    select p;
                // SetElementValue replaces each child's text, or adds the child if it is missing,
                // so older records gain any absent fields on update.
                foreach (XElement xml in productDetails)
                {
                    xml.SetElementValue("brandID", productDetail.Brand.ID.ToString().PadRight(5));
                    xml.SetElementValue("name", (productDetail.Name + " ").PadRight(50));
                    xml.SetElementValue("purchaseDate", productDetail.PurchaseDate);
                    xml.SetElementValue("shelfLife", productDetail.ShelfLife);
                    xml.SetElementValue("price", productDetail.Price);
                    xml.SetElementValue("image", (productDetail.ProductImage.FileName + " ").PadRight(20));
                    xml.SetElementValue("color", (productDetail.Color + " ").PadRight(50));
                    xml.SetElementValue("size", (productDetail.Size + " ").PadRight(10));
                    xml.SetElementValue("details1", (productDetail.Details1 + " ").PadRight(50));
                    xml.SetElementValue("details2", (productDetail.Details2 + " ").PadRight(130));
                    xml.SetElementValue("retailID", productDetail.Retail.ID);
                    xml.SetElementValue("categoryID", productDetail.Category.ID);
                    xml.SetElementValue("subcategoryID", productDetail.SubCategory.ID);
                    xml.SetElementValue("productID", productDetail.Product.ID);
                }
            }
            return savedProductDetail;
        }

        /// <summary>
        /// Removes every record with this ID; Descendants also finds productDetail elements nested
        /// deeper than the top level.
        /// </summary>
        public static void DeleteProductDetail(ProductDetail productDetail)
        {
            IEnumerable<XElement> productDetails =
                    from e in App.XML_ProductDetail.Descendants("productDetail")
                    where (int)e.Attribute("id") == productDetail.ID
                    select e;

            // ToArray takes the matches before any removal, because removing nodes while the lazy
            // query is still walking the tree could skip elements.
            foreach (XElement e in productDetails.ToArray())
            {
                e.Remove();
            }
        }

        /// <summary>
        /// Removes every record whose productID equals the product's ID, across the whole tree; the
        /// int cast throws for a record without a productID element.
        /// </summary>
        public static void DeleteProductDetails(Product product)
        {
            IEnumerable<XElement> productDetails =
                    from e in App.XML_ProductDetail.Descendants("productDetail")
                    where (int)e.Element("productID") == product.ID
                    select e;

            foreach (XElement e in productDetails.ToArray())
            {
                e.Remove();
            }
        }

        /// <summary>
        /// Rebuilds the image cache from storage: it is emptied first, then every file name from
        /// Persist.GetFileNames is decoded and added, so the cache holds exactly the files that
        /// decoded before any failure.
        /// </summary>
        public static List<ProductImage> GetProductImages()
        {
            List<ProductImage> productImages = new List<ProductImage>();

            App.DictionaryProductImages.Clear();

            List<string> fileNames = Persist.GetFileNames();
            foreach (string f in fileNames)
            {
                // A store and stream are opened per file and closed by the finally block before
                // the next file is read.
                IsolatedStorageFile isoStoreFile = IsolatedStorageFile.GetUserStoreForApplication();
                IsolatedStorageFileStream stream = isoStoreFile.OpenFile(f, System.IO.FileMode.Open, System.IO.FileAccess.Read);

                // A file that is not a readable JPEG stops the loop here, leaving the cache partly
                // filled; its stream and the store are closed either way.
                WriteableBitmap writeableBitmap;
                try
                {
                    writeableBitmap = PictureDecoder.DecodeJpeg(stream);
                }
                finally
                {
                    stream.Dispose();
                    isoStoreFile.Dispose();
                }

                productImages.Add(new ProductImage(f, writeableBitmap));
                // Dictionary.Add throws on a repeated key, so a file name listed twice stops the
                // loop after the list entry for it was added.
                App.DictionaryProductImages.Add(f, writeableBitmap);
            }
            return productImages;
        }

        /// <summary>
        /// Decodes the given picture, stores it as a 250 by 188 JPEG under a new numbered file
        /// name, and adds it to the cache; the XML records are not touched, so a caller must put
        /// the returned file name into a record and save it.
        /// </summary>
        public static ProductImage SaveProductImage(Stream stream)
        {
            IsolatedStorageFile isoStoreFile = IsolatedStorageFile.GetUserStoreForApplication();
            ProductImage productImage = null;

            // The counter in Image.xml is read and the new value written back before the image is
            // written, so a number is used up even if decoding fails; e.g. stored 6 gives ID 7,
            // Image.xml then holds 7, and the file is "ProductImages7".
            int productImageID = GetNextProductImageID("Image.xml");
            IncrementProductImageID(productImageID.ToString(), "Image.xml");

            string fileName = "ProductImages" + productImageID.ToString();
            // FileMode.Create overwrites any file already holding this name.
            IsolatedStorageFileStream fileStream = new IsolatedStorageFileStream(fileName, System.IO.FileMode.Create, isoStoreFile);

            WriteableBitmap writeableBitmap;
            try
            {
                BitmapImage imageOriginal = new BitmapImage();
                imageOriginal.SetSource(stream);

                writeableBitmap = new WriteableBitmap(imageOriginal);
                // Width 250, height 188, orientation 0 and JPEG quality 80; the bitmap is
                // stretched to that size whatever the source's proportions.
                writeableBitmap.SaveJpeg(fileStream, 250, 188, 0, 80);
            }
            finally
            {
                fileStream.Close();
                isoStoreFile.Dispose();
            }

            productImage = new ProductImage(fileName, writeableBitmap);
            // Adding throws if this file name is already cached, after the file has been written.
            App.DictionaryProductImages.Add(fileName, writeableBitmap);
            return productImage;
        }

        /// <summary>
        /// Deletes the image file first, so if DeleteFile throws, the records and cache stay
        /// unchanged; afterwards records using the file are blanked and the cache entry removed.
        /// </summary>
        public static void DeleteProductImage(ProductImage productImage)
        {
            IsolatedStorageFile isoStoreFile = IsolatedStorageFile.GetUserStoreForApplication();
            isoStoreFile.DeleteFile(productImage.FileName);
            SetProductImagetoNull(productImage);
            App.DictionaryProductImages.Remove(productImage.FileName);
        }

        public static void SetProductImagetoNull(ProductImage productImage)
        {
            // The string cast gives null for a missing image element, and the ?? keeps Trim from
            // failing on it.
            IEnumerable<XElement> imageFileNames =
                    from p in App.XML_ProductDetail.Elements("productDetail")
                    where ((string)p.Element("image") ?? string.Empty).Trim() == productImage.FileName.Trim()
                    select p;
            foreach (XElement xml in imageFileNames)
            {
                // A blank of 20 spaces keeps the field's usual width; trimmed, it is empty, so
                // readers attach an empty ProductImage.
                xml.SetElementValue("image", (" ").PadRight(20));
            }
        }

        /// <summary>
        /// Unlinks a brand from every record by writing "0" padded to 5; the stored value is
        /// trimmed first because SaveProductDetail pads brandID, e.g. "12   " matches brand 12.
        /// </summary>
        public static void SetBrandtoNull(Brand brand)
        {
            IEnumerable<XElement> productDetails =
                    from p in App.XML_ProductDetail.Elements("productDetail")
                    where ((string)p.Element("brandID") ?? string.Empty).Trim() == brand.ID.ToString()
                    select p;
            foreach (XElement xml in productDetails)
            {
                xml.SetElementValue("brandID", ("0").PadRight(5));
            }
        }

        /// <summary>
        /// Unlinks a retailer by writing "0" padded to 5; the comparison is exact, so it matches
        /// the bare values SaveProductDetail writes but not padded ones.
        /// </summary>
        public static void SetRetailtoNull(Retail retail)
        {
            IEnumerable<XElement> productDetails =
                    from p in App.XML_ProductDetail.Elements("productDetail")
                    where (string)p.Element("retailID") == retail.ID.ToString()
                    select p;
            foreach (XElement xml in productDetails)
            {
                xml.SetElementValue("retailID", ("0").PadRight(5));
            }
        }

        /// <summary>
        /// Finds the highest id and adds one: ids 3, 9 and 5 give 10, and an empty tree gives 1.
        /// Gaps left by deletions are not reused, but deleting the top id lets it be issued again.
        /// </summary>
        private static int GetNextProductDetailID(XElement doc)
        {
            int prodID = 0;
            IEnumerable<XAttribute> productIDs = from p in doc.Elements("productDetail")
                                                 select p.Attribute("id");
            foreach (XAttribute attribute in productIDs)
            {
                // Convert.ToInt32 throws on an id that is not a number, which stops the whole
                // save.
                if (Convert.ToInt32(attribute.Value) > prodID)
                {
                    prodID = Convert.ToInt32(attribute.Value);
                }
            }

            return prodID + 1;
        }

        /// <summary>
        /// Image.xml holds the last used image number as text; the next number is that value plus
        /// one.
        /// </summary>
        private static int GetNextProductImageID(string fileName)
        {
            return Convert.ToInt32(Persist.LoadFile(fileName)) + 1;
        }

        /// <summary>
        /// Writes the given text as the whole content of the file; the caller passes the new
        /// number, so the file always holds the last number used.
        /// </summary>
        private static void IncrementProductImageID(string content, string fileName)
        {
            Persist.SaveToFile(content, fileName);
        }

    }
}
