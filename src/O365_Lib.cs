/*
 * Writes converted Notes items into an Office 365 mailbox through EWS. A caller first resolves or
 * creates the target folder path with InitFolderPathID, then passes that folder's Id to the import
 * method for the item kind, which builds an EWS item from the Aspose MAPI object and saves it.
 * Failures inside each try come back as a returned string instead of an exception. The five
 * current-folder properties are shared state: in this class, only InitFolderPathID writes them,
 * and it clears them all.
 */
using Aspose.Email.Mapi;
using Microsoft.Exchange.WebServices.Data;
using System;
using System.IO;
using System.Linq;
using System.Text;
using vsoftware_comman_api;

namespace IxroVio
{
    /// <summary>
    /// Puts converted Notes entries into one Office 365 mailbox over EWS. Each import returns "success" or
    /// "error -- " and the service's message; the ICS appointment import returns "fail" when the service
    /// does not take the ICS text, so the caller can try the MapiCalendar instead.
    /// </summary>
    public class O365_Lib
    {
        private AccessParameters _access_paramiter;
        /// <summary>
        /// The mailbox InitFolderPathID falls back on when it is given a null or empty one.
        /// </summary>
        private string mailbox;

        public ExchangeService exservices { get; set; }
        /// <summary>
        /// Within this class these are written only by InitFolderPathID, which sets each of them to
        /// null.
        /// </summary>
        public Folder EWS_CurrentFolder { get; set; }
        public Folder EWS_CalendarCurrentFolder { get; set; }
        public Folder EWS_ContactCurrentFolder { get; set; }
        public Folder EWS_TaskCurrentFolder { get; set; }
        public Folder EWS_NotesCurrentFolder { get; set; }

        public O365_Lib(ExchangeService exservices, AccessParameters access, string mailbox)
        {
            this.exservices = exservices;
            this._access_paramiter = access;
            this.mailbox = mailbox;
        }

        /// <summary>
        /// Walks folderPath ("A\B" or "A/B") from the mailbox's root, taking the sub-folder whose name
        /// matches each segment without regard to case and creating it when there is none. An empty
        /// currentmailbox means the mailbox given to the constructor. Returns null when the service fails.
        /// </summary>
        public Folder InitFolderPathID(string folderPath, string currentmailbox)
        {
            // For example, InitFolderPathID("Inbox\\Archive", null) walks the constructor's
            // mailbox.
            if (string.IsNullOrEmpty(currentmailbox))
            {
                currentmailbox = mailbox;
            }
            // A new folder starts: the items of the one before it no longer go to its folders.
            EWS_CurrentFolder = EWS_CalendarCurrentFolder = EWS_ContactCurrentFolder = EWS_TaskCurrentFolder = EWS_NotesCurrentFolder = null;
            try
            {
                Folder currentFolder = null;
                FolderId parentId = new FolderId(WellKnownFolderName.MsgFolderRoot, new Mailbox(currentmailbox));
                // RemoveEmptyEntries drops doubled or outer separators, so "\\Inbox//Archive\\"
                // gives just Inbox and Archive. An empty path gives no segments, and null comes
                // back, the same result a failure gives.
                foreach (var segment in folderPath.Split(new string[] { "\\", "/" }, StringSplitOptions.RemoveEmptyEntries))
                {
                    // The view asks for every child folder in one page. When two sibling folders
                    // differ only in case, the first one returned wins.
                    currentFolder = exservices.FindFolders(parentId, new FolderView(Int32.MaxValue)).FirstOrDefault(f => f.DisplayName.ToLower() == segment.ToLower());
                    if (currentFolder == null)
                    {
                        // A missing folder is created with the segment exactly as written, so its
                        // original case is kept.
                        currentFolder = new Folder(exservices);
                        currentFolder.DisplayName = segment;
                        currentFolder.Save(parentId);
                    }
                    // The next segment is searched for under this folder, so the folder path is
                    // built one level at a time.
                    parentId = currentFolder.Id;
                }
                return currentFolder;
            }
            catch (Exception ex)
            {
                // Folders created before the failure stay in the mailbox; a retry will find them
                // by name and will not create them twice.
                return null;
            }
        }

        /// <summary>
        /// Uploads the message as the EML that MapiMessage.Save writes.
        /// </summary>
        public string ImportMailItems(FolderId folderId, MapiMessage message)
        {
            // GetTempFileName creates an empty file on disk; the finally block deletes it whether
            // or not the upload works.
            string emlFile = Path.GetTempFileName();
            try
            {
                message.Save(emlFile, Aspose.Email.SaveOptions.DefaultEml);
                EmailMessage email = new EmailMessage(exservices);
                email.MimeContent = new MimeContent("UTF-8", File.ReadAllBytes(emlFile));
                // Save stores the item in the folder without sending it.
                email.Save(folderId);
                return "success";
            }
            catch (Exception ex)
            {
                return "error -- " + ex.Message;
            }
            finally
            {
                File.Delete(emlFile);
            }
        }

