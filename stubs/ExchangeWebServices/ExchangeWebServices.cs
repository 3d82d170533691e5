// Stand-in for the Exchange Web Services managed client (Microsoft.Exchange.WebServices.Data) together with
// the Exchange Online server behind it, which cannot be had here. Written from the program's calls only.
// Each mailbox is a folder under the store folder named by the EWS_STANDIN_STORE environment variable
// (default: <temp>/ews-standin-store), every mail folder is a sub-folder, and every saved item is a readable
// file: mail as .eml, appointments as .ics, other items (contacts, tasks, notes) as .xml.
// As the service does, a request without an OAuth token (or with an empty one) is refused.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Linq;

namespace Microsoft.Exchange.WebServices.Data
{
    public enum WellKnownFolderName
    {
        MsgFolderRoot
    }

    public enum SendInvitationsMode
    {
        SendToNone
    }

    public enum EmailAddressKey
    {
        EmailAddress1,
        EmailAddress2,
        EmailAddress3
    }

    public enum PhoneNumberKey
    {
        BusinessPhone,
        HomePhone,
        CarPhone
    }

    public abstract class ExchangeCredentials
    {
    }

    public class OAuthCredentials : ExchangeCredentials
    {
        public OAuthCredentials(string token)
        {
            Token = token;
        }

        public string Token { get; private set; }
    }

    public class ServiceRequestException : Exception
    {
        public ServiceRequestException(string message) : base(message)
        {
        }
    }

    public class ServiceResponseException : Exception
    {
        public ServiceResponseException(string message) : base(message)
        {
        }
    }

    public class Mailbox
    {
        public Mailbox(string smtpAddress)
        {
            Address = smtpAddress;
        }

        public string Address { get; set; }
    }

    public class FolderView
    {
        public FolderView(int pageSize)
        {
            PageSize = pageSize;
        }

        public int PageSize { get; set; }
    }

    public class FolderId
    {
        public FolderId(WellKnownFolderName folderName)
        {
            FolderName = folderName;
        }

        public FolderId(WellKnownFolderName folderName, Mailbox mailbox)
        {
            FolderName = folderName;
            Mailbox = mailbox;
        }

        public FolderId(string uniqueId)
        {
            UniqueId = uniqueId;
        }

        public WellKnownFolderName? FolderName { get; private set; }
        public Mailbox Mailbox { get; private set; }
        /// <summary>The folder's path from the store folder, "mailbox/segment/segment".</summary>
        public string UniqueId { get; private set; }

        public static implicit operator FolderId(WellKnownFolderName folderName)
        {
            return new FolderId(folderName);
        }
    }

    public class ItemId
    {
        public ItemId(string uniqueId)
        {
            UniqueId = uniqueId;
        }

        public string UniqueId { get; private set; }
    }

    public class FindFoldersResults : IEnumerable<Folder>
    {
        public List<Folder> Folders { get; } = new List<Folder>();

        public IEnumerator<Folder> GetEnumerator()
        {
            return Folders.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return Folders.GetEnumerator();
        }
    }

    public class ExchangeService
    {
        /// <summary>
        /// Url is never read and requests go to the store folder, whereas the managed client throws
        /// when Url is not set.
        /// </summary>
        public Uri Url { get; set; }
        public ExchangeCredentials Credentials { get; set; }
        public IDictionary<string, string> HttpHeaders { get; } = new Dictionary<string, string>();
        /// <summary>
        /// Kept only: no HTTP request is made, so the timeout never applies.
        /// </summary>
        public int Timeout { get; set; } = 100000;

        public FindFoldersResults FindFolders(FolderId parentFolderId, FolderView view)
        {
            var results = new FindFoldersResults();
            string parent = ResolveFolder(parentFolderId);
            foreach (var dir in Directory.GetDirectories(Path.Combine(StoreRoot, parent)).OrderBy(d => d).Take(view.PageSize))
            {
                var folder = new Folder(this);
                folder.DisplayName = Path.GetFileName(dir);
                folder.Id = new FolderId(parent + "/" + folder.DisplayName);
                results.Folders.Add(folder);
            }
            return results;
        }

        internal static string StoreRoot
        {
            get
            {
                string root = Environment.GetEnvironmentVariable("EWS_STANDIN_STORE");
                return string.IsNullOrEmpty(root) ? Path.Combine(Path.GetTempPath(), "ews-standin-store") : root;
            }
        }

