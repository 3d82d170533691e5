/*
 * Writes migration log rows to a CSV file, reads such a file back, and looks up rows by item id.
 * LogWriterOpen must run before Write or LogWriterClose, since both use the writers it creates.
 * ReadLogCsvFile is static and returns rows that verifyUploadedItems searches, storing its match
 * in currentItems.
 */
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using CsvHelper;

namespace vsoftware_comman_api
{
    /// <summary>
    /// One row of a per-folder migration log.
    /// </summary>
    public class LogItem
    {
        public string ItemsId { get; set; }
        public string ItemsSubject { get; set; }
        public string ItemsStatus { get; set; }
        public string ItemsFolder { get; set; }
        public string comments { get; set; }
    }

    /// <summary>
    /// Writes a per-folder migration log as CSV; LogWriterOpen starts the file over.
    /// </summary>
    public class LogWriter
    {
        private StreamWriter writer = null;
        private CsvWriter csv = null;

        /// <summary>
        /// The row found by the last verifyUploadedItems call that returned true.
        /// </summary>
        public LogItem currentItems { get; set; }

        public void LogWriterOpen(string path)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            writer = new StreamWriter(path, false);
            csv = new CsvWriter(writer, CultureInfo.InvariantCulture);
            // The header comes from LogItem's property names, which ReadLogCsvFile uses to map
            // columns back.
            csv.WriteHeader<LogItem>();
            csv.NextRecord();
        }

        public void Write(LogItem item)
        {
            csv.WriteRecord(item);
            csv.NextRecord();
            // Flushing after each row keeps written rows in the file even if LogWriterClose is
            // never reached.
            csv.Flush();
        }

        public void LogWriterClose()
        {
            csv.Dispose();
            writer.Dispose();
        }

        public static List<LogItem> ReadLogCsvFile(string path)
        {
            using (var reader = new StreamReader(path))
            using (var csv = new CsvReader(reader, CultureInfo.InvariantCulture))
            {
                // GetRecords reads lazily, so ToList must finish before the reader is disposed.
                return csv.GetRecords<LogItem>().ToList();
            }
        }

        public bool verifyUploadedItems(string id, List<LogItem> items)
        {
            // Overwritten on every call; becomes null when no row has this id.
            currentItems = items.FirstOrDefault(l => l.ItemsId == id);
            return currentItems != null;
        }
    }
}
