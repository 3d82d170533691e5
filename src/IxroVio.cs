/*
 * A Windows Forms main window that lists mail stores, chosen through a browse dialog, in a tree
 * view, and shows message headers in a fast list view. It needs a Lotus Notes client. Opening a
 * source probes for a Notes session, collects the sources from the dialog, clears a temporary
 * folder, then fills the tree on a thread-pool worker while a modal progress window waits. Worker
 * code changes controls only through Invoke when it is off the UI thread. A license check switches
 * the window title and the buy and activate buttons between full and demo state. Helpers cover
 * list column images and sizes, folder cleanup, registry writes and mbox file detection.
 */
using Aspose.Email.Mapi;
using Domino;
using System;
using System.Net;
using System.Data;
using System.Linq;
using System.Text;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using System.ComponentModel;
using BrightIdeasSoftware;
using System.Collections;
using System.Collections.Generic;
using System.IO;

using System.Data.OleDb;
using System.Data.SqlClient;
using Aspose.Email.Clients.Exchange.WebService;
using Aspose.Email.Clients.Exchange;
using Microsoft.Exchange.WebServices.Data;
using Aspose.Email;
using Aspose.Email.Clients.Imap;
using System.Security.Cryptography.X509Certificates;
using Microsoft.Win32;
using System.Threading.Tasks;
using System.Security.Cryptography;
using vsoftware_comman_api;

namespace IxroVio
{
    public partial class IxroVio : Form
    {
        /// <summary>
        /// Holder for the SQL data helper; it is not assigned anywhere in this form's code shown
        /// here.
        /// </summary>
        private SQLData sqldata;
        private string _set_product_info = "";
        public bool showpredefineFolder { get; set; }
        private string NSFFilePath = "";
        /// <summary>
        /// Name of the recovery source kind, preset to EDB; no method here reads or changes it.
        /// </summary>
        private string FileRecoveryType = "EDB";
        List<NSSMTPCN> nscnList = null;
        public string DominoServer { get; set; }
        private string OffLineKey = "";
        private string foldername = "";
        private string filename = "";
        List<Mime> tempMBOXMessageList = new List<Mime>();
        List<clsMessageHeader> tempMBOXMessageHeaderList = new List<clsMessageHeader>();
        List<MapiMessage> tempMessageList = new List<MapiMessage>();
        List<FolderList> NSFFolderList = new List<FolderList>();
        List<MailLinkList> maillist = new List<MailLinkList>();
        List<clsFolderList> FolderList = new List<clsFolderList>();
        List<string> attachmentList = new List<string>();
        public List<clsMessageHeader> tempMessageHeaderList = new List<clsMessageHeader>();
        /// <summary>
        /// License state text, "Full" or "Demo", set by the license worker from the result of
        /// software_activation.
        /// </summary>
        private string SoftwareAs = "Demo";
        private string productCode = "TALVOLIX-NSFTOO365MIGRATION";
        private string RegLocation = @"Software\TALVOLIX\NSFTOO365MIGRATION";
        vsoftware_comman_api.LicenseLib _licenseLib = null;
        vsoftware_comman_api.Lisense lc = new vsoftware_comman_api.Lisense();
        vsoftware_comman_api.Product pd = new vsoftware_comman_api.Product();
        /// <summary>
        /// Embedded product description XML that is handed to the license library, and used for the
        /// product fields when the library reports no product info of its own.
        /// </summary>
        string productInfo = "<?xml version='1.0' encoding='utf-8'?><product>  <id>306</id>  <product_name>Talvolix NSF to O365 Migration</product_name>  <dates>2018-12-07 03:45:18</dates>  <product_code>TALVOLIX-NSFTOO365MIGRATION</product_code>  <pd_title>Talvolix NSF to O365 Migration</pd_title>  <pd_version>v1.0.0.0</pd_version>  <pd_buyurl>https://www.productvendor.example/nsf/nsf-to-o365-migration.html</pd_buyurl>  <pd_sales>sales@productvendor.example</pd_sales>  <pd_support>support@productvendor.example</pd_support>  <pd_helpurl>https://www.productvendor.example/nsf/nsf-to-o365-migration.html</pd_helpurl>  <pd_support_url>https://www.productvendor.example/nsf/nsf-to-o365-migration.html</pd_support_url>  <pd_about_url>https://www.productvendor.example/about-us.html</pd_about_url>  <pd_contact_url>http://www.productvendor.example/support.html</pd_contact_url>  <pd_demo_url>https://www.productvendor.example/download/nsf-to-o365-migration.exe</pd_demo_url>  <customer_id></customer_id>  <offermessage></offermessage>  <pd_download_url>https://www.productvendor.example/download/nsf-to-o365-migration.exe</pd_download_url><InstalledDate>2026-04-20 09:04:08</InstalledDate></product>";
        /// <summary>
        /// Working folder for extracted data; filled from the browse dialog, or defaulted under the
        /// system temp path when the dialog leaves it empty.
        /// </summary>
        string tempPath = "";
        public string AttachmentTempPath;
        public Aspose.Email.Clients.Exchange.WebService.IEWSClient exchange_client { get; set; }
        public Aspose.Email.Clients.Imap.ImapClient imap_client { get; set; }
        public string usertype { get; set; }
        public List<string> MailBoxList { get; set; }
        public string defaultusername { get; set; }
        int exchangeVersion = 2003;
        public Microsoft.Exchange.WebServices.Data.ExchangeService exservices { get; set; }
        public vsoftware_comman_api.AccessParameters _access_paramiter { get; set; }
        List<ExMailBoxFolderTreeClass> AllMailboxFolderTreeList = new List<ExMailBoxFolderTreeClass>();
        List<ExMailBoxDetailsClass> AllMailBoxDetails = new List<ExMailBoxDetailsClass>();
        List<ExMailHeaderClass> AllMessageHeaderList = new List<ExMailHeaderClass>();
        private ImageList _smallImageList = new ImageList();
        private ImageList _largeImageList = new ImageList();
        private string ApplicationDataPath = "";
        List<ExMailBoxTableColumnList> ColumnLIst = new List<ExMailBoxTableColumnList>();
        Hashtable HashListOfTables = new Hashtable();
        /// <summary>
        /// True when pointers are eight bytes, meaning a 64-bit process; the license worker uses it
        /// to label the window title x64 or x86.
        /// </summary>
        private static bool Is64BitProcess => IntPtr.Size == 8;

