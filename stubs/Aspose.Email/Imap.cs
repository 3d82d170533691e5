// Stand-in for the IMAP client of the paid mail library (Aspose.Email.Clients.Imap): only the members
// the program calls, handing the protocol on to MailKit.
using System.Collections.Generic;
using MailKit;
using MailKit.Security;
using MimeKit;

namespace Aspose.Email.Clients.Imap
{
    public class ImapFolderInfo
    {
        public string Name { get; set; }
    }

    public class ImapFolderInfoCollection : List<ImapFolderInfo>
    {
    }

    public class ImapClient
    {
        private readonly MailKit.Net.Imap.ImapClient client = new MailKit.Net.Imap.ImapClient();

        /// <summary>
        /// Connects and logs in at once; a refused login or an unreachable host throws.
        /// </summary>
        public ImapClient(string host, int port, string username, string password, bool useSsl)
        {
            client.Connect(host, port, useSsl ? SecureSocketOptions.SslOnConnect : SecureSocketOptions.StartTlsWhenAvailable);
            client.Authenticate(username, password);
        }

        public ImapFolderInfo CurrentFolder { get; private set; }

        public string Delimiter
        {
            get { return client.PersonalNamespaces[0].DirectorySeparator.ToString(); }
        }

        public bool ExistFolder(string folderName)
        {
            try
            {
                client.GetFolder(folderName);
                return true;
            }
            catch (FolderNotFoundException)
            {
                return false;
            }
        }

        /// <summary>
        /// Creates the last level of the path under its parent, which must exist.
        /// </summary>
        public void CreateFolder(string folderName)
        {
            int last = folderName.LastIndexOf(Delimiter);
            IMailFolder parent = last < 0 ? client.GetFolder(client.PersonalNamespaces[0]) : client.GetFolder(folderName.Substring(0, last));
            parent.Create(folderName.Substring(last + 1), true);
        }

        public ImapFolderInfo GetFolderInfo(string folderName)
        {
            return new ImapFolderInfo { Name = client.GetFolder(folderName).FullName };
        }

        public void SelectFolder(string folderName)
        {
            IMailFolder folder = client.GetFolder(folderName);
            folder.Open(FolderAccess.ReadWrite);
            CurrentFolder = new ImapFolderInfo { Name = folder.FullName };
        }

        public void SubscribeFolder(string folderName)
        {
            client.GetFolder(folderName).Subscribe();
        }

        public void AppendMessage(string folderName, string emlPath)
        {
            client.GetFolder(folderName).Append(MimeMessage.Load(emlPath));
        }
    }
}
