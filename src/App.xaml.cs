/*
 * Connects the phone lifecycle events to the database and view models, and sends any uncaught
 * failure to an error page. Static view models, most of them created lazily, and public static
 * fields hold state shared by every page. Launching and Activated open the database through
 * DatastoreDB and then load each listed view model whose data is not yet loaded. Deactivated and
 * Closing close the database again. The constructor loads the XAML and then builds RootFrame,
 * which becomes the visual root only after its first navigation completes.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;
using CosmeticCase.DAL;
using CosmeticCase.Infrastructure;
using System.Xml.Linq;

namespace CosmeticCase
{
    public class App : Application
    {
        /// <summary>
        /// Guards InitializeComponent so the XAML is loaded only once per instance.
        /// </summary>
        private bool _contentLoaded;
        /// <summary>
        /// Set by InitializePhoneApplication, so a second call does not build another frame.
        /// </summary>
        private bool phoneApplicationInitialized;

        /// <summary>
        /// Backing fields for the static view model properties below; each stays null until its
        /// property first creates one or is assigned one.
        /// </summary>
        private static CategoriesViewModel categoriesViewModel = null;
        private static ProductsViewModel productsViewModel = null;
        private static BrandsViewModel brandsViewModel = null;
        private static RetailsViewModel retailsViewModel = null;
        private static ProductDetailsViewModel productDetailsViewModel = null;
        private static ProductDetailViewModel productDetailViewModel = null;
        private static ProductImagesViewModel productImagesViewModel = null;
        private static ProductImageViewModel productImageViewModel = null;
        /// <summary>
        /// Created empty on first read of DictionaryProductImages; this class never adds entries to
        /// it.
        /// </summary>
        private static IDictionary<string, object> dictionaryProductImages = null;
        public static string currentVersion;

        /// <summary>
        /// Public static fields with no logic in this class; any code in the app can read or
        /// overwrite them, and they keep their values for the life of the process.
        /// </summary>
        public static string BrandAdded = null, RetailAdded = null, ProductAdded = null;
        /// <summary>
        /// Set by Application_UnhandledException just before it navigates to the error page, so
        /// that page can read the caught exception.
        /// </summary>
        public static Exception exceptionOccured = null;
        public static XElement XML_ProductDetail = null;
        public static XElement XML_Product = null;
        public static XElement XML_Brand = null;
        public static XElement XML_Retail = null;
        public static XElement XML_Category = null;
        public static XElement XML_SubCategory = null;
        public static bool IsTrialMode = true;
        public static string codeVersion = "1.0.2";

        /// <summary>
        /// Second and later calls return at once because _contentLoaded is already true.
        /// </summary>
        public void InitializeComponent()
        {
            if (_contentLoaded)
            {
                return;
            }
            _contentLoaded = true;
            System.Windows.Application.LoadComponent(this, new System.Uri("/CosmeticCase;component/App.xaml", System.UriKind.Relative));
        }

        public App()
        {
            // Routes uncaught exceptions to Application_UnhandledException, which either shows the
            // error page or lets a Quit end the app.
            this.UnhandledException += this.Application_UnhandledException;

            // The frame rate counter is shown only while a debugger is attached.
            if (Debugger.IsAttached)
            {
                Application.Current.Host.Settings.EnableFrameRateCounter = true;
            }

            this.InitializeComponent();
            this.InitializePhoneApplication();
        }

        /// <summary>
        /// Created lazily and never reset here, so every caller shares one dictionary for the life
        /// of the process.
        /// </summary>
        public static IDictionary<string, object> DictionaryProductImages
        {
            get
            {
                if (dictionaryProductImages == null)
                {
                    dictionaryProductImages = new Dictionary<string, object>();
                }

                return dictionaryProductImages;
            }
        }

        /// <summary>
        /// Read-only and lazily created: the first read builds the single instance that all later
        /// reads return.
        /// </summary>
        public static CategoriesViewModel CategoriesViewModel
        {
            get
            {
                if (categoriesViewModel == null)
                {
                    categoriesViewModel = new CategoriesViewModel();
                }

                return categoriesViewModel;
            }
        }

        /// <summary>
        /// No lazy creation: returns null until some caller assigns a view model, then keeps that
        /// one until it is replaced.
        /// </summary>
        public static ProductDetailViewModel ProductDetailViewModel
        {
            get
            {
                return productDetailViewModel;
            }
            set
            {
                productDetailViewModel = value;
            }
        }

        /// <summary>
        /// Lazily created on first read; assigning null makes the next read build a fresh, empty
        /// instance.
        /// </summary>
        public static ProductDetailsViewModel ProductDetailsViewModel
        {
            get
            {
                if (productDetailsViewModel == null)
                {
                    productDetailsViewModel = new ProductDetailsViewModel();
                }

                return productDetailsViewModel;
            }
            set
            {
                productDetailsViewModel = value;
            }
        }

        public static BrandsViewModel BrandsViewModel
        {
            get
            {
                if (brandsViewModel == null)
                {
                    brandsViewModel = new BrandsViewModel();
                }

                return brandsViewModel;
            }
            set
            {
                brandsViewModel = value;
            }
        }

        public static RetailsViewModel RetailsViewModel
        {
            get
            {
                if (retailsViewModel == null)
                {
                    retailsViewModel = new RetailsViewModel();
                }

                return retailsViewModel;
            }
            set
            {
                retailsViewModel = value;
            }
        }

        public static ProductsViewModel ProductsViewModel
        {
            get
            {
                if (productsViewModel == null)
                {
                    productsViewModel = new ProductsViewModel();
                }

                return productsViewModel;
            }
            set
            {
                productsViewModel = value;
            }
        }

        public static ProductImagesViewModel ProductImagesViewModel
        {
            get
            {
                if (productImagesViewModel == null)
                {
                    productImagesViewModel = new ProductImagesViewModel();
                }

                return productImagesViewModel;
            }
            set
            {
                productImagesViewModel = value;
            }
        }

        /// <summary>
        /// Like ProductDetailViewModel, this is null until assigned and is never created here.
        /// </summary>
        public static ProductImageViewModel ProductImageViewModel
        {
            get
            {
                return productImageViewModel;
            }
            set
            {
                productImageViewModel = value;
            }
        }

        public PhoneApplicationFrame RootFrame { get; private set; }

        /// <summary>
        /// Thrown only by Quit; Application_UnhandledException recognises it and returns without
        /// handling it.
        /// </summary>
        private class QuitException : Exception
        {
            public QuitException() { }
        }

        /// <summary>
        /// Refreshes the license and version info, opens the database, then loads each view model
        /// whose IsDataLoaded is false. The database is opened before any LoadData call, and
        /// reading each property here also creates its view model if it did not exist yet.
        /// </summary>
        private void Application_Launching(object sender, LaunchingEventArgs e)
        {
            ProductInfo.GetLicenseMode();
            ProductInfo.GetVersion();

            DatastoreDB.OpenDatabase();

            if (!ProductImagesViewModel.IsDataLoaded)
            {
                // Load product image data.
                ProductImagesViewModel.LoadData();
            }

            if (!BrandsViewModel.IsDataLoaded)
            {
                // Load brand data.
                BrandsViewModel.LoadData();
            }

            if (!RetailsViewModel.IsDataLoaded)
            {
                // Load retail data.
                RetailsViewModel.LoadData();
            }

            if (!ProductsViewModel.IsDataLoaded)
            {
                // Load product data.
                ProductsViewModel.LoadData();
            }
        }

        /// <summary>
        /// Same sequence as Application_Launching. The IsDataLoaded checks skip any view model
        /// already marked loaded, so a view model that is still in memory when the app returns is
        /// not loaded again.
        /// </summary>
        private void Application_Activated(object sender, ActivatedEventArgs e)
        {
            ProductInfo.GetLicenseMode();
            ProductInfo.GetVersion();

            DatastoreDB.OpenDatabase();

            if (!ProductImagesViewModel.IsDataLoaded)
            {
                // Load product image data.
                ProductImagesViewModel.LoadData();
            }

            if (!BrandsViewModel.IsDataLoaded)
            {
                // Load brand data.
                BrandsViewModel.LoadData();
            }

            if (!RetailsViewModel.IsDataLoaded)
            {
                // Load retail data.
                RetailsViewModel.LoadData();
            }

            if (!ProductsViewModel.IsDataLoaded)
            {
                // Load product data.
                ProductsViewModel.LoadData();
            }
        }

        /// <summary>
        /// Closes the database when the app leaves the foreground; Application_Activated reopens it
        /// on return.
        /// </summary>
        private void Application_Deactivated(object sender, DeactivatedEventArgs e)
        {
            DatastoreDB.CloseDatabase();
        }

        /// <summary>
        /// Closes the database when the app exits; the next launch reopens it in
        /// Application_Launching.
        /// </summary>
        private void Application_Closing(object sender, ClosingEventArgs e)
        {
            DatastoreDB.CloseDatabase();
        }

        /// <summary>
        /// Breaks into an attached debugger; otherwise the failure is ignored here.
        /// </summary>
        private void RootFrame_NavigationFailed(object sender, System.Windows.Navigation.NavigationFailedEventArgs e)
        {
            if (System.Diagnostics.Debugger.IsAttached)
            {
                System.Diagnostics.Debugger.Break();
            }
        }

        /// <summary>
        /// A QuitException returns early with e.Handled left false, so the runtime ends the app.
        /// Any other exception is marked handled and stored in exceptionOccured, and the root frame
        /// then navigates to the error page with the message and title passed in the query string.
        /// </summary>
        private void Application_UnhandledException(object sender, ApplicationUnhandledExceptionEventArgs e)
        {
            if (e.ExceptionObject is App.QuitException)
            {
                return;
            }

            if (System.Diagnostics.Debugger.IsAttached)
            {
                System.Diagnostics.Debugger.Break();
            }

            e.Handled = true;
            exceptionOccured = e.ExceptionObject;
            (base.RootVisual as PhoneApplicationFrame).Source = new Uri("/Views/ErrorPageView.xaml?ErrorMsg=An unexpected error has occurred.&ErrorTitle=Unexpected Error", UriKind.Relative);
        }

        /// <summary>
        /// Ends the app by sending QuitException down the unhandled exception path, so it skips the
        /// error page.
        /// </summary>
        public static void Quit()
        {
            throw new QuitException();
        }

        /// <summary>
        /// Creates RootFrame without making it the visual root; CompleteInitializePhoneApplication
        /// does that after the first navigation.
        /// </summary>
        private void InitializePhoneApplication()
        {
            if (phoneApplicationInitialized)
            {
                return;
            }

            RootFrame = new PhoneApplicationFrame();
            RootFrame.Navigated += CompleteInitializePhoneApplication;
            RootFrame.NavigationFailed += RootFrame_NavigationFailed;
            phoneApplicationInitialized = true;
        }

        /// <summary>
        /// Runs on the first Navigated event only: it sets RootVisual if needed and then
        /// unsubscribes itself.
        /// </summary>
        private void CompleteInitializePhoneApplication(object sender, System.Windows.Navigation.NavigationEventArgs e)
        {
            if (base.RootVisual != RootFrame)
            {
                base.RootVisual = RootFrame;
            }

            RootFrame.Navigated -= CompleteInitializePhoneApplication;
        }
    }
}
