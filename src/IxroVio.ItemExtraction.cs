/*
 * Reads the documents of a named Notes view into MailLinkList nodes, either as contacts or as mail
 * messages, and appends each node to maillist and to fastObjectListView1 while advancing
 * progressBar1 row by row. Both extract loops walk the view by 1-based position and stop between
 * rows when scanningProcess is set. When called off the UI thread, they send their UI updates
 * through Invoke. Message bodies come from the Body item's MIME tree, with base64 parts decoded as
 * UTF-8; Body items without MIME go through a DXL export or the item's raw values, and attachments
 * are written to one folder per row under AttachmentTempPath. Item values pass through
 * ConvertToDisplayString, which flattens multi-value items and strips name prefixes, and the rest
 * of the file holds form handlers and small string, byte and path helpers.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Domino;
using BrightIdeasSoftware;
using vsoftware_comman_api;

namespace IxroVio
{
    public partial class IxroVio : Form
    {
        /// <summary>
        /// Loads every entry of the view named foldername as a contact node (szTYPE "IPM.Contact")
        /// into maillist and the list view. A failure while reading one entry shows its message and
        /// the loop moves on to the next row. A failure outside the loop shows one message and ends
        /// the run.
        /// </summary>
        private void ExtractContact(string foldername)
        {
            NotesViewEntryCollection notesViewCollection;
            try
            {
                // A new extraction drops earlier nodes by replacing maillist with a new list; when
                // it is already empty the same instance is kept.
                if (maillist.Count > 0)
                {
                    maillist = new List<MailLinkList>();
                }

                // With no open database nothing is read and the list view is left untouched.
                if (currentNotesDatabase != null)
                {
                    NotesView v1 = currentNotesDatabase.GetView(foldername);
                    notesViewCollection = v1.AllEntries;
                    // Maximum only changes for views with more than 100 entries; smaller views
                    // keep whatever Maximum the bar already has, while Value still climbs with the
                    // row number.
                    if (treeView1.InvokeRequired)
                    {
                        treeView1.Invoke(new MethodInvoker(delegate
                        {
                            if (notesViewCollection.Count > 100)
                            {
                                this.progressBar1.Maximum = notesViewCollection.Count;
                            }
                        }));
                    }
                    else
                    {
                        if (notesViewCollection.Count > 100)
                        {
                            this.progressBar1.Maximum = notesViewCollection.Count;
                        }
                    }

                    int rowCount;
                    // Notes view positions are 1-based, so rows run from 1 to Count inclusive, and
                    // rowCount doubles as the node's szNo.
                    for (rowCount = 1; rowCount <= notesViewCollection.Count; rowCount++)
                    {
                        // scanningProcess is checked once per row, so setting it stops the loop
                        // before the next entry is read; nodes already added stay in maillist and
                        // the view.
                        if (scanningProcess)
                        {
                            break;
                        }
                        // szBody2 is never filled in the contact loop, so every contact node gets
                        // an empty plainbody.
                        string szBody = "";
                        string szBody2 = "";
                        //Get Body
                        try
                        {
                            NotesViewEntry nveBody = notesViewCollection.GetNthEntry(rowCount);
                            string shortname = "";
                            string companyname = "";
                            string jobtitle = "";
                            string department = "";
                            string location = "";
                            string comment = "";
                            string assistant = "";
                            string manager = "";
                            string spouse = "";
                            string children = "";
                            string officephonenumber = "";
                            string officefaxphonenumber = "";
                            string cellphonenumber = "";
                            string phonenumber_6 = "";
                            string phonenumber = "";
                            string homefaxphonenumber = "";
                            string website = "";
                            string officezip = "";
                            string officecountry = "";
                            string zip = "";
                            string country = "";
                            string birthday = "";
                            string form = "";
                            string homeaddress = "";
                            string fullname = "";
                            string areaCodeFrom1oc = "";
                            string miscPhone1 = "";
                            string miscPhone2 = "";
                            string miscPhone3 = "";
                            string persPager = "";
                            string anniversary = "";
                            string altFullNameSort = "";
                            string mailDomain = "";
                            string mailSystem = "";
                            string nameDisplayPref = "";
                            string title = "";
                            string suffix = "";
                            string contacts_categories = "";
                            string officestreetaddress = "";
                            string officecity = "";
                            string officestate = "";
                            string streetaddress = "";
                            string city = "";
                            string state = "";
                            string firstName = "";
                            string middleInitial = "";
                            string lastName = "";
                            string mailAddress = "";
                            string altFullName = "";
                            string altFullNameLanguage = "";
                            string internetAddress = "";
                            string businessAddress = "";
                            string delivereddate = "";
                            string attachmentString = "";
                            // A missing entry still yields a node, numbered by its row, with every
                            // field empty.
                            if (nveBody != null)
                            {
                                // A throw in any single item read abandons the remaining reads for
                                // this entry. Fields read before it keep their values, the rest
                                // stay empty, and the node is still added.
                                try
                                {
                                    NotesDocument nveBodydoc = nveBody.Document;
                                    szBody = ConvertToDisplayString(nveBodydoc.GetItemValue("Body"));
                                    shortname = ConvertToDisplayString(nveBodydoc.GetItemValue("ShortName"));
                                    companyname = ConvertToDisplayString(nveBodydoc.GetItemValue("CompanyName"));
                                    jobtitle = ConvertToDisplayString(nveBodydoc.GetItemValue("JobTitle"));
                                    department = ConvertToDisplayString(nveBodydoc.GetItemValue("Department"));
                                    location = ConvertToDisplayString(nveBodydoc.GetItemValue("Location"));
                                    comment = ConvertToDisplayString(nveBodydoc.GetItemValue("Comment"));
                                    assistant = ConvertToDisplayString(nveBodydoc.GetItemValue("Assistant"));
                                    manager = ConvertToDisplayString(nveBodydoc.GetItemValue("Manager"));
                                    spouse = ConvertToDisplayString(nveBodydoc.GetItemValue("Spouse"));
                                    children = ConvertToDisplayString(nveBodydoc.GetItemValue("Children"));
                                    officephonenumber = ConvertToDisplayString(nveBodydoc.GetItemValue("OfficePhoneNumber"));
                                    officefaxphonenumber = ConvertToDisplayString(nveBodydoc.GetItemValue("OfficeFAXPhoneNumber"));
                                    cellphonenumber = ConvertToDisplayString(nveBodydoc.GetItemValue("CellPhoneNumber"));
                                    phonenumber_6 = ConvertToDisplayString(nveBodydoc.GetItemValue("PhoneNumber_6"));
                                    phonenumber = ConvertToDisplayString(nveBodydoc.GetItemValue("PhoneNumber"));
                                    homefaxphonenumber = ConvertToDisplayString(nveBodydoc.GetItemValue("HomeFAXPhoneNumber"));
                                    website = ConvertToDisplayString(nveBodydoc.GetItemValue("WebSite"));
                                    officezip = ConvertToDisplayString(nveBodydoc.GetItemValue("OfficeZIP"));
                                    officecountry = ConvertToDisplayString(nveBodydoc.GetItemValue("OfficeCountry"));
                                    zip = ConvertToDisplayString(nveBodydoc.GetItemValue("Zip"));
                                    country = ConvertToDisplayString(nveBodydoc.GetItemValue("country"));
                                    birthday = ConvertToDisplayString(nveBodydoc.GetItemValue("Birthday"));
                                    form = ConvertToDisplayString(nveBodydoc.GetItemValue("Form"));
                                    homeaddress = ConvertToDisplayString(nveBodydoc.GetItemValue("HomeAddress"));
                                    fullname = ConvertToDisplayString(nveBodydoc.GetItemValue("FullName"));
                                    areaCodeFrom1oc = ConvertToDisplayString(nveBodydoc.GetItemValue("AreaCodeFromLoc"));
                                    miscPhone1 = ConvertToDisplayString(nveBodydoc.GetItemValue("MiscPhone1"));
                                    miscPhone2 = ConvertToDisplayString(nveBodydoc.GetItemValue("MiscPhone2"));
                                    miscPhone3 = ConvertToDisplayString(nveBodydoc.GetItemValue("MiscPhone3"));
                                    persPager = ConvertToDisplayString(nveBodydoc.GetItemValue("PersPager"));
                                    anniversary = ConvertToDisplayString(nveBodydoc.GetItemValue("Anniversary"));
                                    altFullNameSort = ConvertToDisplayString(nveBodydoc.GetItemValue("AltFullNameSort"));
                                    mailDomain = ConvertToDisplayString(nveBodydoc.GetItemValue("MailDomain"));
                                    mailSystem = ConvertToDisplayString(nveBodydoc.GetItemValue("MailSystem"));
                                    nameDisplayPref = ConvertToDisplayString(nveBodydoc.GetItemValue("NameDisplayPref"));
                                    title = ConvertToDisplayString(nveBodydoc.GetItemValue("Title"));
                                    suffix = ConvertToDisplayString(nveBodydoc.GetItemValue("Suffix"));
                                    contacts_categories = ConvertToDisplayString(nveBodydoc.GetItemValue("Categories"));
                                    officestreetaddress = ConvertToDisplayString(nveBodydoc.GetItemValue("OfficeStreetAddress"));
                                    officecity = ConvertToDisplayString(nveBodydoc.GetItemValue("OfficeCity"));
                                    officestate = ConvertToDisplayString(nveBodydoc.GetItemValue("OfficeState"));
                                    streetaddress = ConvertToDisplayString(nveBodydoc.GetItemValue("StreetAddress"));
                                    city = ConvertToDisplayString(nveBodydoc.GetItemValue("City"));
                                    state = ConvertToDisplayString(nveBodydoc.GetItemValue("State"));
                                    firstName = ConvertToDisplayString(nveBodydoc.GetItemValue("FirstName"));
                                    middleInitial = ConvertToDisplayString(nveBodydoc.GetItemValue("MiddleInitial"));
                                    lastName = ConvertToDisplayString(nveBodydoc.GetItemValue("LastName"));
                                    mailAddress = ConvertToDisplayString(nveBodydoc.GetItemValue("MailAddress"));
                                    altFullName = ConvertToDisplayString(nveBodydoc.GetItemValue("AltFullName"));
                                    altFullNameLanguage = ConvertToDisplayString(nveBodydoc.GetItemValue("AltFullNameLanguage"));
                                    internetAddress = ConvertToDisplayString(nveBodydoc.GetItemValue("InternetAddress"));
                                    businessAddress = ConvertToDisplayString(nveBodydoc.GetItemValue("BusinessAddress"));
                                    delivereddate = ConvertToDisplayString(nveBodydoc.GetItemValue("DeliveredDate"));
                                    attachmentString = "";
                                    // Attachment names are the first value of each $FILE item,
                                    // each followed by ';', so two files give "a.pdf;b.doc;".
                                    if (nveBodydoc.HasEmbedded)
                                    {
                                        foreach (NotesItem embddocItem in (object[])nveBodydoc.Items)
                                        {
                                            if (embddocItem.Name.Equals("$FILE"))
                                            {
                                                object[] ve = (object[])embddocItem.Values;
                                                attachmentString += ve[0].ToString() + ";";
                                            }
                                        }
                                    }

                                }
                                catch (Exception)
                                {

                                }
                            }

                            nveBody = null;
                            // mail_node here is the form's field, not a local, so after the loop
                            // it still holds the last contact built.
                            mail_node = new MailLinkList();
                            mail_node.szNo = rowCount;
                            // The display sender is FullName, falling back to FirstName only when
                            // FullName converts to an empty string. ConvertToDisplayString returns
                            // the text "null" for a null value, which is not empty and is kept.
                            if (fullname == "")
                            {
                                mail_node.szFrom = firstName;
                            }
                            else
                            {
                                mail_node.szFrom = fullname;
                            }
                            // The company name fills the subject column, so contacts show it in
                            // the list.
                            mail_node.szSubject = companyname;
                            mail_node.ShortName = shortname;
                            mail_node.CompanyName = companyname;
                            mail_node.JobTitle = jobtitle;
                            mail_node.Department = department;
                            mail_node.Location = location;
                            mail_node.Comment = comment;
                            mail_node.Assistant = assistant;
                            mail_node.Manager = manager;
                            mail_node.Spouse = spouse;
                            mail_node.Children = children;
                            mail_node.OfficePhoneNumber = officephonenumber;
                            mail_node.OfficeFAXPhoneNumber = officefaxphonenumber;
                            mail_node.CellPhoneNumber = cellphonenumber;
                            mail_node.PhoneNumber_6 = phonenumber_6;
                            mail_node.PhoneNumber = phonenumber;
                            mail_node.HomeFAXPhoneNumber = homefaxphonenumber;
                            mail_node.WebSite = website;
                            mail_node.OfficeZIP = officezip;
                            mail_node.OfficeCountry = officecountry;
                            mail_node.Zip = zip;
                            mail_node.country = country;
                            mail_node.Birthday = birthday;
                            mail_node.Form = form;
                            mail_node.HomeAddress = homeaddress;
                            mail_node.FullName = fullname;
                            mail_node.AreaCodeFromLoc = areaCodeFrom1oc;
                            mail_node.MiscPhone1 = miscPhone1;
                            mail_node.MiscPhone2 = miscPhone2;
                            mail_node.MiscPhone3 = miscPhone3;
                            mail_node.PersPager = persPager;
                            mail_node.Anniversary = anniversary;
                            mail_node.AltFullNameSort = altFullNameSort;
                            mail_node.MailDomain = mailDomain;
                            mail_node.MailSystem = mailSystem;
                            mail_node.NameDisplayPref = nameDisplayPref;
                            mail_node.Title = title;
                            mail_node.Suffix = suffix;
                            mail_node.Categories = contacts_categories;
                            mail_node.OfficeStreetAddress = officestreetaddress;
                            mail_node.OfficeCity = officecity;
                            mail_node.OfficeState = officestate;
                            mail_node.StreetAddress = streetaddress;
                            mail_node.City = city;
                            mail_node.State = state;
                            mail_node.FirstName = firstName;
                            mail_node.MiddleInitial = middleInitial;
                            mail_node.LastName = lastName;
                            mail_node.MailAddress = mailAddress;
                            mail_node.AltFullName = altFullName;
                            mail_node.AltFullNameLanguage = altFullNameLanguage;
                            mail_node.InternetAddress = internetAddress;
                            mail_node.BusinessAddress = businessAddress;
                            mail_node.body = szBody;
                            mail_node.plainbody = szBody2;
                            mail_node.szDate = delivereddate;
                            mail_node.szTYPE = "IPM.Contact";
                            // Contact nodes are always marked as having no attachments and get no
                            // List_Attachment.
                            mail_node.szATTSTAT = "False";
                            maillist.Add(mail_node);
                            // Invoke runs the delegate on the list view's UI thread and waits for
                            // it to finish, so rowCount and mail_node still hold this row's values
                            // when it runs.
                            if (fastObjectListView1.InvokeRequired)
                            {
                                fastObjectListView1.Invoke(new MethodInvoker(delegate
                                {
                                    fastObjectListView1.AddObject(mail_node);
                                    this.progressBar1.Value = rowCount;
                                }));
                            }
                            else
                            {
                                fastObjectListView1.AddObject(mail_node);
                                this.progressBar1.Value = rowCount;
                            }
                        }
                        catch (Exception ex)
                        { MessageBox.Show(ex.Message); }



                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
        /// <summary>
        /// Gets the Body item's text by round-tripping it through DXL: the item is copied onto a
        /// new scratch document, exported with exporter and parsed by DXLReader. Returns "" when
        /// exporter or the database is missing, or when any step throws.
        /// </summary>
        public string extactDXLBody(NotesDocument doc)
        {
            string szBody = "";
            try
            {
                if (exporter != null && currentNotesDatabase != null)
                {
                    // The scratch document carries only the copied Body item, so the export holds
                    // that item rather than the whole source document.
                    NotesDocument copyDocument = currentNotesDatabase.CreateDocument();
                    copyDocument.CopyItem(doc.GetFirstItem("Body"), "Body");
                    // Dropping the default DXL namespace declaration from the exported text leaves
                    // element names without a namespace for the reader.
                    string dxlText = exporter.Export(copyDocument).Replace("xmlns='http://www.lotus.com/dxl'", "");
                    // DXLReader takes the export as an array of lines split on '\n'.
                    string[] dxlstring = dxlText.Split('\n');
                    DXLReader reader = new DXLReader();
                    dxlfiledataobject data = reader.dxlfilereader(dxlstring);
                    try
                    {
                        // Remove(true) deletes the scratch document; a failure here is ignored so
                        // the parsed data is still used.
                        copyDocument.Remove(true);
                    }
                    catch { }
                    if (data != null && data.dxldata != null)
                    {
                        // The first node keyed "Body" wins; with no such node the result stays "".
                        foreach (NodeDataValue nodeData in data.dxldata)
                        {
                            if (nodeData.Key == "Body")
                            {
                                szBody = nodeData.Value;
                                break;
                            }
                        }
                    }
                }
            }
            catch { }
            return szBody;
        }
        /// <summary>
        /// Loads every entry of the view named foldername as a mail node (szTYPE "IPM.Note"). Each
        /// row's body is read first into szBody (HTML) and szBody2 (plain), then the header items
        /// and attachments are read in a second pass from the same position. An error in the body
        /// pass blanks both bodies, but the row is still added with its headers.
        /// </summary>
        private void ExtractFolder(string foldername)
        {
            NotesViewEntryCollection notesViewCollection;
            try
            {
                if (maillist.Count > 0)
                {
                    maillist = new List<MailLinkList>();
                }

                if (currentNotesDatabase != null)
                {
                    NotesView v1 = currentNotesDatabase.GetView(foldername);
                    List<AttachmentList> list = new List<AttachmentList>();
                    notesViewCollection = v1.AllEntries;
                    if (treeView1.InvokeRequired)
                    {
                        treeView1.Invoke(new MethodInvoker(delegate
                        {
                            if (notesViewCollection.Count > 100)
                            {
                                this.progressBar1.Maximum = notesViewCollection.Count;
                            }
                        }));
                    }
                    else
                    {
                        if (notesViewCollection.Count > 100)
                        {
                            this.progressBar1.Maximum = notesViewCollection.Count;
                        }
                    }

                    int rowCount;
                    for (rowCount = 1; rowCount <= notesViewCollection.Count; rowCount++)
                    {
                        if (scanningProcess)
                        {
                            break;
                        }
                        string szBody = "";
                        string szBody2 = "";
                        
                        //Get Body
                        try
                        {
                            
                            // The body pass fetches the entry by position; the header pass later
                            // fetches it again with the same rowCount.
                            NotesViewEntry nveBody = notesViewCollection.GetNthEntry(rowCount);
                            if (nveBody != null)
                            {
                                NotesDocument nveBodydoc = nveBody.Document;
                                
                                // Collects HTML text. szBody is reused as scratch space for each
                                // part and is overwritten with this value at the end.
                                string nveBodyBodyElement = "";
                                NotesItem it = nveBodydoc.GetFirstItem("Body");
                                if (it != null)
                                {
                                    // When Body carries no MIME entity, the document's "wBody"
                                    // MIME entity is tried before falling back to the non-MIME
                                    // path.
                                    NotesMIMEEntity mime = it.GetMIMEEntity();
                                    if (mime == null)
                                    {
                                        mime = nveBodydoc.GetMIMEEntity("wBody");
                                    }

                                    if (mime != null)
                                    {
                                        // Only a top-level content type of "multipart" walks child
                                        // parts; any other type is read as a single part.
                                        if (mime.ContentType.ToLower().ToString() == "multipart")
                                        {
                                            // The walk goes to a part's first child if there is
                                            // one, else its next sibling, else its parent's next
                                            // sibling. It climbs only one level, so after the last
                                            // child of a nested part it continues with that part's
                                            // next sibling, or ends if there is none.
                                            NotesMIMEEntity child = mime.GetFirstChildEntity();
                                            while (child != null)
                                            {
                                                MIME_ENCODING encoding = child.Encoding;
                                                // The encoding is compared by its enum name: only
                                                // ENC_BASE64 parts are decoded, and every other
                                                // encoding is taken as the text ContentAsText
                                                // returns.
                                                if (encoding.ToString() == "ENC_BASE64")
                                                {
                                                    if (child.ContentSubType.ToLower().ToString() == "html")
                                                    {
                                                        szBody = child.ContentAsText;
                                                        // FromBase64String throws on malformed input; there
                                                        // is no try around it here, so the row's catch
                                                        // blanks both bodies.
                                                        szBody = Base64Decode(szBody);
                                                        // Undoes quoted-printable escapes in the HTML:
                                                        // "color=3Dred" becomes "color=red", and an "=" at a
                                                        // line end (a soft break) is removed so "long=" and
                                                        // a following "line" join into "longline".
                                                        szBody = szBody.Replace("=3D", "=");
                                                        szBody = szBody.Replace("=" + Environment.NewLine, "");
                                                        // HTML parts are appended, so a multipart with two
                                                        // HTML parts yields both, one after the other.
                                                        nveBodyBodyElement += szBody;
                                                    }
                                                    else if (child.ContentSubType.ToLower().ToString() == "plain")
                                                    {
                                                        szBody = child.ContentAsText;
                                                        szBody2 += Base64Decode(szBody);
                                                    }
                                                }
                                                else
                                                {
                                                    if (child.ContentSubType.ToLower().ToString() == "html")
                                                    {
                                                        szBody = child.ContentAsText;
                                                        szBody = szBody.Replace("=3D", "=");
                                                        szBody = szBody.Replace("=" + Environment.NewLine, "");
                                                        nveBodyBodyElement += szBody;
                                                    }
                                                    else if (child.ContentSubType.ToLower().ToString() == "plain")
                                                    {
                                                        // Plain parts accumulate in szBody2 in walk order.
                                                        szBody2 += child.ContentAsText;
                                                    }
                                                }
                                                NotesMIMEEntity tmp = child.GetFirstChildEntity();
                                                if (tmp == null)
                                                {
                                                    tmp = child.GetNextSibling();
                                                    if (tmp == null)
                                                    {
                                                        tmp = child.GetParentEntity();
                                                        if (tmp != null)
                                                        {
                                                            tmp = tmp.GetNextSibling();
                                                        }
                                                    }
                                                }
                                                child = tmp;
                                            }
                                        }
                                        else
                                        {
                                            // In the single-part case, decoding errors are caught
                                            // and ignored, leaving both bodies as they were.
                                            MIME_ENCODING encoding = mime.Encoding;
                                            if (encoding.ToString() == "ENC_BASE64")
                                            {
                                                try
                                                {
                                                    if (mime.ContentSubType.ToLower().ToString() == "html")
                                                    {
                                                        szBody = mime.ContentAsText;
                                                        szBody = Base64Decode(szBody);
                                                        szBody = szBody.Replace("=3D", "=");
                                                        // This branch removes only "=\n", while the
                                                        // multipart branches remove "=" followed by
                                                        // Environment.NewLine, which is "\r\n" on Windows.
                                                        szBody = szBody.Replace("=\n", "");
                                                        nveBodyBodyElement += szBody;
                                                    }
                                                    else if (mime.ContentSubType.ToLower().ToString() == "plain")
                                                    {
                                                        szBody = mime.ContentAsText;
                                                        szBody2 += Base64Decode(szBody);
                                                    }
                                                }
                                                catch (Exception)
                                                {
                                                }

                                            }
                                            else
                                            {
                                                try
                                                {
                                                    if (mime.ContentSubType.ToLower().ToString() == "html")
                                                    {
                                                        // A non-base64 HTML single part is assigned rather
                                                        // than appended, so it replaces anything collected
                                                        // before it.
                                                        nveBodyBodyElement = mime.ContentAsText;
                                                    }
                                                    else if (mime.ContentSubType.ToLower().ToString() == "plain")
                                                    {
                                                        szBody2 += mime.ContentAsText;
                                                    }
                                                }
                                                catch (Exception)
                                                { }
                                            }
                                            // Falls back to the item's text when ContentAsText
                                            // gave a null HTML value.
                                            if (nveBodyBodyElement == null)
                                            {
                                                nveBodyBodyElement = it.Text;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        try
                                        {
                                            // extactBodyByDXL is set false at form load. When it
                                            // is true, the HTML comes from the DXL round trip;
                                            // otherwise the item's raw values become the plain
                                            // body.
                                            if (extactBodyByDXL == true)
                                            {
                                                nveBodyBodyElement = extactDXLBody(nveBodydoc);
                                            }
                                            else
                                            { 
                                                szBody2 = it.Values.ToString();
                                            }
                                            // An empty DXL result, and always the non-DXL path
                                            // since its HTML stays empty, sets the plain body from
                                            // the item's Values converted with ToString.
                                            if (string.IsNullOrEmpty(nveBodyBodyElement))
                                            {
                                                szBody2 = it.Values.ToString();
                                            }
                                        }
                                        catch
                                        {
                                        }
                                        
                                    }

                                    // The collected HTML replaces szBody; when the document has no
                                    // Body item, szBody stays "".
                                    szBody = nveBodyBodyElement;
                                }
                            }

                            nveBody = null;
                        }
                        
                        catch (Exception)
                        {
                            // Any failure in the body pass leaves the row with empty bodies rather
                            // than partial text.
                            szBody = "";
                            szBody2 = "";
                        }

                        //Get General Message Information
                        NotesViewEntry nve = notesViewCollection.GetNthEntry(rowCount);
                        // Header fields start empty, so a row whose entry is missing or whose read
                        // throws early gets an empty sender, subject and recipients.
                        string subject = "";
                        string from = "";
                        string sendto = "";
                        string copyto = "";
                        string blindcopyto = "";
                        string delivereddate = "";
                        string attachmentString = "";
                        list = new List<AttachmentList>();
                        if (nve != null)
                        {
                            try
                            {

                                NotesDocument nveDocument = nve.Document;
                                // Sender and recipients go through ConvertToDisplayString, so
                                // multi-value lists become ';'-separated and CN=, OU= and O=
                                // prefixes are dropped.
                                subject = ConvertToDisplayString(nveDocument.GetItemValue("subject"));
                                sendto = ConvertToDisplayString(nveDocument.GetItemValue("Sendto"));
                                copyto = ConvertToDisplayString(nveDocument.GetItemValue("CopyTo"));
                                blindcopyto = ConvertToDisplayString(nveDocument.GetItemValue("BlindCopyTo"));
                                from = ConvertToDisplayString(nveDocument.GetItemValue("from"));
                                delivereddate = ConvertToDisplayString(nveDocument.GetItemValue("DeliveredDate"));
                                try
                                {
                                    // From values in canonical form are reduced to the common
                                    // name, the text after "CN=" up to the next "/". Both
                                    // "CN=Ann Lee/OU=Sales/O=Org" and "CN=Ann Lee/O=Org" give
                                    // "Ann Lee".
                                    if (from.Contains("CN="))
                                    {
                                        Regex r = new Regex(@"CN=([^/]*)");
                                        from = r.Match(from).Groups[1].ToString();
                                        if (from.Contains("/OU="))
                                        {
                                            string[] nameParts = Regex.Split(from, @"/OU=");
                                            from = nameParts[0];
                                        }
                                    }
                                }
                                catch
                                { }
                                // Documents without a DeliveredDate show their PostedDate instead.
                                if (delivereddate == "" || delivereddate == null)
                                {
                                    delivereddate = ConvertToDisplayString(nveDocument.GetItemValue("PostedDate"));
                                }
                                attachmentString = "";
                                // The list is rebuilt for every row before its document is read,
                                // so a node only gets the attachments of its own row, and a row
                                // whose entry is missing or whose read throws gets none.
                                if (nveDocument.HasEmbedded)
                                {
                                    foreach (NotesItem embddocItem in (object[])nveDocument.Items)
                                    {
                                        if (embddocItem.Name.Equals("$FILE"))
                                        {
                                            object[] ve = (object[])embddocItem.Values;
                                            attachmentString += ve[0].ToString() + ";";
                                            string filename = ve[0].ToString();
                                            // Each row gets its own folder named by appending the
                                            // row number to AttachmentTempPath, so two attachments with
                                            // the same file name in different documents do not
                                            // overwrite each other. For example, row 12 writes
                                            // under AttachmentTempPath + "12".
                                            string rowFolder = AttachmentTempPath + rowCount.ToString();
                                            // If directory does not exist, create it. 
                                            System.IO.Directory.CreateDirectory(rowFolder);
                                            // Path.GetFileName keeps only the last segment of the
                                            // stored name, so "docs\a.pdf" is written as
                                            // rowFolder\a.pdf.
                                            string attachmentPath = rowFolder + "\\" + Path.GetFileName(filename);
                                            // The resolved folder of attachmentPath must equal
                                            // rowFolder, compared case-insensitively with trailing
                                            // backslashes ignored. A name that resolves anywhere
                                            // else is skipped and is neither listed nor written,
                                            // though it stays in attachmentString.
                                            if (!string.Equals(Path.GetDirectoryName(Path.GetFullPath(attachmentPath)), Path.GetFullPath(rowFolder).TrimEnd('\\'), StringComparison.OrdinalIgnoreCase))
                                            {
                                                continue;
                                            }
                                            AttachmentList value = new AttachmentList();
                                            // fileName keeps the stored attachment name, while
                                            // filepath is where the file is written on disk.
                                            value.fileName = filename;
                                            value.filepath = attachmentPath;
                                            // The entry is listed before ExtractFile runs. If
                                            // extraction throws, the document-level catch ends the
                                            // attachment loop, and the entry already listed
                                            // remains.
                                            list.Add(value);
                                            nveDocument.GetAttachment(ve[0].ToString()).ExtractFile(attachmentPath);
                                        }
                                    }
                                }
                            }
                            catch (Exception)
                            { }
                        }

                        nve = null;
                        // Unlike in ExtractContact, the node is a local, so each Invoke delegate
                        // works on its own row's node.
                        MailLinkList mail_node = new MailLinkList();
                        mail_node.szNo = rowCount;
                        mail_node.szFrom = from;
                        mail_node.szTo = sendto;
                        mail_node.szCc = copyto;
                        mail_node.szBcc = blindcopyto;
                        mail_node.szSubject = subject;
                        mail_node.body = szBody;
                        mail_node.plainbody = szBody2;
                        mail_node.szDate = delivereddate;
                        mail_node.szTYPE = "IPM.Note";
                        // szATTSTAT is the string "True" only when at least one attachment passed
                        // the folder check; otherwise List_Attachment is left unset.
                        if (list.Count > 0)
                        {
                            mail_node.szATTSTAT = "True";
                            mail_node.List_Attachment = list;
                        }
                        else
                        {
                            mail_node.szATTSTAT = "False";
                        }
                        maillist.Add(mail_node);

                        // Same UI marshalling as the contact loop, plus a status line showing the
                        // subject being extracted.
                        if (treeView1.InvokeRequired)
                        {
                            treeView1.Invoke(new MethodInvoker(delegate
                            {
                                fastObjectListView1.AddObject(mail_node);
                                toolStripStatusL1.Text = "Extracting Items: ( " + subject + " )";
                                this.progressBar1.Value = rowCount;
                            }));
                        }
                        else
                        {
                            fastObjectListView1.AddObject(mail_node);
                            this.progressBar1.Value = rowCount;
                            toolStripStatusL1.Text = "Extracting Items: ( " + subject + " )";
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Flattens a Notes item value to one string. Null gives the text "null", a one-element
        /// array gives that element's ToString, several elements are joined with ';', and an empty
        /// array gives "". Every "CN=", "OU=" and "O=" is then removed, so {"CN=Ann
        /// Lee/OU=Sales/O=Org", "x"} gives "Ann Lee/Sales/Org;x".
        /// </summary>
        private static String ConvertToDisplayString(Object o)
        {
            string szResult = "";

            if (o == null) return "null";
            try
            {
                // A value that is not an object[], or a multi-value array holding non-strings,
                // throws. The catch then returns whatever szResult held, without the prefix
                // removal.
                object[] v = (object[])o;
                if (v.Count() == 0)
                {
                }
                else if (v.Count() == 1)
                {
                    szResult = v[0].ToString();
                }
                else
                {
                    foreach (string s in v)
                    {
                        szResult += s + ";";
                    }
                    // Drops the trailing ';' left by the join, so "a;b;" becomes "a;b".
                    if (szResult.Length > 0)
                    {
                        szResult = szResult.Substring(0, szResult.Length - 1);
                    }
                }
                if (!string.IsNullOrEmpty(szResult))
                {
                    // The removal is plain text replacement anywhere in the value, so ordinary
                    // text such as "GO=1" also becomes "G1".
                    szResult = szResult.Replace("CN=", "");
                    szResult = szResult.Replace("OU=", "");
                    szResult = szResult.Replace("O=", "");
                }

            }
            catch
            {
            }

            return szResult;
        }
        /// <summary>
        /// Decodes base64 text and reads the bytes as UTF-8. Invalid base64 throws FormatException,
        /// which is left to the caller.
        /// </summary>
        private string Base64Decode(string base64EncodedData)
        {
            var base64EncodedBytes = System.Convert.FromBase64String(base64EncodedData);
            return System.Text.Encoding.UTF8.GetString(base64EncodedBytes);
        }
        /// <summary>
        /// Collects text from the MIME tree under mime, walking it like the ExtractFolder loop.
        /// Plain parts are always added with a trailing "\n", but an HTML part is added only while
        /// nothing has been collected. So [plain, html] gives just the plain text, [html, plain]
        /// gives both, and subtypes are compared case-sensitively.
        /// </summary>
        private string GetMultipartMime(NotesMIMEEntity mime)
        {
            NotesMIMEEntity child;
            string body = "";
            for (child = mime.GetFirstChildEntity(); child != null;)
            {
                if (child.ContentSubType == "plain")
                {
                    body += child.ContentAsText + "\n";
                }
                if (body == "")
                {
                    if (child.ContentSubType == "html")
                    {
                        body += child.ContentAsText + "\n";
                    }
                }
                NotesMIMEEntity tmp = child.GetFirstChildEntity();
                if (tmp == null)
                {
                    tmp = child.GetNextSibling();
                    if (tmp == null)
                    {
                        tmp = child.GetParentEntity();
                        if (tmp != null)
                        {
                            tmp = tmp.GetNextSibling();
                        }
                    }
                }
                child = tmp;
            }
            return body;
        }
        /// <summary>
        /// Returns an empty string for any header.
        /// </summary>
        private string GetBoundary(string header)
        {
            return "";
        }

        /// <summary>
        /// Checking or unchecking a node applies the same state to its whole subtree. BeginUpdate
        /// and EndUpdate hold off repainting until all nodes are set.
        /// </summary>
        private void treeView1_AfterCheck(object sender, TreeViewEventArgs e)
        {

            treeView1.BeginUpdate();
            if (e.Node.Checked)
            {
                HasCheckedChildNodes(e.Node, true);
            }
            else
            {
                HasCheckedChildNodes(e.Node, false);
            }
            treeView1.EndUpdate();
        }
        /// <summary>
        /// Sets ischecked on every descendant, depth first. Leaf nodes return false and no path
        /// returns true, so the early return inside the loop never fires and every child is
        /// visited. Setting Checked raises AfterCheck for each child, which repeats the propagation
        /// from that child.
        /// </summary>
        private bool HasCheckedChildNodes(TreeNode node, bool ischecked)
        {
            if (node.Nodes.Count == 0)
                return false;

            foreach (TreeNode childNode in node.Nodes)
            {
                childNode.Checked = ischecked;

                if (HasCheckedChildNodes(childNode, ischecked))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// from is a regular expression pattern, not literal text, so characters such as '.' or '('
        /// keep their regex meaning, and to may use substitutions such as $1.
        /// </summary>
        private string ReplaceInsensitive(string str, string from, string to)
        {
            str = Regex.Replace(str, from, to, RegexOptions.IgnoreCase);
            return str;
        }

        /// <summary>
        /// Form start-up turns DXL body extraction off and prepares the list columns. It sets up
        /// 16x16, 32-bit icon lists for listView1 through IconListManager, then runs column setup,
        /// validation and information loading. Last, it initialises the SQL data store and loads
        /// nscnList from it.
        /// </summary>
        private void IxroVio_Load(object sender, EventArgs e)
        {
            extactBodyByDXL = false;
            ResizeListViewColumns(fastObjectListView1);
            sourceFileListData = new List<sourceFileList>();
            _smallImageList.ColorDepth = ColorDepth.Depth32Bit;
            _largeImageList.ColorDepth = ColorDepth.Depth32Bit;
            _smallImageList.ImageSize = new Size(16, 16);
            _largeImageList.ImageSize = new Size(16, 16);
            _iconListManager = new IconListManager(_smallImageList, _largeImageList);
            this.listView1.SmallImageList = _smallImageList;
            this.listView1.LargeImageList = _largeImageList;
            SetupColumns();
            validate();
            MaximizeBox = true;
            LoadLInformation();

            sqldata = new SQLData();
            if (sqldata != null)
            {
                sqldata.Init();
                nscnList = sqldata.GetSTMPCNList();
            }
            
        }

        /// <summary>
        /// Writes the bytes to _FileName and returns true; FileMode.Create makes a new file or
        /// truncates an existing one. Any exception is written to the console and false is
        /// returned.
        /// </summary>
        private static bool ByteArrayToFile(string _FileName, byte[] _ByteArray)
        {
            try
            {
                // Open file for writing; the stream is closed even when the write fails.
                using (System.IO.FileStream _FileStream =
                   new System.IO.FileStream(_FileName, System.IO.FileMode.Create,
                                            System.IO.FileAccess.Write))
                {
                    // Writes a block of bytes to this stream using data from
                    // a byte array.
                    _FileStream.Write(_ByteArray, 0, _ByteArray.Length);

                    // close file stream
                    _FileStream.Close();
                }

                return true;
            }
            catch (Exception _Exception)
            {
                // Error
                Console.WriteLine("Exception caught in process: {0}",
                                  _Exception.ToString());
            }

            // error occured, return false
            return false;
        }

        /// <summary>
        /// Previews the selected row and returns early when nothing is selected. The selected
        /// object is cast to clsMessageHeader, so an object of any other type throws here.
        /// </summary>
        private void fastObjectListView1_SelectedIndexChanged(object sender, EventArgs e)
        {
            var item = fastObjectListView1.SelectedObject;
            if (item == null)
            {
                return;
            }

            clsMessageHeader node = (clsMessageHeader)item;
            MessagePreView(node);
        }

        /// <summary>
        /// Copies the string's UTF-16 code units as raw memory, two bytes per char in the machine's
        /// byte order and with no text encoding, so "ab" gives 4 bytes.
        /// </summary>
        private static byte[] GetBytes(string str)
        {
            byte[] bytes = new byte[str.Length * sizeof(char)];
            System.Buffer.BlockCopy(str.ToCharArray(), 0, bytes, 0, bytes.Length);
            return bytes;
        }

        /// <summary>
        /// Appends each backslash-separated part of append to sourcePath with Path.Combine. Empty
        /// parts are skipped, so doubled or leading backslashes drop out, and a leading one can't
        /// make Path.Combine treat the part as rooted and discard sourcePath. "C:\out" with
        /// "\Inbox\\Sent" gives "C:\out\Inbox\Sent", and a null or empty append returns sourcePath
        /// unchanged.
        /// </summary>
        private static string PathCombine(string sourcePath, string append)
        {
            if (!string.IsNullOrEmpty(append))
            {
                foreach (string pathPart in append.Split('\\'))
                {
                    if (!string.IsNullOrEmpty(pathPart))
                    {
                        sourcePath = Path.Combine(sourcePath, pathPart);
                    }
                }
            }
            return sourcePath;
        }
    }
}
