/*
 * Holds one owned product entry: its purchase date, shelf life in months, price, descriptive text,
 * and links to its brand, retail, category, subcategory, product and image objects. The
 * parameterless constructor fills every linked object with a new empty instance. The two full
 * constructors store their arguments as given; the shorter one leaves productImage null.
 * RefillDate is computed on each read from purchaseDate and shelfLife, and most string getters
 * trim what was stored.
 */
using System;

namespace CosmeticCase.DAL
{
    public class ProductDetail
    {
        private int id;
        /// <summary>
        /// Strings start as "" so the trimming getters work on a newly created instance.
        /// </summary>
        private string name = "";
        /// <summary>
        /// DateTime.Today is the local date at midnight; with the default shelfLife of 12 months, a
        /// new entry's RefillDate falls one year after today.
        /// </summary>
        private DateTime purchaseDate = DateTime.Today;
        private int shelfLife = 12;
        private string details1 = "";
        private string details2 = "";
        private string color = "";
        private string size = "";
        private decimal price;
        private Product product;
        private Brand brand;
        private Retail retail;
        private Category category;
        private SubCategory subCategory;
        private ProductImage productImage;

        /// <summary>
        /// Creating empty linked objects means code reading Brand, Retail, Category, SubCategory,
        /// Product or ProductImage on a default instance gets an object rather than null.
        /// </summary>
        public ProductDetail()
        {
            this.brand = new Brand();
            this.retail = new Retail();
            this.category = new Category();
            this.subCategory = new SubCategory();
            this.product = new Product();
            this.productImage = new ProductImage();
        }

        /// <summary>
        /// This overload takes no image, so ProductImage stays null, unlike on a
        /// default-constructed instance.
        /// </summary>
        public ProductDetail(int id, Brand brand, string name, DateTime purchaseDate, int shelfLife, decimal price, string color, string size,
            string details1, string details2, Retail retail, Category category, SubCategory subCategory, Product product)
        {
            this.id = id;
            this.brand = brand;
            this.name = name;
            this.purchaseDate = purchaseDate;
            this.shelfLife = shelfLife;
            this.price = price;
            this.details1 = details1;
            this.details2 = details2;
            this.color = color;
            this.size = size;
            this.retail = retail;
            this.category = category;
            this.subCategory = subCategory;
            this.product = product;
        }

        public ProductDetail(int id, Brand brand, string name, DateTime purchaseDate, int shelfLife, decimal price, string color, string size, 
            string details1, string details2, ProductImage productImage, Retail retail, Category category, SubCategory subCategory, Product product)
        {
            this.id = id;
            this.brand = brand;
            this.name = name;
            this.purchaseDate = purchaseDate;
            this.shelfLife = shelfLife;
            this.price = price;
            this.details1 = details1;
            this.details2 = details2;
            this.color = color;
            this.size = size;
            this.productImage = productImage;
            this.retail = retail;
            this.category = category;
            this.subCategory = subCategory;
            this.product = product;
        }

        public int ID
        {
            get { return id; }
            set { id = value; }
        }
        public Brand Brand
        {
            get { return brand; }
            set { brand = value; }
        }
        /// <summary>
        /// The setter stores the value raw and the getter trims it, so a name stored with trailing
        /// padding reads back without it.
        /// </summary>
        public string Name
        {
            get { return name.Trim(); }
            set { name = value; }
        }
        public DateTime PurchaseDate
        {
            get { return purchaseDate; }
            set { purchaseDate = value; }
        }
        public int ShelfLife
        {
            get { return shelfLife; }
            set { shelfLife = value; }
        }
        public decimal Price
        {
            get { return price; }
            set { price = value; }
        }

        public string Details1
        {
            get { return details1.Trim(); }
            set { details1 = value; }
        }
        public string Details2
        {
            get { return details2.Trim(); }
            set { details2 = value; }
        }
        public string Color
        {
            get { return color.Trim(); }
            set { color = value; }
        }
        /// <summary>
        /// Unlike Name, Details1, Details2 and Color, Size is returned exactly as stored,
        /// untrimmed.
        /// </summary>
        public string Size
        {
            get { return size; }
            set { size = value; }
        }

        /// <summary>
        /// To get the supposed refill date (assuming purchase date and shelf life are valid)
        /// </summary>
        public DateTime RefillDate
        {
            get
            {
                // AddMonths keeps the day of month where it can and otherwise uses the last day of
                // the target month. A purchase on the 31st with a shelf life of 1, followed by a
                // 30-day month, gives the 30th. A shelfLife of 0 returns the purchase date itself.
                return purchaseDate.AddMonths(shelfLife);
            }
        }


        public ProductImage ProductImage
        {
            get { return productImage; }
            set { productImage = value; }
        }

        public Retail Retail
        {
            get { return retail; }
            set { retail = value; }
        }

        public Category Category
        {
            get { return category; }
            set { category = value; }
        }

        public SubCategory SubCategory
        {
            get { return subCategory; }
            set { subCategory = value; }
        }

        public Product Product
        {
            get { return product; }
            set { product = value; }
        }
    }
}