        /// <summary>
        /// The server side of every request: refuses a missing or empty token, then gives the folder's path
        /// from the store folder. A well-known folder of a mailbox seen for the first time is made; a folder
        /// id that names nothing is refused.
        /// </summary>
        internal string ResolveFolder(FolderId id)
        {
            var oauth = Credentials as OAuthCredentials;
            if (oauth == null || string.IsNullOrEmpty(oauth.Token))
            {
                throw new ServiceRequestException("The request failed. The remote server returned an error: (401) Unauthorized.");
            }
            if (id.UniqueId != null)
            {
                if (id.UniqueId.Split('/').Contains("..") || !Directory.Exists(Path.Combine(StoreRoot, id.UniqueId)))
                {
                    throw new ServiceResponseException("The specified folder could not be found in the store.");
                }
                return id.UniqueId;
            }
            string mailbox = id.Mailbox != null ? id.Mailbox.Address : null;
            if (string.IsNullOrEmpty(mailbox))
            {
                HttpHeaders.TryGetValue("X-AnchorMailbox", out mailbox);
            }
            if (string.IsNullOrEmpty(mailbox) || mailbox.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0)
            {
                throw new ServiceResponseException("The SMTP address has no mailbox associated with it.");
            }
            Directory.CreateDirectory(Path.Combine(StoreRoot, mailbox.ToLowerInvariant()));
            return mailbox.ToLowerInvariant();
        }
    }

    public class Folder
    {
        private readonly ExchangeService service;

        public Folder(ExchangeService service)
        {
            this.service = service;
        }

        public FolderId Id { get; internal set; }
        public string DisplayName { get; set; }

        public void Save(FolderId parentFolderId)
        {
            string parent = service.ResolveFolder(parentFolderId);
            if (string.IsNullOrEmpty(DisplayName) || DisplayName.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0 || DisplayName.Trim('.').Length == 0)
            {
                throw new ServiceResponseException("The folder name is not valid.");
            }
            string path = Path.Combine(ExchangeService.StoreRoot, parent, DisplayName);
            if (Directory.Exists(path))
            {
                throw new ServiceResponseException("A folder with the specified name already exists.");
            }
            Directory.CreateDirectory(path);
            Id = new FolderId(parent + "/" + DisplayName);
        }
    }

    public class MimeContent
    {
        public MimeContent(string characterSet, byte[] content)
        {
            CharacterSet = characterSet;
            Content = content;
        }

        public string CharacterSet { get; set; }
        public byte[] Content { get; set; }
    }

    /// <summary>
    /// An item keeps its properties by name; one the server cannot take as MIME is stored as XML of them.
    /// </summary>
    public abstract class Item
    {
        internal readonly SortedDictionary<string, string> properties = new SortedDictionary<string, string>();

        protected Item(ExchangeService service)
        {
            Service = service;
        }

        public ExchangeService Service { get; private set; }
        public ItemId Id { get; private set; }
        public MimeContent MimeContent { get; set; }
        public string Body { get { return Get("Body"); } set { Set("Body", value); } }
        public string ItemClass { get { return Get("ItemClass"); } set { Set("ItemClass", value); } }
        public string Subject { get { return Get("Subject"); } set { Set("Subject", value); } }

        internal string Get(string name)
        {
            string value;
            return properties.TryGetValue(name, out value) ? value : null;
        }

        internal void Set(string name, string value)
        {
            properties[name] = value;
        }

        internal DateTime GetDate(string name)
        {
            string value = Get(name);
            return value == null ? DateTime.MinValue : DateTime.Parse(value, null, System.Globalization.DateTimeStyles.RoundtripKind);
        }

        internal void SetDate(string name, DateTime value)
        {
            Set(name, value.ToString("o"));
        }

        public void Save(FolderId parentFolderId)
        {
            string parent = Service.ResolveFolder(parentFolderId);
            string extension;
            byte[] content = ItemContent(out extension);
            // Every call writes a new file and takes a new id, even for an item saved before; the
            // managed client refuses Save on an item that already has an id.
            string name = Guid.NewGuid().ToString("N") + extension;
            File.WriteAllBytes(Path.Combine(ExchangeService.StoreRoot, parent, name), content);
            Id = new ItemId(parent + "/" + name);
        }

        /// <summary>The item as the file the store keeps.</summary>
        internal virtual byte[] ItemContent(out string extension)
        {
            extension = ".xml";
            var element = new XElement(GetType().Name, properties.Where(p => p.Value != null).Select(p => new XElement(p.Key, p.Value)));
            return Encoding.UTF8.GetBytes(element.ToString());
        }
    }

    public class EmailMessage : Item
    {
        public EmailMessage(ExchangeService service) : base(service)
        {
        }

        internal override byte[] ItemContent(out string extension)
        {
            if (MimeContent == null)
            {
                return base.ItemContent(out extension);
            }
            extension = ".eml";
            return MimeContent.Content;
        }
    }

    public class Attendee
    {
        public Attendee(string name, string smtpAddress)
        {
            Name = name;
            Address = smtpAddress;
        }

        public string Name { get; set; }
        public string Address { get; set; }
    }

