/*
 * Holds one brand's id, name and website address; the text fields start as empty strings and Name
 * and WebsiteURL trim surrounding whitespace on every read, while setters store values untrimmed.
 */
using System;
using Microsoft.Phone.Tasks;

namespace CosmeticCase.DAL
{
    public class Brand
    {
        int id;
        string name = "";
        string websiteURL = "";

        public Brand() { }

        public Brand(int id, string name, string websiteURL)
        {
            this.id = id;
            this.name = name;
            this.websiteURL = websiteURL;
        }

        public int ID
        {
            get { return this.id; }
            set { this.id = value; }
        }

        public string Name
        {
            get { return name.Trim(); }
            set { name = value; }
        }

        public string WebsiteURL
        {
            get { return websiteURL.Trim(); }
            set { websiteURL = value; }
        }
    }
}
