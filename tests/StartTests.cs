using System.Windows.Forms;
using Xunit;

namespace IxroVio.Tests
{
    public class StartTests
    {
        [Fact]
        public void StartBuildsTheMainWindowInDemo()
        {
            var form = Harness.NewMainForm();
            try
            {
                Assert.Contains("Demo Version", form.Text);
                Assert.StartsWith(global::IxroVio.IxroVio.PdName, form.Text);
                Assert.Equal(6, Harness.Get<ListView>(form, "fastObjectListView1").Columns.Count);
                Assert.NotNull(Harness.Get<object>(form, "sourceFileListData"));
                Assert.True(Harness.Get<ToolStripButton>(form, "toolStripButtonBuyNow").Enabled);
            }
            finally
            {
                form.Close();
            }
        }
    }
}
