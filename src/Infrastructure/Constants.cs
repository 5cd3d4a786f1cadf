/*
 * Holds the shared string constants. These are the data and text file names, including backup
 * copies, and the XML element and attribute names. They also include sort keys with display
 * labels, relative page addresses, navigation query keys, the support contact and the app name.
 * Being const, each value is compiled into the code that uses it, so changing one means rebuilding
 * that code.
 */
namespace CosmeticCase.Infrastructure
{
    public static class Constants
    {
        // File Names
        public const string FILENAME_CATEGORY = "Category.xml";
        public const string FILENAME_SUBCATEGORY = "SubCategory.xml";
        public const string FILENAME_PRODUCT = "Product.xml";
        public const string FILENAME_PRODUCTDETAIL = "ProductDetail.xml";
        public const string FILENAME_BRAND = "Brand.xml";
        public const string FILENAME_RETAIL = "Retail.xml";
        public const string FILENAME_IMAGE = "Image.xml";
        public const string FILENAME_LICENSE = "License.txt";
        public const string FILENAME_VERSION = "Version.txt";
        /// <summary>
        /// Backup file names exist only for the product, product detail, brand and retail data, not
        /// for category, subcategory or image.
        /// </summary>
        public const string FILENAME_PRODUCT_BK = "Product_BK.xml";
        public const string FILENAME_PRODUCTDETAIL_BK = "ProductDetail_BK.xml";
        public const string FILENAME_BRAND_BK = "Brand_BK.xml";
        public const string FILENAME_RETAIL_BK = "Retail_BK.xml";

        // XML Element
        public const string XML_ELEMENT_CATEGORIES = "categories";
        /// <summary>
        /// XML names are case-sensitive, so these must match the files exactly. SUB_CATEGORY is
        /// "subCategory" but SUB_CATEGORY_ID is "subcategoryID", with a lowercase c.
        /// </summary>
        public const string XML_ELEMENT_CATEGORY = "category";
        public const string XML_ELEMENT_SUB_CATEGORIES = "subCategories";
        public const string XML_ELEMENT_SUB_CATEGORY = "subCategory";
        public const string XML_ELEMENT_PRODUCTS = "products";
        public const string XML_ELEMENT_PRODUCT = "product";
        public const string XML_ELEMENT_PRODUCTDETAILS = "productDetails";
        public const string XML_ELEMENT_PRODUCTDETAIL = "productDetail";
        public const string XML_ELEMENT_BRANDS = "brands";
        public const string XML_ELEMENT_RETAILS = "retails";
        public const string XML_ELEMENT_RETAIL = "retail";
        // XML Attribute
        public const string XML_ATTRIBUTE_ID = "id";
        // XML Element
        public const string XML_ELEMENT_CATEGORY_ID = "categoryID";
        /// <summary>
        /// ProductService reads "product", "id", "name" and "subcategoryID" as literal strings
        /// rather than through these constants, so changing a value here does not change what it
        /// reads.
        /// </summary>
        public const string XML_ELEMENT_SUB_CATEGORY_ID = "subcategoryID";
        public const string XML_ELEMENT_PRODUCT_ID = "productID";
        public const string XML_ELEMENT_BRAND_ID = "brandID";
        public const string XML_ELEMENT_RETAIL_ID = "retailID";
        public const string XML_ELEMENT_BRAND = "brand";
        public const string XML_ELEMENT_NAME = "name";
        public const string XML_ELEMENT_PURCHASE_DATE = "purchaseDate";
        public const string XML_ELEMENT_SHELF_LIFE = "shelfLife";
        public const string XML_ELEMENT_DETAILS1 = "details1";
        public const string XML_ELEMENT_DETAILS2 = "details2";
        public const string XML_ELEMENT_PRICE = "price";
        public const string XML_ELEMENT_SIZE = "size";
        public const string XML_ELEMENT_COLOR = "color";
        public const string XML_ELEMENT_IMAGE = "image";
        public const string XML_ELEMENT_PHONE_NBR = "phoneNbr";
        public const string XML_ELEMENT_WEBSITE_URL = "websiteURL";
        public const string XML_ELEMENT_ADDRLINE1 = "addrLine1";
        public const string XML_ELEMENT_ADDRLINE2 = "addrLine2";
        public const string XML_ELEMENT_CITY = "city";
        public const string XML_ELEMENT_STATE = "state";
        public const string XML_ELEMENT_ZIPCODE = "zipcode";
        public const string XML_ELEMENT_GPSCORDINATE = "gpsCordinate";