    public class AttendeeCollection : List<Attendee>
    {
        public Attendee Add(string name, string smtpAddress)
        {
            var attendee = new Attendee(name, smtpAddress);
            Add(attendee);
            return attendee;
        }
    }

    public class Appointment : Item
    {
        public Appointment(ExchangeService service) : base(service)
        {
        }

        public DateTime Start { get { return GetDate("Start"); } set { SetDate("Start", value); } }
        public DateTime End { get { return GetDate("End"); } set { SetDate("End", value); } }
        public string Location { get { return Get("Location"); } set { Set("Location", value); } }
        public AttendeeCollection RequiredAttendees { get; } = new AttendeeCollection();

        /// <summary>
        /// The mode is ignored; with SendToNone, the only value defined here, the service sends no
        /// invitations either.
        /// </summary>
        public void Save(FolderId parentFolderId, SendInvitationsMode sendInvitationsMode)
        {
            Save(parentFolderId);
        }

        /// <summary>
        /// Given MIME content must be an iCalendar object with an event, as the service asks; otherwise the
        /// appointment is written as iCalendar from its properties.
        /// </summary>
        internal override byte[] ItemContent(out string extension)
        {
            extension = ".ics";
            if (MimeContent != null)
            {
                string text = Encoding.UTF8.GetString(MimeContent.Content ?? new byte[0]);
                if (!text.Contains("BEGIN:VCALENDAR") || !text.Contains("BEGIN:VEVENT") || !text.Contains("END:VEVENT"))
                {
                    throw new ServiceResponseException("The MIME content is not a valid iCalendar object.");
                }
                return MimeContent.Content;
            }
            var ics = new StringBuilder();
            ics.Append("BEGIN:VCALENDAR\r\nVERSION:2.0\r\nPRODID:-//EWS stand-in//EN\r\nBEGIN:VEVENT\r\n");
            ics.Append("UID:" + Guid.NewGuid().ToString("N") + "\r\n");
            ics.Append("DTSTART:" + Start.ToUniversalTime().ToString("yyyyMMdd'T'HHmmss'Z'") + "\r\n");
            ics.Append("DTEND:" + End.ToUniversalTime().ToString("yyyyMMdd'T'HHmmss'Z'") + "\r\n");
            ics.Append("SUMMARY:" + IcsText(Subject) + "\r\n");
            ics.Append("LOCATION:" + IcsText(Location) + "\r\n");
            ics.Append("DESCRIPTION:" + IcsText(Body) + "\r\n");
            foreach (var attendee in RequiredAttendees)
            {
                ics.Append("ATTENDEE;CN=\"" + (attendee.Name ?? "").Replace("\"", "") + "\":mailto:" + attendee.Address + "\r\n");
            }
            ics.Append("END:VEVENT\r\nEND:VCALENDAR\r\n");
            return Encoding.UTF8.GetBytes(ics.ToString());
        }

        private static string IcsText(string text)
        {
            return (text ?? "").Replace("\\", "\\\\").Replace(";", "\\;").Replace(",", "\\,").Replace("\r\n", "\\n").Replace("\n", "\\n");
        }
    }

    /// <summary>An indexed group of item properties, such as a contact's e-mail addresses.</summary>
    public class PropertyDictionary<TKey>
    {
        private readonly Item owner;

        internal PropertyDictionary(Item owner)
        {
            this.owner = owner;
        }

        public string this[TKey key]
        {
            get { return owner.Get(key.ToString()); }
            set { owner.Set(key.ToString(), value); }
        }
    }

    public class Contact : Item
    {
        public Contact(ExchangeService service) : base(service)
        {
            EmailAddresses = new PropertyDictionary<EmailAddressKey>(this);
            PhoneNumbers = new PropertyDictionary<PhoneNumberKey>(this);
        }

        public string GivenName { get { return Get("GivenName"); } set { Set("GivenName", value); } }
        public string Surname { get { return Get("Surname"); } set { Set("Surname", value); } }
        public string NickName { get { return Get("NickName"); } set { Set("NickName", value); } }
        public string CompanyName { get { return Get("CompanyName"); } set { Set("CompanyName", value); } }
        public string JobTitle { get { return Get("JobTitle"); } set { Set("JobTitle", value); } }
        public string Department { get { return Get("Department"); } set { Set("Department", value); } }
        public PropertyDictionary<EmailAddressKey> EmailAddresses { get; private set; }
        public PropertyDictionary<PhoneNumberKey> PhoneNumbers { get; private set; }
    }

    public class Task : Item
    {
        public Task(ExchangeService service) : base(service)
        {
        }

        public DateTime StartDate { get { return GetDate("StartDate"); } set { SetDate("StartDate", value); } }
        public DateTime DueDate { get { return GetDate("DueDate"); } set { SetDate("DueDate", value); } }
    }
}
