// Stand-in for the Exchange client types of the paid e-mail library (Aspose.Email.Clients.Exchange and
// .WebService) that the program names. Only a method that nothing calls uses IEWSClient, so it is an
// interface with the members that method names; nothing here implements it.
using System.Collections.Generic;

namespace Aspose.Email.Clients.Exchange
{
    public enum ExchangeFolderType
    {
        Calendar,
        Contacts,
        Journal,
        Tasks
    }

    public class ExchangeFolderInfo
    {
        public string Uri { get; set; }
        public string DisplayName { get; set; }
    }

    public class ExchangeMailboxInfo
    {
        public string RootUri { get; set; }
        public string CalendarUri { get; set; }
        public string ContactsUri { get; set; }
        public string JournalUri { get; set; }
        public string TasksUri { get; set; }
    }
}

namespace Aspose.Email.Clients.Exchange.WebService
{
    using Aspose.Email.Clients.Exchange;

    public enum ItemChoice
    {
        SmtpAddress
    }

    public interface IEWSClient
    {
        ExchangeMailboxInfo MailboxInfo { get; }
        ExchangeMailboxInfo GetMailboxInfo(string mailboxAddress);
        void ImpersonateUser(ItemChoice itemChoice, string mailboxAddress);
        ExchangeFolderInfo GetFolderInfo(string folderUri);
        IEnumerable<ExchangeFolderInfo> ListSubFolders(ExchangeFolderInfo folder);
        ExchangeFolderInfo CreateFolder(string parentFolderUri, string folderName, ExchangeFolderType folderType);
    }
}
