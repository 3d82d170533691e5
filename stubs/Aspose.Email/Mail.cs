// Stand-in for the paid Aspose.Email library: the mail message, address, alternate view, load/save
// option and licence types that IxroVio calls. MIME parsing and writing are handed on to MimeKit.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Aspose.Email
{
    public class MailAddress
    {
        // An address needs a domain here; input MimeKit cannot read as one mailbox throws its
        // ParseException, which is a FormatException.
        private static readonly MimeKit.ParserOptions parserOptions = new MimeKit.ParserOptions { AllowAddressesWithoutDomain = false };

        public MailAddress(string address)
        {
            MimeKit.MailboxAddress mailbox = MimeKit.MailboxAddress.Parse(parserOptions, address);
            DisplayName = mailbox.Name ?? "";
            Address = mailbox.Address;
        }

        public string DisplayName { get; set; }
        public string Address { get; set; }
    }

    public class EmlLoadOptions
    {
        public Encoding PrefferedTextEncoding { get; set; }
    }

    public class SaveOptions
    {
        public static SaveOptions DefaultEml { get; } = new SaveOptions();
    }

    public class MailMessage
    {
        // The loaded message keeps the headers (sender, recipients, subject) and any attachments.
        internal MimeKit.MimeMessage Mime;

        public string Body { get; set; }
        public string HtmlBody { get; set; }
        public bool IsBodyHtml { get; set; }
        public DateTime Date { get; set; }
        public List<AlternateView> AlternateViews { get; } = new List<AlternateView>();

        public static MailMessage Load(string path)
        {
            return Load(path, new EmlLoadOptions());
        }

        public static MailMessage Load(string path, EmlLoadOptions options)
        {
            MimeKit.ParserOptions parserOptions = new MimeKit.ParserOptions();
            if (options.PrefferedTextEncoding != null)
            {
                parserOptions.CharsetEncoding = options.PrefferedTextEncoding;
            }
            MimeKit.MimeMessage mime = MimeKit.MimeMessage.Load(parserOptions, path);
            return new MailMessage
            {
                Mime = mime,
                Body = mime.TextBody,
                HtmlBody = mime.HtmlBody,
                IsBodyHtml = mime.HtmlBody != null,
                Date = mime.Headers.Contains(MimeKit.HeaderId.Date) ? mime.Date.LocalDateTime : DateTime.MinValue
            };
        }
    }

    public class AlternateView
    {
        internal string Content;
        internal string MediaType;

        public List<LinkedResource> LinkedResources { get; } = new List<LinkedResource>();

        public static AlternateView CreateAlternateViewFromString(string content, Encoding contentEncoding, string mediaType)
        {
            return new AlternateView { Content = content, MediaType = mediaType };
        }
    }

    public class LinkedResource
    {
        internal byte[] Data;
        internal Mime.ContentType ContentType;

        public LinkedResource(Stream contentStream, Mime.ContentType contentType)
        {
            using (MemoryStream memory = new MemoryStream())
            {
                contentStream.CopyTo(memory);
                Data = memory.ToArray();
            }
            ContentType = contentType;
        }

        public string ContentId { get; set; }
    }

    public class License
    {
        // No licence is checked: the stream is only read to its end.
        public void SetLicense(Stream stream)
        {
            stream.CopyTo(Stream.Null);
        }
    }
}

namespace Aspose.Email.Mime
{
    public class ContentType
    {
        internal string MediaType;

        public ContentType(string contentType)
        {
            MediaType = contentType;
        }
    }
}

namespace Aspose.Email.Calendar
{
    public enum AppointmentSaveFormat
    {
        Msg
    }
}

namespace Aspose.Email.Storage.Pst
{
    // Only unused fields name these.
    public class PersonalStorage
    {
    }

    public class FolderInfo
    {
    }
}
