// Stands in for the Lotus Notes client's document classes (Domino COM library): a document, its
// items, its file attachments and the DXL exporter. Items are read from the database file's
// <item name='..'> elements: <text>, <number> and <datetime> values, a <richtext> of <par>
// paragraphs, a MIME item (mime='true', its raw MIME text) or <file name='..'>BASE64</file>
// attachments of a $FILE item.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Linq;

namespace Domino
{
    public class NotesDocument
    {
        private readonly NotesDatabase database;
        internal readonly List<NotesItem> ItemList = new List<NotesItem>();

        internal NotesDocument(NotesDatabase database)
        {
            this.database = database;
        }

        internal NotesDocument(NotesDatabase database, XElement document) : this(database)
        {
            foreach (XElement item in document.Elements().Where(e => e.Name.LocalName == "item"))
            {
                ItemList.Add(new NotesItem(item));
            }
        }

        /// <summary>Every item, in stored order, as the COM array Notes gives.</summary>
        public object[] Items
        {
            get { return ItemList.ToArray<object>(); }
        }

        public bool HasEmbedded
        {
            get { return ItemList.Any(i => i.Files.Count > 0); }
        }

        public NotesItem GetFirstItem(string name)
        {
            return ItemList.FirstOrDefault(i => string.Equals(i.Name, name, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>The first item's values as an object[]; an empty array when there is none.</summary>
        public object GetItemValue(string name)
        {
            NotesItem item = GetFirstItem(name);
            return item == null ? new object[0] : item.ValueArray();
        }

        /// <summary>The texts of every "Received" item, in order.</summary>
        public object GetReceivedItemText()
        {
            return ItemList.Where(i => string.Equals(i.Name, "Received", StringComparison.OrdinalIgnoreCase))
                .Select(i => (object)i.Text).ToArray();
        }

        public NotesEmbeddedObject GetAttachment(string fileName)
        {
            foreach (NotesItem item in ItemList)
            {
                if (item.Files.ContainsKey(fileName))
                {
                    return new NotesEmbeddedObject(fileName, item.Files[fileName]);
                }
            }
            return null;
        }

        /// <summary>The MIME entity of the named item (Body when not given), or null.</summary>
        public NotesMIMEEntity GetMIMEEntity(string itemName = "Body")
        {
            NotesItem item = GetFirstItem(itemName);
            return item == null ? null : item.GetMIMEEntity();
        }

        /// <summary>Copies every item onto target; with replace, same-named items there go first.</summary>
        public void CopyAllItems(NotesDocument target, bool replace)
        {
            foreach (NotesItem item in ItemList)
            {
                if (replace)
                {
                    target.ItemList.RemoveAll(i => string.Equals(i.Name, item.Name, StringComparison.OrdinalIgnoreCase));
                }
                target.ItemList.Add(item.CopyAs(item.Name));
            }
        }

        public NotesItem CopyItem(NotesItem item, string newName)
        {
            NotesItem copy = item.CopyAs(newName);
            ItemList.Add(copy);
            return copy;
        }

        /// <summary>Takes the document out of every view of its database.</summary>
        public bool Remove(bool force)
        {
            database.RemoveDocument(this);
            return true;
        }
    }

    public class NotesItem
    {
        private readonly List<object> values = new List<object>();
        private string richText;
        private string mime;
        internal readonly Dictionary<string, byte[]> Files = new Dictionary<string, byte[]>(StringComparer.OrdinalIgnoreCase);

        private NotesItem()
        {
        }

        internal NotesItem(XElement item)
        {
            Name = (string)item.Attribute("name");
            if ((string)item.Attribute("mime") == "true")
            {
                mime = item.Value.TrimStart('\r', '\n');
                return;
            }
            foreach (XElement value in item.Elements())
            {
                switch (value.Name.LocalName)
                {
                    case "text":
                        values.Add(value.Value);
                        break;
                    case "number":
                        values.Add(double.Parse(value.Value, CultureInfo.InvariantCulture));
                        break;
                    case "datetime":
                        values.Add(DateTime.Parse(value.Value, CultureInfo.InvariantCulture));
                        break;
                    case "richtext":
                        richText = string.Join("\r\n", value.Elements().Select(p => p.Value));
                        break;
                    case "file":
                        values.Add((string)value.Attribute("name"));
                        Files[(string)value.Attribute("name")] = Convert.FromBase64String(value.Value);
                        break;
                }
            }
        }

        public string Name { get; private set; }

        /// <summary>
        /// The values as an object[]; a rich-text item gives its text; a MIME item has none
        /// (null): its content is read through GetMIMEEntity.
        /// </summary>
        public object Values
        {
            get
            {
                if (mime != null)
                {
                    return null;
                }
                if (richText != null)
                {
                    return richText;
                }
                return values.ToArray();
            }
        }

        /// <summary>The values as text, several joined by ";" as Notes does.</summary>
        public string Text
        {
            get
            {
                if (richText != null)
                {
                    return richText;
                }
                return string.Join(";", values.Select(v => v.ToString()));
            }
        }

        /// <summary>The MIME entity parsed from a MIME item, or null for any other item.</summary>
        public NotesMIMEEntity GetMIMEEntity()
        {
            if (mime == null)
            {
                return null;
            }
            return new NotesMIMEEntity(MimeKit.MimeEntity.Load(new MemoryStream(Encoding.UTF8.GetBytes(mime))), null);
        }

        internal object[] ValueArray()
        {
            if (mime != null)
            {
                return new object[0];
            }
            if (richText != null)
            {
                return new object[] { richText };
            }
            return values.ToArray();
        }

        internal NotesItem CopyAs(string name)
        {
            NotesItem copy = new NotesItem();
            copy.Name = name;
            copy.values.AddRange(values);
            copy.richText = richText;
            copy.mime = mime;
            foreach (var file in Files)
            {
                copy.Files[file.Key] = file.Value;
            }
            return copy;
        }

        /// <summary>The item as a DXL item element.</summary>
        internal XElement ToDxl()
        {
            XElement item = new XElement("item", new XAttribute("name", Name));
            if (mime != null)
            {
                item.Add(new XElement("mime", mime));
            }
            else if (richText != null)
            {
                XElement paragraphs = new XElement("richtext");
                foreach (string paragraph in richText.Split(new[] { "\r\n" }, StringSplitOptions.None))
                {
                    paragraphs.Add("\n", new XElement("par", paragraph));
                }
                item.Add(paragraphs);
            }
            else
            {
                foreach (object value in values)
                {
                    if (Files.ContainsKey(value.ToString()))
                    {
                        item.Add(new XElement("object", new XElement("file", new XAttribute("name", value),
                            new XElement("filedata", Convert.ToBase64String(Files[value.ToString()])))));
                    }
                    else if (value is DateTime)
                    {
                        item.Add(new XElement("datetime", ((DateTime)value).ToString("yyyyMMdd'T'HHmmss", CultureInfo.InvariantCulture)));
                    }
                    else if (value is double)
                    {
                        item.Add(new XElement("number", ((double)value).ToString(CultureInfo.InvariantCulture)));
                    }
                    else
                    {
                        item.Add(new XElement("text", value));
                    }
                }
            }
            return item;
        }
    }

    public class NotesEmbeddedObject
    {
        private readonly byte[] data;

        internal NotesEmbeddedObject(string name, byte[] data)
        {
            Name = name;
            this.data = data;
        }

        public string Name { get; }

        /// <summary>Writes the attachment's bytes to path.</summary>
        public void ExtractFile(string path)
        {
            File.WriteAllBytes(path, data);
        }
    }

    public class NotesDXLExporter
    {
        public bool ConvertNotesbitmapsToGIF { get; set; }

        /// <summary>
        /// The document as DXL: each &lt;item&gt; element on a new line, in stored order, a rich-text
        /// item's paragraphs each on a line of their own.
        /// </summary>
        public string Export(object input)
        {
            NotesDocument document = (NotesDocument)input;
            StringBuilder dxl = new StringBuilder();
            dxl.Append("<?xml version='1.0' encoding='utf-8'?>\n");
            dxl.Append("<document xmlns='http://www.lotus.com/dxl'>\n");
            foreach (NotesItem item in document.ItemList)
            {
                dxl.Append(item.ToDxl().ToString(SaveOptions.DisableFormatting)).Append('\n');
            }
            dxl.Append("</document>\n");
            return dxl.ToString();
        }
    }
}
