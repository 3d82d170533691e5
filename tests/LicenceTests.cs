using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using Xunit;

namespace IxroVio.Tests
{
    public class LicenceTests
    {
        /// <summary>
        /// The start reads the product XML and stays in Demo; Activate Now with a key is refused by
        /// the licence server and leaves the title, the buttons and SoftwareAs (which gates the
        /// 31-entry cap of ExportData, MigrateToGmail and MigrateToOffice365) as they were.
        /// </summary>
        [Fact]
        public void StartIsDemoAndActivateWithAKeyIsRefused()
        {
            var form = Harness.NewMainForm();
            try
            {
                string xml = Harness.Get<string>(form, "productInfo");
                var pd = Harness.Get<vsoftware_comman_api.Product>(form, "pd");
                Assert.Equal(XDocument.Parse(xml).Root.Element("pd_title").Value, pd.pd_title);
                Assert.Contains("Demo Version", form.Text);
                string title = form.Text;

                // Answers the key dialog with a key, then closes the refusal it leads to.
                var before = Application.OpenForms.Cast<Form>().ToList();
                var seen = new List<string>();
                Harness.WhileTicking(() => Harness.Call(form, "toolStripButton4_Click", null, EventArgs.Empty), () =>
                {
                    foreach (Form open in Application.OpenForms.Cast<Form>().Except(before).ToList())
                    {
                        var key = open.Controls.Find("textBoxKey", false).FirstOrDefault();
                        seen.Add(key != null ? "key" : "message");
                        if (key != null)
                        {
                            key.Text = "ABCD-1234-EFGH-5678";
                            ((Button)open.AcceptButton).PerformClick();
                        }
                        else
                        {
                            open.Close();
                        }
                    }
                });

                Assert.Equal(new[] { "key", "message" }, seen);
                Assert.False(Harness.Get<vsoftware_comman_api.LicenseLib>(form, "_licenseLib").software_status);
                Assert.Equal("Demo", Harness.Get<string>(form, "SoftwareAs"));
                Assert.Equal(title, form.Text);
                Assert.True(Harness.Get<ToolStripButton>(form, "toolStripButtonActivateNow").Enabled);
            }
            finally
            {
                form.Close();
            }
        }
    }
}
