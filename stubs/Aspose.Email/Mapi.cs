// Stand-in for the paid Aspose.Email library's MAPI items (Aspose.Email.Mapi). The items are plain
// property holders. Their ".msg" files are NOT Outlook MSG: they are this stand-in's own format, the
// item's fields written as XML by DataContractSerializer, which MapiMessage.FromFile reads back whole.
// EML is written with MimeKit.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using Aspose.Email.Calendar;

namespace Aspose.Email.Mapi
{
    public enum BodyContentType
    {
        PlainText,
        Html,
        Rtf
    }

    public enum MapiRecipientType
    {
        MAPI_TO,
        MAPI_CC,
        MAPI_BCC
    }

    public enum OutlookMessageFormat
    {
        Unicode
    }

    public enum ContactSaveFormat
    {
        Msg
    }

    public enum TaskSaveFormat
    {
        Msg
    }

    public class MapiConversionOptions
    {
        public OutlookMessageFormat Format { get; set; }
    }

    [Serializable]
    public class MapiRecipient
    {
        public string EmailAddress { get; set; }
        public string DisplayName { get; set; }
        public MapiRecipientType RecipientType { get; set; }
    }

    [Serializable]
    public class MapiRecipientCollection : List<MapiRecipient>
    {
        public void Add(string address, string displayName, MapiRecipientType recipientType)
        {
            Add(new MapiRecipient { EmailAddress = address, DisplayName = displayName, RecipientType = recipientType });
        }
    }

    [Serializable]
    public class MapiAttachment
    {
        // Set for an inline image that came from a linked resource; written back as one.
        internal string ContentId;
        internal string MimeType;

        public string FileName { get; set; }
        public string LongFileName { get; set; }
        public string DisplayName { get; set; }
        public byte[] BinaryData { get; set; }
    }

    [Serializable]
    public class MapiAttachmentCollection : List<MapiAttachment>
    {
        public void Add(string name, byte[] data)
        {
            Add(new MapiAttachment { FileName = name, LongFileName = name, DisplayName = name, BinaryData = data });
        }
    }

    [Serializable]
    public class MapiMessage
    {
        // The contact, calendar or task this message was saved from; null for a mail.
        private object item;

        public string MessageClass { get; set; }
        public string Subject { get; set; }
        public string SenderName { get; set; }
        public string SenderEmailAddress { get; set; }
        public DateTime DeliveryTime { get; set; }
        public DateTime ClientSubmitTime { get; set; }
        public string Body { get; set; }
        public string BodyHtml { get; set; }
        public string BodyRtf { get; set; }
        public MapiRecipientCollection Recipients { get; } = new MapiRecipientCollection();
        public MapiAttachmentCollection Attachments { get; } = new MapiAttachmentCollection();

        public BodyContentType BodyType
        {
            get
            {
                if (!string.IsNullOrEmpty(BodyHtml))
                {
                    return BodyContentType.Html;
                }
                if (!string.IsNullOrEmpty(BodyRtf))
                {
                    return BodyContentType.Rtf;
                }
                return BodyContentType.PlainText;
            }
        }

        private static DataContractSerializer Serializer()
        {
            return new DataContractSerializer(typeof(MapiMessage), new[] { typeof(MapiContact), typeof(MapiCalendar), typeof(MapiTask) });
        }

        internal static void SaveItem(string path, object item, string messageClass, string subject, string body, string bodyHtml, MapiRecipientCollection recipients)
        {
            MapiMessage message = new MapiMessage { item = item, MessageClass = messageClass, Subject = subject, Body = body, BodyHtml = bodyHtml };
            if (recipients != null)
            {
                message.Recipients.AddRange(recipients);
            }
            using (FileStream stream = File.Create(path))
            {
                Serializer().WriteObject(stream, message);
            }
        }

        public static MapiMessage FromFile(string path)
        {
            using (FileStream stream = File.OpenRead(path))
            {
                return (MapiMessage)Serializer().ReadObject(stream);
            }
        }

        public static MapiMessage FromMailMessage(MailMessage message)
        {
            return FromMailMessage(message, new MapiConversionOptions());
        }

