/*
 * Converts documents from a Notes database, read through the Domino COM interface, into
 * Aspose.Email MapiMessage objects, and picks mail, contact, task or appointment handling by
 * testing the caller-set FolderName. The first CreateMapiMessage overload reads the sender,
 * recipients, subject, date and Received items and writes them to a header-only EML file through
 * createeml. It then extracts $FILE attachments into tempPath, gathers the body through
 * GetMessageBody (MIME parts first, a DXL export of the document when no HTML was found), loads
 * the EML back and sets the body, recipients and attachments on the result. Contacts, tasks and
 * appointments are built instead from a flat list of name and display-string pairs, saved as MSG
 * files and read back. EML and MSG files get random names from GetFormNumber, and nothing written
 * to tempPath is deleted here. The second overload fills a caller-supplied header record and
 * returns a plain note without body or attachments.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Aspose.Email;
using Aspose.Email.Calendar;
using Aspose.Email.Mapi;
using Domino;

namespace IxroVio
{
    /// <summary>
    /// Settings live in public properties that callers assign before calling the Create methods.
    /// FolderName has no default and must be set, because both CreateMapiMessage overloads call
    /// IndexOf on it; in the first overload that call is outside any try block.
    /// </summary>
    class NotesMailItems
    {
        /// <summary>
        /// Folder for EML, MSG and extracted attachment files. Each Create method replaces a null
        /// or empty value with Path.GetTempPath() and stores it back, so later calls on the same
        /// instance reuse that folder.
        /// </summary>
        public string tempPath { set; get; }
        /// <summary>
        /// Used only to create a scratch document for the DXL readers; when it is null,
        /// extactDXLBody and extactDXLICSContent return an empty string.
        /// </summary>
        public NotesDatabase notesDatabase { set; get; }
        /// <summary>
        /// Turns the scratch document into DXL text; like notesDatabase, it must be non-null or
        /// both DXL fallbacks yield an empty string.
        /// </summary>
        public NotesDXLExporter exporter { set; get; }
        /// <summary>
        /// Written by CreateMapiAppointment with the last non-empty iCalendar text passed to it, so
        /// the value carries over from one appointment to the next when a later one has none.
        /// </summary>
        public string ics_calendar_mimecontent { set; get; }
        public bool extactBodyByDXL { set; get; }
        /// <summary>
        /// When true, bodies are attached as an HTML AlternateView whose inline base64 images
        /// become linked resources through ContentToAlternateView; when false, the HTML string is
        /// set directly on the message.
        /// </summary>
        public bool importtoGmail { set; get; }
        /// <summary>
        /// When true, Notes names pass through GetCNSMTPAddress while the address lists are read,
        /// and through ParseEmailAndName whenever a header or MAPI recipient is written.
        /// </summary>
        public bool translate_cn_smtp { set; get; }
        /// <summary>
        /// Lookup table for GetCNSMTPAddress. When it is null, a hierarchical name is cut down to
        /// its common name instead of being looked up.
        /// </summary>
        public List<NSSMTPCN> nscnList { set; get; }
        /// <summary>
        /// Name of the source folder. "Contact" is tested case-sensitively, while "tasks",
        /// "alarms", "calendar" and "meetings by category" are tested against the lowercased name.
        /// </summary>
        public string FolderName { set; get; }
        /// <summary>
        /// Appends a backslash-separated relative path to sourcePath one segment at a time and
        /// skips empty segments, so "a\\b\" under "T" gives T\a\b. A null or empty append returns
        /// sourcePath unchanged. ".." segments are kept as they are. A rooted segment makes
        /// Path.Combine discard everything before it, which is why attachment paths are checked
        /// afterwards with IsInsideFolder.
        /// </summary>
        private string PathCombine(string sourcePath, string append)
        {
            if (!string.IsNullOrEmpty(append))
            {
                foreach (var temp in append.Split('\\'))
                {
                    if (!string.IsNullOrEmpty(temp))
                    {
                        sourcePath = Path.Combine(sourcePath, temp);
                    }
                }
            }
            return sourcePath;
        }
        /// <summary>
        /// Resolves both paths to absolute form, which collapses ".." segments, and tests whether
        /// the second starts with the first plus one separator. The added separator keeps a sibling
        /// such as "temp2" from matching the base "temp". Case is ignored, and the base folder
        /// itself does not count as inside.
        /// </summary>
        private bool IsInsideFolder(string basePath, string path)
        {
            // Trailing separators are trimmed before exactly one is appended, so a base given with
            // or without a final backslash produces the same prefix.
            string baseFull = Path.GetFullPath(basePath).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            string full = Path.GetFullPath(path);
            return full.StartsWith(baseFull, StringComparison.OrdinalIgnoreCase);
        }
        /// <summary>
        /// Title-cases each word by the current culture's rules, so "john smith" becomes "John
        /// Smith". TextInfo.ToTitleCase leaves words written entirely in capitals unchanged. Any
        /// exception, such as one for a null input, returns the input as it was.
        /// </summary>
        public string FirstToUpper(string lowerWord)
        {
            try
            {
               return System.Globalization.CultureInfo.CurrentCulture.TextInfo.ToTitleCase(lowerWord);
            }
            catch
            {
                return lowerWord;
            }
        }
        /// <summary>
        /// Normalises an address string to the form "Name &lt;address&gt;". Quotes, apostrophes,
        /// newlines and tabs are removed before parsing. A missing display name, or one that itself
        /// contains "@", is rebuilt from the local part of the address. A string the parser rejects
        /// with FormatException gives an empty string; other exceptions reach the caller.
        /// </summary>
        public string ParseEmailAndName(string inputString)
        {
            string outvalue = "";

            try
            {
                // The cleaned string goes to Aspose.Email's MailAddress, which splits it into
                // DisplayName and Address; quotes are also stripped from both results below.
                Aspose.Email.MailAddress mailAddress = new MailAddress(inputString.Replace("\"", "").Replace("'","").Replace("\n","").Replace("\t",""));
                string newname = mailAddress.DisplayName.Replace("\"", "");
                string newaddress = mailAddress.Address.Replace("\"", "");
                if (!string.IsNullOrEmpty(newname))
                {
                    newname = FirstToUpper(newname);
                    if (newname.Contains("@"))
                    {
                        // The local part becomes the name after dots and underscores turn into
                        // spaces, so a display name equal to an address with local part "john.doe"
                        // becomes "John Doe".
                        newname = newaddress.Split('@')[0];
                        newname = newname.Replace(".", " ");
                        newname = newname.Replace("_", " ");
                        newname = FirstToUpper(newname);
                    }
                    outvalue = newname + " <" + newaddress + ">";
                }
                else
                {
                    // Same rebuild when there is no display name: an address with local part
                    // "j_smith" gives "J Smith <...>", with the address itself unchanged.
                    newname = newaddress.Split('@')[0];
                    newname = newname.Replace(".", " ");
                    newname = newname.Replace("_", " ");
                    newname = FirstToUpper(newname);
                    outvalue = newname + " <" + newaddress + ">";
                }
            }
            catch (FormatException)
            {

            }
            return outvalue;
        }
        /// <summary>
        /// Collects every substring that matches a loose address pattern (word characters with
        /// optional -, + or . groups, "@", then a domain with at least one dot) and joins them with
        /// ", " in order of appearance. Duplicates are kept. No match, a null input or any
        /// exception gives an empty string.
        /// </summary>
        public string ExtractEmails(string textToScrape)
        {
            string email = "";
            try
            {
                Regex rx = new Regex(@"\w+([-+.]\w+)*@\w+([-.]\w+)*\.\w+([-.]\w+)*",
                    RegexOptions.IgnoreCase);
                MatchCollection matches = rx.Matches(textToScrape);
                List<String> items = new List<string>();
                foreach (Match m in matches)
                {
                    items.Add(m.Value);
                }
                var seperator = ", ";
                if (matches.Count > 0)
                {
                    email = String.Join(seperator, items);
                }
            }
            catch
            {

            }
            return email;
        }
        /// <summary>
        /// Writes a header-only EML file at emlpath and returns that path whether or not the write
        /// succeeded. Received values become repeated Received headers. Each recipient list is
        /// copied into its header, through ParseEmailAndName when translate_cn_smtp is set. The
        /// date is parsed with DateTime.Parse and the subject is copied as it is. Each step has its
        /// own try block, so a bad list or date does not stop the others.
        /// </summary>
        private string createeml(string emlpath, List<NSFEmailAddress> emlfrom, List<NSFEmailAddress> emlto, List<NSFEmailAddress> emlbcc, List<NSFEmailAddress> emailcc, string emldate, string subject, object Received)
        {
            try
            {
                // Create a new Mime object
                Mime mime = new Mime();
                MimeEntity mainEntity = mime.MainEntity;

                // Set the values in the message header.
                try
                {
                    // Received is the raw object from GetReceivedItemText.
                    // ConvertToDisplayStringArray casts it to object[], so any other shape throws,
                    // is caught here, and the file gets no Received headers.
                    if (Received != null)
                    {
                        List<String> headers_rec = this.ConvertToDisplayStringArray(Received);
                        foreach (var i in headers_rec)
                        {
                            mainEntity.Header.Add("Received:", i);
                        }
                    }
                }
                catch (Exception ex)
                {

                }
                // Set the sender information.
                mainEntity.From = new AddressList();
                // From was reset to an empty list just before this, so a null emlfrom leaves From
                // empty instead of failing.
                if (emlfrom != null)
                {
                    try
                     {
                        foreach (var from in emlfrom)
                        {
                            if (from!=null) {
                                // With translation on, the name and address are joined as "Name
                                // <address>" and normalised by ParseEmailAndName before being
                                // parsed again. An exception anywhere in this loop ends the loop,
                                // so later senders in the same list are not added.
                                if (translate_cn_smtp ==true) {
                                    Aspose.Email.MailAddress froms = new MailAddress(ParseEmailAndName(from.Name + " <" + from.Address + ">"));
                                    MailboxAddress mailfrom = new MailboxAddress(froms.DisplayName, froms.Address);
                                    mainEntity.From.Add(mailfrom);
                                } else
                                {
                                    MailboxAddress mailfrom = new MailboxAddress(from.Name, from.Address);
                                    mainEntity.From.Add(mailfrom);
                                }                           
                            }                         
                        }
                    }
                    catch
                    {

                    }
                }
                // Set the receiver information.
                mainEntity.To = new AddressList();
                if (emlto != null)
                {
                    try
                    {
                        foreach (var to in emlto)
                        {
                            if (to!=null)
                            {
                                if (translate_cn_smtp == true)
                                {
                                    Aspose.Email.MailAddress mailto = new MailAddress(ParseEmailAndName(to.Name + " <" + to.Address + ">"));
                                    mainEntity.To.Add(new MailboxAddress(mailto.DisplayName, mailto.Address));
                                }
                                else
                                {
                                    mainEntity.To.Add(new MailboxAddress(to.Name, to.Address));
                                }
                            }                            
                        }
                    }
                    catch
                    {

                    }
                }
                // Bcc and Cc are filled with the same pattern as From and To: empty list first,
                // null entries skipped, and one try block around the whole loop.
                mainEntity.Bcc = new AddressList();
                if (emlbcc != null)
                {
                    try
                    {
                        foreach (var bcc in emlbcc)
                        {
                            if (bcc!=null) {
                                if (translate_cn_smtp == true)
                                {
                                    Aspose.Email.MailAddress bccAddress = new MailAddress(ParseEmailAndName(bcc.Name + " <" + bcc.Address + ">"));
                                    mainEntity.Bcc.Add(new MailboxAddress(bccAddress.DisplayName, bccAddress.Address));
                                }
                                else
                                {
                                    mainEntity.Bcc.Add(new MailboxAddress(bcc.Name, bcc.Address));
                                }
                            }                            
                        }
                    }
                    catch
                    {

                    }
                }

                mainEntity.Cc = new AddressList();
                if (emailcc != null)
                {
                    try
                    {
                        foreach (var cc in emailcc)
                        {   
                            if (cc!=null)
                            {
                                if (translate_cn_smtp == true)
                                {
                                    Aspose.Email.MailAddress ccAddress = new MailAddress(ParseEmailAndName(cc.Name + " <" + cc.Address + ">"));
                                    mainEntity.Cc.Add(new MailboxAddress(ccAddress.DisplayName, ccAddress.Address));
                                }
                                else
                                {
                                    mainEntity.Cc.Add(new MailboxAddress(cc.Name, cc.Address));
                                }
                            }  
                        }
                    }
                    catch
                    {

                    }
                }

                // Null and empty dates are both skipped. Text that DateTime.Parse rejects is also
                // skipped, so Date keeps whatever the Mime object holds when unassigned.
                if (emldate != null)
                {
                    if (emldate != "")
                    {
                        try
                        {
                            mainEntity.Date = DateTime.Parse(emldate);
                        }
                        catch
                        {

                        }
                    }
                }

                // Set the message subject. 
                if (subject != null)
                {
                    mainEntity.Subject = subject;
                }

                //Save the message to a file
                mime.ToFile(emlpath);

            }
            catch
            {
            }
            // Callers check File.Exists on the path afterwards to learn whether the write worked,
            // because the path is returned even after a failure.
            return emlpath;
        }
        /// <summary>
        /// Builds a short random hex name by XOR-folding the four 32-bit words of a new GUID into
        /// one value. The result has 1 to 8 uppercase hex digits without leading zeros; for example
        /// 0x0000ABCD prints as "ABCD". It is used for temp file names and for image content IDs.
        /// Since only 32 bits remain, two calls can return the same value.
        /// </summary>
        public string GetFormNumber()
        {
            byte[] guidarray = Guid.NewGuid().ToByteArray();
            UInt32 result = BitConverter.ToUInt32(guidarray, 0) ^ BitConverter.ToUInt32(guidarray, 4) ^ BitConverter.ToUInt32(guidarray, 8) ^ BitConverter.ToUInt32(guidarray, 12);
            return result.ToString("X");
        }
        /// <summary>
        /// Copies only the characters that char.IsWhiteSpace rejects into a buffer as long as the
        /// input, so " a b\tc " becomes "abc". Null or empty input gives an empty string.
        /// </summary>
        public string RemoveWhitespace(string input)
        {
            if (!string.IsNullOrEmpty(input))
            {
                int j = 0, inputlen = input.Length;
                char[] newarr = new char[inputlen];

                for (int i = 0; i < inputlen; ++i)
                {
                    char tmp = input[i];

                    if (!char.IsWhiteSpace(tmp))
                    {
                        newarr[j] = tmp;
                        ++j;
                    }
                }
                // j counts the characters kept, so only the filled start of the buffer becomes the
                // result.
                return new String(newarr, 0, j);
            }
            else
            {
                return "";
            }            
        }
        /// <summary>
        /// Maps a Notes name to an SMTP address. With nscnList set, each entry's comma-separated
        /// cn_address values are compared with the input after both are lowercased and stripped of
        /// whitespace; a matching entry supplies smtp_address. Without a list, the name is cut at
        /// the first "/" and its CN= label removed, so "CN=A B/OU=X/O=Y" gives "A B". An exception
        /// returns whatever smtp held by then, which is empty if nothing matched.
        /// </summary>
        private string GetCNSMTPAddress(string cn_address)
        {
            var smtp = "";
            try
            {
                try {                          
                    if (nscnList != null)
                    {
                        foreach (var map in nscnList)
                        {
                            if (map.cn_address !=null) {
                                // The break leaves only this inner loop, and the outer loop keeps
                                // scanning later entries, so when several entries match, the last
                                // one wins.
                                foreach (var add in map.cn_address.Split(','))
                                {
                                    var ms_add = add;
                                    if (!string.IsNullOrEmpty(ms_add))
                                    {
                                        ms_add = ms_add.ToLower();
                                        ms_add = RemoveWhitespace(ms_add);
                                    }
                                    var x500 = cn_address.ToString();
                                    if (!string.IsNullOrEmpty(x500))
                                    {
                                        x500 = x500.ToLower();
                                        x500 = RemoveWhitespace(x500);
                                    }
                                    // The comparison ignores case and whitespace, so "CN=A B/O=X"
                                    // and "cn=ab/o=x" count as equal.
                                    if (ms_add.Equals(x500))
                                    {
                                        smtp = map.smtp_address;
                                        break;
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        // Keeps only the text before the first slash, which for a hierarchical
                        // name is its common-name part.
                        var s = cn_address.Split('/')[0];
                        if(translate_cn_smtp == true)
                        {
                            // With translation on, "<" also acts as a cut point and empty pieces
                            // are dropped, so "<CN=A/O=X>" yields "CN=A", which the next lines
                            // reduce to "A".
                            s = cn_address.Split(new string[] { "<","/" }, StringSplitOptions.RemoveEmptyEntries)[0];
                        }
                        s = s.Replace("CN=", "");
                        s = s.Replace("cn=", "");
                        s = s.Trim();
                        smtp = s;
                    }                    
                }
                catch
                {

                }
            }
            catch
            {

            }
            return smtp;
        }
        /// <summary>
        /// Converts a Notes item value, expected as object[], into NSFEmailAddress entries. Each
        /// non-empty element loses its quotes, tabs and newlines (and its commas when typefrom is
        /// true). It may then be mapped through GetCNSMTPAddress, is cut from a hierarchical name
        /// down to its common name, and is parsed with System.Net.Mail.MailAddress. A value that is
        /// not an object[] gives an empty list, because the failed cast is caught.
        /// </summary>
        private List<NSFEmailAddress> GetNSFEMails(object o, bool typefrom = true)
        {
            List<NSFEmailAddress> nsList = new List<NSFEmailAddress>();
            string outvalue = "";
            // A missing item gives null rather than an empty list, so callers must check for null
            // before counting or looping.
            if (o == null)
            {
                return null;
            }
            try
            {
                Type T = o.GetType();
                object[] list = (object[])o;
                if (list.Count() > 0)
                {
                    foreach (var ob in list)
                    {
                        if (ob != null)
                        {
                            outvalue = ob.ToString();
                            if (!string.IsNullOrEmpty(outvalue))
                            {
                                outvalue = outvalue.Replace("\"", "");
                                outvalue = outvalue.Replace("'", "");
                                // Every call in this class uses the default of true, so commas are
                                // always removed and "Last, First" becomes "Last First".
                                if (typefrom == true)
                                {
                                    outvalue = outvalue.Replace(",", "");
                                }
                                outvalue = outvalue.Replace("\t", "").Replace("\n", "").Replace("\"", "");
                                if (outvalue.Contains(","))
                                {
                                    System.Console.WriteLine(outvalue);
                                }
                                // DisplayString starts as the cleaned raw text and is overwritten
                                // below once the value parses or the fallback runs.
                                NSFEmailAddress ns = new NSFEmailAddress();
                                ns.DisplayString = outvalue;
                                try
                                {
                                    if (!string.IsNullOrEmpty(outvalue)) {
                                        if(translate_cn_smtp == true)
                                        {
                                            // With translation on, the value is replaced by the
                                            // result of GetCNSMTPAddress. That result is empty
                                            // when a lookup table is set but holds no match.
                                            outvalue = GetCNSMTPAddress(outvalue);
                                        }
                                        if (outvalue.ToLower().Contains("cn="))
                                        {
                                            outvalue = outvalue.Replace("CN=", "");
                                            outvalue = outvalue.Replace("cn=", "");
                                            // Everything after the common name is dropped: "A
                                            // B/OU=X/O=Y", left after the CN= removal, splits at
                                            // its first slash into "A B".
                                            outvalue = outvalue.Split(new string[] { "OU=", "OU=", "/O=", "/C=","/" }, StringSplitOptions.RemoveEmptyEntries)[0];
                                        }
                                    }                                        
                                    // MailAddress accepts both "Name <addr>" and a bare address. A
                                    // common name without "@", or an empty string, throws and
                                    // falls through to the catch below.
                                    var add = new System.Net.Mail.MailAddress(outvalue);
                                    ns.Address = add.Address;
                                    ns.Name = add.DisplayName;
                                    ns.DisplayString = outvalue;
                                    if (string.IsNullOrEmpty(add.DisplayName))
                                    {
                                        // When the parsed address has no display name, the address
                                        // also serves as the name.
                                        ns.Name = add.Address;
                                    }
                                }
                                catch
                                {
                                    // Fallback for text that is not a valid address: CN=, OU=, O=
                                    // and C= labels and all slashes are deleted. The try block may
                                    // already have cut the value down to its common name, so this
                                    // mainly changes names without a CN= label, for example "A/B"
                                    // becomes "AB".
                                    if (!string.IsNullOrEmpty(outvalue))
                                    {
                                        outvalue = outvalue.Replace("CN=","");
                                        outvalue = outvalue.Replace("OU=", "");
                                        outvalue = outvalue.Replace("/O=", "/");
                                        outvalue = outvalue.Replace("/C=", "/");
                                        outvalue = outvalue.Replace("/", "");
                                    }
                                    // The parse threw before Address or Name were assigned, so
                                    // both are still empty here, and all three fields receive the
                                    // flattened text.
                                    if (string.IsNullOrEmpty(ns.Address) && string.IsNullOrEmpty(ns.Name))
                                    {
                                        ns.Name = outvalue;
                                        ns.Address = outvalue;
                                        ns.DisplayString = outvalue;
                                    }
                                }
                                // Any DisplayString that still holds a CN=...\OU= style name is
                                // flattened the same way as the fallback, so "CN=A/OU=B/O=C"
                                // becomes "ABC".
                                if (ns.DisplayString.Contains("CN=") && ns.DisplayString.Contains("/OU="))
                                {
                                    ns.DisplayString = ns.DisplayString.Replace("CN=", "");
                                    ns.DisplayString = ns.DisplayString.Replace("OU=", "");
                                    ns.DisplayString = ns.DisplayString.Replace("/O=", "/");
                                    ns.DisplayString = ns.DisplayString.Replace("/C=", "/");
                                    ns.DisplayString = ns.DisplayString.Replace("/", "");
                                }
                                nsList.Add(ns);
                            }
                        }
                    }
                }
            }
            catch
            {
            }
            return nsList;
        }
        /// <summary>
        /// Renders an item value as one string. A null value gives the four-letter text "null", a
        /// single element gives its ToString(), and several elements are joined with ";". CN=, OU=
        /// and O= labels are then removed. A value that is not an object[] gives an empty string
        /// through the caught cast.
        /// </summary>
        private static string ConvertToDisplayString(object o)
        {
            string outvalue = "";
            if (o == null)
            {
                return "null";
            }
            try
            {
                Type T = o.GetType();
                object[] list = (object[])o;
                if (list.Count() > 0)
                {
                    if (list.Count() == 1)
                    {
                        if (list[0] != null)
                        {
                            outvalue = list[0].ToString();
                        }
                    }
                    if (list.Count() > 1)
                    {
                        // With several elements, the foreach casts each one to string. A
                        // non-string element throws, and the text joined before it is returned
                        // without label removal.
                        foreach (string ob in list)
                        {
                            outvalue = outvalue + ob + ";";
                        }
                        if (outvalue.Length > 0)
                        {
                            // Removes the trailing separator, so "a;b;" becomes "a;b".
                            outvalue = outvalue.Substring(0, outvalue.Length - 1);
                        }
                    }
                }
                if (!string.IsNullOrEmpty(outvalue))
                {
                    outvalue = outvalue.Replace("CN=","");
                    outvalue = outvalue.Replace("OU=", "");
                    // O= is removed after OU=, so "CN=A/OU=B/O=C" becomes "A/B/C". Because the
                    // removal is purely textual, O= is also removed wherever it appears inside
                    // other text.
                    outvalue = outvalue.Replace("O=", "");
                }
            }
            catch
            {
            }
            return outvalue;
        }
        /// <summary>
        /// Returns each element's ToString() in order. Null input gives null; a value that is not
        /// an array, or a null element, throws to the caller, which in createeml is caught.
        /// </summary>
        private List<string> ConvertToDisplayStringArray(object o)
        {
            List<string> outvalue = new List<string>();
            if (o == null)
            {
                return null;
            }
            Type T = o.GetType();
            object[] list = (object[])o;
            foreach (var ob in list)
            {
                outvalue.Add(ob.ToString());
            }
            return outvalue;
        }
        /// <summary>
        /// Decodes base64 text and reads the bytes as UTF-8. Invalid base64 throws FormatException
        /// to the caller.
        /// </summary>
        private string Base64Decode(string base64EncodedData)
        {
            var base64EncodedBytes = System.Convert.FromBase64String(base64EncodedData);
            return System.Text.Encoding.UTF8.GetString(base64EncodedBytes);
        }
        /// <summary>
        /// Collects HTML and plain text from the document's Body item. A MIME body, or a wBody
        /// entity when Body has none, is walked part by part: html parts are appended to HTMLBody
        /// and plain parts to TextBody, with base64 parts decoded first. Afterwards escapes are
        /// stripped with RemoveHexCode and, when no HTML was found, the DXL export supplies it. A
        /// null entry, document or Body item gives an empty NSFMessageBody.
        /// </summary>
        public NSFMessageBody GetMessageBody(NotesViewEntry viewEntry)
        {
            NSFMessageBody nsfMessageBody = new NSFMessageBody();
            if (viewEntry != null)
            {
                var notesDocument = viewEntry.Document;
                if (notesDocument != null)
                {
                    NotesItem bodyItem = notesDocument.GetFirstItem("Body");
                    if (bodyItem != null)
                    {
                        // GetMIMEEntity returns null for a body stored as rich text, which sends
                        // such documents to the wBody lookup and then to the text fallback after
                        // the walk.
                        NotesMIMEEntity mimeBody = (NotesMIMEEntity)bodyItem.GetMIMEEntity();
                        if (mimeBody == null)
                        {
                            mimeBody = (NotesMIMEEntity)notesDocument.GetMIMEEntity("wBody");
                        }
                        if (mimeBody != null)
                        {  
                            // ContentType holds only the major type, so this single test covers
                            // mixed, alternative and related multiparts alike.
                            if (mimeBody.ContentType.ToLower().ToString() == "multipart")
                            {                                
                                // The walk is depth-first without recursion: each step moves to
                                // the first child, else to the next sibling, else to the parent's
                                // next sibling.
                                NotesMIMEEntity subPart = mimeBody.GetFirstChildEntity();
                                while (subPart != null)
                                {
                                    // Encoding is compared by its text form, so only parts whose
                                    // encoding reads ENC_BASE64 go through Base64Decode; every
                                    // other encoding is appended as ContentAsText returns it.
                                    if (subPart.Encoding.ToString() == "ENC_BASE64")
                                    {
                                        if (subPart.ContentSubType.ToLower().ToString() == "html")
                                        {
                                            if (subPart.ContentAsText != null)
                                            {
                                                nsfMessageBody.HTMLBody += this.Base64Decode(subPart.ContentAsText);
                                            }
                                        }
                                        else if (subPart.ContentSubType.ToLower().ToString() == "plain")
                                        {
                                            if (subPart.ContentAsText != null)
                                            {
                                                nsfMessageBody.TextBody += this.Base64Decode(subPart.ContentAsText);
                                            }
                                        }
                                    }
                                    else
                                    {
                                        if (subPart.ContentSubType != null)
                                        {
                                            var typestring = subPart.ContentSubType.ToString();
                                            if (subPart.ContentSubType.ToLower().ToString() == "html")
                                            {
                                                if (subPart.ContentAsText != null)
                                                {
                                                    nsfMessageBody.HTMLBody += subPart.ContentAsText;
                                                }
                                            }
                                            else if (subPart.ContentSubType.ToLower().ToString() == "alternative")
                                            {
                                                if (subPart.ContentAsText != null)
                                                {
                                                    nsfMessageBody.TextBody += subPart.ContentAsText;
                                                    nsfMessageBody.HTMLBody += subPart.ContentAsText;
                                                }
                                            }
                                            else if (subPart.ContentSubType.ToLower().ToString() == "plain")
                                            {
                                                if (subPart.ContentAsText != null)
                                                {
                                                    nsfMessageBody.TextBody += subPart.ContentAsText;
                                                }
                                            }                                            
                                        }
                                    }
                                    var nsc = subPart.GetFirstChildEntity();
                                    if (nsc == null)
                                    {
                                        nsc = subPart.GetNextSibling();
                                        if (nsc == null)
                                        {
                                            // Only one level is climbed. The walk ends when a part
                                            // is the last child of a parent that is itself a last
                                            // child, even if parts further up still have later
                                            // siblings.
                                            nsc = subPart.GetParentEntity();
                                            if (nsc != null)
                                            {
                                                nsc = nsc.GetNextSibling();
                                            }
                                        }
                                    }
                                    subPart = nsc;
                                }
                            }
                            else
                            {
                                // A single-part body is handled like one leaf of the multipart
                                // walk, but inside its own try block, so a bad base64 payload
                                // leaves the body fields empty instead of throwing.
                                if (mimeBody.Encoding.ToString() == "ENC_BASE64")
                                {
                                    try {
                                        if (mimeBody.ContentSubType.ToLower().ToString() == "html")
                                        {
                                            if (mimeBody.ContentAsText != null)
                                            {
                                                nsfMessageBody.HTMLBody += this.Base64Decode(mimeBody.ContentAsText);
                                            }
                                        }
                                        else if (mimeBody.ContentSubType.ToLower().ToString() == "plain")
                                        {
                                            if (mimeBody.ContentAsText != null)
                                            {
                                                nsfMessageBody.TextBody += this.Base64Decode(mimeBody.ContentAsText);
                                            }
                                        }
                                    }
                                    catch (Exception e)
                                    {

                                    }
                                    
                                }
                                else
                                {
                                    try {
                                        if (mimeBody.ContentSubType != null)
                                        {
                                            if (mimeBody.ContentSubType.ToLower().ToString() == "html")
                                            {
                                                if (mimeBody.ContentAsText != null)
                                                {
                                                    nsfMessageBody.HTMLBody += mimeBody.ContentAsText;
                                                }
                                            }
                                            else if (mimeBody.ContentSubType.ToLower().ToString() == "plain")
                                            {
                                                if (mimeBody.ContentAsText != null)
                                                {
                                                    nsfMessageBody.TextBody += mimeBody.ContentAsText;
                                                }
                                            }
                                        }
                                    }
                                    catch (Exception e)
                                    {

                                    }
                                   
                                }
                            }
                        }
                        // This block runs for every Body item, MIME or not. Whenever Values is
                        // non-null, TextBody is overwritten with its text, so plain text gathered
                        // from MIME parts above is replaced.
                        try
                        {
                            if (bodyItem.Values != null)
                            {
                                nsfMessageBody.TextBody = RemoveHexCode(bodyItem.Values.ToString());
                            }
                            // RemoveHexCode returns null unchanged, so a document with no HTML
                            // part still reaches the DXL fallback below.
                            nsfMessageBody.HTMLBody = RemoveHexCode(nsfMessageBody.HTMLBody);
                            if (string.IsNullOrEmpty(nsfMessageBody.HTMLBody))
                            {
                                // extactDXLBody needs exporter and notesDatabase; without them it
                                // returns an empty string and HTMLBody stays empty.
                                nsfMessageBody.HTMLBody = extactDXLBody(notesDocument);
                            }
                            if (string.IsNullOrEmpty(nsfMessageBody.HTMLBody))
                            {
                                if (bodyItem.Values != null)
                                {
                                    nsfMessageBody.TextBody = RemoveHexCode(bodyItem.Values.ToString());
                                }
                            }
                        }
                        catch
                        {

                        }
                    }
                }
            }
            return nsfMessageBody;
        }
        /// <summary>
        /// Returns the iCalendar text stored in the document's $ICAL_ORIG_STREAM_STALE item, read
        /// through a DXL export. An empty string comes back when the entry, its document or the
        /// export is unavailable, or on any error.
        /// </summary>
        public string GetICSContent(NotesViewEntry viewEntry)
        {
            string ICSContent = "";
            try
            {
                if (viewEntry != null)
                {
                    var notesDocument = viewEntry.Document;
                    if (notesDocument != null)
                    {
                        ICSContent = extactDXLICSContent(notesDocument);
                    }
                }
            }
            catch
            {

            }
            return ICSContent;
        }
        /// <summary>
        /// Copies every item of doc into a new scratch document, exports that copy as DXL, parses
        /// the lines with DXLReader and concatenates, in order, the values of all entries keyed
        /// $ICAL_ORIG_STREAM_STALE. The scratch copy is removed after parsing, and a failure to
        /// remove it is ignored. Returns an empty string when exporter or notesDatabase is null or
        /// on any error.
        /// </summary>
        public string extactDXLICSContent(NotesDocument doc)
        {
            string BodyValue = "";
            try
            {
                if (exporter != null && notesDatabase != null)
                {
                    var tempDocument = notesDatabase.CreateDocument();
                    doc.CopyAllItems(tempDocument, false);
                    // The default DXL namespace declaration is stripped from the text before
                    // parsing, and the text is split on "\n" so DXLReader receives one entry per
                    // line.
                    string DXLText = exporter.Export(tempDocument).Replace("xmlns='http://www.lotus.com/dxl'", "");
                    var dxlLines = DXLText.Split('\n');
                    DXLReader dXLReader = new DXLReader();
                    dxlfiledataobject dxlfiledataobject = dXLReader.dxlfilereader(dxlLines);
                    try
                    {
                        tempDocument.Remove(true);
                    }
                    catch
                    {

                    }
                    if (dxlfiledataobject != null)
                    {
                        if (dxlfiledataobject.dxldata != null)
                        {
                            foreach (var dxldata in dxlfiledataobject.dxldata)
                            {
                                // Key matching is exact and case-sensitive; several matching
                                // entries are joined with no separator between them.
                                if (dxldata.Key == "$ICAL_ORIG_STREAM_STALE")
                                {
                                    BodyValue = BodyValue + dxldata.Value;
                                }
                            }
                        }
                    }
                }
            }
            catch
            {

            }
            return BodyValue;
        }
        /// <summary>
        /// Uses the same scratch-document DXL export as extactDXLICSContent but gathers entries
        /// keyed Body, then post-processes the accumulated text. Inline PNG data URIs are
        /// rewritten; otherwise, when the text carries text/plain MIME headers, those header lines
        /// are dropped and carriage returns become &lt;br&gt;. Returns an empty string when
        /// exporter or notesDatabase is null or on any error.
        /// </summary>
        public string extactDXLBody(NotesDocument doc)
        {
            string BodyValue = "";
            bool cancelimage = false;
            try
            {
                if (exporter != null && notesDatabase != null)
                {
                    var tempDocument = notesDatabase.CreateDocument();
                    doc.CopyAllItems(tempDocument, false);
                    string DXLText = exporter.Export(tempDocument).Replace("xmlns='http://www.lotus.com/dxl'", "");
                    var dxlLines = DXLText.Split('\n');
                    DXLReader dXLReader = new DXLReader();
                    dxlfiledataobject dxlfiledataobject = dXLReader.dxlfilereader(dxlLines);
                    try {
                        tempDocument.Remove(true);
                    }
                    catch
                    {

                    }
                    if (dxlfiledataobject != null)
                    {
                        if (dxlfiledataobject.dxldata != null)
                        {
                            foreach (var dxldata in dxlfiledataobject.dxldata)
                            {
                                if (dxldata.Key =="Body")
                                {
                                    // Post-processing runs on the accumulated text each time a
                                    // Body entry is appended, so text from earlier entries is
                                    // processed again on later passes.
                                    BodyValue = BodyValue + dxldata.Value;
                                    if (BodyValue != null)
                                    {
                                        try {
                                            if (BodyValue.Contains("src=\"data:image"))
                                            {
                                                cancelimage = false;
                                                // An empty PNG data URI closed straight away by
                                                // "\">" is collapsed back to src=" first. Otherwise
                                                // the search below would find an empty payload at
                                                // that spot and stop before reaching later images.
                                                BodyValue = BodyValue.Replace("src=\"data:image/png;base64,\">", "src=\"");
                                                // Each pass finds the first payload between the PNG
                                                // data-URI prefix and the next "\">", and replaces
                                                // every identical run of prefix, payload and closer
                                                // with the payload followed by " </img>". The loop
                                                // ends when no payload is left.
                                                while (cancelimage == false)
                                                {
                                                    var img64 = GetBetweenTwoString(BodyValue,"data:image/png;base64,","\">");
                                                    if (!string.IsNullOrEmpty(img64))
                                                    {
                                                        BodyValue = BodyValue.Replace("data:image/png;base64," + img64 + "\">", img64 + " </img>");
                                                    }
                                                    else
                                                    {
                                                        cancelimage = true;
                                                    }
                                                }
                                            }
                                            else if(BodyValue.ToLower().Contains("content-type: text/plain") || BodyValue.ToLower().Contains("content-type:text/plain"))
                                            {
                                                // Lines naming the content type, transfer encoding,
                                                // charset or inline disposition are dropped and the
                                                // rest are joined. Because the split is on "\n"
                                                // only, each kept line still ends in "\r", which
                                                // then becomes <br>; "Hello\r\nWorld\r\n" becomes
                                                // "Hello<br>World<br>".
                                                string newHtmlBody = "";
                                                foreach (var line in BodyValue.Split('\n'))
                                                {                                                    
                                                    if (!string.IsNullOrEmpty(line))
                                                    {
                                                        if(line.ToLower().Contains("text/plain")==false
                                                        && line.ToLower().Contains("content-transfer-encoding") == false
                                                        && line.ToLower().Contains("charset=") == false
                                                        && line.ToLower().Contains("content-disposition: inline") == false)
                                                        {
                                                            newHtmlBody = newHtmlBody + line;
                                                        }                                                        
                                                    }
                                                }
                                                newHtmlBody = newHtmlBody.Replace("\r", "<br>");
                                                BodyValue = newHtmlBody;
                                            }
                                        }
                                        catch
                                        {

                                        }                                        

                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch
            {

            }
            return BodyValue;
        }
        /// <summary>
        /// Returns the text between the first startString and the first endString after it, so
        /// ("a[b]c", "[", "]") gives "b". If either marker is missing it returns an empty string.
        /// If endString occurs only before startString, IndexOf gives -1 and Substring throws,
        /// which the try block in extactDXLBody catches.
        /// </summary>
        private string GetBetweenTwoString(string content, string startString, string endString)
        {
            int Start, End;
            if (content.Contains(startString) && content.Contains(endString))
            {
                Start = content.IndexOf(startString, 0) + startString.Length;
                End = content.IndexOf(endString, Start);
                return content.Substring(Start, End - Start);
            }
            else
            {
                return string.Empty;
            }
        }
        /// <summary>
        /// Undoes quoted-printable style escapes by plain string replacement in a fixed order
        /// rather than by decoding bytes. Each listed "=XX" pair is replaced with the text written
        /// beside it, a later group of escapes is deleted, soft line breaks are removed and CRLF
        /// becomes LF. Null input is returned as null. Pairs that are not listed, including
        /// lower-case hex such as "=2a", are left as they are.
        /// </summary>
        private string RemoveHexCode(String messageText)
        {
            if (messageText != null)
            {
                // Matching is purely textual and covers the whole string, so any text that merely
                // looks like an escape, such as "=20" inside a URL query, is changed too.
                messageText = messageText.Replace("=20", " ");
                messageText = messageText.Replace("=21", "!");
                messageText = messageText.Replace("=22", "\"");
                messageText = messageText.Replace("=23", "#");
                messageText = messageText.Replace("=24", "$");
                messageText = messageText.Replace("=25", "%");
                messageText = messageText.Replace("=26", "&");
                messageText = messageText.Replace("=27", "'");
                messageText = messageText.Replace("=28", "(");
                messageText = messageText.Replace("=29", ")");
                messageText = messageText.Replace("=2A", "*");
                messageText = messageText.Replace("=2B", "+");
                messageText = messageText.Replace("=2C", ",");
                messageText = messageText.Replace("=2D", "-");
                messageText = messageText.Replace("=2E", ".");
                messageText = messageText.Replace("=2F", "/");
                messageText = messageText.Replace("=30", "0");
                messageText = messageText.Replace("=3A", ":");
                messageText = messageText.Replace("=3B", ";");
                messageText = messageText.Replace("=3C", "<");
                messageText = messageText.Replace("=3E", ">");
                messageText = messageText.Replace("=3F", "?");
                messageText = messageText.Replace("=9E", "&#158;");
                messageText = messageText.Replace("=9F", "&#159;");
                messageText = messageText.Replace("=A0", "&#160;");
                messageText = messageText.Replace("=A1", "&#161;");
                messageText = messageText.Replace("=A2", "&#162;");
                messageText = messageText.Replace("=A3", "&#163;");
                messageText = messageText.Replace("=A4", "&#164;");
                messageText = messageText.Replace("=A5", "&#165;");
                messageText = messageText.Replace("=A6", "&#166;");
                messageText = messageText.Replace("=A7", "&#167;");
                messageText = messageText.Replace("=A8", "&#168;");
                messageText = messageText.Replace("=A9", "&#169;");
                messageText = messageText.Replace("=AA", "&#170;");
                messageText = messageText.Replace("=AB", "&#171;");
                messageText = messageText.Replace("=AC", "&#172;");
                messageText = messageText.Replace("=AD", "&#173;");
                messageText = messageText.Replace("=AE", "&#174;");
                messageText = messageText.Replace("=AF", "&#175;");
                messageText = messageText.Replace("=B0", "&#176;");
                messageText = messageText.Replace("=B1", "&#177;");
                messageText = messageText.Replace("=B2", "&#178;");
                messageText = messageText.Replace("=B3", "&#179;");
                messageText = messageText.Replace("=B4", "&#180;");
                messageText = messageText.Replace("=B5", "&#181;");
                messageText = messageText.Replace("=B6", "&#182;");
                messageText = messageText.Replace("=B7", "&#183;");
                messageText = messageText.Replace("=B8", "&#184;");
                messageText = messageText.Replace("=B9", "&#185;");
                messageText = messageText.Replace("=BA", "&#186;");
                messageText = messageText.Replace("=BB", "&#187;");
                messageText = messageText.Replace("=BC", "&#188;");
                messageText = messageText.Replace("=BD", "&#189;");
                messageText = messageText.Replace("=BE", "&#190;");
                messageText = messageText.Replace("=BF", "&#191;");
                messageText = messageText.Replace("=C0", "&#192;");
                messageText = messageText.Replace("=C1", "&#193;");
                messageText = messageText.Replace("=C2", "");
                messageText = messageText.Replace("=C3", "&#195;");
                messageText = messageText.Replace("=C4", "&#196;");
                messageText = messageText.Replace("=C5", "&#197;");
                messageText = messageText.Replace("=C6", "&#198;");
                messageText = messageText.Replace("=C7", "&#199;");
                messageText = messageText.Replace("=C8", "&#200;");
                messageText = messageText.Replace("=C9", "&#201;");
                messageText = messageText.Replace("=CA", "&#202;");
                messageText = messageText.Replace("=CB", "&#203;");
                messageText = messageText.Replace("=CC", "&#204;");
                messageText = messageText.Replace("=CD", "&#205;");
                messageText = messageText.Replace("=CE", "&#206;");
                messageText = messageText.Replace("=CF", "&#207;");
                messageText = messageText.Replace("=D0", "&#208;");
                messageText = messageText.Replace("=D1", "&#209;");
                messageText = messageText.Replace("=D2", "&#210;");
                messageText = messageText.Replace("=D3", "&#211;");
                messageText = messageText.Replace("=D4", "&#212;");
                messageText = messageText.Replace("=D5", "&#213;");
                messageText = messageText.Replace("=D6", "&#214;");
                messageText = messageText.Replace("=D7", "&#215;");
                messageText = messageText.Replace("=D8", "&#216;");
                messageText = messageText.Replace("=D9", "&#217;");
                messageText = messageText.Replace("=DA", "&#218;");
                messageText = messageText.Replace("=DB", "&#219;");
                messageText = messageText.Replace("=DC", "&#220;");
                messageText = messageText.Replace("=DD", "&#221;");
                messageText = messageText.Replace("=DE", "&#222;");
                messageText = messageText.Replace("=DF", "&#223;");
                messageText = messageText.Replace("=E0", "&#224;");
                messageText = messageText.Replace("=E1", "&#225;");
                messageText = messageText.Replace("=E2", "&#226;");
                messageText = messageText.Replace("=E3", "&#227;");
                messageText = messageText.Replace("=E4", "&#228;");
                messageText = messageText.Replace("=E5", "&#229;");
                messageText = messageText.Replace("=E6", "&#230;");
                messageText = messageText.Replace("=E7", "&#231;");
                messageText = messageText.Replace("=E8", "&#232;");
                messageText = messageText.Replace("=E9", "&#233;");
                messageText = messageText.Replace("=EA", "&#234;");
                messageText = messageText.Replace("=EB", "&#235;");
                messageText = messageText.Replace("=EC", "&#236;");
                messageText = messageText.Replace("=ED", "&#237;");
                messageText = messageText.Replace("=EE", "&#238;");
                messageText = messageText.Replace("=EF", "&#239;");
                messageText = messageText.Replace("=F0", "&#240;");
                messageText = messageText.Replace("=F1", "&#241;");
                messageText = messageText.Replace("=F2", "&#242;");
                messageText = messageText.Replace("=F3", "&#243;");
                messageText = messageText.Replace("=F4", "&#244;");
                messageText = messageText.Replace("=F5", "&#245;");
                messageText = messageText.Replace("=F6", "&#246;");
                messageText = messageText.Replace("=F7", "&#247;");
                messageText = messageText.Replace("=F8", "&#248;");
                messageText = messageText.Replace("=F9", "&#249;");
                messageText = messageText.Replace("=FA", "&#250;");
                messageText = messageText.Replace("=FB", "&#251;");
                messageText = messageText.Replace("=FC", "&#252;");
                messageText = messageText.Replace("=FD", "&#253;");
                messageText = messageText.Replace("=FE", "&#254;");
                messageText = messageText.Replace("=FF", "&#255;");
                // These two replacements rejoin a non-breaking-space entity that a soft line break
                // split in two. For example, "&nbs=\r\np;" becomes "&nbsp;". They run before the
                // soft-break rule further down.
                messageText = messageText.Replace("&nbs=\r\np;", "&nbsp;");
                messageText = messageText.Replace("&nbs\np;", "&nbsp;");
                // Unlike the table above, this group deletes the listed escapes outright instead
                // of substituting text for them.
                messageText = messageText.Replace("=00", "");
                messageText = messageText.Replace("=01", "");
                messageText = messageText.Replace("=02", "");
                messageText = messageText.Replace("=03", "");
                messageText = messageText.Replace("=04", "");
                messageText = messageText.Replace("=05", "");
                messageText = messageText.Replace("=06", "");
                messageText = messageText.Replace("=07", "");
                messageText = messageText.Replace("=08", "");
                messageText = messageText.Replace("=09", "");
                messageText = messageText.Replace("=0A", "");
                messageText = messageText.Replace("=0B", "");
                messageText = messageText.Replace("=0C", "");
                messageText = messageText.Replace("=0D", "");
                messageText = messageText.Replace("=0E", "");
                messageText = messageText.Replace("=0F", "");
                messageText = messageText.Replace("=1A", "");
                messageText = messageText.Replace("=1B", "");
                messageText = messageText.Replace("=1C", "");
                messageText = messageText.Replace("=1D", "");
                messageText = messageText.Replace("=1E", "");
                messageText = messageText.Replace("=1F", "");
                // This step runs after the byte table above, so a soft line break ("=" followed by
                // CRLF) is removed, joining the two lines, only after the single-byte escapes are
                // gone. The CRLF-to-LF step comes next, so later text never holds a CR that was
                // part of a soft break.
                messageText = messageText.Replace("=\r\n", "");
                messageText = messageText.Replace("\r\n", "\n");
                // The spaced form "= 0A" is deleted as well; both forms are handled after CRLF
                // normalisation.
                messageText = messageText.Replace("= 0A", "");
                messageText = messageText.Replace("=0A", "");
                // "=3D" is replaced last, so an encoded equals sign followed by hex digits (for
                // example "=3D20") becomes the text "=20" and is not decoded a second time.
                messageText = messageText.Replace("=3D", "=");
            }
            return messageText;
        }
        /// <summary>
        /// Parses with DateTime.Parse under the current culture. Null, empty or unparseable text
        /// returns DateTime.Now instead of throwing, so a bad date becomes the time of conversion.
        /// </summary>
        public DateTime convertStringToDateTime(string dateTimeInString)
        {
            try
            {
                if (!string.IsNullOrEmpty(dateTimeInString))
                {
                    return DateTime.Parse(dateTimeInString);
                }
            }
            catch
            {

            }
            return DateTime.Now;
        }
        /// <summary>
        /// Returns the Value of the first item whose Name equals Finder ignoring case, so
        /// "STARTDATETIME" finds an item named StartDateTime. No match or a null list gives an
        /// empty string. A null item Name or a null Finder throws.
        /// </summary>
        public string getNItems(List<NItems> NItemList, string Finder)
        {
            string outvalue = "";
            if (NItemList != null)
            {
                foreach (var i in NItemList)
                {
                    if (i.Name.ToLower() == Finder.ToLower())
                    {
                        outvalue = i.Value;
                        break;
                    }
                }
            }
            return outvalue;
        }
        /// <summary>
        /// Builds an appointment from the flattened items. Times are tagged as local, attendees come
        /// from RequiredAttendees and INetRequiredNames, and SendTo and SMTPOriginator become To
        /// and Cc attendees. The appointment is saved as MSG in tempPath and read back.
        /// </summary>
        public MapiMessage CreateMapiAppointment(List<NItems> appointmentInfoData, NotesDocument document, string HtmlBody, string icscontent)
        {
            if (string.IsNullOrEmpty(tempPath))
            {
                tempPath = Path.GetTempPath();
            }
            // The MSG file written under this name stays in tempPath after it is read back.
            string msgPath = PathCombine(tempPath, this.GetFormNumber() + ".msg");
            MapiCalendar appointment = new Aspose.Email.Mapi.MapiCalendar();
            try
            {
                // Only non-empty text overwrites ics_calendar_mimecontent, so an appointment
                // without iCalendar data leaves the previous value in place.
                if (!string.IsNullOrEmpty(icscontent))
                {
                    ics_calendar_mimecontent = icscontent;
                }
            }
            catch
            {

            }
            if (appointmentInfoData != null)
            {
                try
                {
                    // Start and end are both given the local zone, in which the parsed strings
                    // were shown.
                    var timezone = new MapiCalendarTimeZone(TimeZoneInfo.Local);
                    // Lookup ignores case, so the differing capitalisation of "EndDateTime" and
                    // "STARTDATETIME" does not affect which items are found.
                    var enddate = this.getNItems(appointmentInfoData, "EndDateTime");
                    if (!string.IsNullOrEmpty(enddate))
                    {
                        appointment.EndDate = this.convertStringToDateTime(enddate);
                        appointment.EndDateTimeZone = timezone;
                    }
                    var startdate = this.getNItems(appointmentInfoData, "STARTDATETIME");
                    if (!string.IsNullOrEmpty(startdate))
                    {
                        appointment.StartDate = this.convertStringToDateTime(startdate);
                        appointment.StartDateTimeZone = timezone;
                    }
                    var location = this.getNItems(appointmentInfoData, "Location");
                    if (!string.IsNullOrEmpty(location))
                    {
                        appointment.Location = location;
                    }
                    var subject = this.getNItems(appointmentInfoData, "Subject");
                    if (!string.IsNullOrEmpty(subject))
                    {
                        appointment.Subject = subject;
                    }
                    try
                    {
                        var RequiredAttendees = this.getNItems(appointmentInfoData, "RequiredAttendees");
                        if (!string.IsNullOrEmpty(RequiredAttendees))
                        {
                            // Item values were joined with ";" by ConvertToDisplayString, with
                            // CN=, OU= and O= labels already removed, so splitting on ";" recovers
                            // the individual attendee names.
                            var listAttendees = RequiredAttendees.Split(';');
                            foreach (var recip in listAttendees)
                            {
                                try
                                {
                                    var NewSMTPID = recip;
                                    if (!string.IsNullOrEmpty(NewSMTPID))
                                    {
                                        try {
                                            if (!string.IsNullOrEmpty(NewSMTPID))
                                            {
                                                // A name goes through GetCNSMTPAddress when it still
                                                // has a CN= label or when translation is on; the
                                                // result is then cut at the first OU=, /O= or /C=.
                                                if (NewSMTPID.ToLower().Contains("cn=") || translate_cn_smtp == true)
                                                {
                                                    NewSMTPID = this.GetCNSMTPAddress(NewSMTPID);
                                                    NewSMTPID = NewSMTPID.Replace("CN=", "");
                                                    NewSMTPID = NewSMTPID.Replace("cn=", "");
                                                    NewSMTPID = NewSMTPID.Split(new string[] { "OU=", "OU=", "/O=", "/C="}, StringSplitOptions.RemoveEmptyEntries)[0];
                                                }
                                            }                                            
                                            // Each name that parses becomes a MAPI_TO appointment
                                            // recipient; the Attendees collection is created on
                                            // first use.
                                            var add = new System.Net.Mail.MailAddress(NewSMTPID);
                                           appointment.Attendees = appointment.Attendees ?? new MapiCalendarAttendees();
                                           appointment.Attendees.AppointmentRecipients.Add(add.Address, add.DisplayName, Aspose.Email.Mapi.MapiRecipientType.MAPI_TO);
                                        }
                                        catch
                                        {
                                            if (!string.IsNullOrEmpty(NewSMTPID))
                                            {
                                                NewSMTPID = NewSMTPID.Replace("CN=", "");
                                                NewSMTPID = NewSMTPID.Replace("OU=", "");
                                                NewSMTPID = NewSMTPID.Replace("/O=", "/");
                                                NewSMTPID = NewSMTPID.Replace("/C=", "/");
                                            }
                                           // If this second parse also fails, the enclosing try
                                           // catches it, so that attendee is skipped and the loop
                                           // moves on to the next name.
                                           var add = new System.Net.Mail.MailAddress(NewSMTPID);
                                           appointment.Attendees = appointment.Attendees ?? new MapiCalendarAttendees();
                                           if (appointment.Attendees != null) {
                                                appointment.Attendees.AppointmentRecipients.Add(add.Address, add.DisplayName, Aspose.Email.Mapi.MapiRecipientType.MAPI_TO);
                                            }                                            
                                        }
                                    }
                                }
                                catch
                                {

                                }
                            }
                        }
                    }
                    catch
                    {

                    }
                    try
                    {
                        // INetRequiredNames is handled like RequiredAttendees, except that entries
                        // are added only when Attendees already exists from that earlier list.
                        var RequiredNames = this.getNItems(appointmentInfoData, "INetRequiredNames");
                        if (!string.IsNullOrEmpty(RequiredNames))
                        {
                            var listAttendees = RequiredNames.Split(';');
                            foreach (var recip in listAttendees)
                            {
                                try
                                {
                                    var NewSMTPID = recip;
                                    if (!string.IsNullOrEmpty(NewSMTPID))
                                    {
                                        try
                                        {
                                            if (!string.IsNullOrEmpty(NewSMTPID))
                                            {
                                                if (NewSMTPID.ToLower().Contains("cn=") || translate_cn_smtp == true)
                                                {
                                                    NewSMTPID = this.GetCNSMTPAddress(NewSMTPID);
                                                    NewSMTPID = NewSMTPID.Replace("CN=", "");
                                                    NewSMTPID = NewSMTPID.Replace("cn=", "");
                                                    NewSMTPID = NewSMTPID.Split(new string[] { "OU=", "OU=", "/O=", "/C=" }, StringSplitOptions.RemoveEmptyEntries)[0];
                                                }
                                            }
                                            var add = new System.Net.Mail.MailAddress(NewSMTPID);
                                            if (appointment.Attendees != null)
                                            { 
                                                appointment.Attendees.AppointmentRecipients.Add(add.Address, add.DisplayName, Aspose.Email.Mapi.MapiRecipientType.MAPI_TO);
                                            }
                                        }
                                        catch
                                        {
                                            if (!string.IsNullOrEmpty(NewSMTPID))
                                            {
                                                NewSMTPID = NewSMTPID.Replace("CN=", "");
                                                NewSMTPID = NewSMTPID.Replace("OU=", "");
                                                NewSMTPID = NewSMTPID.Replace("/O=", "/");
                                                NewSMTPID = NewSMTPID.Replace("/C=", "/");
                                            }
                                            var add = new System.Net.Mail.MailAddress(NewSMTPID);
                                            if (appointment.Attendees != null)
                                            {
                                                appointment.Attendees.AppointmentRecipients.Add(add.Address, add.DisplayName, Aspose.Email.Mapi.MapiRecipientType.MAPI_TO);
                                            }
                                        }
                                    }
                                }
                                catch
                                {

                                }
                            }
                        }
                    }
                    catch
                    {

                    }
                    // The plain Body item is applied first, and an HtmlBody, when present, is
                    // applied after it through SetBodyContent.
                    var body = this.getNItems(appointmentInfoData, "Body");
                    if (!string.IsNullOrEmpty(body))
                    {
                        appointment.Body = body;
                    }
                    if (!string.IsNullOrEmpty(HtmlBody))
                    {
                        appointment.SetBodyContent(HtmlBody, BodyContentType.Html);
                    }
                    try
                    {
                        // SendTo and SMTPOriginator are read from the document itself rather than
                        // from the flattened items. When both lists exist, the new collection
                        // replaces every attendee added from RequiredAttendees and
                        // INetRequiredNames. A missing item makes its loop throw, so the earlier
                        // attendees stay.
                        var sendto = this.GetNSFEMails(document.GetItemValue("SendTo"));
                        var SOnBehalfOf = this.GetNSFEMails(document.GetItemValue("SMTPOriginator"));
                        MapiCalendarAttendees recips = new MapiCalendarAttendees();
                        foreach (var r in sendto)
                        {
                            recips.AppointmentRecipients.Add(r.Address, r.Name, Aspose.Email.Mapi.MapiRecipientType.MAPI_TO);
                        }
                        foreach (var r in SOnBehalfOf)
                        {
                            recips.AppointmentRecipients.Add(r.Address, r.Name, Aspose.Email.Mapi.MapiRecipientType.MAPI_CC);
                        }

                        appointment.Attendees = recips;

                    }
                    catch
                    {

                    }
                }
                catch
                {

                }
            }
            // Save and reload are outside any try block, so their failures reach the caller;
            // CreateMapiContact returns null in the same situation.
            appointment.Save(msgPath, Aspose.Email.Calendar.AppointmentSaveFormat.Msg);
            return MapiMessage.FromFile(msgPath);
        }
        /// <summary>
        /// Fills a MapiContact from the flattened items. Each field sits behind its own empty check
        /// and try block, so a failing setter skips only that field. The contact is then saved as
        /// MSG in tempPath and the file is returned after being read back, or null if saving or
        /// loading fails. Several items write the same contact field, and the assignment made last
        /// wins.
        /// </summary>
        public MapiMessage CreateMapiContact(List<NItems> appointmentInfoData, NotesDocument document)
        {
            if (string.IsNullOrEmpty(tempPath))
            {
                tempPath = Path.GetTempPath();
            }
            string msgPath = PathCombine(tempPath, this.GetFormNumber() + ".msg");
            MapiContact Contact = new MapiContact();
            if (Contact != null)
            {
                try
                {
                    // Every lookup returns an empty string when the item is absent, and the
                    // IsNullOrEmpty checks below treat that as "leave the field unset".
                    var Body = this.getNItems(appointmentInfoData, "Body");
                    var ShortName = this.getNItems(appointmentInfoData, "ShortName");
                    var CompanyName = this.getNItems(appointmentInfoData, "CompanyName");
                    var JobTitle = this.getNItems(appointmentInfoData, "JobTitle");
                    var Department = this.getNItems(appointmentInfoData, "Department");
                    var Location = this.getNItems(appointmentInfoData, "Location");
                    var Comment = this.getNItems(appointmentInfoData, "Comment");
                    var Assistant = this.getNItems(appointmentInfoData, "Assistant");
                    var Manager = this.getNItems(appointmentInfoData, "Manager");
                    var Spouse = this.getNItems(appointmentInfoData, "Spouse");
                    var Children = this.getNItems(appointmentInfoData, "Children");
                    var OfficePhoneNumber = this.getNItems(appointmentInfoData, "OfficePhoneNumber");
                    var OfficeFAXPhoneNumber = this.getNItems(appointmentInfoData, "OfficeFAXPhoneNumber");
                    var CellPhoneNumber = this.getNItems(appointmentInfoData, "CellPhoneNumber");
                    var PhoneNumber_6 = this.getNItems(appointmentInfoData, "PhoneNumber_6");
                    var PhoneNumber = this.getNItems(appointmentInfoData, "PhoneNumber");
                    var HomeFAXPhoneNumber = this.getNItems(appointmentInfoData, "HomeFAXPhoneNumber");
                    var WebSite = this.getNItems(appointmentInfoData, "WebSite");
                    var OfficeZIP = this.getNItems(appointmentInfoData, "OfficeZIP");
                    var OfficeCountry = this.getNItems(appointmentInfoData, "OfficeCountry");
                    var Zip = this.getNItems(appointmentInfoData, "Zip");
                    var country = this.getNItems(appointmentInfoData, "country");
                    var Birthday = this.getNItems(appointmentInfoData, "Birthday");
                    var Form = this.getNItems(appointmentInfoData, "Form");
                    var HomeAddress = this.getNItems(appointmentInfoData, "HomeAddress");
                    var FullName = this.getNItems(appointmentInfoData, "FullName");
                    var AreaCodeFromLoc = this.getNItems(appointmentInfoData, "AreaCodeFromLoc");
                    var MiscPhone1 = this.getNItems(appointmentInfoData, "MiscPhone1");
                    var MiscPhone2 = this.getNItems(appointmentInfoData, "MiscPhone2");
                    var MiscPhone3 = this.getNItems(appointmentInfoData, "MiscPhone3");
                    var PersPager = this.getNItems(appointmentInfoData, "PersPager");
                    var Anniversary = this.getNItems(appointmentInfoData, "Anniversary");
                    var AltFullNameSort = this.getNItems(appointmentInfoData, "AltFullNameSort");
                    var MailDomain = this.getNItems(appointmentInfoData, "MailDomain");
                    var MailSystem = this.getNItems(appointmentInfoData, "MailSystem");
                    var NameDisplayPref = this.getNItems(appointmentInfoData, "NameDisplayPref");
                    var Title = this.getNItems(appointmentInfoData, "Title");
                    var Suffix = this.getNItems(appointmentInfoData, "Suffix");
                    var Categories = this.getNItems(appointmentInfoData, "Categories");
                    var OfficeStreetAddress = this.getNItems(appointmentInfoData, "OfficeStreetAddress");
                    var OfficeCity = this.getNItems(appointmentInfoData, "OfficeCity");
                    var OfficeState = this.getNItems(appointmentInfoData, "OfficeState");
                    var StreetAddress = this.getNItems(appointmentInfoData, "StreetAddress");
                    var City = this.getNItems(appointmentInfoData, "City");
                    var State = this.getNItems(appointmentInfoData, "State");
                    var FirstName = this.getNItems(appointmentInfoData, "FirstName");
                    var MiddleInitial = this.getNItems(appointmentInfoData, "MiddleInitial");
                    var LastName = this.getNItems(appointmentInfoData, "LastName");
                    var MailAddress = this.getNItems(appointmentInfoData, "MailAddress");
                    var AltFullName = this.getNItems(appointmentInfoData, "AltFullName");
                    var AltFullNameLanguage = this.getNItems(appointmentInfoData, "AltFullNameLanguage");
                    var InternetAddress = this.getNItems(appointmentInfoData, "InternetAddress");
                    var BusinessAddress = this.getNItems(appointmentInfoData, "BusinessAddress");
                    var DeliveredDate = this.getNItems(appointmentInfoData, "DeliveredDate");
                    var Work1Email = this.getNItems(appointmentInfoData, "Work1Email");
                    try
                    {
                        if (!string.IsNullOrEmpty(ShortName))
                        {
                            Contact.NameInfo.Nickname = ShortName;
                        }
                    }
                    catch
                    {

                    }
                    try
                    {
                        if (!string.IsNullOrEmpty(CompanyName))
                        {
                            Contact.ProfessionalInfo.CompanyName = CompanyName;
                        }
                    }
                    catch
                    {

                    }
                    try
                    {
                        if (!string.IsNullOrEmpty(JobTitle))
                        {
                            Contact.ProfessionalInfo.Title = JobTitle;
                        }
                    }
                    catch
                    {

                    }
                    try
                    {
                        if (!string.IsNullOrEmpty(Department))
                        {
                            Contact.ProfessionalInfo.DepartmentName = Department;
                        }
                    }
                    catch
                    {

                    }
                    try
                    {
                        if (!string.IsNullOrEmpty(Location))
                        {
                            // Location goes into the home address text first; a non-empty
                            // HomeAddress item later overwrites the same field.
                            Contact.PhysicalAddresses.HomeAddress.Address = Location;
                        }
                    }
                    catch
                    {

                    }
                    try
                    {
                        if (!string.IsNullOrEmpty(Comment))
                        {
                            // Comment is stored as the body here, but a non-empty Body item set
                            // near the end replaces it.
                            Contact.Body = Comment;
                        }
                    }
                    catch
                    {

                    }
                    try
                    {
                        if (!string.IsNullOrEmpty(Spouse))
                        {
                            Contact.PersonalInfo.SpouseName = Spouse;
                        }
                    }
                    catch
                    {

                    }
                    try
                    {
                        if (!string.IsNullOrEmpty(Children))
                        {
                            // Children is split on commas without trimming, so "a, b" gives "a"
                            // and " b".
                            Contact.PersonalInfo.Children = Children.Split(',');
                        }
                    }
                    catch
                    {

                    }
                    try
                    {
                        if (!string.IsNullOrEmpty(OfficePhoneNumber))
                        {
                            Contact.Telephones.BusinessTelephoneNumber = OfficePhoneNumber;
                        }
                    }
                    catch
                    {

                    }
                    try
                    {
                        if (!string.IsNullOrEmpty(OfficeFAXPhoneNumber))
                        {
                            Contact.ElectronicAddresses.BusinessFax.FaxNumber = OfficeFAXPhoneNumber;
                        }
                    }
                    catch
                    {

                    }
                    try
                    {
                        if (!string.IsNullOrEmpty(CellPhoneNumber))
                        {
                            Contact.Telephones.MobileTelephoneNumber = CellPhoneNumber;
                        }
                    }
                    catch
                    {

                    }
                    try
                    {
                        if (!string.IsNullOrEmpty(PhoneNumber_6))
                        {
                            Contact.Telephones.Business2TelephoneNumber = PhoneNumber_6;
                        }
                    }
                    catch
                    {

                    }
                    try
                    {
                        if (!string.IsNullOrEmpty(PhoneNumber))
                        {
                            Contact.Telephones.HomeTelephoneNumber = PhoneNumber;
                        }
                    }
                    catch
                    {

                    }
                    try
                    {
                        if (!string.IsNullOrEmpty(HomeFAXPhoneNumber))
                        {
                            Contact.ElectronicAddresses.HomeFax.FaxNumber = HomeFAXPhoneNumber;
                        }
                    }
                    catch
                    {

                    }
                    try
                    {
                        if (!string.IsNullOrEmpty(WebSite))
                        {
                            Contact.PersonalInfo.PersonalHomePage = WebSite;
                        }
                    }
                    catch
                    {

                    }
                    try
                    {
                        if (!string.IsNullOrEmpty(OfficeZIP))
                        {
                            Contact.PhysicalAddresses.WorkAddress.PostalCode = OfficeZIP;
                        }
                    }
                    catch
                    {

                    }
                    try
                    {
                        if (!string.IsNullOrEmpty(OfficeCountry))
                        {
                            Contact.PhysicalAddresses.WorkAddress.Country = OfficeCountry;
                        }
                    }
                    catch
                    {

                    }
                    try
                    {
                        if (!string.IsNullOrEmpty(Zip))
                        {
                            Contact.PhysicalAddresses.HomeAddress.PostalCode = Zip;
                        }
                    }
                    catch
                    {

                    }
                    try
                    {
                        if (!string.IsNullOrEmpty(country))
                        {
                            Contact.PhysicalAddresses.HomeAddress.Country = country;
                        }
                    }
                    catch
                    {

                    }
                    try
                    {
                        if (!string.IsNullOrEmpty(Birthday))
                        {
                            // Parsed with DateTime.Parse under the current culture; text it
                            // rejects leaves the birthday unset through the catch.
                            Contact.Events.Birthday = DateTime.Parse(Birthday);
                        }
                    }
                    catch
                    {

                    }
                    try
                    {
                        if (!string.IsNullOrEmpty(Form))
                        {
                            Contact.ElectronicAddresses.Email1.DisplayName = Form;
                        }
                    }
                    catch
                    {

                    }
                    try
                    {
                        // MailAddress sets both the address and the display name of the first
                        // e-mail slot, replacing any display name written to that slot just
                        // before.
                        if (!string.IsNullOrEmpty(MailAddress))
                        {
                            Contact.ElectronicAddresses.Email1.EmailAddress = MailAddress;
                            Contact.ElectronicAddresses.Email1.DisplayName = MailAddress;
                        }
                    }
                    catch
                    {

                    }
                    try
                    {
                        if (!string.IsNullOrEmpty(Work1Email))
                        {
                            Contact.ElectronicAddresses.Email3.DisplayName = Work1Email;
                            Contact.ElectronicAddresses.Email3.EmailAddress = Work1Email;
                        }
                    }
                    catch
                    {

                    }
                    try
                    {
                        // InternetAddress fills the second e-mail slot; it is also copied into the
                        // other postal address further down.
                        if (!string.IsNullOrEmpty(InternetAddress))
                        {
                            Contact.ElectronicAddresses.Email2.DisplayName = InternetAddress;
                            Contact.ElectronicAddresses.Email2.EmailAddress = InternetAddress;
                        }
                    }
                    catch
                    {

                    }
                    try
                    {
                        if (!string.IsNullOrEmpty(HomeAddress))
                        {
                            Contact.PhysicalAddresses.HomeAddress.Address = HomeAddress;
                        }
                    }
                    catch
                    {

                    }
                    try
                    {
                        if (!string.IsNullOrEmpty(FullName))
                        {
                            // FullName is stored as the given name, but a non-empty FirstName item
                            // later replaces it.
                            Contact.NameInfo.GivenName = FullName;
                        }
                    }
                    catch
                    {

                    }
                    try
                    {
                        if (!string.IsNullOrEmpty(MiscPhone1))
                        {
                            Contact.Telephones.TtyTddPhoneNumber = MiscPhone1;
                        }
                    }
                    catch
                    {

                    }
                    try
                    {
                        if (!string.IsNullOrEmpty(PersPager))
                        {
                            Contact.Telephones.PagerTelephoneNumber = PersPager;
                        }
                    }
                    catch
                    {

                    }
                    try
                    {
                        if (!string.IsNullOrEmpty(Anniversary))
                        {
                            Contact.Events.WeddingAnniversary = DateTime.Parse(Anniversary);
                        }
                    }
                    catch
                    {

                    }
                    try
                    {
                        if (!string.IsNullOrEmpty(Title))
                        {
                            Contact.NameInfo.Initials = Title;
                        }
                    }
                    catch
                    {

                    }
                    try
                    {
                        if (!string.IsNullOrEmpty(Suffix))
                        {
                            Contact.NameInfo.Surname = Suffix;
                        }
                    }
                    catch
                    {

                    }
                    try
                    {
                        if (!string.IsNullOrEmpty(OfficeStreetAddress))
                        {
                            Contact.PhysicalAddresses.WorkAddress.Street = OfficeStreetAddress;
                        }
                    }
                    catch
                    {

                    }
                    try
                    {
                        if (!string.IsNullOrEmpty(OfficeCity))
                        {
                            Contact.PhysicalAddresses.WorkAddress.City = OfficeCity;
                        }
                    }
                    catch
                    {

                    }
                    try
                    {
                        if (!string.IsNullOrEmpty(OfficeState))
                        {
                            Contact.PhysicalAddresses.WorkAddress.StateOrProvince = OfficeState;
                        }
                    }
                    catch
                    {

                    }
                    try
                    {
                        if (!string.IsNullOrEmpty(StreetAddress))
                        {
                            Contact.PhysicalAddresses.HomeAddress.Street = StreetAddress;
                        }
                    }
                    catch
                    {

                    }
                    try
                    {
                        if (!string.IsNullOrEmpty(City))
                        {
                            Contact.PhysicalAddresses.HomeAddress.City = City;
                        }
                    }
                    catch
                    {

                    }
                    try
                    {
                        if (!string.IsNullOrEmpty(State))
                        {
                            Contact.PhysicalAddresses.HomeAddress.StateOrProvince = State;
                        }
                    }
                    catch
                    {

                    }
                    try
                    {
                        if (!string.IsNullOrEmpty(FirstName))
                        {
                            // FirstName, when present, replaces the given name taken from FullName
                            // above.
                            Contact.NameInfo.GivenName = FirstName;
                        }
                    }
                    catch
                    {

                    }
                    try
                    {
                        if (!string.IsNullOrEmpty(MiddleInitial))
                        {
                            // MiddleInitial, when present, replaces whatever Initials held from
                            // the earlier assignment.
                            Contact.NameInfo.Initials = MiddleInitial;
                        }
                    }
                    catch
                    {

                    }
                    try
                    {
                        if (!string.IsNullOrEmpty(LastName))
                        {
                            // LastName, when present, replaces whatever Surname held from the
                            // earlier assignment.
                            Contact.NameInfo.Surname = LastName;
                        }
                    }
                    catch
                    {

                    }
                    try
                    {
                        if (!string.IsNullOrEmpty(MailAddress))
                        {
                            Contact.ElectronicAddresses.Email1.EmailAddress = MailAddress;
                        }
                    }
                    catch
                    {

                    }
                    try
                    {
                        if (!string.IsNullOrEmpty(InternetAddress))
                        {
                            Contact.PhysicalAddresses.OtherAddress.Address = InternetAddress;
                        }
                    }
                    catch
                    {

                    }
                    try
                    {
                        if (!string.IsNullOrEmpty(BusinessAddress))
                        {
                            Contact.PhysicalAddresses.WorkAddress.Address = BusinessAddress;
                        }
                    }
                    catch
                    {

                    }

                    try
                    {
                        if (!string.IsNullOrEmpty(Body))
                        {
                            // Body is assigned last, so it replaces Comment whenever both are
                            // present.
                            Contact.Body = Body;
                        }
                    }
                    catch
                    {

                    }
                }
                catch
                {
                }
            }
            // A failure to save or reload returns null here; CreateMapiMessage checks for null
            // before setting the sender and class.
            try
            {
                Contact.Save(msgPath, ContactSaveFormat.Msg);
                return MapiMessage.FromFile(msgPath);
            }
            catch
            {
                return null;
            }
        }
        /// <summary>
        /// Builds a MapiTask from the DueDate, StartDate, Subject and Body items, adds SendTo as To
        /// and SMTPOriginator as Cc recipients, saves the task as MSG under tempPath and returns
        /// the file read back. Dates that fail to parse become the current time through
        /// convertStringToDateTime. If SendTo is missing, the null list throws inside the try, and
        /// no recipients are added, not even from SMTPOriginator.
        /// </summary>
        public MapiMessage CreateMapiTask(List<NItems> appointmentInfoData, NotesDocument document)
        {
            if (string.IsNullOrEmpty(tempPath))
            {
                tempPath = Path.GetTempPath();
            }
            string msgPath = PathCombine(tempPath, this.GetFormNumber() + ".msg");
            MapiTask Task = new MapiTask();
            if (Task != null)
            {
                try
                {
                    var DueDate = this.getNItems(appointmentInfoData, "DueDate");
                    if (!string.IsNullOrEmpty(DueDate))
                    {
                        Task.DueDate = convertStringToDateTime(DueDate);
                    }
                    var StartDate = this.getNItems(appointmentInfoData, "StartDate");
                    if (!string.IsNullOrEmpty(StartDate))
                    {
                        Task.StartDate = convertStringToDateTime(StartDate);
                    }
                    var Subject = this.getNItems(appointmentInfoData, "Subject");
                    if (!string.IsNullOrEmpty(Subject))
                    {
                        Task.Subject = Subject;
                    }
                    var Body = this.getNItems(appointmentInfoData, "Body");
                    if (!string.IsNullOrEmpty(Body))
                    {
                        Task.Body = Body;
                    }

                    try
                    {
                        var sendto = this.GetNSFEMails(document.GetItemValue("SendTo"));
                        var SOnBehalfOf = this.GetNSFEMails(document.GetItemValue("SMTPOriginator"));
                        foreach (var r in sendto)
                        {
                            Task.Recipients.Add(r.Address, r.Name, Aspose.Email.Mapi.MapiRecipientType.MAPI_TO);
                        }
                        foreach (var r in SOnBehalfOf)
                        {
                            Task.Recipients.Add(r.Address, r.Name, Aspose.Email.Mapi.MapiRecipientType.MAPI_CC);
                        }
                    }
                    catch
                    {

                    }
                }
                catch
                {

                }
            }           
            Task.Save(msgPath, TaskSaveFormat.Msg);
            return MapiMessage.FromFile(msgPath);
        }

        /// <summary>
        /// Removes CRLF pairs and spaces from a base64 payload before decoding; other whitespace
        /// such as tabs or a lone LF is left in place. Image must not be null, since its Length is
        /// read first.
        /// </summary>
        public string FixBase64ForImage(string Image)
        {
            System.Text.StringBuilder sbText = new System.Text.StringBuilder(Image, Image.Length);
            sbText.Replace("\r\n", String.Empty); sbText.Replace(" ", String.Empty);
            return sbText.ToString();
        }
        /// <summary>
        /// Decodes the cleaned payload into a MemoryStream over the decoded bytes, positioned at
        /// the start. Invalid base64 throws FormatException. The caller owns the returned stream.
        /// </summary>
        public Stream Base64ToImageStream(string base64String)
        {
            byte[] imageBytes = Convert.FromBase64String(FixBase64ForImage(base64String));
            MemoryStream ms = new MemoryStream(imageBytes, 0, imageBytes.Length);
            return ms;
        }
        /// <summary>
        /// Turns HTML with inline data-URI images into an HTML AlternateView whose images are
        /// linked resources. For each &lt;img ...&gt; tag whose text holds
        /// ":type;base64,payload\"", the tag's inner text is replaced by a src pointing at a new
        /// content ID, and the decoded payload becomes a LinkedResource with that ID and media
        /// type. Tags missing either part are left untouched.
        /// </summary>
        private AlternateView ContentToAlternateView(string content)
        {
            int cidIndex = 0;
            List< LinkedResource > linkedResources = new List<LinkedResource>();
            AlternateView alternateView;
            MatchCollection matches = Regex.Matches(content, "<img(?<value>.*?)>");
            foreach(Match match in matches)
            {
                cidIndex++;
                string cid = GetFormNumber();
                var imgValue = match.Groups["value"].Value;                
                // For <img src="data:image/png;base64,AAAA">, the type pattern reads from the
                // first colon to ";base64," and gives image/png, and the payload pattern gives
                // AAAA up to the closing quote.
                var type = Regex.Match(imgValue, ":(?<type>.*?);base64,").Groups["type"].Value;
                var base64 = Regex.Match(imgValue, "base64,(?<base64>.*?)\"").Groups["base64"].Value;
                if (!string.IsNullOrEmpty(type) && !string.IsNullOrEmpty(base64))
                {
                    var oneImglink = " src=\"cid:" + cid + "\"";
                    // The whole inner text of the tag is replaced, so the tag becomes <img
                    // src="cid:..."> and any other attributes, such as width or alt, are dropped.
                    content = content.Replace(imgValue, oneImglink);
                    LinkedResource resource = new LinkedResource(Base64ToImageStream(base64), new Aspose.Email.Mime.ContentType(type))
                    {
                        ContentId = cid
                    };
                    linkedResources.Add(resource);
                }
            }
            // The view is created from the rewritten HTML after the loop, so every cid reference
            // is in the text before the resources are attached.
            alternateView = Aspose.Email.AlternateView.CreateAlternateViewFromString(content, null, "text/html");
            foreach(var linkedResource in linkedResources)
            {
                alternateView.LinkedResources.Add(linkedResource);
            }
            return alternateView;
        }
        /// <summary>
        /// Returns the src value of every &lt;img&gt; tag in document order, ignoring case. Quotes
        /// of either kind delimit the value, so src='a' and src="a" both give a. An empty src does
        /// not match the pattern and is not returned.
        /// </summary>
        public static List<string> ExtractImageSrc(string htmlInput)
        {
            var regexOptions = System.Text.RegularExpressions.RegexOptions.IgnoreCase | System.Text.RegularExpressions.RegexOptions.Multiline;
            List<string> matchList = new List<string>();

            var matches = System.Text.RegularExpressions.Regex.Matches(htmlInput, "<img\\b[^<>]*?\\bsrc\\s*=\\s*['\"](?<L>.+?)['\"][^<>]*?>", regexOptions);
            foreach (System.Text.RegularExpressions.Match match in matches)
            {
                string src = match.Groups["L"].Value;

                if (!string.IsNullOrEmpty(src))
                {
                    matchList.Add(src);
                }
            }
            return matchList;
        }
        /// <summary>
        /// Converts one Notes document into a MapiMessage by way of a temporary EML file. Headers
        /// go to the EML first, then the folder name picks contact, task, calendar or mail
        /// handling. Recipients and attachments are then set on the MAPI result. A null view entry
        /// returns an empty MapiMessage, an entry without a document null. The EML and extracted
        /// files stay in tempPath.
        /// </summary>
        public MapiMessage CreateMapiMessage(NotesViewEntry viewEntry)
        {
            if (string.IsNullOrEmpty(tempPath))
            {
                tempPath = Path.GetTempPath();
            }
            Aspose.Email.Mapi.MapiMessage retMapiMessage = new Aspose.Email.Mapi.MapiMessage();
            // The EML file holds only headers; the body is set later on the loaded MailMessage,
            // not in the file.
            string emlPath = PathCombine(tempPath, this.GetFormNumber() + ".eml");

            NSFMessageBody nsfMessageBody = null;
            MailMessage mailMessage = null;

            object ReceivedHeader = null;

            List<NSFEmailAddress> emlfromlist = null;
            List<NSFEmailAddress> emltolist = null;
            List<NSFEmailAddress> emlblindtolist = null;
            List<NSFEmailAddress> emlcclist = null;
            // Records each extracted attachment, so cid references in the HTML can be matched to
            // file names and the files can be attached at the end.
            List<AttachmentList> filelist = new List<AttachmentList>();
            if (viewEntry != null)
            {
                var nsfDoc = viewEntry.Document;

                if (nsfDoc != null)
                {
                    // Each of the four lists is null when its item is missing; createeml and the
                    // recipient block below check for null before using them.
                    emlfromlist = this.GetNSFEMails(nsfDoc.GetItemValue("from"));
                    emltolist = this.GetNSFEMails(nsfDoc.GetItemValue("Sendto"));
                    emlcclist = this.GetNSFEMails(nsfDoc.GetItemValue("CopyTo"));
                    emlblindtolist = this.GetNSFEMails(nsfDoc.GetItemValue("BlindCopyTo"));
                    var emlsubject = ConvertToDisplayString(nsfDoc.GetItemValue("subject"));
                    // The date comes from DeliveredDate, then $Created, then PostedDate, taking
                    // the first that ConvertToDisplayString renders as a non-empty string.
                    var emldate = ConvertToDisplayString(nsfDoc.GetItemValue("DeliveredDate"));
                    if (string.IsNullOrEmpty(emldate))
                    {
                        emldate = ConvertToDisplayString(nsfDoc.GetItemValue("$Created"));
                    }
                    if (string.IsNullOrEmpty(emldate))
                    {
                        emldate = ConvertToDisplayString(nsfDoc.GetItemValue("PostedDate"));
                    }
                    // Contacts have no From or Subject of their own, so the sender falls back
                    // through ShortName, FirstName and LastName and the subject through a chain of
                    // contact fields, each step taken only while the previous result is empty.
                    if (FolderName.IndexOf("Contact") != -1)
                    {
                        emlfromlist = this.GetNSFEMails(nsfDoc.GetItemValue("ShortName"));
                        if (emlfromlist.Count == 0)
                        {
                            emlfromlist = this.GetNSFEMails(nsfDoc.GetItemValue("FirstName"));
                        }
                        if (emlfromlist.Count == 0)
                        {
                            emlfromlist = this.GetNSFEMails(nsfDoc.GetItemValue("LastName"));
                        }
                        if (string.IsNullOrEmpty(emlsubject))
                        {
                            emlsubject = ConvertToDisplayString(nsfDoc.GetItemValue("CompanyName"));
                        }
                        if (string.IsNullOrEmpty(emlsubject))
                        {
                            emlsubject = ConvertToDisplayString(nsfDoc.GetItemValue("MailAddress"));
                        }
                        if (string.IsNullOrEmpty(emlsubject))
                        {
                            emlsubject = ConvertToDisplayString(nsfDoc.GetItemValue("MiddleInitial"));
                        }
                        if (string.IsNullOrEmpty(emlsubject))
                        {
                            emlsubject = ConvertToDisplayString(nsfDoc.GetItemValue("OfficePhoneNumber"));
                        }
                        if (string.IsNullOrEmpty(emlsubject))
                        {
                            emlsubject = ConvertToDisplayString(nsfDoc.GetItemValue("Department"));
                        }
                        if (string.IsNullOrEmpty(emlsubject))
                        {
                            emlsubject = ConvertToDisplayString(nsfDoc.GetItemValue("BusinessAddress"));
                        }
                        if (string.IsNullOrEmpty(emlsubject))
                        {
                            emlsubject = ConvertToDisplayString(nsfDoc.GetItemValue("InternetAddress"));
                        }
                        if (string.IsNullOrEmpty(emlsubject))
                        {
                            emlsubject = ConvertToDisplayString(nsfDoc.GetItemValue("FirstName"));
                        }
                        if (string.IsNullOrEmpty(emlsubject))
                        {
                            emlsubject = ConvertToDisplayString(nsfDoc.GetItemValue("LastName"));
                        }
                    }
                    try
                    {
                        // A failure here leaves ReceivedHeader null, and the EML is written
                        // without Received headers.
                        ReceivedHeader = nsfDoc.GetReceivedItemText();
                    }
                    catch
                    {

                    }
                    if(emlsubject.Contains("Payment"))
                    {
                        Console.WriteLine("");
                    }
                    this.createeml(emlPath, emlfromlist, emltolist, emlblindtolist, emlcclist, emldate, emlsubject, ReceivedHeader);
                }                
                // A view entry without a document, such as a category row, gives no message.
                if (nsfDoc == null)
                {
                    return null;
                }
                // Attachments are extracted first; filelist is used later both to match cid
                // references and to add the files to the result.
                if (nsfDoc.HasEmbedded) {
                    foreach (NotesItem currentItem in nsfDoc.Items)
                    {
                        // Each $FILE item names one attached file in its first value; an empty
                        // name is skipped.
                        if (currentItem.Name.Equals("$FILE"))
                        {                            
                            try
                            {
                                Object[] values = (Object[])currentItem.Values;
                                string filename = "";
                                if (values[0] != null)
                                {
                                    filename = values[0].ToString();
                                }
                                else
                                {
                                    filename = "";
                                }
                                if (!string.IsNullOrEmpty(filename))
                                {
                                    // The Notes file name is appended under tempPath as backslash
                                    // segments. A name that resolves outside tempPath, for example
                                    // through ".." segments or a rooted path, is skipped before
                                    // anything is deleted or written.
                                    string filepath = this.PathCombine(tempPath, filename);
                                    if (!this.IsInsideFolder(tempPath, filepath))
                                    {
                                        continue;
                                    }
                                    // A file left by an earlier document under the same name is
                                    // deleted first, so only this document's extraction is read.
                                    File.Delete(filepath);
                                    // The entry is recorded before extraction, so a failed
                                    // ExtractFile still leaves it in filelist; the File.Exists
                                    // check when attaching skips such entries.
                                    AttachmentList att = new AttachmentList();
                                    att.fileName = filename;
                                    att.filepath = filepath;
                                    filelist.Add(att);
                                    nsfDoc.GetAttachment(filename).ExtractFile(filepath);
                                }                                
                            }
                            catch
                            {

                            }
                        }
                    }
                }                
                nsfMessageBody = this.GetMessageBody(viewEntry);
                // Every item of the document is flattened into a name and display-string pair.
                // These pairs feed the contact, task and appointment builders and the generated
                // HTML summaries.
                List<NItems> nitems = new List<NItems>();                
                foreach (object itemObject in nsfDoc.Items as object[])
                {
                    NotesItem Item = itemObject as NotesItem;
                    if (Item != null)
                    {
                        NItems ni = new NItems();
                        ni.Name = Item.Name;
                        ni.Value = ConvertToDisplayString(nsfDoc.GetItemValue(Item.Name));
                        nitems.Add(ni);
                    }
                }
                if(File.Exists(emlPath))
                {                   
                    // UTF-8 is given as the preferred text encoding when the header-only EML
                    // written above is loaded back.
                    EmlLoadOptions emlLoadOptions = new EmlLoadOptions();
                    emlLoadOptions.PrefferedTextEncoding = Encoding.UTF8;
                    mailMessage = MailMessage.Load(emlPath, emlLoadOptions);
                    if (mailMessage != null)
                    {
                        // Contact, task or alarm, calendar and "meetings by category" are tested
                        // in this order, so a folder name that contains several of these words
                        // takes the first matching branch.
                        if (FolderName.IndexOf("Contact") != -1)
                        {
                            // For non-mail folders the body is a generated list of
                            // "<b>Name:</b>Value<br>" lines, one per non-empty item; an item
                            // Subject with value Lunch gives "<b>Subject:</b>Lunch<br>".
                            string newHtmlBody = "";
                            foreach (var d in nitems)
                            {
                               if(!string.IsNullOrEmpty(d.Value))
                                {
                                    newHtmlBody = newHtmlBody + "<b>" + d.Name + ":</b>" + d.Value + "<br>";
                                }                                
                            }
                            if (importtoGmail) {
                                mailMessage.IsBodyHtml = true;
                                var alt = ContentToAlternateView(newHtmlBody);
                                mailMessage.AlternateViews.Add(alt);
                            }
                            else
                            {
                                mailMessage.HtmlBody = newHtmlBody;
                            }
                            retMapiMessage = this.CreateMapiContact(nitems, nsfDoc);                            
                            if (retMapiMessage != null)
                            {
                                // With several senders the last one is kept; the shared block
                                // further down sets the sender again from the same list.
                                foreach (var mail in emlfromlist)
                                {
                                    retMapiMessage.SenderName = mail.Name;
                                    retMapiMessage.SenderEmailAddress = mail.Address;
                                }                                
                                retMapiMessage.MessageClass = "IPM.Contact";
                            }
                            
                        }
                        else if(FolderName.ToLower().Contains("tasks") || FolderName.ToLower().Contains("alarms"))
                        {
                            string newHtmlBody = "";
                            foreach (var d in nitems)
                            {
                                if (!string.IsNullOrEmpty(d.Value))
                                {
                                    newHtmlBody = newHtmlBody + "<b>" + d.Name + ":</b>" + d.Value + "<br>";
                                }
                            }
                            foreach (var d in nitems)
                            {
                                if (!string.IsNullOrEmpty(d.Value))
                                {
                                    newHtmlBody = newHtmlBody + "<b>" + d.Name + ":</b>" + d.Value + "<br>";
                                }
                            }
                            if (importtoGmail)
                            {
                                mailMessage.IsBodyHtml = true;
                                var alt = ContentToAlternateView(newHtmlBody);
                                mailMessage.AlternateViews.Add(alt);
                            }
                            else
                            {
                                mailMessage.HtmlBody = newHtmlBody;
                            }
                            // Tasks and alarms share CreateMapiTask, and the result gets the class
                            // IPM.Task.
                            retMapiMessage = this.CreateMapiTask(nitems, nsfDoc);
                            if (retMapiMessage != null)
                            {
                                foreach (var mail in emlfromlist)
                                {
                                    retMapiMessage.SenderName = mail.Name;
                                    retMapiMessage.SenderEmailAddress = mail.Address;
                                }
                                retMapiMessage.MessageClass = "IPM.Task";
                            }
                        }
                        else if (FolderName.ToLower().Contains("calendar"))
                        {     
                            string newHtmlBody = "";
                            foreach (var d in nitems)
                            {
                                if(!string.IsNullOrEmpty(d.Value)) { 
                                    newHtmlBody = newHtmlBody + "<b>" + d.Name + ":</b>" + d.Value + "<br>";
                                }
                            }
                            if (importtoGmail)
                            {
                                mailMessage.IsBodyHtml = true;
                                var alt = ContentToAlternateView(newHtmlBody);
                                mailMessage.AlternateViews.Add(alt);
                            }
                            else
                            {
                                mailMessage.Body = newHtmlBody;
                            }
                            // The iCalendar text comes from a second DXL export, separate from the
                            // one GetMessageBody may already have run for the HTML body.
                            var vcalendarBody = GetICSContent(viewEntry);
                            // The appointment receives the document's HTML body from
                            // GetMessageBody, not the generated list of items.
                            retMapiMessage = this.CreateMapiAppointment(nitems, nsfDoc, nsfMessageBody.HTMLBody, vcalendarBody);
                            if (retMapiMessage != null)
                            {
                                foreach (var mail in emlfromlist)
                                {
                                    retMapiMessage.SenderName = mail.Name;
                                    retMapiMessage.SenderEmailAddress = mail.Address;
                                }
                                retMapiMessage.MessageClass = "IPM.Appointment";
                            }
                        }
                        else if (FolderName.ToLower().Contains("meetings by category"))
                        {
                            string newHtmlBody = "";
                            foreach (var d in nitems)
                            {
                                if (!string.IsNullOrEmpty(d.Value))
                                {
                                    newHtmlBody = newHtmlBody + "<b>" + d.Name + ":</b>" + d.Value + "<br>";
                                }
                            }
                            if (importtoGmail)
                            {
                                mailMessage.IsBodyHtml = true;
                                var alt = ContentToAlternateView(newHtmlBody);
                                mailMessage.AlternateViews.Add(alt);
                            }
                            else
                            {
                                mailMessage.HtmlBody = newHtmlBody;
                            }
                        }
                        else
                        {
                            // Mail path: HTML is used when present, and TextBody only when
                            // HTMLBody is empty.
                            if (!string.IsNullOrEmpty(nsfMessageBody.HTMLBody))
                            {
                                if (nsfMessageBody.HTMLBody != null)
                                {
                                    if (importtoGmail)
                                    {
                                        try {
                                            List<string> imgsrc = ExtractImageSrc(nsfMessageBody.HTMLBody);
                                            if (imgsrc != null)
                                            {
                                                foreach (string i in imgsrc)
                                                {
                                                    // A cid reference such as "cid:image001.png@01D2" is
                                                    // reduced to "image001.png" (the text before "@",
                                                    // with "cid:" removed). If an extracted file name
                                                    // contains it, the whole reference in the HTML is
                                                    // replaced by that bare name.
                                                    string filenamef = i.Split('@')[0];
                                                    filenamef = filenamef.Replace("cid:", "");
                                                    if (filelist != null)
                                                    {
                                                        foreach (AttachmentList file in filelist)
                                                        {
                                                            if (file.fileName.ToLower().Contains(filenamef.ToLower()))
                                                            {
                                                                nsfMessageBody.HTMLBody = nsfMessageBody.HTMLBody.Replace(i, filenamef);
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        } catch
                                        {

                                        }
                                        // The rewritten HTML is then wrapped by
                                        // ContentToAlternateView, which turns any remaining
                                        // data-URI images into linked resources.
                                        mailMessage.IsBodyHtml = true;                                       
                                        var alt = ContentToAlternateView(nsfMessageBody.HTMLBody);
                                        mailMessage.AlternateViews.Add(alt);
                                    }
                                    else {                                       
                                        try
                                        {
                                            List<string> imgsrc = ExtractImageSrc(nsfMessageBody.HTMLBody);
                                            if (imgsrc != null)
                                            {
                                                foreach (string i in imgsrc)
                                                {
                                                    string filenamef = i.Split('@')[0];
                                                    filenamef = filenamef.Replace("cid:", "");
                                                    if (filelist != null)
                                                    {
                                                        foreach (AttachmentList file in filelist)
                                                        {
                                                            if (file.fileName.ToLower().Contains(filenamef.ToLower()))
                                                            {
                                                                nsfMessageBody.HTMLBody = nsfMessageBody.HTMLBody.Replace(i, filenamef);
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                        catch
                                        {

                                        }
                                        // Without importtoGmail, the same cid rewrite is applied
                                        // and the HTML string is set directly on the message.
                                        mailMessage.HtmlBody = nsfMessageBody.HTMLBody;
                                    }                                    
                                }
                            }
                            else if (!string.IsNullOrEmpty(nsfMessageBody.TextBody))
                            {
                                if (nsfMessageBody.TextBody != null)
                                {
                                    mailMessage.Body = this.RemoveHexCode(nsfMessageBody.TextBody);
                                }
                            }
                            else
                            {
                                if (nsfMessageBody.TextBody != null)
                                {
                                    mailMessage.Body = this.RemoveHexCode(nsfMessageBody.TextBody);
                                }
                            }
                            // Only the mail branch converts the loaded MailMessage, with Unicode
                            // requested for the MAPI output; the other branches already replaced
                            // the result with an MSG-based item.
                            MapiConversionOptions mapiConversionOptions = new MapiConversionOptions();
                            mapiConversionOptions.Format = OutlookMessageFormat.Unicode;
                            retMapiMessage = MapiMessage.FromMailMessage(mailMessage, mapiConversionOptions);
                        }                        
                        try
                        {
                            // The sender comes from the From list, the last entry winning. With
                            // translation on, only the parsed address is kept and SenderName is
                            // set to an empty string.
                            if (emlfromlist != null && emlfromlist.Count > 0)
                            {
                                foreach (var from in emlfromlist)
                                {
                                    if (from!=null) {
                                        try {
                                            if (translate_cn_smtp == true)
                                            {
                                                Aspose.Email.MailAddress froms = new MailAddress(ParseEmailAndName(from.Name + " <" + from.Address + ">"));
                                                retMapiMessage.SenderName = "";
                                                retMapiMessage.SenderEmailAddress = froms.Address;
                                            }
                                            else
                                            {
                                                retMapiMessage.SenderName = from.Name;
                                                retMapiMessage.SenderEmailAddress = from.Address;
                                            }
                                        }
                                        catch
                                        {

                                        }                                        
                                    }                                    
                                }
                            }
                            // Recipients taken over by FromMailMessage, or added by
                            // CreateMapiTask, are cleared and re-added from the Notes lists. In
                            // every branch the final recipients are therefore SendTo as To,
                            // BlindCopyTo as Bcc and CopyTo as Cc, named according to the
                            // translation setting.
                            retMapiMessage.Recipients.Clear();
                            if (emltolist != null && emltolist.Count>0)
                            {
                                foreach (var to in emltolist)
                                {
                                    if (to!=null) { 
                                        try {
                                            if (translate_cn_smtp == true)
                                            {
                                                Aspose.Email.MailAddress tos = new MailAddress(ParseEmailAndName(to.Name + " <" + to.Address + ">"));
                                                retMapiMessage.Recipients.Add(tos.Address, tos.DisplayName, Aspose.Email.Mapi.MapiRecipientType.MAPI_TO);
                                            }
                                            else
                                            {
                                                retMapiMessage.Recipients.Add(to.Address, to.Name, Aspose.Email.Mapi.MapiRecipientType.MAPI_TO);
                                            }
                                        }
                                        catch
                                        {

                                        }
                                    }                                    
                                    
                                }
                            }
                            // Bcc entries are added before Cc entries; within each list, order
                            // follows the Notes item.
                            if (emlblindtolist != null && emlblindtolist.Count > 0)
                            {
                                foreach (var b in emlblindtolist)
                                {
                                    if (b != null)
                                    {
                                        try
                                        {
                                            if (translate_cn_smtp == true)
                                            {
                                                Aspose.Email.MailAddress bs = new MailAddress(ParseEmailAndName(b.Name + " <" + b.Address + ">"));
                                                retMapiMessage.Recipients.Add(bs.Address, bs.DisplayName, Aspose.Email.Mapi.MapiRecipientType.MAPI_BCC);
                                            }
                                            else
                                            {
                                                retMapiMessage.Recipients.Add(b.Address, b.Name, Aspose.Email.Mapi.MapiRecipientType.MAPI_BCC);
                                            }
                                        }
                                        catch
                                        {

                                        }
                                    }                                    
                                }
                            }
                            if (emlcclist != null && emlcclist.Count > 0)
                            {
                                foreach (var c in emlcclist)
                                {
                                    if (c != null)
                                    {
                                        try
                                        {
                                            if (translate_cn_smtp == true)
                                            {
                                                Aspose.Email.MailAddress cs = new MailAddress(ParseEmailAndName(c.Name + " <" + c.Address + ">"));
                                                retMapiMessage.Recipients.Add(cs.Address, cs.DisplayName, Aspose.Email.Mapi.MapiRecipientType.MAPI_CC);
                                            }
                                            else
                                            {
                                                retMapiMessage.Recipients.Add(c.Address, c.Name, Aspose.Email.Mapi.MapiRecipientType.MAPI_CC);
                                            }
                                        }
                                        catch
                                        {

                                        }
                                    }                                    
                                }
                            }
                        }
                        catch
                        {

                        }
                        if (filelist!=null && filelist.Count>0) {
                            foreach(AttachmentList file in filelist)
                            {
                                try {
                                    // Attachments are read back from the files extracted earlier
                                    // and added under their Notes names; entries whose extraction
                                    // failed have no file and are skipped.
                                    if (File.Exists(file.filepath)) { 
                                        byte[] data = File.ReadAllBytes(file.filepath);
                                        retMapiMessage.Attachments.Add(file.fileName, data);
                                    }                                   
                                }
                                catch (Exception e)
                                {

                                }
                            }                            
                        }
                    }
                }
                if (mailMessage != null)
                {
                    // Delivery and submit times both come from the EML Date header, which
                    // createeml set from DeliveredDate, $Created or PostedDate.
                    retMapiMessage.DeliveryTime = mailMessage.Date;
                    retMapiMessage.ClientSubmitTime = mailMessage.Date;
                }
            }
            return retMapiMessage;
        }

        /// <summary>
        /// Header-only variant: fills the caller's clsMessageHeader with the view entry, a type
        /// string chosen from FolderName, an attachment flag and ";"-joined To, Cc and Bcc display
        /// strings. It then returns the EML loaded back as an IPM.Note MapiMessage without body or
        /// attachments. Everything runs inside one try block, so a failure returns the message as
        /// it stands, at least an empty one.
        /// </summary>
        public MapiMessage CreateMapiMessage(NotesViewEntry viewEntry, clsMessageHeader msg)
        {
            if (string.IsNullOrEmpty(tempPath))
            {
                tempPath = Path.GetTempPath();
            }
            Aspose.Email.Mapi.MapiMessage retMapiMessage = new Aspose.Email.Mapi.MapiMessage();
            string emlPath = PathCombine(tempPath, this.GetFormNumber() + ".eml");
            MailMessage mailMessage = null;
            object ReceivedHeader = null;
            if (viewEntry != null)
            {
                try
                {
                    var nsfDoc = viewEntry.Document;
                    if (nsfDoc != null)
                    {
                        msg.viewEntry = viewEntry;
                        // szTYPE gets a default here and is then set by the folder test: tasks and
                        // alarms give "IPF.Task", calendar and "meetings by category" give
                        // "IPF.Appointment", contacts "IPM.Contact", and anything else "IPM.Note".
                        msg.szTYPE = "IPM.Note";
                        List<NSFEmailAddress> emlfromlist = this.GetNSFEMails(nsfDoc.GetItemValue("from"));
                        List<NSFEmailAddress> emltolist = this.GetNSFEMails(nsfDoc.GetItemValue("Sendto"));
                        List<NSFEmailAddress> emlcclist = this.GetNSFEMails(nsfDoc.GetItemValue("CopyTo"));
                        List<NSFEmailAddress> emlblindtolist = this.GetNSFEMails(nsfDoc.GetItemValue("BlindCopyTo"));
                        var emlsubject = ConvertToDisplayString(nsfDoc.GetItemValue("subject"));
                        var emldate = ConvertToDisplayString(nsfDoc.GetItemValue("DeliveredDate"));
                        if(string.IsNullOrEmpty(emldate))
                        {
                            emldate = ConvertToDisplayString(nsfDoc.GetItemValue("$Created"));
                        }
                        if (string.IsNullOrEmpty(emldate))
                        {
                            emldate = ConvertToDisplayString(nsfDoc.GetItemValue("PostedDate"));
                        }
                        if (FolderName.IndexOf("Contact") != -1)
                        {
                            msg.szTYPE = "IPM.Contact";
                            emlfromlist = this.GetNSFEMails(nsfDoc.GetItemValue("ShortName"));
                            if (emlfromlist.Count == 0)
                            {
                                emlfromlist = this.GetNSFEMails(nsfDoc.GetItemValue("FirstName"));
                            }
                            if (emlfromlist.Count == 0)
                            {
                                emlfromlist = this.GetNSFEMails(nsfDoc.GetItemValue("LastName"));
                            }
                            if (string.IsNullOrEmpty(emlsubject))
                            {
                                emlsubject = ConvertToDisplayString(nsfDoc.GetItemValue("CompanyName"));
                            }
                            if (string.IsNullOrEmpty(emlsubject))
                            {
                                emlsubject = ConvertToDisplayString(nsfDoc.GetItemValue("MailAddress"));
                            }
                            if (string.IsNullOrEmpty(emlsubject))
                            {
                                emlsubject = ConvertToDisplayString(nsfDoc.GetItemValue("MiddleInitial"));
                            }
                            if (string.IsNullOrEmpty(emlsubject))
                            {
                                emlsubject = ConvertToDisplayString(nsfDoc.GetItemValue("OfficePhoneNumber"));
                            }
                            if (string.IsNullOrEmpty(emlsubject))
                            {
                                emlsubject = ConvertToDisplayString(nsfDoc.GetItemValue("Department"));
                            }
                            if (string.IsNullOrEmpty(emlsubject))
                            {
                                emlsubject = ConvertToDisplayString(nsfDoc.GetItemValue("BusinessAddress"));
                            }
                            if (string.IsNullOrEmpty(emlsubject))
                            {
                                emlsubject = ConvertToDisplayString(nsfDoc.GetItemValue("InternetAddress"));
                            }
                            if (string.IsNullOrEmpty(emlsubject))
                            {
                                emlsubject = ConvertToDisplayString(nsfDoc.GetItemValue("FirstName"));
                            }
                            if (string.IsNullOrEmpty(emlsubject))
                            {
                                emlsubject = ConvertToDisplayString(nsfDoc.GetItemValue("LastName"));
                            }
                        }
                        else if (FolderName.ToLower().Contains("tasks"))
                        {
                            msg.szTYPE = "IPF.Task";
                        }
                        else if (FolderName.ToLower().Contains("calendar"))
                        {
                            msg.szTYPE = "IPF.Appointment";
                        }
                        else if (FolderName.ToLower().Contains("meetings by category"))
                        {
                            msg.szTYPE = "IPF.Appointment";
                        }
                        else if (FolderName.ToLower().Contains("alarms"))
                        {
                            msg.szTYPE = "IPF.Task";
                        }
                        else
                        {
                            msg.szTYPE = "IPM.Note";
                        }
                        
                        try
                        {
                            ReceivedHeader = nsfDoc.GetReceivedItemText();
                        }
                        catch
                        {

                        }
                        this.createeml(emlPath, emlfromlist, emltolist, emlblindtolist, emlcclist, emldate, emlsubject, ReceivedHeader);
                        if (msg!=null)
                        {
                            msg.szATTSTAT = "False";
                            if (nsfDoc.HasEmbedded)
                            {
                                msg.szATTSTAT = "True";
                            }
                            try
                            {                                
                                foreach (var to in emltolist)
                                {
                                    // szTO is appended to rather than reset, so text already in
                                    // the header object is kept and extended; the Substring below
                                    // removes the final ";", so entries A and B give "A;B". A null
                                    // list throws here and leaves the later lists unset.
                                    msg.szTO = msg.szTO + to.DisplayString+";";
                                }
                                if (msg.szTO!=null) {
                                    if(msg.szTO.Length>0)
                                    {
                                        msg.szTO = msg.szTO.Substring(0, msg.szTO.Length - 1);
                                    }
                                }                                
                                foreach (var to in emlcclist)
                                {
                                    msg.szCC = msg.szCC + to.DisplayString + ";";
                                }
                                if (msg.szCC != null)
                                {
                                    if (msg.szCC.Length > 0)
                                    {
                                        msg.szCC = msg.szCC.Substring(0, msg.szCC.Length - 1);
                                    }
                                }
                                foreach (var to in emlblindtolist)
                                {
                                    msg.szBCC = msg.szBCC + to.DisplayString + ";";
                                }
                                if (msg.szBCC != null)
                                {
                                    if (msg.szBCC.Length > 0)
                                    {
                                        msg.szBCC = msg.szBCC.Substring(0, msg.szBCC.Length - 1);
                                    }
                                }
                            }
                            catch
                            {

                            }                            
                        }
                    }
                    if (File.Exists(emlPath))
                    {
                        // Loaded without the UTF-8 option used by the first overload, and the
                        // class is set to IPM.Note whatever szTYPE says.
                        mailMessage = MailMessage.Load(emlPath);
                        if (mailMessage != null)
                        {
                            retMapiMessage = MapiMessage.FromMailMessage(mailMessage);
                            retMapiMessage.MessageClass = "IPM.Note";
                            retMapiMessage.DeliveryTime = mailMessage.Date;
                            retMapiMessage.ClientSubmitTime = mailMessage.Date;
                        }
                    }
                }
                catch
                {

                }

            }
            return retMapiMessage;
        }
    }
}
