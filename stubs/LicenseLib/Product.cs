// Stands in for the licence library's product record: one field per element of the product XML
// that the program carries (filled by LicenseLib._product_xml).
namespace vsoftware_comman_api
{
    public class Product
    {
        public string id = "";
        public string product_name = "";
        public string dates = "";
        public string product_code = "";
        public string pd_title = "";
        public string pd_version = "";
        public string pd_buyurl = "";
        public string pd_sales = "";
        public string pd_support = "";
        public string pd_helpurl = "";
        public string pd_support_url = "";
        public string pd_about_url = "";
        public string pd_contact_url = "";
        public string pd_demo_url = "";
        public string customer_id = "";
        public string offermessage = "";
        public string pd_download_url = "";
        public string InstalledDate = "";
    }

    /// <summary>
    /// Stands in for the licence library's licence record: what the About box shows of a licence.
    /// Nothing fills it while the licence server refuses every key.
    /// </summary>
    public class Lisense
    {
        public string lc_user = "";
        public string lc_type = "";
    }
}
