// Stands in for the Lotus Notes client's MIME entity class (Domino COM library): one part of a
// MIME item's content, parsed with MimeKit, walked as Notes walks it (first child, next sibling,
// parent).
using System.IO;
using MimeKit;

namespace Domino
{
    public enum MIME_ENCODING
    {
        ENC_NONE,
        ENC_QUOTED_PRINTABLE,
        ENC_BASE64,
        ENC_IDENTITY_7BIT,
        ENC_IDENTITY_8BIT,
        ENC_IDENTITY_BINARY
    }

    public class NotesMIMEEntity
    {
        private readonly MimeEntity entity;
        private readonly NotesMIMEEntity parent;

        internal NotesMIMEEntity(MimeEntity entity, NotesMIMEEntity parent)
        {
            this.entity = entity;
            this.parent = parent;
        }

        public string ContentType
        {
            get { return entity.ContentType.MediaType; }
        }

        public string ContentSubType
        {
            get { return entity.ContentType.MediaSubtype; }
        }

        public MIME_ENCODING Encoding
        {
            get
            {
                MimePart part = entity as MimePart;
                if (part == null)
                {
                    return MIME_ENCODING.ENC_NONE;
                }
                switch (part.ContentTransferEncoding)
                {
                    case ContentEncoding.Base64:
                        return MIME_ENCODING.ENC_BASE64;
                    case ContentEncoding.QuotedPrintable:
                        return MIME_ENCODING.ENC_QUOTED_PRINTABLE;
                    case ContentEncoding.SevenBit:
                        return MIME_ENCODING.ENC_IDENTITY_7BIT;
                    case ContentEncoding.EightBit:
                        return MIME_ENCODING.ENC_IDENTITY_8BIT;
                    case ContentEncoding.Binary:
                        return MIME_ENCODING.ENC_IDENTITY_BINARY;
                    default:
                        return MIME_ENCODING.ENC_NONE;
                }
            }
        }

        /// <summary>
        /// The part's content as stored, still in its transfer encoding (a base64 part gives its
        /// base64 text); a multipart gives its preamble.
        /// </summary>
        public string ContentAsText
        {
            get
            {
                Multipart multipart = entity as Multipart;
                if (multipart != null)
                {
                    return multipart.Preamble ?? "";
                }
                MimePart part = entity as MimePart;
                if (part == null || part.Content == null)
                {
                    return "";
                }
                MemoryStream stored = new MemoryStream();
                part.Content.Stream.Position = 0;
                part.Content.Stream.CopyTo(stored);
                return System.Text.Encoding.UTF8.GetString(stored.ToArray());
            }
        }

        public NotesMIMEEntity GetFirstChildEntity()
        {
            Multipart multipart = entity as Multipart;
            if (multipart == null || multipart.Count == 0)
            {
                return null;
            }
            return new NotesMIMEEntity(multipart[0], this);
        }

        public NotesMIMEEntity GetNextSibling()
        {
            if (parent == null)
            {
                return null;
            }
            Multipart siblings = (Multipart)parent.entity;
            int next = siblings.IndexOf(entity) + 1;
            return next < siblings.Count ? new NotesMIMEEntity(siblings[next], parent) : null;
        }

        public NotesMIMEEntity GetParentEntity()
        {
            return parent;
        }
    }
}