        /// <summary>
        /// Chosen in the browse dialog and copied back after it closes; it is passed to the dialog
        /// again on the next open so the choice persists.
        /// </summary>
        public bool extactBodyByDXL { get; set; }
        /// <summary>
        /// DXL exporter created by initSession and attached to each source after it is scanned;
        /// stays null if the session cannot create one.
        /// </summary>
        private NotesDXLExporter exporter;

        private sourceFileList CurrentSource;
        /// <summary>
        /// Sources chosen in the browse dialog; each may carry a RootNode from a previous scan,
        /// which bw_DoWork re-adds instead of building a new one.
        /// </summary>
        private List<sourceFileList> sourceFileListData;
        private List<clsMessageHeader> messageheader;
        private NotesDatabase currentNotesDatabase;
        private NotesSession currentNotesSession;
        private NotesMailItems notesMailItems;
        FolderList folde_node;
        MailLinkList mail_node;
        IProgressCallback callback;
        Aspose.Email.Storage.Pst.PersonalStorage personalStorage;
        clsFolderList currentFolderInfo;
        /// <summary>
        /// Set while the scan runs, and also taken from the dialog's CancelProcess flag, so a true
        /// value after the dialog closes means no new scan is started.
        /// </summary>
        private bool scanningProcess;
        private bool connecting_thread;
        private bool isFolderSelectionOption;
        private IconListManager _iconListManager;
        List<ExMailHeaderClass> tempLoadedMessageHeaderList;
        List<ExSetColumnNameWithIndex> LinkSetColumn;

        private BackgroundWorker bwloadtreeview;
        private IContainer components;
        private MenuStrip menuStrip1;
        private ToolStrip toolStrip1;
        private StatusStrip statusStrip1;
        private SplitContainer splitContainer1;
        private SplitContainer splitContainer2;
        private ToolStripMenuItem fileToolStripMenuItem;
        private ToolStripMenuItem openToolStripMenuItem;
        private TreeView treeView1;
        private FastObjectListView fastObjectListView1;
        private OLVColumn Att1;
        private OLVColumn olvColumnMessageType;
        private OLVColumn olvColumnFrom;
        private OLVColumn olvColumnSubject;
        private OLVColumn olvColumnDate;
        private OLVColumn olvColumn1;
        private ToolStripButton toolStripButton1;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripButton toolStripButton2;
        private ToolStripSeparator toolStripSeparator2;
        private ToolStripButton toolStripButtonBuyNow;
        private ToolStripSeparator toolStripSeparator3;
        private ToolStripButton toolStripButtonActivateNow;
        private ToolStripSeparator toolStripSeparator4;
        private ToolStripButton toolStripButton5;
        private ToolStripMenuItem exportMailboxToolStripMenuItem;
        private ToolStripMenuItem exitToolStripMenuItem;
        private ToolStripMenuItem helpToolStripMenuItem;
        private ToolStripMenuItem softwareHelpToolStripMenuItem;
        private ToolStripMenuItem orderNowToolStripMenuItem;
        private ToolStripMenuItem aboutUsToolStripMenuItem;
        private ToolStripStatusLabel toolStripStatusL1;
        private ImageList imageList1;
        private ToolStripProgressBar progressBar1;
        private ToolStripMenuItem activateSoftwareToolStripMenuItem;
        private ToolStripButton toolStripButton6;
        private ToolStripSeparator toolStripSeparator5;
        private ToolStripMenuItem aboutToolStripMenuItem;
        private ImageList imageList2;
        private ListView listView1;
        private Panel panel4;
        private TextBox textBoxszTo;
        private TextBox textBoxszDate;
        private Label MailFrom;
        private Label MailSubject;
        private Panel panel5;
        private Label MailTo;
        private Label MailCc;
        private TextBox textBoxszCc;
        private Label MailDate;
        private TextBox textBoxszFrom;
        private TextBox textBoxszSubject;
        private WebBrowser webBrowser1;
        private ToolStripButton toolStripButton7;
        private ToolStripSeparator toolStripSeparator6;

