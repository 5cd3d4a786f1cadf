/*
 * Data holder for a retail store: an integer ID plus name, phone, website, address and GPS text.
 * Every string field starts as an empty string and each string getter returns its value trimmed,
 * so fields the shorter constructor leaves out read as empty.
 */
namespace CosmeticCase.DAL
{
    public class Retail
    {
        private int id;
        private string name = "";
        private string phoneNbr = "";
        private string websiteURL = "";
        private string addrLine1 = "";
        private string addrLine2 = "";
        private string city = "";
        private string state = "";
        private string zipcode = "";
        /// <summary>
        /// Stored as a single string; this class does not parse it.
        /// </summary>
        private string gpsCordinate = "";

        public Retail()
        {
        }

        /// <summary>
        /// Sets only ID, name, phone and website; the address and GPS fields keep their empty
        /// defaults.
        /// </summary>
        public Retail(int id, string name, string phoneNbr, string websiteURL)
        {
            this.id = id;
            this.name = name;
            this.phoneNbr = phoneNbr;
            this.websiteURL = websiteURL;
        }

        /// <summary>
        /// The parameter order puts zipcode before state, unlike the field order, so positional
        /// callers must follow this signature.
        /// </summary>
        public Retail(int id, string name, string phoneNbr, string websiteURL, string addrLine1, string addrLine2, string city, string zipcode, string state, string gpsCordinate)
        {
            this.id = id;
            this.name = name;
            this.phoneNbr = phoneNbr;
            this.websiteURL = websiteURL;
            this.addrLine1 = addrLine1;
            this.addrLine2 = addrLine2;
            this.city = city;
            this.state = state;
            this.zipcode = zipcode;
            this.gpsCordinate = gpsCordinate;
        }

        /// <summary>
        /// The only member that is not trimmed; an unset ID reads 0.
        /// </summary>
        public int ID
        {
            get
            {
                return this.id;
            }
            set
            {
                this.id = value;
            }
        }

        /// <summary>
        /// Setters store the value untrimmed and getters trim on every read, so a name set to "
        /// Main " reads as "Main". Assign only non-null strings, because the getter calls Trim on
        /// whatever was stored.
        /// </summary>
        public string Name
        {
            get
            {
                return this.name.Trim();
            }
            set
            {
                this.name = value;
            }
        }

        public string PhoneNbr
        {
            get
            {
                return this.phoneNbr.Trim();
            }
            set
            {
                this.phoneNbr = value;
            }
        }

        public string WebsiteURL
        {
            get
            {
                return this.websiteURL.Trim();
            }
            set
            {
                this.websiteURL = value;
            }
        }

        public string AddrLine1
        {
            get
            {
                return this.addrLine1.Trim();
            }
            set
            {
                this.addrLine1 = value;
            }
        }

        public string AddrLine2
        {
            get
            {
                return this.addrLine2.Trim();
            }
            set
            {
                this.addrLine2 = value;
            }
        }

        public string City
        {
            get
            {
                return this.city.Trim();
            }
            set
            {
                this.city = value;
            }
        }

        public string State
        {
            get
            {
                return this.state.Trim();
            }
            set
            {
                this.state = value;
            }
        }

        public string Zipcode
        {
            get
            {
                return this.zipcode.Trim();
            }
            set
            {
                this.zipcode = value;
            }
        }

        /// <summary>
        /// Same trim-on-read rule as the other string properties.
        /// </summary>
        public string GPSCordinate
        {
            get
            {
                return this.gpsCordinate.Trim();
            }
            set
            {
                this.gpsCordinate = value;
            }
        }
    }
}
