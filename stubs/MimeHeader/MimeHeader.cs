// Stand-in for the outside MIME header writer (Mime, MimeEntity, AddressList, MailboxAddress) that
// NotesMailItems.createeml uses to write a header-only EML. It sits in the global namespace, as the
// callers name it unqualified; the writing is handed on to MimeKit.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;

public class Mime
{
    public MimeEntity MainEntity { get; } = new MimeEntity();

    public void ToFile(string path)
    {
        MimeKit.MimeMessage message = new MimeKit.MimeMessage();
        foreach (string name in MainEntity.Header.AllKeys)
        {
            foreach (string value in MainEntity.Header.GetValues(name))
            {
                message.Headers.Add(name.TrimEnd(':'), value);
            }
        }
        AddressList.CopyTo(MainEntity.From, message.From);
        AddressList.CopyTo(MainEntity.To, message.To);
        AddressList.CopyTo(MainEntity.Cc, message.Cc);
        AddressList.CopyTo(MainEntity.Bcc, message.Bcc);
        if (MainEntity.Date != DateTime.MinValue)
        {
            message.Date = MainEntity.Date;
        }
        else
        {
            // MimeKit stamps a new message with the current time; an unset Date writes none.
            message.Headers.Remove(MimeKit.HeaderId.Date);
        }
        if (MainEntity.Subject != null)
        {
            message.Subject = MainEntity.Subject;
        }
        message.WriteTo(path);
    }
}

public class MimeEntity
{
    // Header fields in the order added; a name may come more than once.
    public NameValueCollection Header { get; } = new NameValueCollection();
    public AddressList From { get; set; }
    public AddressList To { get; set; }
    public AddressList Cc { get; set; }
    public AddressList Bcc { get; set; }
    public DateTime Date { get; set; }
    public string Subject { get; set; }
}

public class AddressList : List<MailboxAddress>
{
    internal static void CopyTo(AddressList addresses, MimeKit.InternetAddressList list)
    {
        if (addresses != null)
        {
            foreach (MailboxAddress address in addresses)
            {
                try
                {
                    list.Add(new MimeKit.MailboxAddress(address.DisplayName, address.Address));
                }
                catch (MimeKit.ParseException)
                {
                    // Not an e-mail address (a Notes name such as "Bo Li"): written as a quoted
                    // local part, which reads back whole.
                    list.Add(new MimeKit.MailboxAddress(address.DisplayName, MimeKit.Utils.MimeUtils.Quote(address.Address)));
                }
            }
        }
    }
}

public class MailboxAddress
{
    internal string DisplayName;
    internal string Address;

    public MailboxAddress(string displayName, string address)
    {
        DisplayName = displayName;
        Address = address;
    }
}