        /// <summary>
        /// Builds the controls, sets up the license library with the product code and registry
        /// location, marks the software status as not yet active, and installs the certificate
        /// check; any failure during setup is swallowed so the form still opens.
        /// </summary>
        public IxroVio()
        {
            InitializeComponent();
            try
            {
                _licenseLib = new vsoftware_comman_api.LicenseLib();
                _licenseLib.HostAddress = "https://www.licensevendor.example/license/license_api.php";
                _licenseLib.productCode = productCode;
                _licenseLib.RegLocation = RegLocation;
                _licenseLib.software_status = false;

                _access_paramiter = new vsoftware_comman_api.AccessParameters();
                ApplicationDataPath = Path.GetTempPath();
                // Lets the operating system choose the TLS protocol versions for every web request
                // made by this process.
                System.Net.ServicePointManager.SecurityProtocol = SecurityProtocolType.SystemDefault;
                Run();
            }
            catch
            {

            }
        }

        /// <summary>
        /// Adds ValidateServerCertificate to the process-wide certificate callback; each call adds
        /// another handler, so it is called once, from the constructor.
        /// </summary>
        public void Run()
        {

            System.Net.ServicePointManager.ServerCertificateValidationCallback += new System.Net.Security.RemoteCertificateValidationCallback(ValidateServerCertificate);
        }
        /// <summary>
        /// Accepts a server certificate only when the TLS layer reported no policy errors, for
        /// example no name mismatch and no broken chain.
        /// </summary>
        public static Boolean ValidateServerCertificate(Object sender, X509Certificate certificate, X509Chain chain, System.Net.Security.SslPolicyErrors sslPolicyErrors)
        {
            return sslPolicyErrors == System.Net.Security.SslPolicyErrors.None;
        }

        /// <summary>
        /// Binds the attachment and message-type columns to the image getters below; each getter
        /// returns an image key, or -1 for no image.
        /// </summary>
        private void SetupColumns()
        {
            Att1.ImageKey = @"Attachment";
            olvColumnMessageType.ImageKey = @"Read";
            Att1.ImageGetter = new ImageGetterDelegate(Att1ImageGetter);
            olvColumnMessageType.ImageGetter = new ImageGetterDelegate(MessageTypeImageGetter);
        }
        /// <summary>
        /// Shows the attachment image for any header whose szATTSTAT is anything other than the
        /// exact string "False"; a null row, or a row that is not a clsMessageHeader and makes the
        /// cast throw, gets no image.
        /// </summary>
        object Att1ImageGetter(object rowObject)
        {
            try
            {
                if (rowObject != null)
                {
                    clsMessageHeader p = (clsMessageHeader)rowObject;
                    if (p != null)
                    {
                        // The test is a case-sensitive string comparison, so "false" or an empty
                        // value still shows the attachment icon.
                        if (p.szATTSTAT != "False")
                            return "Attachment";
                        else
                            return -1;
                    }
                    else
                    {
                        return -1;
                    }
                }
                else
                {
                    return -1;
                }
            }
            catch
            {
                return -1;
            }
        }
        /// <summary>
        /// Maps a header's MAPI message class to an image key by substring match on szTYPE, for
        /// example "IPM.Appointment" gives "cal" and "IPM.Note.SMIME" gives "Read".
        /// </summary>
        object MessageTypeImageGetter(object rowObject)
        {
            try
            {
                if (rowObject != null)
                {
                    clsMessageHeader p = (clsMessageHeader)rowObject;
                    if (p != null)
                    {
                        // Appointment, contact or distribution list, task and sticky note are
                        // tested before Note, and the first match wins; a null szTYPE throws and
                        // ends in the catch.
                        if (p.szTYPE.Contains("IPF.Appointment") || p.szTYPE.Contains("IPM.Appointment"))
                        {
                            return "cal";
                        }
                        else if (p.szTYPE.Contains("IPF.Contact") || p.szTYPE.Contains("IPM.Contact") || p.szTYPE.Contains("IPF.DistList") || p.szTYPE.Contains("IPM.DistList"))
                        {
                            return "con";
                        }
                        else if (p.szTYPE.Contains("IPF.Task") || p.szTYPE.Contains("IPM.Task"))
                        {
                            return "task";
                        }
                        else if (p.szTYPE.Contains("IPF.StickyNote") || p.szTYPE.Contains("IPM.StickyNote"))
                        {
                            return "not";
                        }
                        else if (p.szTYPE.Contains("IPF.Note") || p.szTYPE.Contains("IPM.Note"))
                        {
                            return "Read";
                        }
                        else
                        {
                            // Any other message class falls back to the unread mail image.
                            return "UnRead";
                        }
                    }
                    else
                    {
                        return "UnRead";
                    }
                }
                else
                {
                    // A null row gets no image, unlike an unrecognised type, which gets "UnRead".
                    return -1;
                }
            }
            catch
            {
                return -1;
            }
        }
        /// <summary>
        /// Runs the license check on a BackgroundWorker and keeps pumping UI messages every 100 ms
        /// until it finishes, so the caller blocks yet the window stays responsive.
        /// </summary>
        private async void validate()
        {
            var bw1 = new BackgroundWorker();
            bw1.DoWork += new DoWorkEventHandler(bwvalidateBwOnDoWork);
            bw1.RunWorkerAsync();
            // The worker marshals its UI updates back through Invoke, and that call completes only
            // because DoEvents keeps the message loop running here.
            while (bw1.IsBusy == true)
            {
                Application.DoEvents();
                Thread.Sleep(100);
            }
        }