        /// <summary>
        /// The options argument is ignored here, whereas Aspose applies the chosen format. Only the
        /// subject, sender, To/Cc/Bcc recipients, bodies, date and attachments are carried over. A
        /// message with no loaded MIME gets empty headers.
        /// </summary>
        public static MapiMessage FromMailMessage(MailMessage message, MapiConversionOptions options)
        {
            MimeKit.MimeMessage mime = message.Mime ?? new MimeKit.MimeMessage();
            MapiMessage result = new MapiMessage
            {
                MessageClass = "IPM.Note",
                Subject = mime.Subject,
                Body = message.Body,
                BodyHtml = message.HtmlBody,
                DeliveryTime = message.Date,
                ClientSubmitTime = message.Date
            };
            MimeKit.MailboxAddress sender = mime.From.Mailboxes.FirstOrDefault();
            if (sender != null)
            {
                result.SenderName = sender.Name;
                result.SenderEmailAddress = MimeKit.Utils.MimeUtils.Unquote(sender.Address);
            }
            foreach (MimeKit.MailboxAddress to in mime.To.Mailboxes)
            {
                result.Recipients.Add(MimeKit.Utils.MimeUtils.Unquote(to.Address), to.Name, MapiRecipientType.MAPI_TO);
            }
            foreach (MimeKit.MailboxAddress cc in mime.Cc.Mailboxes)
            {
                result.Recipients.Add(MimeKit.Utils.MimeUtils.Unquote(cc.Address), cc.Name, MapiRecipientType.MAPI_CC);
            }
            foreach (MimeKit.MailboxAddress bcc in mime.Bcc.Mailboxes)
            {
                result.Recipients.Add(MimeKit.Utils.MimeUtils.Unquote(bcc.Address), bcc.Name, MapiRecipientType.MAPI_BCC);
            }
            // A view that is not text/html overwrites Body, so with several plain views the last
            // one wins. Linked resources become attachments that keep their ContentId, and Save
            // writes those back as inline resources.
            foreach (AlternateView view in message.AlternateViews)
            {
                if (view.MediaType == "text/html")
                {
                    result.BodyHtml = view.Content;
                }
                else
                {
                    result.Body = view.Content;
                }
                foreach (LinkedResource resource in view.LinkedResources)
                {
                    result.Attachments.Add(new MapiAttachment { FileName = resource.ContentId, LongFileName = resource.ContentId, DisplayName = resource.ContentId, BinaryData = resource.Data, ContentId = resource.ContentId, MimeType = resource.ContentType.MediaType });
                }
            }
            // Only MimePart attachments are copied, so an attached e-mail (a message part) is
            // dropped. Aspose keeps it as an attachment.
            foreach (MimeKit.MimePart part in mime.Attachments.OfType<MimeKit.MimePart>())
            {
                using (MemoryStream data = new MemoryStream())
                {
                    part.Content.DecodeTo(data);
                    result.Attachments.Add(part.FileName, data.ToArray());
                }
            }
            return result;
        }

        // Writes the message as EML (the only save option there is).
        public void Save(string path, SaveOptions options)
        {
            MimeKit.MimeMessage mime = new MimeKit.MimeMessage();
            if (!string.IsNullOrEmpty(SenderEmailAddress))
            {
                mime.From.Add(Mailbox(SenderName, SenderEmailAddress));
            }
            foreach (MapiRecipient recipient in Recipients)
            {
                MimeKit.InternetAddressList list = recipient.RecipientType == MapiRecipientType.MAPI_TO ? mime.To : recipient.RecipientType == MapiRecipientType.MAPI_CC ? mime.Cc : mime.Bcc;
                list.Add(Mailbox(recipient.DisplayName, recipient.EmailAddress));
            }
            mime.Subject = Subject ?? "";
            if (DeliveryTime != DateTime.MinValue)
            {
                mime.Date = DeliveryTime;
            }
            // An empty body (the loaded header-only EML gives "") gets no part of its own.
            MimeKit.BodyBuilder builder = new MimeKit.BodyBuilder { TextBody = string.IsNullOrEmpty(Body) ? null : Body, HtmlBody = string.IsNullOrEmpty(BodyHtml) ? null : BodyHtml };
            foreach (MapiAttachment attachment in Attachments)
            {
                if (attachment.ContentId != null)
                {
                    builder.LinkedResources.Add(attachment.FileName, attachment.BinaryData, MimeKit.ContentType.Parse(attachment.MimeType)).ContentId = attachment.ContentId;
                }
                else
                {
                    builder.Attachments.Add(attachment.FileName, attachment.BinaryData);
                }
            }
            mime.Body = builder.ToMessageBody();
            mime.WriteTo(path);
        }

