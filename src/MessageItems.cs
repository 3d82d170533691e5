/*
 * Plain data holders for the viewer and its export paths, with no behaviour of their own.
 * clsMessageHeader is the row type of the virtual item list: the designer binds its columns to
 * these properties by name, and the row keeps the Notes view entry so the preview can read the
 * document again. MailLinkList is a wide row of strings, plus an integer number and an attachment
 * list, that carries mail, calendar, contact and task fields alike. The small types pair names
 * with addresses, values or file paths.
 */
using System.Collections.Generic;
using Domino;

namespace IxroVio
{
    /// <summary>
    /// One row of the item list: the header fields shown in its columns and the Notes entry it came
    /// from, which MessagePreView reads again.
    /// </summary>
    public class clsMessageHeader
    {
        public bool isRead { get; set; }
        /// <summary>
        /// The list columns find szTYPE, szATTSTAT, szFrom, szSubject, szDate and szTO through the
        /// designer's AspectName strings, which the compiler does not check, so a rename here must
        /// be matched there by hand.
        /// </summary>
        public string szTYPE { get; set; }
        public string szATTSTAT { get; set; }
        public string szFrom { get; set; }
        public string szSubject { get; set; }
        public string szDate { get; set; }
        public string szTO { get; set; }
        /// <summary>
        /// szCC and szBCC have no column in the list; they are carried for the preview and for
        /// export.
        /// </summary>
        public string szCC { get; set; }
        public string szBCC { get; set; }
        public NotesViewEntry viewEntry { get; set; }
    }

    /// <summary>
    /// DisplayString is stored on its own and is not built from Name and Address, so a caller must
    /// set all three.
    /// </summary>
    public class NSFEmailAddress
    {
        public string Name { get; set; }
        public string Address { get; set; }
        public string DisplayString { get; set; }
    }

    /// <summary>
    /// Either body may be set without the other; nothing here keeps the HTML and the plain text in
    /// step.
    /// </summary>
    public class NSFMessageBody
    {
        public string HTMLBody { get; set; }
        public string TextBody { get; set; }
    }

    /// <summary>
    /// A name/value pair that keeps both sides as strings, whatever type the source value had.
    /// </summary>
    public class NItems
    {
        public string Name { get; set; }
        public string Value { get; set; }
    }

    /// <summary>
    /// fileName is kept apart from filepath and is not derived from it, so the two can disagree if
    /// a caller sets only one.
    /// </summary>
    public class AttachmentList
    {
        public string fileName { get; set; }
        public string filepath { get; set; }
    }

    /// <summary>
    /// A row built by the older folder extraction paths (ExtractFolder, ExtractContact,
    /// ExtractCalendar, ExtractTask).
    /// </summary>
    public class MailLinkList
    {
        /// <summary>
        /// szNo is the only number in the row; every other field, dates and time zones included,
        /// stays a string and is never parsed here.
        /// </summary>
        public int szNo { get; set; }
        public string szFrom { get; set; }
        public string szTo { get; set; }
        public string szCc { get; set; }
        public string szBcc { get; set; }
        public string szSubject { get; set; }
        public string szDate { get; set; }
        public string szTYPE { get; set; }
        public string szATTSTAT { get; set; }
        public string body { get; set; }
        public string plainbody { get; set; }
        public string locations { get; set; }
        public string startdate { get; set; }
        public string enddate { get; set; }
        public string startdate_timezone { get; set; }
        public string enddate_timezone { get; set; }
        /// <summary>
        /// Starts out null, so a reader must check for null before walking the attachments.
        /// </summary>
        public List<AttachmentList> List_Attachment { get; set; }
        public string ShortName { get; set; }
        public string CompanyName { get; set; }
        public string JobTitle { get; set; }
        public string Department { get; set; }
        public string Location { get; set; }
        public string Comment { get; set; }
        public string Assistant { get; set; }
        public string Manager { get; set; }
        public string Spouse { get; set; }
        public string Children { get; set; }
        public string OfficePhoneNumber { get; set; }
        public string OfficeFAXPhoneNumber { get; set; }
        public string CellPhoneNumber { get; set; }
        public string PhoneNumber_6 { get; set; }
        public string PhoneNumber { get; set; }
        public string HomeFAXPhoneNumber { get; set; }
        public string WebSite { get; set; }
        public string OfficeZIP { get; set; }
        public string OfficeCountry { get; set; }
        public string Zip { get; set; }
        public string country { get; set; }
        public string Birthday { get; set; }
        public string Form { get; set; }
        public string HomeAddress { get; set; }
        public string FullName { get; set; }
        public string AreaCodeFromLoc { get; set; }
        public string MiscPhone1 { get; set; }
        public string MiscPhone2 { get; set; }
        public string MiscPhone3 { get; set; }
        public string PersPager { get; set; }
        public string Anniversary { get; set; }
        public string AltFullNameSort { get; set; }
        public string MailDomain { get; set; }
        public string MailSystem { get; set; }
        public string NameDisplayPref { get; set; }
        public string Title { get; set; }
        public string Suffix { get; set; }
        public string Categories { get; set; }
        public string OfficeStreetAddress { get; set; }
        public string OfficeCity { get; set; }
        public string OfficeState { get; set; }
        public string StreetAddress { get; set; }
        public string City { get; set; }
        public string State { get; set; }
        public string FirstName { get; set; }
        public string MiddleInitial { get; set; }
        public string LastName { get; set; }
        public string MailAddress { get; set; }
        public string AltFullName { get; set; }
        public string AltFullNameLanguage { get; set; }
        public string InternetAddress { get; set; }
        public string BusinessAddress { get; set; }
    }

    // Only unused fields of the main form name these types.
    public class FolderList
    {
    }

    /// <summary>
    /// Like FolderList, this class and the four below it declare no members.
    /// </summary>
    public class ExMailBoxFolderTreeClass
    {
    }

    public class ExMailBoxDetailsClass
    {
    }

    public class ExMailHeaderClass
    {
    }

    public class ExMailBoxTableColumnList
    {
    }

    public class ExSetColumnNameWithIndex
    {
    }
}