        public string AssemblyVersion
        {
            get
            {
                return System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString();
            }
        }
        /// <summary>
        /// Decides full or demo mode from software_activation and sets SoftwareAs, the title with
        /// version and bitness, and the buy and activate buttons to match.
        /// </summary>
        private void bwvalidateBwOnDoWork(object sender, DoWorkEventArgs doWorkEventArgs)
        {

            var bitness = "x86";
            if (Is64BitProcess)
                bitness = "x64";
            // Called from a worker thread, so the check and all control changes run on the UI
            // thread through Invoke; the else branch handles a direct call on the UI thread.
            if (this.InvokeRequired)
                this.Invoke(new MethodInvoker(delegate
               {
                   // In full mode both the activate and buy buttons are disabled; demo mode
                   // enables them again.
                   if (software_activation())
                   {
                       try
                       {
                           SoftwareAs = "Full";
                           this.Text = PdName + @" :- Full Version v" + AssemblyVersion + @" (" + bitness + ")";
                           toolStripButtonActivateNow.Enabled = false;
                           toolStripButtonBuyNow.Enabled = false;
                       }
                       catch (System.Exception ex) { MessageBox.Show(ex.Message, pd.pd_title); }
                   }
                   else
                   {
                       try
                       {
                           SoftwareAs = "Demo";
                           this.Text = PdName + @":- Demo Version v" + AssemblyVersion + @" (" + bitness + ")";
                           toolStripButtonActivateNow.Enabled = true;
                           toolStripButtonBuyNow.Enabled = true;
                       }
                       catch (System.Exception ex) { MessageBox.Show(ex.Message, pd.pd_title); }
                   }
               }));
            else
            {
                if (software_activation())
                {
                    try
                    {
                        SoftwareAs = "Full";
                        this.Text = PdName + @" :- Full Version v" + AssemblyVersion + @" (" + bitness + ")";
                        toolStripButtonActivateNow.Enabled = false;
                        toolStripButtonBuyNow.Enabled = false;
                    }
                    catch (System.Exception ex) { MessageBox.Show(ex.Message, pd.pd_title); }
                }
                else
                {
                    try
                    {
                        SoftwareAs = "Demo";
                        this.Text = PdName + @" :- Demo Version v" + AssemblyVersion + @" (" + bitness + ")";
                        toolStripButtonActivateNow.Enabled = true;
                        toolStripButtonBuyNow.Enabled = true;
                    }
                    catch (System.Exception ex) { MessageBox.Show(ex.Message, pd.pd_title); }
                }
            }
        }
        #region  helper classes