        private static MimeKit.MailboxAddress Mailbox(string name, string address)
        {
            try
            {
                return new MimeKit.MailboxAddress(name, address);
            }
            catch (MimeKit.ParseException)
            {
                // Not an e-mail address (a Notes name such as "Bo Li"): written as a quoted local
                // part, which reads back whole.
                return new MimeKit.MailboxAddress(name, MimeKit.Utils.MimeUtils.Quote(address));
            }
        }

        // Gives the contact, calendar, task or note that MessageClass names.
        public object ToMapiMessageItem()
        {
            // Returns the object that SaveItem stored, rather than building one from message
            // properties. A message whose class names a contact, appointment or task but holds no
            // such object (as from FromMailMessage) yields a blank one. A sticky note carries only
            // subject and body, and a mail gives null.
            string messageClass = (MessageClass ?? "").ToLower();
            if (messageClass.Contains("contact"))
            {
                return item as MapiContact ?? new MapiContact();
            }
            if (messageClass.Contains("appointment") || messageClass.Contains("meeting"))
            {
                return item as MapiCalendar ?? new MapiCalendar();
            }
            if (messageClass.Contains("task"))
            {
                return item as MapiTask ?? new MapiTask();
            }
            if (messageClass.Contains("stickynote"))
            {
                return new MapiNote { Subject = Subject, Body = Body };
            }
            return item;
        }
    }

    [Serializable]
    public class MapiCalendarTimeZone
    {
        private TimeZoneInfo timeZone;

        public MapiCalendarTimeZone(TimeZoneInfo timeZone)
        {
            this.timeZone = timeZone;
        }
    }

    [Serializable]
    public class MapiCalendarAttendees
    {
        public MapiRecipientCollection AppointmentRecipients { get; } = new MapiRecipientCollection();
    }

    [Serializable]
    public class MapiCalendar
    {
        private string bodyHtml;

        public string Subject { get; set; }
        public string Location { get; set; }
        public string Body { get; set; }
        public DateTime StartDate { get; set; }
        public DateTime EndDate { get; set; }
        public MapiCalendarTimeZone StartDateTimeZone { get; set; }
        public MapiCalendarTimeZone EndDateTimeZone { get; set; }
        public MapiCalendarAttendees Attendees { get; set; }

        public void SetBodyContent(string content, BodyContentType contentType)
        {
            if (contentType == BodyContentType.Html)
            {
                bodyHtml = content;
            }
            else
            {
                Body = content;
            }
        }

        /// <summary>
        /// The format argument is ignored, as it is in the task and contact Save methods. The item
        /// is written in this stub's XML form, not as the Outlook MSG that Aspose writes for Msg.
        /// </summary>
        public void Save(string path, AppointmentSaveFormat format)
        {
            MapiMessage.SaveItem(path, this, "IPM.Appointment", Subject, Body, bodyHtml, Attendees?.AppointmentRecipients);
        }
    }

    [Serializable]
    public class MapiTask
    {
        public string Subject { get; set; }
        public string Body { get; set; }
        public DateTime StartDate { get; set; }
        public DateTime DueDate { get; set; }
        public MapiRecipientCollection Recipients { get; } = new MapiRecipientCollection();

        public void Save(string path, TaskSaveFormat format)
        {
            MapiMessage.SaveItem(path, this, "IPM.Task", Subject, Body, null, Recipients);
        }
    }

    [Serializable]
    public class MapiNote
    {
        public string Subject { get; set; }
        public string Body { get; set; }
    }

    [Serializable]
    public class MapiContact
    {
        public string Body { get; set; }
        public MapiContactNamePropertySet NameInfo { get; set; } = new MapiContactNamePropertySet();
        public MapiContactProfessionalPropertySet ProfessionalInfo { get; set; } = new MapiContactProfessionalPropertySet();
        public MapiContactPersonalInfoPropertySet PersonalInfo { get; set; } = new MapiContactPersonalInfoPropertySet();
        public MapiContactTelephonePropertySet Telephones { get; set; } = new MapiContactTelephonePropertySet();
        public MapiContactElectronicAddressPropertySet ElectronicAddresses { get; set; } = new MapiContactElectronicAddressPropertySet();
        public MapiContactPhysicalAddressPropertySet PhysicalAddresses { get; set; } = new MapiContactPhysicalAddressPropertySet();
        public MapiContactEventPropertySet Events { get; set; } = new MapiContactEventPropertySet();

