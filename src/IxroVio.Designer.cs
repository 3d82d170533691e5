using System.Drawing;
using System.Windows.Forms;
using BrightIdeasSoftware;

namespace IxroVio
{
    partial class IxroVio
    {
        /// <summary>
        /// The main window: menu and toolbar on top, the folder tree on the left, the message list
        /// over the preview panel (header boxes, attachments and body) on the right.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.bwloadtreeview = new System.ComponentModel.BackgroundWorker();
            this.menuStrip1 = new MenuStrip();
            this.fileToolStripMenuItem = new ToolStripMenuItem("&File");
            this.openToolStripMenuItem = new ToolStripMenuItem("&Open");
            this.exportMailboxToolStripMenuItem = new ToolStripMenuItem("&Export Mailbox");
            this.exitToolStripMenuItem = new ToolStripMenuItem("E&xit");
            this.helpToolStripMenuItem = new ToolStripMenuItem("&Help");
            this.softwareHelpToolStripMenuItem = new ToolStripMenuItem("Software Help");
            this.orderNowToolStripMenuItem = new ToolStripMenuItem("Order Now");
            this.aboutUsToolStripMenuItem = new ToolStripMenuItem("About Us");
            this.activateSoftwareToolStripMenuItem = new ToolStripMenuItem("Activate Software");
            this.aboutToolStripMenuItem = new ToolStripMenuItem("About");
            this.toolStrip1 = new ToolStrip();
            this.toolStripButton1 = new ToolStripButton("Open");
            this.toolStripSeparator1 = new ToolStripSeparator();
            this.toolStripButton2 = new ToolStripButton("Export");
            this.toolStripSeparator2 = new ToolStripSeparator();
            this.toolStripButtonBuyNow = new ToolStripButton("Buy Now");
            this.toolStripSeparator3 = new ToolStripSeparator();
            this.toolStripButtonActivateNow = new ToolStripButton("Activate Now");
            this.toolStripSeparator4 = new ToolStripSeparator();
            this.toolStripButton5 = new ToolStripButton("Exit");
            this.toolStripSeparator5 = new ToolStripSeparator();
            this.toolStripButton6 = new ToolStripButton("Office 365");
            this.toolStripSeparator6 = new ToolStripSeparator();
            this.toolStripButton7 = new ToolStripButton("Gmail/IMAP");
            this.statusStrip1 = new StatusStrip();
            this.toolStripStatusL1 = new ToolStripStatusLabel();
            this.progressBar1 = new ToolStripProgressBar();
            this.splitContainer1 = new SplitContainer();
            this.splitContainer2 = new SplitContainer();
            this.treeView1 = new TreeView();
            this.imageList1 = new ImageList(this.components);
            this.imageList2 = new ImageList(this.components);
            this.fastObjectListView1 = new FastObjectListView();
            this.olvColumnMessageType = new OLVColumn();
            this.Att1 = new OLVColumn();
            this.olvColumnFrom = new OLVColumn();
            this.olvColumnSubject = new OLVColumn();
            this.olvColumnDate = new OLVColumn();
            this.olvColumn1 = new OLVColumn();
            this.panel4 = new Panel();
            this.panel5 = new Panel();
            this.MailFrom = new Label();
            this.MailTo = new Label();
            this.MailCc = new Label();
            this.MailSubject = new Label();
            this.MailDate = new Label();
            this.textBoxszFrom = new TextBox();
            this.textBoxszTo = new TextBox();
            this.textBoxszCc = new TextBox();
            this.textBoxszSubject = new TextBox();
            this.textBoxszDate = new TextBox();
            this.listView1 = new ListView();
            this.webBrowser1 = new WebBrowser();

            // Blank placeholder images: the tree uses indexes 0-14, the list the type keys.
            this.imageList1.ImageSize = new Size(16, 16);
            for (int i = 0; i < 15; i++)
            {
                this.imageList1.Images.Add(new Bitmap(16, 16));
            }
            this.imageList2.ImageSize = new Size(16, 16);
            foreach (string key in new[] { "Attachment", "Read", "UnRead", "cal", "con", "task", "not" })
            {
                this.imageList2.Images.Add(key, new Bitmap(16, 16));
            }