        /// <summary>
        /// Expects Base64 text whose first four bytes hold the uncompressed length, read with
        /// BitConverter in machine byte order, followed by a GZip stream; it decodes the result as
        /// UTF-8.
        /// </summary>
        private string DecompressString(string compressedText)
        {
            byte[] gZipBuffer = Convert.FromBase64String(compressedText);
            using (var memoryStream = new MemoryStream())
            {
                int dataLength = BitConverter.ToInt32(gZipBuffer, 0);
                // Only the bytes after the four-byte length prefix are copied, so the GZip reader
                // starts at the GZip header.
                memoryStream.Write(gZipBuffer, 4, gZipBuffer.Length - 4);

                var buffer = new byte[dataLength];

                memoryStream.Position = 0;
                using (var gZipStream = new System.IO.Compression.GZipStream(memoryStream, System.IO.Compression.CompressionMode.Decompress))
                {
                    gZipStream.Read(buffer, 0, buffer.Length);
                }

                return Encoding.UTF8.GetString(buffer);
            }
        }
        /// <summary>
        /// Reverses AES text encryption: derives the key and IV from a fixed passphrase and salt
        /// with PBKDF2 and decodes the plain bytes as UTF-16.
        /// </summary>
        private static string Decrypt(string cipherText)
        {

            string EncryptionKey = "ENCRYPTION_KEY_PLACEHOLDER";
            // Spaces are turned back into '+' because Base64 text that travelled through a URL or
            // form field can have its plus signs changed to spaces.
            cipherText = cipherText.Replace(" ", "+");
            byte[] cipherBytes = Convert.FromBase64String(cipherText);
            using (Aes encryptor = Aes.Create())
            {
                Rfc2898DeriveBytes pdb = new Rfc2898DeriveBytes(EncryptionKey, Encoding.ASCII.GetBytes("SALT_PLACEHOLDER"));
                // Key and IV come from the same Rfc2898DeriveBytes in sequence: the first 32 bytes
                // form the 256-bit key and the next 16 bytes form the IV, so the order of these
                // two calls matters.
                encryptor.Key = pdb.GetBytes(32);
                encryptor.IV = pdb.GetBytes(16);
                using (MemoryStream ms = new MemoryStream())
                {
                    using (CryptoStream cs = new CryptoStream(ms, encryptor.CreateDecryptor(), CryptoStreamMode.Write))
                    {
                        cs.Write(cipherBytes, 0, cipherBytes.Length);
                        // Closing the CryptoStream flushes the final padded block into the memory
                        // stream before it is read.
                        cs.Close();
                    }
                    cipherText = Encoding.Unicode.GetString(ms.ToArray());
                }
            }
            return cipherText;
        }
        /// <summary>
        /// Returns true when the license library is already active or accepts its stored license
        /// info; any exception or a null library gives false.
        /// </summary>
        private bool software_activation()
        {
            bool returns = false;
            try
            {
                if (_licenseLib != null)
                {
                    // Loads the product description first so pd holds the product title and
                    // details that the message boxes and license dialogs use.
                    _licenseLib._loadproduct_info(productInfo);
                    if (!string.IsNullOrEmpty(_licenseLib.productInfo))
                    {
                        pd = _licenseLib._product_xml(_licenseLib.productInfo);
                    }
                    else
                    {
                        pd = _licenseLib._product_xml(productInfo);
                    }
                    // An already active status returns at once without reading the stored license
                    // again.
                    if (_licenseLib.software_status)
                    {
                        return _licenseLib.software_status;
                    }
                    else
                    {
                        returns = _licenseLib._loadlicense_info(_licenseLib.licenseInfo);
                        return returns;
                    }
                }
            }
            catch
            {
            }
            return returns;
        }
        /// <summary>
        /// Hashes the input's bytes in the system default code page with MD5 and returns 32
        /// lowercase hex characters, two per byte.
        /// </summary>
        private string getMd5HashGen(string input)
        {
            byte[] hash = MD5.Create().ComputeHash(Encoding.Default.GetBytes(input));
            StringBuilder builder = new StringBuilder();
            for (int i = 0; i < hash.Length; i++)
            {
                builder.Append(hash[i].ToString("x2"));
            }
            return builder.ToString();
        }

        /// <summary>
        /// Stores product info as a string value under the product's key in the current user's
        /// registry hive, creating the key if needed.
        /// </summary>
        private void WriteProductInfo(string keydata)
        {
            string BaseKey = RegLocation;
            Registry.CurrentUser.CreateSubKey(BaseKey).SetValue("productInfo", keydata, RegistryValueKind.String);
        }
        /// <summary>
        /// Same as WriteProductInfo but writes the OffKey value.
        /// </summary>
        private void Write(string keydata)
        {
            string BaseKey = RegLocation;
            Registry.CurrentUser.CreateSubKey(BaseKey).SetValue("OffKey", keydata, RegistryValueKind.String);
        }
        #endregion
        #region  Resizer Code
        /// <summary>
        /// Fits columns to their content, then sets fixed widths in units of one fifteenth of the
        /// list width, for example width 600 gives a unit of 40 and widths 40, 80, 80, 160, 160,
        /// 160.
        /// </summary>
        private void ResizeListViewColumns(FastObjectListView lv)
        {
            lv.AutoResizeColumns(ColumnHeaderAutoResizeStyle.ColumnContent);
            // A list narrower than 15 pixels would give a unit of 0, so the unit falls back to 1.
            int unit = (lv.Width / 15) == 0 ? 1 : lv.Width / 15;
            // Indexes columns 0 to 5, so the list needs at least six columns or this throws.
            lv.Columns[0].Width = unit;
            lv.Columns[1].Width = unit * 2;
            lv.Columns[2].Width = unit * 2;
            lv.Columns[3].Width = unit * 4;
            lv.Columns[4].Width = unit * 4;
            lv.Columns[5].Width = unit * 4;
        }
        /// <summary>
        /// Deletes the files in a folder, optionally its subfolders depth first, then the folder
        /// itself; each failed delete is skipped, so true means only that the folder existed and no
        /// outer error occurred.
        /// </summary>
        public static bool EraseDirectory(string folderPath, bool recursive)
        {
            try
            {
                if (!Directory.Exists(folderPath))
                {
                    return false;
                }
                try
                {
                    var filenames = Directory.GetFiles(folderPath);
                    foreach (var filename in filenames)
                    {
                        try { System.IO.File.Delete(filename); } catch { }
                    }
                }
                catch
                {
                }
                if (recursive)
                {
                    try
                    {
                        var folderNames = Directory.GetDirectories(folderPath);
                        foreach (var folderName in folderNames)
                        {
                            // Subfolders are emptied before the final Directory.Delete, which
                            // removes only an empty folder.
                            try { EraseDirectory(folderName, recursive); } catch { }
                        }
                    }
                    catch
                    {
                    }
                }
                try
                {
                    Directory.Delete(folderPath);
                }
                catch
                {
                }
            }
            catch
            {
                return false;
            }
            return true;
        }

