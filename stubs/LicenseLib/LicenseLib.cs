// Stands in for the licence library (the client of the vendor's licence server). The licence
// server can't be had, so its place is taken by server_register below, which refuses every key:
// software_status is never set true here.
using System.Drawing;
using System.Windows.Forms;
using System.Xml;

namespace vsoftware_comman_api
{
    public class LicenseLib
    {
        public string HostAddress { get; set; }
        public string productCode { get; set; }
        public string RegLocation { get; set; }
        public string productInfo { get; set; }
        public string licenseInfo { get; set; }
        public bool software_status { get; set; }

        public void _loadproduct_info(string product_info)
        {
            productInfo = product_info;
        }

        /// <summary>
        /// Each element under the XML's root fills the Product field of the same name.
        /// </summary>
        public Product _product_xml(string product_info)
        {
            Product pd = new Product();
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(product_info);
            foreach (XmlNode node in doc.DocumentElement.ChildNodes)
            {
                var field = typeof(Product).GetField(node.Name);
                if (field != null)
                {
                    field.SetValue(pd, node.InnerText);
                }
            }
            return pd;
        }

        /// <summary>
        /// The stored licence would be checked with the licence server, which refuses it.
        /// </summary>
        public bool _loadlicense_info(string license_info)
        {
            string message;
            return server_register(license_info, out message);
        }

        /// <summary>
        /// Asks for the licence key and sends it to the licence server; its refusal is shown and
        /// software_status stays false.
        /// </summary>
        public void RegisterSoftware()
        {
            using (Form frm = new Form())
            {
                Label label = new Label { Text = "Licence key:", Location = new Point(12, 15), AutoSize = true };
                TextBox textBoxKey = new TextBox { Name = "textBoxKey", Location = new Point(90, 12), Width = 250 };
                Button buttonOK = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(184, 45) };
                Button buttonCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(265, 45) };
                frm.Text = "Activate Software";
                frm.ClientSize = new Size(355, 80);
                frm.FormBorderStyle = FormBorderStyle.FixedDialog;
                frm.StartPosition = FormStartPosition.CenterScreen;
                frm.MaximizeBox = false;
                frm.MinimizeBox = false;
                frm.Controls.AddRange(new Control[] { label, textBoxKey, buttonOK, buttonCancel });
                frm.AcceptButton = buttonOK;
                frm.CancelButton = buttonCancel;
                if (frm.ShowDialog() != DialogResult.OK)
                {
                    return;
                }
                string message;
                software_status = server_register(textBoxKey.Text, out message);
                MessageBox.Show(message, frm.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        // Stand-in for the licence server at HostAddress: every key is refused.
        private bool server_register(string key, out string message)
        {
            message = "The licence server refused this licence key.";
            return false;
        }
    }
}