        // Sort By
        public const string SORTBY_BRAND = "Brand";
        /// <summary>
        /// Each sort key is spelled the same as a ProductDetail property: Brand, Category, Product,
        /// PurchaseDate, RefillDate, Retail and SubCategory.
        /// </summary>
        public const string SORTBY_CATEGORY = "Category";
        public const string SORTBY_PRODUCT = "Product";
        public const string SORTBY_PURCHASE_DATE = "PurchaseDate";
        public const string SORTBY_REFILL_DATE = "RefillDate";
        public const string SORTBY_RETAIL = "Retail";
        public const string SORTBY_SUBCATEGORY = "SubCategory";

        // Sort By (Display)
        public const string SORTBY_PURCHASE_DATE_DISPLAY = "Purchase Date";
        /// <summary>
        /// Only keys made of two words have a separate display label, which adds the space between
        /// them.
        /// </summary>
        public const string SORTBY_REFILL_DATE_DISPLAY = "Refill Date";
        public const string SORTBY_SUBCATEGORY_DISPLAY = "Sub Category";
        


        // Navigation Pages
        public const string NAV_BRANDVIEW = "/Views/BrandView.xaml?";
        /// <summary>
        /// Every address ends in "?" so query pairs such as a key, "=" and a value can be appended
        /// directly. They are relative, as DeleteProductImageView shows when it navigates to
        /// NAV_ABOUT_VIEW with UriKind.Relative.
        /// </summary>
        public const string NAV_BROWSEINTERNETVIEW = "/Views/BrowseInternetView.xaml?";
        public const string NAV_BROWSEVIEW = "/Views/BrowseView.xaml?";
        public const string NAV_CHOOSEPRODUCTIMAGEVIEW = "/Views/ChooseProductImageView.xaml?";
        public const string NAV_PRODUCTDETAILS2_VIEW = "/Views/ProductDetails2View.xaml?";
        public const string NAV_PRODUCTDETAILS_VIEW = "/Views/ProductDetailsView.xaml?";
        public const string NAV_PRODUCTDETAIL_VIEW = "/Views/ProductDetailView.xaml?";
        public const string NAV_PRODUCTVIEW = "/Views/ProductView.xaml?";
        public const string NAV_RETAILVIEW = "/Views/RetailView.xaml?";
        public const string NAV_SELECTPRODUCTDETAIL_VIEW = "/Views/SelectProductDetailView.xaml?";
        public const string NAV_DELETEPRODUCTIMAGE_VIEW = "/Views/DeleteProductImageView.xaml?";
        public const string NAV_BUYAPPVIEW = "/Views/BuyAppView.xaml?";
        public const string NAV_SELECTLISTVIEW = "/Views/SelectListView.xaml?";
        public const string NAV_ERRORPAGE_VIEW = "/Views/ErrorPageView.xaml?";
        public const string NAV_ABOUT_VIEW = "/Views/AboutView.xaml?";


        // Navigation Query Parameters
        public const string QUERY_SELECTED_PRODUCTDETAILID = "selectedProductDetailID";
        /// <summary>
        /// Pages read these keys with NavigationContext.QueryString.TryGetValue, as
        /// BrowseInternetView does for QUERY_WEBSITE_URL and QUERY_WEBSITE_NAME.
        /// </summary>
        public const string QUERY_SELECTED_CATEGORYID = "selectedCategoryID";
        public const string QUERY_SELECTED_BRAND = "selectedBrand";
        public const string QUERY_SELECTED_BRANDID = "selectedBrandID";
        public const string QUERY_SELECTED_RETAIL = "selectedRetail";
        public const string QUERY_SELECTED_RETAILID = "selectedRetailID";
        public const string QUERY_SELECTED_PRODUCT = "selectedProduct";
        public const string QUERY_SELECTED_FILENAME = "selectedFileName";
        public const string QUERY_SELECTED_ITEMINDEX = "selectedItemIndex";
        /// <summary>
        /// Same text as XML_ELEMENT_WEBSITE_URL, but the two are separate constants and can be
        /// changed independently.
        /// </summary>
        public const string QUERY_WEBSITE_URL = "websiteURL";
        public const string QUERY_WEBSITE_NAME = "websiteName";
        public const string QUERY_CHECKBRANDADDED = "checkBrandAdded";
        public const string QUERY_CHECKPRODUCTADDED = "checkProductAdded";
        public const string QUERY_CHECKRETAILADDED = "checkRetailAdded";
        public const string QUERY_ERRORMSG = "ErrorMsg";
        public const string QUERY_DOMAINOBJECT = "domainObject";
        public const string QUERY_ERRORTITLE = "ErrorTitle";
        

        /// <summary>
        /// Contact address and display name used across the app.
        /// </summary>
        public const string TECHNICAL_SUPPORT_EMAIL = "support@mailhost.example";
        public const string APP_NAME = "Cosmetic Case";
    }
}