        public string ImportAppointmentItems(FolderId folderId, string icsContent)
        {
            try
            {
                Appointment appointment = new Appointment(exservices);
                // Any exception here returns "fail" rather than an error text: that is the
                // caller's sign to retry with the MapiCalendar overload.
                appointment.MimeContent = new MimeContent("UTF-8", Encoding.UTF8.GetBytes(icsContent));
                // SendToNone keeps the import from mailing invitations to the attendees.
                appointment.Save(folderId, SendInvitationsMode.SendToNone);
                return "success";
            }
            catch (Exception ex)
            {
                return "fail";
            }
        }

        public string ImportAppointmentItems(FolderId folderId, MapiCalendar calendar)
        {
            try
            {
                Appointment appointment = new Appointment(exservices);
                appointment.Subject = calendar.Subject;
                appointment.Body = calendar.Body;
                appointment.Start = calendar.StartDate;
                appointment.End = calendar.EndDate;
                appointment.Location = calendar.Location;
                // Every recipient in AppointmentRecipients is added as a required attendee.
                if (calendar.Attendees != null)
                {
                    foreach (MapiRecipient recipient in calendar.Attendees.AppointmentRecipients)
                    {
                        appointment.RequiredAttendees.Add(recipient.DisplayName, recipient.EmailAddress);
                    }
                }
                appointment.Save(folderId, SendInvitationsMode.SendToNone);
                return "success";
            }
            catch (Exception ex)
            {
                return "error -- " + ex.Message;
            }
        }

        public string ImportContactItems(FolderId folderId, MapiContact mapiContact)
        {
            try
            {
                Contact contact = new Contact(exservices);
                contact.GivenName = mapiContact.NameInfo.GivenName;
                contact.Surname = mapiContact.NameInfo.Surname;
                contact.NickName = mapiContact.NameInfo.Nickname;
                contact.CompanyName = mapiContact.ProfessionalInfo.CompanyName;
                contact.JobTitle = mapiContact.ProfessionalInfo.Title;
                contact.Department = mapiContact.ProfessionalInfo.DepartmentName;
                // An exception in any of these reads or assignments ends the import with an error
                // string before Save, so no part of the contact is stored.
                contact.EmailAddresses[EmailAddressKey.EmailAddress1] = mapiContact.ElectronicAddresses.Email1.EmailAddress;
                contact.EmailAddresses[EmailAddressKey.EmailAddress2] = mapiContact.ElectronicAddresses.Email2.EmailAddress;
                contact.EmailAddresses[EmailAddressKey.EmailAddress3] = mapiContact.ElectronicAddresses.Email3.EmailAddress;
                contact.PhoneNumbers[PhoneNumberKey.BusinessPhone] = mapiContact.Telephones.BusinessTelephoneNumber;
                contact.PhoneNumbers[PhoneNumberKey.HomePhone] = mapiContact.Telephones.HomeTelephoneNumber;
                contact.PhoneNumbers[PhoneNumberKey.CarPhone] = mapiContact.Telephones.CarTelephoneNumber;
                contact.Body = mapiContact.Body;
                contact.Save(folderId);
                return "success";
            }
            catch (Exception ex)
            {
                return "error -- " + ex.Message;
            }
        }

        public string ImportTaskItems(FolderId folderId, MapiTask mapiTask)
        {
            try
            {
                // Only the subject, the body and the two dates are copied over.
                Microsoft.Exchange.WebServices.Data.Task task = new Microsoft.Exchange.WebServices.Data.Task(exservices);
                task.Subject = mapiTask.Subject;
                task.Body = mapiTask.Body;
                task.StartDate = mapiTask.StartDate;
                task.DueDate = mapiTask.DueDate;
                task.Save(folderId);
                return "success";
            }
            catch (Exception ex)
            {
                return "error -- " + ex.Message;
            }
        }

        public string ImportStickyNoteItems(FolderId folderId, MapiNote mapiNote)
        {
            try
            {
                EmailMessage note = new EmailMessage(exservices);
                // The item class turns this message into a sticky note; Save stores it without
                // sending it.
                note.ItemClass = "IPM.StickyNote";
                note.Subject = mapiNote.Subject;
                note.Body = mapiNote.Body;
                note.Save(folderId);
                return "success";
            }
            catch (Exception ex)
            {
                return "error -- " + ex.Message;
            }
        }
    }
}