            this.fileToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] { this.openToolStripMenuItem, this.exportMailboxToolStripMenuItem, this.exitToolStripMenuItem });
            this.helpToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] { this.softwareHelpToolStripMenuItem, this.orderNowToolStripMenuItem, this.aboutUsToolStripMenuItem, this.activateSoftwareToolStripMenuItem, this.aboutToolStripMenuItem });
            this.menuStrip1.Items.AddRange(new ToolStripItem[] { this.fileToolStripMenuItem, this.helpToolStripMenuItem });
            this.openToolStripMenuItem.Click += new System.EventHandler(this.openToolStripMenuItem_Click);
            this.exportMailboxToolStripMenuItem.Click += new System.EventHandler(this.exportMailboxToolStripMenuItem_Click);
            this.exitToolStripMenuItem.Click += new System.EventHandler(this.exitToolStripMenuItem_Click);
            this.softwareHelpToolStripMenuItem.Click += new System.EventHandler(this.softwareHelpToolStripMenuItem_Click);
            this.orderNowToolStripMenuItem.Click += new System.EventHandler(this.orderNowToolStripMenuItem_Click);
            this.aboutUsToolStripMenuItem.Click += new System.EventHandler(this.aboutUsToolStripMenuItem_Click);
            this.activateSoftwareToolStripMenuItem.Click += new System.EventHandler(this.activateSoftwareToolStripMenuItem_Click);
            this.aboutToolStripMenuItem.Click += new System.EventHandler(this.aboutToolStripMenuItem_Click);

            this.toolStrip1.Items.AddRange(new ToolStripItem[] { this.toolStripButton1, this.toolStripSeparator1, this.toolStripButton2, this.toolStripSeparator2, this.toolStripButtonBuyNow, this.toolStripSeparator3, this.toolStripButtonActivateNow, this.toolStripSeparator4, this.toolStripButton5, this.toolStripSeparator5, this.toolStripButton6, this.toolStripSeparator6, this.toolStripButton7 });
            this.toolStripButton1.Click += new System.EventHandler(this.toolStripButton1_Click);
            this.toolStripButton2.Click += new System.EventHandler(this.toolStripButton2_Click);
            this.toolStripButtonBuyNow.Click += new System.EventHandler(this.toolStripButton3_Click);
            this.toolStripButtonActivateNow.Click += new System.EventHandler(this.toolStripButton4_Click);
            this.toolStripButton5.Click += new System.EventHandler(this.toolStripButton5_Click);
            this.toolStripButton6.Click += new System.EventHandler(this.toolStripButton6_Click);
            this.toolStripButton7.Click += new System.EventHandler(this.toolStripButton7_Click);

            this.statusStrip1.Items.AddRange(new ToolStripItem[] { this.toolStripStatusL1, this.progressBar1 });
            this.progressBar1.Click += new System.EventHandler(this.progressBar1_Click);

            this.treeView1.Dock = DockStyle.Fill;
            this.treeView1.CheckBoxes = true;
            this.treeView1.HideSelection = false;
            this.treeView1.ImageList = this.imageList1;
            this.treeView1.AfterSelect += new TreeViewEventHandler(this.treeView1_AfterSelect);
            this.treeView1.AfterCheck += new TreeViewEventHandler(this.treeView1_AfterCheck);

            this.olvColumnMessageType.Text = "";
            this.olvColumnMessageType.AspectName = "szTYPE";
            this.Att1.Text = "";
            this.Att1.AspectName = "szATTSTAT";
            this.olvColumnFrom.Text = "From";
            this.olvColumnFrom.AspectName = "szFrom";
            this.olvColumnSubject.Text = "Subject";
            this.olvColumnSubject.AspectName = "szSubject";
            this.olvColumnDate.Text = "Date";
            this.olvColumnDate.AspectName = "szDate";
            this.olvColumn1.Text = "To";
            this.olvColumn1.AspectName = "szTO";
            this.fastObjectListView1.AllColumns.AddRange(new OLVColumn[] { this.olvColumnMessageType, this.Att1, this.olvColumnFrom, this.olvColumnSubject, this.olvColumnDate, this.olvColumn1 });
            this.fastObjectListView1.Columns.AddRange(new ColumnHeader[] { this.olvColumnMessageType, this.Att1, this.olvColumnFrom, this.olvColumnSubject, this.olvColumnDate, this.olvColumn1 });
            this.fastObjectListView1.Dock = DockStyle.Fill;
            this.fastObjectListView1.FullRowSelect = true;
            this.fastObjectListView1.HideSelection = false;
            this.fastObjectListView1.MultiSelect = false;
            this.fastObjectListView1.SmallImageList = this.imageList2;
            this.fastObjectListView1.View = View.Details;
            this.fastObjectListView1.VirtualMode = true;
            this.fastObjectListView1.SelectedIndexChanged += new System.EventHandler(this.fastObjectListView1_SelectedIndexChanged);

            Label[] labels = { this.MailFrom, this.MailTo, this.MailCc, this.MailSubject, this.MailDate };
            TextBox[] boxes = { this.textBoxszFrom, this.textBoxszTo, this.textBoxszCc, this.textBoxszSubject, this.textBoxszDate };
            string[] captions = { "From :", "To :", "Cc :", "Subject :", "Date :" };
            for (int i = 0; i < labels.Length; i++)
            {
                labels[i].Text = captions[i];
                labels[i].Location = new Point(6, 6 + i * 24);
                labels[i].Size = new Size(60, 20);
                boxes[i].ReadOnly = true;
                boxes[i].Location = new Point(70, 4 + i * 24);
                boxes[i].Size = new Size(600, 20);
                boxes[i].Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
                this.panel5.Controls.Add(labels[i]);
                this.panel5.Controls.Add(boxes[i]);
            }
            this.panel5.Dock = DockStyle.Top;
            this.panel5.Height = 126;
            this.listView1.Dock = DockStyle.Top;
            this.listView1.Height = 44;
            this.listView1.View = View.List;
            this.listView1.MultiSelect = false;
            this.listView1.SelectedIndexChanged += new System.EventHandler(this.listView1_SelectedIndexChanged);
            this.webBrowser1.Dock = DockStyle.Fill;
            this.panel4.Dock = DockStyle.Fill;
            this.panel4.Controls.Add(this.webBrowser1);
            this.panel4.Controls.Add(this.listView1);
            this.panel4.Controls.Add(this.panel5);

            this.splitContainer2.Dock = DockStyle.Fill;
            this.splitContainer2.Orientation = Orientation.Horizontal;
            this.splitContainer2.Panel1.Controls.Add(this.fastObjectListView1);
            this.splitContainer2.Panel2.Controls.Add(this.panel4);
            this.splitContainer1.Dock = DockStyle.Fill;
            this.splitContainer1.Panel1.Controls.Add(this.treeView1);
            this.splitContainer1.Panel2.Controls.Add(this.splitContainer2);

            this.ClientSize = new Size(1100, 700);
            this.Controls.Add(this.splitContainer1);
            this.Controls.Add(this.statusStrip1);
            this.Controls.Add(this.toolStrip1);
            this.Controls.Add(this.menuStrip1);
            this.MainMenuStrip = this.menuStrip1;
            this.Name = "IxroVio";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "IxroVio";
            this.Load += new System.EventHandler(this.IxroVio_Load);
            this.splitContainer1.SplitterDistance = 260;
            this.splitContainer2.SplitterDistance = 300;
        }

        /// <summary>The product name that titles the main window and its message boxes.</summary>
        public static string PdName = "IxroVio";
    }
}
