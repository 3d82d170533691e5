using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.IO;

namespace IxroVio
{
    /// <summary>
    /// Keeps the CN-to-SMTP table in a SQLite database in the program's local data folder.
    /// </summary>
    public class SQLData
    {
        private const string Schema = "CREATE TABLE IF NOT EXISTS smtp_cn (id INTEGER PRIMARY KEY AUTOINCREMENT, cn_address TEXT NOT NULL, smtp_address TEXT NOT NULL)";
        private SQLiteConnection connection = null;

        /// <summary>
        /// Opens %LOCALAPPDATA%\IxroVio\smtpcn.db, creating the file and its table the first time.
        /// </summary>
        public void Init()
        {
            try
            {
                var folder = Path.Combine(Environment.ExpandEnvironmentVariables("%LOCALAPPDATA%"), "IxroVio");
                if (!Directory.Exists(folder))
                {
                    Directory.CreateDirectory(folder);
                }
                connection = new SQLiteConnection("Data Source=" + Path.Combine(folder, "smtpcn.db"));
                connection.Open();
                using (var command = new SQLiteCommand(Schema, connection))
                {
                    command.ExecuteNonQuery();
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                connection = null;
            }
        }

        /// <summary>
        /// Every row of the table in the order saved; an empty list when the database is not open.
        /// </summary>
        public List<NSSMTPCN> GetSTMPCNList()
        {
            var list = new List<NSSMTPCN>();
            if (connection == null)
            {
                return list;
            }
            using (var command = new SQLiteCommand("SELECT cn_address, smtp_address FROM smtp_cn ORDER BY id", connection))
            using (var reader = command.ExecuteReader())
            {
                while (reader.Read())
                {
                    list.Add(new NSSMTPCN { cn_address = reader.GetString(0), smtp_address = reader.GetString(1) });
                }
            }
            return list;
        }

        /// <summary>
        /// Replaces every row of the table with the given list, in one transaction.
        /// </summary>
        public void SaveSTMPCNList(List<NSSMTPCN> list)
        {
            using (var transaction = connection.BeginTransaction())
            {
                using (var command = new SQLiteCommand("DELETE FROM smtp_cn", connection, transaction))
                {
                    command.ExecuteNonQuery();
                }
                foreach (var row in list)
                {
                    using (var command = new SQLiteCommand("INSERT INTO smtp_cn (cn_address, smtp_address) VALUES (@cn, @smtp)", connection, transaction))
                    {
                        command.Parameters.AddWithValue("@cn", row.cn_address);
                        command.Parameters.AddWithValue("@smtp", row.smtp_address);
                        command.ExecuteNonQuery();
                    }
                }
                transaction.Commit();
            }
        }
    }
}