        #endregion

        #region Open File

        /// <summary>
        /// Handles File &gt; Open: probes for Notes, shows the browse dialog, prepares the temp
        /// folder, and starts the scan unless the dialog was cancelled.
        /// </summary>
        private void openToolStripMenuItem_Click(object sender, EventArgs e)
        {
            BrowseLoadDialog frm;
            try
            {
                // Creating the Notes session COM object checks that a Notes client is installed
                // and registered; the object is not used after the check.
                NotesSessionClass s = new NotesSessionClass();
            }
            catch(System.Exception ex)
            {
                MessageBox.Show("Lotus Notes is not installed or in your systems lotus notes is not configure properly.\r\n\r\nPlease Installed Lotus Notes Email Client and configure it properly.", IxroVio.PdName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            try
            {
                frm = new BrowseLoadDialog();
                frm.Owner = this;
                frm.pd = pd;
                frm.StartPosition = FormStartPosition.CenterScreen;
                frm.sourceFileListData = sourceFileListData;
                frm.showpredefineFolder = showpredefineFolder;
                frm.extactBodyByDXL = this.extactBodyByDXL;
                // The dialog's choices are copied back only when it closes without cancel; on
                // cancel only scanningProcess is set, from CancelProcess.
                frm.FormClosed += (object o, FormClosedEventArgs arg) =>
                {
                    if (frm != null)
                    {
                        scanningProcess = frm.CancelProcess;
                        if (!frm.CancelProcess)
                        {
                            this.tempPath = frm.tempPath;
                            this.extactBodyByDXL = frm.extactBodyByDXL;
                            sourceFileListData = frm.sourceFileListData;
                            scanningProcess = false;
                            showpredefineFolder = frm.showpredefineFolder;
                            DominoServer = frm.DominoServer;
                        }
                    }
                };
                frm.ShowDialog();

                // With no temp path from the dialog, a "vtemp" folder under the system temp path
                // is used.
                if (string.IsNullOrEmpty(this.tempPath))
                {
                    tempPath = Path.Combine(Path.GetTempPath(), "vtemp");
                    Directory.CreateDirectory(tempPath);
                }
                try
                {
                    // The temp folder is emptied on every open by deleting it and creating it
                    // again.
                    EraseDirectory(tempPath, true);
                    Directory.CreateDirectory(tempPath);
                }
                catch { }
                // A cancelled dialog leaves scanningProcess true, so the tree is not cleared and
                // no scan starts.
                if (!scanningProcess)
                {
                    FolderList = new List<clsFolderList>();
                    treeView1.Nodes.Clear();
                    ProgressWindow frmProgress = new ProgressWindow();
                    frmProgress.Text = "Please Wait - Scanning Lotus Notes NSF File ";

                    // The worker gets the progress window as its state object and closes it
                    // through IProgressCallback.End; ShowDialog blocks this handler until then.
                    ThreadPool.QueueUserWorkItem(bw_DoWork, frmProgress);
                    frmProgress.ShowDialog();
                }
            }
            catch (Exception ex) { MessageBox.Show(ex.Message); }

        }

        /// <summary>
        /// Shows a non-empty error text in a modal error box; null or empty text shows nothing.
        /// </summary>
        void ShowErrorMessage(string error)
        {
            if (!string.IsNullOrEmpty(error))
            {
                MessageBox.Show(error, "Error Message", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        /// <summary>
        /// Sample module to initialize session object
        /// </summary>
        /// <param name="password">password of shared id</param>
        /// <returns>returns the session, or null if it cannot be created</returns>
        private NotesSession initSession(string password)
        {
            // Session creation, Initialize or exporter errors are reported in a message box and
            // not thrown; the session is still returned if only the later steps failed.
            NotesSession session = null;
            {
                try
                {
                    session = new NotesSessionClass();
                    session.Initialize(password);
                    try
                    {
                        // Keeps MIME items as MIME instead of having Notes convert them to rich
                        // text when they are read.
                        session.ConvertMime = false;
                        try

                        {
                            // This first exporter is created and dropped, with any error ignored;
                            // the exporter kept for later is the one made next.
                            session.CreateDXLExporter();

                        }
                        catch { }
                        try
                        {
                            this.exporter = session.CreateDXLExporter();
                            if (this.exporter != null)
                            {
                                // Has the exporter write Notes bitmaps in exported DXL as GIF
                                // images.
                                this.exporter.ConvertNotesbitmapsToGIF = true;
                            }
                        }
                        catch { }
                    }
                    catch (System.Exception ex)
                    {
                        ShowErrorMessage(ex.Message);
                    }

                }
                catch (System.Exception ex)
                {
                    // "Class not registered" is the COM error for a missing or wrong-bitness Notes
                    // library, so a checklist is shown in its place.
                    if (ex.Message.Contains("Class not registered"))
                    {
                        var ErrorMessage = "Unable to load Lotus Notes Seession - Diagnostic Error Issue" + Environment.NewLine;
                        ErrorMessage += "1) Please Check must be Installed Lotus Notes client on your machine" + Environment.NewLine;
                        ErrorMessage += "2) Check One or Blank Account Configure On Lotus Notes " + Environment.NewLine;
                        ErrorMessage += "3) Please Run 32 Bits Supported Software - Because Lotus Notes Library Supported 32 Bits Applications " + Environment.NewLine;
                        ShowErrorMessage(ErrorMessage);
                    }
                    else
                    {
                        ShowErrorMessage(ex.Message);
                    }
                }
            }
            return session;
        }

        /// <summary>
        /// Background worker method to scan data files on disk 
        /// </summary>
        /// <param name="status">progress callback object</param> 
        private void bw_DoWork(object status)
        {
            // Marks the scan busy; it is cleared at the end of the method, whether or not a
            // session was obtained.
            scanningProcess = true;
            // An empty password is passed to Initialize; if it yields no session, the progress
            // window is just closed.
            currentNotesSession = initSession("");
            if (currentNotesSession != null)
            {
                // The progress window is expected to implement IProgressCallback; the code after
                // this calls it without a null check.
                callback = status as IProgressCallback;
                try
                {

                    TreeNode Node = null;
                    int imageIndex = 0;
                    int k = 0;

                    foreach (sourceFileList source in sourceFileListData)
                    {
                        try
                        {
                            k = k + 1;
                            imageIndex = 0;
                            // A source scanned for the first time gets a new root node keyed and
                            // labelled by its file path; a source kept from an earlier open reuses
                            // its root node.
                            if (source.RootNode == null)
                            {
                                try
                                {
                                    // Tree changes are run on the UI thread through Invoke, since
                                    // this method runs on a thread-pool thread.
                                    if (treeView1.InvokeRequired)
                                    {
                                        treeView1.Invoke(new MethodInvoker(delegate
                                        {
                                            callback.SetText("Please wait ... Loading Folder");
                                            Node = treeView1.Nodes.Add(source.FilePath, source.FilePath, imageIndex, imageIndex);
                                            source.RootNode = Node;
                                        }));
                                    }
                                    else
                                    {
                                        callback.SetText("Please wait ... Loading Folder");
                                        Node = treeView1.Nodes.Add(source.FilePath, source.FilePath, imageIndex, imageIndex);
                                        source.RootNode = Node;
                                    }
                                }
                                catch { }
                                try
                                {
                                    // The source and its root node are handed to
                                    // StartNSFcaningProcess, and the session's DXL exporter is
                                    // stored on the source afterwards; errors for one source are
                                    // swallowed so the next source is still scanned.
                                    StartNSFcaningProcess(source, Node);
                                    source.exporter = this.exporter;
                                }
                                catch { }
                            }
                            else
                            {
                                try
                                {
                                    if (treeView1.InvokeRequired)
                                    {
                                        treeView1.Invoke(new MethodInvoker(delegate
                                        {
                                            // The tree was cleared before the scan, so the saved
                                            // root node is added back before it is scanned again.
                                            treeView1.Nodes.Add(source.RootNode);
                                        }));
                                    }
                                    else
                                    {
                                        treeView1.Nodes.Add(source.RootNode);
                                    }
                                    StartNSFcaningProcess(source, source.RootNode);
                                    source.exporter = this.exporter;
                                }
                                catch { }
                            }

                        }
                        catch { }
                    }
                    // After all sources, the whole tree is expanded and every root node checked;
                    // the selection moves through the roots and ends on the last one.
                    if (treeView1.InvokeRequired)
                    {
                        treeView1.Invoke(new MethodInvoker(delegate
                        {
                            try
                            {
                                treeView1.ExpandAll();
                                foreach (TreeNode n in treeView1.Nodes)
                                {
                                    n.Checked = true;
                                    treeView1.SelectedNode = n;

                                }
                            }
                            catch { }
                        }));
                    }
                    else
                    {
                        try
                        {
                            treeView1.ExpandAll();
                            foreach (TreeNode n in treeView1.Nodes)
                            {
                                n.Checked = true;
                                treeView1.SelectedNode = n;

                            }
                        }
                        catch { }
                    }
                    // Ending the callback closes the modal progress window and lets
                    // openToolStripMenuItem_Click return.
                    callback.End();

                    callback = null;
                }
                catch
                {
                    // If the scan loop fails, the window is still closed so the UI does not stay
                    // blocked.
                    callback.End();
                    callback = null;
                }
            }
            else
            {
                IProgressCallback progress = status as IProgressCallback;
                if (progress != null)
                    progress.End();
            }

            scanningProcess = false;
        }

        /// <summary>
        /// Registers a tree node as a folder entry, adds the subfolders and mbox files found under
        /// sourcePath below it, then expands and selects that node; all errors are swallowed.
        /// </summary>
        private void ListDirectory(string sourcePath, TreeNode Node1)
        {
            try
            {
                clsFolderList temp = new clsFolderList();
                temp.TreeNode = Node1;
                FolderList.Add(temp);
                PopulateFolderTreeView(sourcePath, Node1);

                // Expanding and selecting happen on the UI thread when called from a worker.
                if (treeView1.InvokeRequired)
                {
                    treeView1.Invoke(new MethodInvoker(delegate
                    {
                        if (Node1 != null)
                        {
                            Node1.Expand();
                            treeView1.SelectedNode = Node1;

                        }
                    }));
                }
                else
                {
                    if (Node1 != null)
                    {
                        Node1.Expand();
                        treeView1.SelectedNode = Node1;

                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Method to populate folder tree view without wildcards
        /// </summary>
        /// <param name="directoryValue">actual selection path</param>
        /// <param name="parentNode">parent node holding selected folders</param>
        public void PopulateFolderTreeView(string directoryValue, TreeNode parentNode)
        {
            // Recurses through every subfolder of directoryValue, adding a folder node for each,
            // and under it a file node for each file that passes MboxFileCheck, and records each
            // node in FolderList.
            try
            {
                // A folder with no subfolders adds nothing here, and files placed directly in
                // directoryValue are not listed.
                string[] directoryArray = Directory.GetDirectories(directoryValue);
                if (directoryArray.Length > 0)
                {
                    foreach (string directory in directoryArray)
                    { 
                        try
                        {
                            // Takes the text after the last backslash as the node label, for
                            // example "C:\Mail\Inbox" gives "Inbox".
                            string folderName = directory.Substring(directory.LastIndexOf('\\') + 1,
                                directory.Length - directory.LastIndexOf('\\') - 1);
                            //Get only the folder name
                            TreeNode myNode = new TreeNode(folderName);
                            myNode.ImageIndex = 0;
                            myNode.StateImageIndex = 0;
                            myNode.SelectedImageIndex = 0;

                            clsFolderList temp1 = new clsFolderList();
                            temp1.TreeNode = myNode;
                            temp1.type = "Folder";
                            FolderList.Add(temp1);

                            // The node is added through Invoke when on a worker thread, so it is
                            // in the tree before its children are added.
                            if (treeView1.InvokeRequired)
                            {
                                treeView1.Invoke(new MethodInvoker(delegate
                                {
                                    parentNode.Nodes.Add(myNode);
                                }));
                            }
                            else
                            {
                                parentNode.Nodes.Add(myNode);
                            }
                            //For adding files inside the folder 
                            DirectoryInfo _aDir = new DirectoryInfo(directory);

                            // Every file in the folder is opened and read as text by
                            // MboxFileCheck, whatever its extension; FileExtension is not used in
                            // the test.
                            FileInfo[] _FileInfo = _aDir.GetFiles();
                            foreach (FileInfo theFile in _FileInfo)
                            {
                                var FileExtension = theFile.Extension;
                                if (MboxFileCheck(theFile.FullName))
                                {
                                    if (treeView1.InvokeRequired)
                                    {
                                        treeView1.Invoke(new MethodInvoker(delegate
                                        {
                                            // Image index 14 marks mbox file nodes, while folder
                                            // nodes use index 0.
                                            TreeNode node = myNode.Nodes.Add(theFile.Name, theFile.Name, 14, 14);

                                            // temp1 is reassigned to a file entry here; the folder
                                            // entry was already added to FolderList above, so it
                                            // is not lost.
                                            temp1 = new clsFolderList();
                                            temp1.TreeNode = node;
                                            temp1.type = "File";
                                            FolderList.Add(temp1);
                                        }));
                                    }
                                    else
                                    {
                                        TreeNode node = myNode.Nodes.Add(theFile.Name, theFile.Name, 14, 14);

                                        temp1 = new clsFolderList();
                                        temp1.TreeNode = node;
                                        temp1.type = "File";
                                        FolderList.Add(temp1);
                                    }
                                }
                            }
                            try
                            {
                                // Recursion descends to any depth; an error deeper down is shown
                                // in a message box and the remaining sibling folders still get
                                // processed.
                                PopulateFolderTreeView(directory, myNode);
                            }
                            catch (Exception ex)
                            {
                                MessageBox.Show(ex.Message);
                            }
                        }
                        catch (UnauthorizedAccessException UAEx)
                        {
                            // A folder that cannot be read gets an "Access denied" child node in
                            // place of its contents.
                            parentNode.Nodes.Add("Access denied");
                        }
                    }
                }
            }
            catch (UnauthorizedAccessException UAEx)
            {
                parentNode.Nodes.Add("Access denied");
            }
        }
        /// <summary>
        /// Treats a file as mbox when any line longer than four characters starts with "From",
        /// matched case-sensitively, for example "From alice" counts while a line of just "From"
        /// does not; the file is read until such a line or its end.
        /// </summary>
        private bool MboxFileCheck(string FileName)
        {
            try
            {
                System.IO.StreamReader sr = System.IO.File.OpenText(FileName);

                if (sr != null)
                {
                    while (!sr.EndOfStream)
                    {
                        string Line = sr.ReadLine();

                        if (Line.Length > 4)
                        {
                            if (Line.Substring(0, 4) == "From")
                            {
                                sr.Close();
                                return true;
                            }
                            else
                            {
                                continue;
                            }
                        }
                    }
                    sr.Close();
                    return false;
                }
                else
                {
                    return false;
                }
            }
            catch (Exception MboxFileCheck)
            {
                return false;
            }
        }
        #endregion
    }

}
