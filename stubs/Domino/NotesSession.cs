// Stands in for the Lotus Notes client's classes (the Domino COM library): the session, a database,
// its views and their entries. A "database" is an XML file shaped like DXL (see README): a
// <database> root holding <view name='..' folder='true|false'> elements, each holding the
// <document> elements shown in it, in file order.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace Domino
{
    public interface NotesSession
    {
        bool ConvertMime { get; set; }
        void Initialize(string password);
        NotesDatabase GetDatabase(string server, string dbfile, bool createonfail);
        NotesDXLExporter CreateDXLExporter();
    }

    public class NotesSessionClass : NotesSession
    {
        /// <summary>
        /// Where a Domino server's databases are read from when GetDatabase is given a server
        /// name: the environment variable DOMINO_SERVER_DATA names a folder standing for the
        /// server's data directory. Unset, no server can be reached.
        /// </summary>
        public const string ServerDataVariable = "DOMINO_SERVER_DATA";

        public bool ConvertMime { get; set; } = true;

        public void Initialize(string password)
        {
        }

        /// <summary>
        /// Opens the database file; a file that is missing or is not a readable database gives
        /// null. With a server name the path is taken relative to the server's data folder.
        /// </summary>
        public NotesDatabase GetDatabase(string server, string dbfile, bool createonfail)
        {
            try
            {
                string path = dbfile;
                if (!string.IsNullOrEmpty(server))
                {
                    string serverData = Environment.GetEnvironmentVariable(ServerDataVariable);
                    if (string.IsNullOrEmpty(serverData))
                    {
                        return null;
                    }
                    path = Path.Combine(serverData, dbfile.TrimStart('\\', '/'));
                }
                XDocument xml = XDocument.Load(path);
                if (xml.Root == null || xml.Root.Name.LocalName != "database")
                {
                    return null;
                }
                return new NotesDatabase(xml.Root);
            }
            catch (Exception)
            {
                return null;
            }
        }

        public NotesDXLExporter CreateDXLExporter()
        {
            return new NotesDXLExporter();
        }
    }

    public class NotesDatabase
    {
        private readonly List<NotesView> views = new List<NotesView>();

        internal NotesDatabase(XElement root)
        {
            foreach (XElement view in root.Elements().Where(e => e.Name.LocalName == "view"))
            {
                views.Add(new NotesView(this, view));
            }
        }

        public bool FolderReferencesEnabled { get; set; }

        /// <summary>The views and folders, in file order, as the COM array Notes gives.</summary>
        public object[] Views
        {
            get { return views.ToArray<object>(); }
        }

        /// <summary>The view of that name (case ignored, as Notes does), or null.</summary>
        public NotesView GetView(string name)
        {
            return views.FirstOrDefault(v => string.Equals(v.Name, name, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>A new document that belongs to no view until saved (it never is here).</summary>
        public NotesDocument CreateDocument()
        {
            return new NotesDocument(this);
        }

        internal void RemoveDocument(NotesDocument document)
        {
            foreach (NotesView view in views)
            {
                view.Documents.Remove(document);
            }
        }
    }

    public class NotesView
    {
        internal readonly List<NotesDocument> Documents = new List<NotesDocument>();

        internal NotesView(NotesDatabase database, XElement view)
        {
            Name = (string)view.Attribute("name");
            IsFolder = (string)view.Attribute("folder") == "true";
            foreach (XElement document in view.Elements().Where(e => e.Name.LocalName == "document"))
            {
                Documents.Add(new NotesDocument(database, document));
            }
        }

        public string Name { get; }

        public bool IsFolder { get; }

        public int EntryCount
        {
            get { return Documents.Count; }
        }

        public NotesViewEntryCollection AllEntries
        {
            get { return new NotesViewEntryCollection(Documents.Select(d => new NotesViewEntry(d)).ToList()); }
        }
    }

    public class NotesViewEntryCollection
    {
        private readonly List<NotesViewEntry> entries;

        internal NotesViewEntryCollection(List<NotesViewEntry> entries)
        {
            this.entries = entries;
        }

        public int Count
        {
            get { return entries.Count; }
        }

        /// <summary>The n-th entry counting from 1; null outside 1..Count.</summary>
        public NotesViewEntry GetNthEntry(int n)
        {
            if (n < 1 || n > entries.Count)
            {
                return null;
            }
            return entries[n - 1];
        }
    }

    public class NotesViewEntry
    {
        internal NotesViewEntry(NotesDocument document)
        {
            Document = document;
        }

        public NotesDocument Document { get; }
    }
}