        public void Save(string path, ContactSaveFormat format)
        {
            MapiMessage.SaveItem(path, this, "IPM.Contact", NameInfo.DisplayName, Body, null, null);
        }
    }

    [Serializable]
    public class MapiContactNamePropertySet
    {
        private string displayName;

        // Unless set, the name shown for a contact is made of its given name and surname.
        public string DisplayName
        {
            get { return displayName ?? string.Join(" ", new[] { GivenName, Surname }.Where(part => !string.IsNullOrEmpty(part))); }
            set { displayName = value; }
        }
        public string Initials { get; set; }
        public string Nickname { get; set; }
        public string GivenName { get; set; }
        public string MiddleName { get; set; }
        public string Surname { get; set; }
    }

    [Serializable]
    public class MapiContactProfessionalPropertySet
    {
        public string CompanyName { get; set; }
        public string DepartmentName { get; set; }
        public string ManagerName { get; set; }
        public string OfficeLocation { get; set; }
        public string Profession { get; set; }
        public string Title { get; set; }
        public string Assistant { get; set; }
    }

    [Serializable]
    public class MapiContactPersonalInfoPropertySet
    {
        public string PersonalHomePage { get; set; }
        public string BusinessHomePage { get; set; }
        public string SpouseName { get; set; }
        public string[] Children { get; set; }
    }

    [Serializable]
    public class MapiContactTelephonePropertySet
    {
        public string AssistantTelephoneNumber { get; set; }
        public string Business2TelephoneNumber { get; set; }
        public string BusinessTelephoneNumber { get; set; }
        public string CallbackTelephoneNumber { get; set; }
        public string CarTelephoneNumber { get; set; }
        public string CompanyMainTelephoneNumber { get; set; }
        public string Home2TelephoneNumber { get; set; }
        public string HomeTelephoneNumber { get; set; }
        public string IsdnNumber { get; set; }
        public string MobileTelephoneNumber { get; set; }
        public string OtherTelephoneNumber { get; set; }
        public string PagerTelephoneNumber { get; set; }
        public string PrimaryTelephoneNumber { get; set; }
        public string RadioTelephoneNumber { get; set; }
        public string TelexNumber { get; set; }
        public string TtyTddPhoneNumber { get; set; }
    }

    // One e-mail address or fax number of a contact.
    [Serializable]
    public class MapiContactElectronicAddress
    {
        public string DisplayName { get; set; }
        public string EmailAddress { get; set; }
        public string FaxNumber { get; set; }
    }

    [Serializable]
    public class MapiContactElectronicAddressPropertySet
    {
        public MapiContactElectronicAddress Email1 { get; set; } = new MapiContactElectronicAddress();
        public MapiContactElectronicAddress Email2 { get; set; } = new MapiContactElectronicAddress();
        public MapiContactElectronicAddress Email3 { get; set; } = new MapiContactElectronicAddress();
        public MapiContactElectronicAddress HomeFax { get; set; } = new MapiContactElectronicAddress();
        public MapiContactElectronicAddress BusinessFax { get; set; } = new MapiContactElectronicAddress();
    }

    [Serializable]
    public class MapiContactPhysicalAddress
    {
        public string Address { get; set; }
        public string Street { get; set; }
        public string City { get; set; }
        public string StateOrProvince { get; set; }
        public string PostalCode { get; set; }
        public string PostOfficeBox { get; set; }
        public string Country { get; set; }
        public string CountryCode { get; set; }
    }

    [Serializable]
    public class MapiContactPhysicalAddressPropertySet
    {
        public MapiContactPhysicalAddress HomeAddress { get; set; } = new MapiContactPhysicalAddress();
        public MapiContactPhysicalAddress WorkAddress { get; set; } = new MapiContactPhysicalAddress();
        public MapiContactPhysicalAddress OtherAddress { get; set; } = new MapiContactPhysicalAddress();
    }

    [Serializable]
    public class MapiContactEventPropertySet
    {
        public DateTime Birthday { get; set; }
        public DateTime WeddingAnniversary { get; set; }
    }
}
