namespace IxroVio
{
    /// <summary>
    /// One row of the CN-to-SMTP table: cn_address holds one or more Notes names separated by
    /// commas, all of them translated to smtp_address.
    /// </summary>
    public class NSSMTPCN
    {
        public string cn_address { get; set; }
        public string smtp_address { get; set; }
    }
}
