/*
 * Shows a preview of a selected Notes mail entry and handles the main form's toolbar and menu
 * commands. MessagePreView fills the header boxes and converts the entry to a MAPI message. It
 * saves each attachment under tempPath and lists it with an icon, then writes the body to a temp
 * file. For contact, appointment and task items it also builds a two-frame HTML page with a
 * details pane beside the body, and finally points webBrowser1 at the result. The click handlers
 * quit, register the license and update the title, open URLs through xdg-open, or open modal
 * export, migration and about dialogs that receive the form's shared fields by reference.
 */
using Aspose.Email.Mapi;
using Domino;
using Microsoft.Exchange.WebServices.Data;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Windows.Forms;
using vsoftware_comman_api;

namespace IxroVio
{
	public partial class IxroVio : Form
	{
		/// <summary>
		/// Fills the preview pane for one header entry. The text boxes come straight from the
		/// header object. Everything else comes from the MAPI message that notesMailItems builds
		/// from the header's view entry. If that conversion returns null, only the boxes are
		/// refreshed and the attachment list is emptied. The browser keeps whatever page it showed
		/// before.
		/// </summary>
		private void MessagePreView(clsMessageHeader tempobj)
		{
			textBoxszFrom.Text = tempobj.szFrom;
			textBoxszSubject.Text = tempobj.szSubject;
			textBoxszDate.Text = tempobj.szDate;
			textBoxszTo.Text = tempobj.szTO;
			textBoxszCc.Text = tempobj.szCC;
			NotesViewEntry viewEntry = tempobj.viewEntry;
			MapiMessage message = notesMailItems.CreateMapiMessage(viewEntry);
			// The list is cleared before the null check, so an entry that fails to convert still
			// shows no attachments rather than the previous message's attachments.
			listView1.Items.Clear();
			if (message != null)
			{
				string to = "";
				string cc = "";
				string bcc = "";
				string from = message.SenderName;
				// The address is appended in angle brackets only when it is non-empty. For
				// example, sender name "Sales" with address "x" gives "Sales<x>", and with an
				// empty address it stays "Sales".
				if (message.SenderEmailAddress != "" && message.SenderEmailAddress != null)
				{
					from = from + "<" + message.SenderEmailAddress + ">";
				}
				string subject = message.Subject;
				// Each recipient adds "Name<address>," to the list for its type, so two To
				// recipients give "A<a>,B<b>," with a trailing comma. Any exception while walking
				// the recipients is swallowed, and the partial strings are kept.
				try
				{
					foreach (MapiRecipient mapiRecipient in message.Recipients)
					{
						if (mapiRecipient.RecipientType == MapiRecipientType.MAPI_TO)
						{
							to = to + mapiRecipient.DisplayName + "<" + mapiRecipient.EmailAddress + ">,";
						}
						if (mapiRecipient.RecipientType == MapiRecipientType.MAPI_CC)
						{
							cc = cc + mapiRecipient.DisplayName + "<" + mapiRecipient.EmailAddress + ">,";
						}
						if (mapiRecipient.RecipientType == MapiRecipientType.MAPI_BCC)
						{
							bcc = bcc + mapiRecipient.DisplayName + "<" + mapiRecipient.EmailAddress + ">,";
						}
					}
				}
				catch
				{
				}
				// A new list is made on every preview, so it holds only the saved attachment paths
				// of the message now shown. Entries go in the same order as the list view items,
				// because both adds happen together after the file is written.
				attachmentList = new List<string>();
				if (message.Attachments.Count > 0)
				{
					foreach (MapiAttachment mapiAttachment in message.Attachments)
					{
						// Each attachment has its own try block. One attachment that fails to save
						// shows its error in a message box, and the remaining attachments are
						// still processed.
						try
						{
							// The name falls back from FileName to LongFileName to DisplayName,
							// taking the first one that is not null or empty.
							string fileName = mapiAttachment.FileName;
							if (string.IsNullOrEmpty(fileName))
							{
								fileName = mapiAttachment.LongFileName;
							}
							if (string.IsNullOrEmpty(fileName))
							{
								fileName = mapiAttachment.DisplayName;
							}
							if (!string.IsNullOrEmpty(fileName))
							{
								// Any directory part is dropped, so the file is always written
								// directly into tempPath and never into a path taken from the
								// message.
								fileName = Path.GetFileName(fileName);
							}
							// "." and ".." name directories, not files, so they are replaced like
							// an empty name. Two attachments that resolve to the same name get the
							// same path: the second write targets the same file, and
							// attachmentList holds that path twice.
							if (string.IsNullOrEmpty(fileName) || fileName == "." || fileName == "..")
							{
								fileName = "unknown";
							}
							string filePath = IxroVio.PathCombine(tempPath, fileName);
							IxroVio.ByteArrayToFile(filePath, mapiAttachment.BinaryData);
							// The icon index comes from the icon manager for the saved file's
							// path, so the file must exist before this call. If this call throws,
							// nothing is added to attachmentList for that attachment.
							listView1.Items.Add(fileName, _iconListManager.AddFileIcon(filePath));
							attachmentList.Add(filePath);
						}
						catch (Exception ex)
						{
							MessageBox.Show(ex.Message);
						}
					}
				}
				// bodyPath starts as the temp folder and becomes the body file's path. The name
				// depends on the body type: HTML and RTF bodies share temp.html, and plain text
				// uses temp.txt.
				string bodyPath = tempPath;
				if (message.BodyType == BodyContentType.Html)
				{
					bodyPath = IxroVio.PathCombine(bodyPath, "temp.html");
					// File.WriteAllText without an encoding writes UTF-8, so the meta tag is
					// prepended to make the browser decode the page as UTF-8 too.
					string contents = "<meta http-equiv='Content-Type' content='text/html;charset=UTF-8'>" + message.BodyHtml;
					File.WriteAllText(bodyPath, contents);
				}
				else if (message.BodyType == BodyContentType.PlainText)
				{
					bodyPath = IxroVio.PathCombine(bodyPath, "temp.txt");
					File.WriteAllText(bodyPath, message.Body);
				}
				else
				{
					// Any body type other than HTML or plain text is treated as RTF and converted
					// to HTML before it is written.
					bodyPath = IxroVio.PathCombine(bodyPath, "temp.html");
					string contents = "<meta http-equiv='Content-Type' content='text/html;charset=UTF-8'>" + IxroVio.HTMLFromRtf(message.BodyRtf);
					File.WriteAllText(bodyPath, contents);
				}
				// The message class is lowercased and tested by substring in a fixed order:
				// contact, then appointment, then task. The first match decides the layout. Any
				// other class, such as ordinary mail, shows the body file alone.
				if (message.MessageClass.ToLower().Contains("contact"))
				{
					// details collects label/value lines as an HTML fragment. Each value is
					// HTML-encoded and followed by <br>, and null or empty fields are left out.
					string details = "";
					// The cast throws an InvalidCastException if the converted item is not a
					// MapiContact. The method has no catch around it, so the exception leaves the
					// method.
					MapiContact contact = (MapiContact)message.ToMapiMessageItem();
					string displayName = contact.NameInfo.DisplayName;
					if (!string.IsNullOrEmpty(displayName))
					{
						details = details + "<b>DisplayName : </b>" + WebUtility.HtmlEncode(displayName) + "<br>";
					}
					string companyName = contact.ProfessionalInfo.CompanyName;
					if (!string.IsNullOrEmpty(companyName))
					{
						details = details + "<b>CompanyName : </b>" + WebUtility.HtmlEncode(companyName) + "<br>";
					}
					string departmentName = contact.ProfessionalInfo.DepartmentName;
					if (!string.IsNullOrEmpty(departmentName))
					{
						details = details + "<b>DepartmentName : </b>" + WebUtility.HtmlEncode(departmentName) + "<br>";
					}
					string managerName = contact.ProfessionalInfo.ManagerName;
					if (!string.IsNullOrEmpty(managerName))
					{
						details = details + "<b>ManagerName : </b>" + WebUtility.HtmlEncode(managerName) + "<br>";
					}
					string officeLocation = contact.ProfessionalInfo.OfficeLocation;
					if (!string.IsNullOrEmpty(officeLocation))
					{
						details = details + "<b>OfficeLocation : </b>" + WebUtility.HtmlEncode(officeLocation) + "<br>";
					}
					string profession = contact.ProfessionalInfo.Profession;
					if (!string.IsNullOrEmpty(profession))
					{
						details = details + "<b>Profession : </b>" + WebUtility.HtmlEncode(profession) + "<br>";
					}
					string title = contact.ProfessionalInfo.Title;
					if (!string.IsNullOrEmpty(title))
					{
						details = details + "<b>Title : </b>" + WebUtility.HtmlEncode(title) + "<br>";
					}
					string assistant = contact.ProfessionalInfo.Assistant;
					if (!string.IsNullOrEmpty(assistant))
					{
						details = details + "<b>Assistant : </b>" + WebUtility.HtmlEncode(assistant) + "<br>";
					}
					string personalHomePage = contact.PersonalInfo.PersonalHomePage;
					if (!string.IsNullOrEmpty(personalHomePage))
					{
						details = details + "<b>PersonalHomePage : </b>" + WebUtility.HtmlEncode(personalHomePage) + "<br>";
					}
					string businessHomePage = contact.PersonalInfo.BusinessHomePage;
					if (!string.IsNullOrEmpty(businessHomePage))
					{
						details = details + "<b>BusinessHomePage : </b>" + WebUtility.HtmlEncode(businessHomePage) + "<br>";
					}
					string spouseName = contact.PersonalInfo.SpouseName;
					if (!string.IsNullOrEmpty(spouseName))
					{
						details = details + "<b>SpouseName : </b>" + WebUtility.HtmlEncode(spouseName) + "<br>";
					}
					string homeAddress = contact.PhysicalAddresses.HomeAddress.Address;
					if (!string.IsNullOrEmpty(homeAddress))
					{
						// This removes the separator pattern that appears between empty address
						// parts. An address made only of that pattern becomes empty, and the
						// second check skips it.
						homeAddress = homeAddress.Replace("\r\n, \r\n", "");
						if (!string.IsNullOrEmpty(homeAddress))
						{
							details = details + "<b>HomeAddress_Address : </b>" + WebUtility.HtmlEncode(homeAddress) + "<br>";
						}
					}
					string homeCity = contact.PhysicalAddresses.HomeAddress.City;
					if (!string.IsNullOrEmpty(homeCity))
					{
						details = details + "<b>HomeAddress_City : </b>" + WebUtility.HtmlEncode(homeCity) + "<br>";
					}
					string homeCountry = contact.PhysicalAddresses.HomeAddress.Country;
					if (!string.IsNullOrEmpty(homeCountry))
					{
						details = details + "<b>HomeAddress_Country : </b>" + WebUtility.HtmlEncode(homeCountry) + "<br>";
					}
					string homeCountryCode = contact.PhysicalAddresses.HomeAddress.CountryCode;
					if (!string.IsNullOrEmpty(homeCountryCode))
					{
						details = details + "<b>HomeAddress_CountryCode : </b>" + WebUtility.HtmlEncode(homeCountryCode) + "<br>";
					}
					string homePostalCode = contact.PhysicalAddresses.HomeAddress.PostalCode;
					if (!string.IsNullOrEmpty(homePostalCode))
					{
						details = details + "<b>HomeAddress_PostalCode : </b>" + WebUtility.HtmlEncode(homePostalCode) + "<br>";
					}
					string homePostOfficeBox = contact.PhysicalAddresses.HomeAddress.PostOfficeBox;
					if (!string.IsNullOrEmpty(homePostOfficeBox))
					{
						details = details + "<b>HomeAddress_PostOfficeBox : </b>" + WebUtility.HtmlEncode(homePostOfficeBox) + "<br>";
					}
					string homeStateOrProvince = contact.PhysicalAddresses.HomeAddress.StateOrProvince;
					if (!string.IsNullOrEmpty(homeStateOrProvince))
					{
						details = details + "<b>HomeAddress_StateOrProvince : </b>" + WebUtility.HtmlEncode(homeStateOrProvince) + "<br>";
					}
					string homeStreet = contact.PhysicalAddresses.HomeAddress.Street;
					if (!string.IsNullOrEmpty(homeStreet))
					{
						details = details + "<b>HomeAddress_Street : </b>" + WebUtility.HtmlEncode(homeStreet) + "<br>";
					}
					string workAddress = contact.PhysicalAddresses.WorkAddress.Address;
					if (!string.IsNullOrEmpty(workAddress))
					{
						workAddress = workAddress.Replace("\r\n, \r\n", "");
						if (!string.IsNullOrEmpty(workAddress))
						{
							details = details + "<b>WorkAddress_Address : </b>" + WebUtility.HtmlEncode(workAddress) + "<br>";
						}
					}
					string workCity = contact.PhysicalAddresses.WorkAddress.City;
					if (!string.IsNullOrEmpty(workCity))
					{
						details = details + "<b>WorkAddress_City : </b>" + WebUtility.HtmlEncode(workCity) + "<br>";
					}
					string workCountry = contact.PhysicalAddresses.WorkAddress.Country;
					if (!string.IsNullOrEmpty(workCountry))
					{
						details = details + "<b>WorkAddress_Country : </b>" + WebUtility.HtmlEncode(workCountry) + "<br>";
					}
					string workCountryCode = contact.PhysicalAddresses.WorkAddress.CountryCode;
					if (!string.IsNullOrEmpty(workCountryCode))
					{
						details = details + "<b>WorkAddress_CountryCode : </b>" + WebUtility.HtmlEncode(workCountryCode) + "<br>";
					}
					string workPostalCode = contact.PhysicalAddresses.WorkAddress.PostalCode;
					if (!string.IsNullOrEmpty(workPostalCode))
					{
						details = details + "<b>WorkAddress_PostalCode : </b>" + WebUtility.HtmlEncode(workPostalCode) + "<br>";
					}
					string workPostOfficeBox = contact.PhysicalAddresses.WorkAddress.PostOfficeBox;
					if (!string.IsNullOrEmpty(workPostOfficeBox))
					{
						details = details + "<b>WorkAddress_PostOfficeBox : </b>" + WebUtility.HtmlEncode(workPostOfficeBox) + "<br>";
					}
					string workStateOrProvince = contact.PhysicalAddresses.WorkAddress.StateOrProvince;
					if (!string.IsNullOrEmpty(workStateOrProvince))
					{
						details = details + "<b>WorkAddress_StateOrProvince : </b>" + WebUtility.HtmlEncode(workStateOrProvince) + "<br>";
					}
					string workStreet = contact.PhysicalAddresses.WorkAddress.Street;
					if (!string.IsNullOrEmpty(workStreet))
					{
						details = details + "<b>WorkAddress_Street : </b>" + WebUtility.HtmlEncode(workStreet) + "<br>";
					}
					string otherAddress = contact.PhysicalAddresses.OtherAddress.Address;
					if (!string.IsNullOrEmpty(otherAddress))
					{
						otherAddress = otherAddress.Replace("\r\n, \r\n", "");
						if (!string.IsNullOrEmpty(otherAddress))
						{
							details = details + "<b>OtherAddress_Address : </b>" + WebUtility.HtmlEncode(otherAddress) + "<br>";
						}
					}
					string otherCity = contact.PhysicalAddresses.OtherAddress.City;
					if (!string.IsNullOrEmpty(otherCity))
					{
						details = details + "<b>OtherAddress_City : </b>" + WebUtility.HtmlEncode(otherCity) + "<br>";
					}
					string otherCountry = contact.PhysicalAddresses.OtherAddress.Country;
					if (!string.IsNullOrEmpty(otherCountry))
					{
						details = details + "<b>OtherAddress_Country : </b>" + WebUtility.HtmlEncode(otherCountry) + "<br>";
					}
					string otherCountryCode = contact.PhysicalAddresses.OtherAddress.CountryCode;
					if (!string.IsNullOrEmpty(otherCountryCode))
					{
						details = details + "<b>OtherAddress_CountryCode : </b>" + WebUtility.HtmlEncode(otherCountryCode) + "<br>";
					}
					string otherPostalCode = contact.PhysicalAddresses.OtherAddress.PostalCode;
					if (!string.IsNullOrEmpty(otherPostalCode))
					{
						details = details + "<b>OtherAddress_PostalCode : </b>" + WebUtility.HtmlEncode(otherPostalCode) + "<br>";
					}
					string otherPostOfficeBox = contact.PhysicalAddresses.OtherAddress.PostOfficeBox;
					if (!string.IsNullOrEmpty(otherPostOfficeBox))
					{
						details = details + "<b>OtherAddress_PostOfficeBox : </b>" + WebUtility.HtmlEncode(otherPostOfficeBox) + "<br>";
					}
					string otherStateOrProvince = contact.PhysicalAddresses.OtherAddress.StateOrProvince;
					if (!string.IsNullOrEmpty(otherStateOrProvince))
					{
						details = details + "<b>OtherAddress_StateOrProvince : </b>" + WebUtility.HtmlEncode(otherStateOrProvince) + "<br>";
					}
					string otherStreet = contact.PhysicalAddresses.OtherAddress.Street;
					if (!string.IsNullOrEmpty(otherStreet))
					{
						details = details + "<b>OtherAddress_Street : </b>" + WebUtility.HtmlEncode(otherStreet) + "<br>";
					}
					// Up to three e-mail entries are listed, each with a display name and an
					// address line. Each line is added only if that value is present.
					string email1DisplayName = contact.ElectronicAddresses.Email1.DisplayName;
					if (!string.IsNullOrEmpty(email1DisplayName))
					{
						details = details + "<b>Email1_DisplayName : </b>" + WebUtility.HtmlEncode(email1DisplayName) + "<br>";
					}
					string email1Address = contact.ElectronicAddresses.Email1.EmailAddress;
					if (!string.IsNullOrEmpty(email1Address))
					{
						details = details + "<b>Email1_EmailAddress : </b>" + WebUtility.HtmlEncode(email1Address) + "<br>";
					}
					string email2DisplayName = contact.ElectronicAddresses.Email2.DisplayName;
					if (!string.IsNullOrEmpty(email2DisplayName))
					{
						details = details + "<b>Email2_DisplayName : </b>" + WebUtility.HtmlEncode(email2DisplayName) + "<br>";
					}
					string email2Address = contact.ElectronicAddresses.Email2.EmailAddress;
					if (!string.IsNullOrEmpty(email2Address))
					{
						details = details + "<b>Email2_EmailAddress : </b>" + WebUtility.HtmlEncode(email2Address) + "<br>";
					}
					string email3DisplayName = contact.ElectronicAddresses.Email3.DisplayName;
					if (!string.IsNullOrEmpty(email3DisplayName))
					{
						details = details + "<b>Email3_DisplayName : </b>" + WebUtility.HtmlEncode(email3DisplayName) + "<br>";
					}
					string email3Address = contact.ElectronicAddresses.Email3.EmailAddress;
					if (!string.IsNullOrEmpty(email3Address))
					{
						details = details + "<b>Email3_EmailAddress : </b>" + WebUtility.HtmlEncode(email3Address) + "<br>";
					}
					string assistantTelephoneNumber = contact.Telephones.AssistantTelephoneNumber;
					if (!string.IsNullOrEmpty(assistantTelephoneNumber))
					{
						details = details + "<b>AssistantTelephoneNumber : </b>" + WebUtility.HtmlEncode(assistantTelephoneNumber) + "<br>";
					}
					string business2TelephoneNumber = contact.Telephones.Business2TelephoneNumber;
					if (!string.IsNullOrEmpty(business2TelephoneNumber))
					{
						details = details + "<b>Business2TelephoneNumber : </b>" + WebUtility.HtmlEncode(business2TelephoneNumber) + "<br>";
					}
					string businessTelephoneNumber = contact.Telephones.BusinessTelephoneNumber;
					if (!string.IsNullOrEmpty(businessTelephoneNumber))
					{
						details = details + "<b>BusinessTelephoneNumber : </b>" + WebUtility.HtmlEncode(businessTelephoneNumber) + "<br>";
					}
					string callbackTelephoneNumber = contact.Telephones.CallbackTelephoneNumber;
					if (!string.IsNullOrEmpty(callbackTelephoneNumber))
					{
						details = details + "<b>CallbackTelephoneNumber : </b>" + WebUtility.HtmlEncode(callbackTelephoneNumber) + "<br>";
					}
					// The home and business fax numbers come from ElectronicAddresses, not
					// Telephones, but they are shown among the telephone lines.
					string homeFaxNumber = contact.ElectronicAddresses.HomeFax.FaxNumber;
					if (!string.IsNullOrEmpty(homeFaxNumber))
					{
						details = details + "<b>HomeFax_FaxNumber : </b>" + WebUtility.HtmlEncode(homeFaxNumber) + "<br>";
					}
					string businessFaxNumber = contact.ElectronicAddresses.BusinessFax.FaxNumber;
					if (!string.IsNullOrEmpty(businessFaxNumber))
					{
						details = details + "<b>BusinessFax_FaxNumber : </b>" + WebUtility.HtmlEncode(businessFaxNumber) + "<br>";
					}
					string carTelephoneNumber = contact.Telephones.CarTelephoneNumber;
					if (!string.IsNullOrEmpty(carTelephoneNumber))
					{
						details = details + "<b>CarTelephoneNumber : </b>" + WebUtility.HtmlEncode(carTelephoneNumber) + "<br>";
					}
					string companyMainTelephoneNumber = contact.Telephones.CompanyMainTelephoneNumber;
					if (!string.IsNullOrEmpty(companyMainTelephoneNumber))
					{
						details = details + "<b>CompanyMainTelephoneNumber : </b>" + WebUtility.HtmlEncode(companyMainTelephoneNumber) + "<br>";
					}
					string home2TelephoneNumber = contact.Telephones.Home2TelephoneNumber;
					if (!string.IsNullOrEmpty(home2TelephoneNumber))
					{
						details = details + "<b>Home2TelephoneNumber : </b>" + WebUtility.HtmlEncode(home2TelephoneNumber) + "<br>";
					}
					string homeTelephoneNumber = contact.Telephones.HomeTelephoneNumber;
					if (!string.IsNullOrEmpty(homeTelephoneNumber))
					{
						details = details + "<b>HomeTelephoneNumber : </b>" + WebUtility.HtmlEncode(homeTelephoneNumber) + "<br>";
					}
					string isdnNumber = contact.Telephones.IsdnNumber;
					if (!string.IsNullOrEmpty(isdnNumber))
					{
						details = details + "<b>IsdnNumber : </b>" + WebUtility.HtmlEncode(isdnNumber) + "<br>";
					}
					string mobileTelephoneNumber = contact.Telephones.MobileTelephoneNumber;
					if (!string.IsNullOrEmpty(mobileTelephoneNumber))
					{
						details = details + "<b>MobileTelephoneNumber : </b>" + WebUtility.HtmlEncode(mobileTelephoneNumber) + "<br>";
					}
					string otherTelephoneNumber = contact.Telephones.OtherTelephoneNumber;
					if (!string.IsNullOrEmpty(otherTelephoneNumber))
					{
						details = details + "<b>OtherTelephoneNumber : </b>" + WebUtility.HtmlEncode(otherTelephoneNumber) + "<br>";
					}
					string pagerTelephoneNumber = contact.Telephones.PagerTelephoneNumber;
					if (!string.IsNullOrEmpty(pagerTelephoneNumber))
					{
						details = details + "<b>PagerTelephoneNumber : </b>" + WebUtility.HtmlEncode(pagerTelephoneNumber) + "<br>";
					}
					string primaryTelephoneNumber = contact.Telephones.PrimaryTelephoneNumber;
					if (!string.IsNullOrEmpty(primaryTelephoneNumber))
					{
						details = details + "<b>PrimaryTelephoneNumber : </b>" + WebUtility.HtmlEncode(primaryTelephoneNumber) + "<br>";
					}
					string radioTelephoneNumber = contact.Telephones.RadioTelephoneNumber;
					if (!string.IsNullOrEmpty(radioTelephoneNumber))
					{
						details = details + "<b>RadioTelephoneNumber : </b>" + WebUtility.HtmlEncode(radioTelephoneNumber) + "<br>";
					}
					string telexNumber = contact.Telephones.TelexNumber;
					if (!string.IsNullOrEmpty(telexNumber))
					{
						details = details + "<b>TelexNumber : </b>" + WebUtility.HtmlEncode(telexNumber) + "<br>";
					}
					string ttyTddPhoneNumber = contact.Telephones.TtyTddPhoneNumber;
					if (!string.IsNullOrEmpty(ttyTddPhoneNumber))
					{
						details = details + "<b>TtyTddPhoneNumber : </b>" + WebUtility.HtmlEncode(ttyTddPhoneNumber) + "<br>";
					}
					string initials = contact.NameInfo.Initials;
					if (!string.IsNullOrEmpty(initials))
					{
						details = details + "<b>Initials : </b>" + WebUtility.HtmlEncode(initials) + "<br>";
					}
					string nickname = contact.NameInfo.Nickname;
					if (!string.IsNullOrEmpty(nickname))
					{
						details = details + "<b>Nickname : </b>" + WebUtility.HtmlEncode(nickname) + "<br>";
					}
					string givenName = contact.NameInfo.GivenName;
					if (!string.IsNullOrEmpty(givenName))
					{
						// GivenName, MiddleName and Surname are shown under the labels First Name,
						// Middle Name and Last Name, and they come after all other contact fields.
						details = details + "<b>First Name : </b>" + WebUtility.HtmlEncode(givenName) + "<br>";
					}
					string middleName = contact.NameInfo.MiddleName;
					if (!string.IsNullOrEmpty(middleName))
					{
						details = details + "<b>Middle Name : </b>" + WebUtility.HtmlEncode(middleName) + "<br>";
					}
					string surname = contact.NameInfo.Surname;
					if (!string.IsNullOrEmpty(surname))
					{
						details = details + "<b>Last Name : </b>" + WebUtility.HtmlEncode(surname) + "<br>";
					}
					// The path is built by plain concatenation, so tempPath must end with a
					// directory separator for left.html to land inside the temp folder.
					string leftPath = tempPath + "left.html";
					if (File.Exists(leftPath))
					{
						File.Delete(leftPath);
					}
					// Encoding.UTF8 writes a byte-order mark, which lets the browser detect the
					// fragment's encoding even though it has no meta tag.
					using (StreamWriter streamWriter = new StreamWriter(leftPath, false, System.Text.Encoding.UTF8))
					{
						streamWriter.Write(details);
						streamWriter.Close();
					}
					string mainPath = "";
					// The frameset splits the page into a details column taking 50% and a body
					// column taking the rest. Both frame sources are raw file-system paths
					// inserted into the attributes as they are.
					string frameset = "<frameset cols=\"50%,*\">";
					frameset = frameset + "<frame src=\"" + leftPath + "\">";
					frameset = frameset + "<frame src=\"" + bodyPath + "\">";
					frameset += "</frameset>";
					// If writing main.html fails, the error is swallowed and the file does not
					// exist. The check below then fails, and the contact branch ends without
					// navigating, so the browser keeps the earlier page.
					try
					{
						mainPath = tempPath + "main.html";
						if (File.Exists(mainPath))
						{
							File.Delete(mainPath);
						}
						using (StreamWriter streamWriter = new StreamWriter(mainPath, false, System.Text.Encoding.UTF8))
						{
							streamWriter.Write(frameset);
							streamWriter.Close();
						}
					}
					catch
					{
					}
					if (mainPath != "" && File.Exists(mainPath))
					{
						// A Uri built from an absolute path becomes a file URI. The return ends
						// the method once the framed page is shown.
						webBrowser1.Url = new Uri(mainPath);
						return;
					}
				}
				else
				{
					// Appointments use the same two-frame layout as contacts. Their details pane
					// holds the start and end dates and, when present, the location and subject.
					if (message.MessageClass.ToLower().Contains("appointment"))
					{
						string details = "";
						MapiCalendar mapiCalendar = (MapiCalendar)message.ToMapiMessageItem();
						// The dates are formatted by ToString and inserted without HTML encoding,
						// unlike the text fields, which are encoded.
						string startDate = mapiCalendar.StartDate.ToString();
						if (!string.IsNullOrEmpty(startDate))
						{
							details = details + "<b>StartDate : </b>" + startDate + "<br>";
						}
						string endDate = mapiCalendar.EndDate.ToString();
						if (!string.IsNullOrEmpty(endDate))
						{
							details = details + "<b>EndDate : </b>" + endDate + "<br>";
						}
						// Location and Subject are checked for null before the empty-string check.
						// Only non-empty values get a line.
						if (mapiCalendar.Location != null)
						{
							string location = mapiCalendar.Location;
							if (!string.IsNullOrEmpty(location))
							{
								details = details + "<b>Location : </b>" + WebUtility.HtmlEncode(location) + "<br>";
							}
						}
						if (mapiCalendar.Subject != null)
						{
							string calendarSubject = mapiCalendar.Subject;
							if (!string.IsNullOrEmpty(calendarSubject))
							{
								details = details + "<b>Subject : </b>" + WebUtility.HtmlEncode(calendarSubject) + "<br>";
							}
						}
						// This writes the same left.html and main.html files as the contact
						// branch, so each preview overwrites the files of the previous one.
						string leftPath = tempPath + "left.html";
						if (File.Exists(leftPath))
						{
							File.Delete(leftPath);
						}
						using (StreamWriter streamWriter = new StreamWriter(leftPath, false, System.Text.Encoding.UTF8))
						{
							streamWriter.Write(details);
							streamWriter.Close();
						}
						string mainPath = "";
						string frameset = "<frameset cols=\"50%,*\">";
						frameset = frameset + "<frame src=\"" + leftPath + "\">";
						frameset = frameset + "<frame src=\"" + bodyPath + "\">";
						frameset += "</frameset>";
						try
						{
							mainPath = tempPath + "main.html";
							if (File.Exists(mainPath))
							{
								File.Delete(mainPath);
							}
							using (StreamWriter streamWriter = new StreamWriter(mainPath, false, System.Text.Encoding.UTF8))
							{
								streamWriter.Write(frameset);
								streamWriter.Close();
							}
						}
						catch
						{
						}
						if (mainPath != "" && File.Exists(mainPath))
						{
							webBrowser1.Url = new Uri(mainPath);
							return;
						}
					}
					else if (message.MessageClass.ToLower().Contains("task"))
					{
						string details = "";
						// The cast throws an InvalidCastException if the converted item is not a
						// MapiTask. The details pane lists start date, due date and subject.
						MapiTask mapiTask = (MapiTask)message.ToMapiMessageItem();
						string startDate = mapiTask.StartDate.ToString();
						if (!string.IsNullOrEmpty(startDate))
						{
							details = details + "<b>StartDate : </b>" + startDate + "<br>";
						}
						string dueDate = mapiTask.DueDate.ToString();
						if (!string.IsNullOrEmpty(dueDate))
						{
							details = details + "<b>DueDate : </b>" + dueDate + "<br>";
						}
						if (mapiTask.Subject != null)
						{
							string taskSubject = mapiTask.Subject;
							if (!string.IsNullOrEmpty(taskSubject))
							{
								details = details + "<b>Subject : </b>" + WebUtility.HtmlEncode(taskSubject) + "<br>";
							}
						}
						// As in the other branches, the details fragment goes to left.html in the
						// temp folder and is framed beside the body file.
						string leftPath = tempPath + "left.html";
						if (File.Exists(leftPath))
						{
							File.Delete(leftPath);
						}
						using (StreamWriter streamWriter = new StreamWriter(leftPath, false, System.Text.Encoding.UTF8))
						{
							streamWriter.Write(details);
							streamWriter.Close();
						}
						string mainPath = "";
						string frameset = "<frameset cols=\"50%,*\">";
						frameset = frameset + "<frame src=\"" + leftPath + "\">";
						frameset = frameset + "<frame src=\"" + bodyPath + "\">";
						frameset += "</frameset>";
						try
						{
							mainPath = tempPath + "main.html";
							if (File.Exists(mainPath))
							{
								File.Delete(mainPath);
							}
							using (StreamWriter streamWriter = new StreamWriter(mainPath, false, System.Text.Encoding.UTF8))
							{
								streamWriter.Write(frameset);
								streamWriter.Close();
							}
						}
						catch
						{
						}
						// Navigation happens only if main.html was written. Otherwise the method
						// ends without changing the browser's page.
						if (mainPath != "" && File.Exists(mainPath))
						{
							webBrowser1.Url = new Uri(mainPath);
							return;
						}
					}
					else if (bodyPath != "" && File.Exists(bodyPath))
					{
						webBrowser1.Url = new Uri(bodyPath);
					}
				}
			}
		}
        /// <summary>
        /// Exits the application from the menu.
        /// </summary>
        private void exitToolStripMenuItem_Click(object sender, EventArgs e)
		{
			Application.Exit();
		}

		/// <summary>
		/// Toolbar counterpart of the Exit menu item.
		/// </summary>
		private void toolStripButton5_Click(object sender, EventArgs e)
		{
			Application.Exit();
		}

		/// <summary>
		/// Runs license registration and then reads software_status. On success, SoftwareAs becomes
		/// "Full" and "Demo" in the window title is replaced with "Register". Both the activate and
		/// buy buttons are then disabled. If _licenseLib is null, nothing happens.
		/// </summary>
		private void toolStripButton4_Click(object sender, EventArgs e)
		{
			if (_licenseLib != null)
			{
				_licenseLib.RegisterSoftware();
				if (_licenseLib.software_status)
				{
					SoftwareAs = "Full";
					string text = Text;
					text = text.Replace("Demo", "Register");
					Text = text;
					toolStripButtonActivateNow.Enabled = false;
					toolStripButtonBuyNow.Enabled = false;
				}
			}
		}

		/// <summary>
		/// Does nothing when the tree has no nodes or no source files are loaded. Otherwise it
		/// opens ExportData as a modal dialog. The dialog receives the form's collections and tree
		/// by reference, so changes it makes to them are visible here afterwards.
		/// </summary>
		private void toolStripButton2_Click(object sender, EventArgs e)
		{
			if (treeView1.Nodes.Count == 0)
			{
				return;
			}
			if (sourceFileListData.Count > 0)
			{
				ExportData exportData = new ExportData
				{
					StartPosition = FormStartPosition.CenterParent,
					tempPath = tempPath,
                    treeView = treeView1,
					pd = pd,
					SoftwareAs = SoftwareAs,
					sourceFileListData = sourceFileListData,
					FolderList = FolderList,
					sqldata = sqldata,
					nscnList = nscnList
				};
				exportData.FormClosed += delegate (object _, FormClosedEventArgs arg)
				{
				};
				exportData.ShowDialog();
			}
		}

		/// <summary>
		/// Forwards to the Open menu handler with null arguments, so that handler must not depend
		/// on sender or e.
		/// </summary>
		private void toolStripButton1_Click(object sender, EventArgs e)
		{
			openToolStripMenuItem_Click(null, null);
		}

		private void progressBar1_Click(object sender, EventArgs e)
		{
		}

		/// <summary>
		/// Opens the buy page only when the buy URL is non-empty. The menu handlers below pass
		/// their URLs without this check.
		/// </summary>
		private void toolStripButton3_Click(object sender, EventArgs e)
		{
			if (pd.pd_buyurl != "")
			{
				// Mono (Debian) no longer hands a URL to the desktop itself, so xdg-open (xdg-utils) is named for the links.
				Process.Start("xdg-open", pd.pd_buyurl);
			}
		}

		/// <summary>
		/// Opens the help URL with xdg-open.
		/// </summary>
		private void softwareHelpToolStripMenuItem_Click(object sender, EventArgs e)
		{
			Process.Start("xdg-open", pd.pd_helpurl);
		}

		/// <summary>
		/// Opens the buy URL with xdg-open, with no check for an empty value.
		/// </summary>
		private void orderNowToolStripMenuItem_Click(object sender, EventArgs e)
		{
			Process.Start("xdg-open", pd.pd_buyurl);
		}

		/// <summary>
		/// Opens the about URL with xdg-open.
		/// </summary>
		private void aboutUsToolStripMenuItem_Click(object sender, EventArgs e)
		{
			Process.Start("xdg-open", pd.pd_about_url);
		}

		/// <summary>
		/// Forwards to the export toolbar handler, so the same empty-tree and empty-file-list
		/// checks apply.
		/// </summary>
		private void exportMailboxToolStripMenuItem_Click(object sender, EventArgs e)
		{
			toolStripButton2_Click(null, null);
		}

		/// <summary>
		/// Same registration flow as the toolbar button, except the activate and buy buttons stay
		/// enabled after success.
		/// </summary>
		private void activateSoftwareToolStripMenuItem_Click(object sender, EventArgs e)
		{
			if (_licenseLib != null)
			{
				_licenseLib.RegisterSoftware();
				if (_licenseLib.software_status)
				{
					SoftwareAs = "Full";
					string text = Text;
					text = text.Replace("Demo", "Register");
					Text = text;
				}
			}
		}

		/// <summary>
		/// Counts checked leaf nodes at any depth. A node with children is never counted itself,
		/// only through its descendants. For example, a root with checked leaf A, unchecked leaf B,
		/// and child C containing checked leaf D gives 2. A null collection gives 0.
		/// </summary>
		private int TreeviewCountCheckedNodes(TreeNodeCollection treeNodeCollection)
		{
			int count = 0;
			if (treeNodeCollection != null)
			{
				foreach (TreeNode treeNode in treeNodeCollection)
				{
					if (treeNode.Nodes.Count == 0 && treeNode.Checked)
					{
						count++;
					}
					else if (treeNode.Nodes.Count > 0)
					{
						count += TreeviewCountCheckedNodes(treeNode.Nodes);
					}
				}
			}
			return count;
		}

		/// <summary>
		/// Starts Office 365 migration. With no EWS service yet, it first shows the login dialog
		/// modally. Because ShowDialog blocks, the fields copied in the dialog's FormClosed handler
		/// are already set when the check below runs. If a service already exists, the login step
		/// is skipped and the existing session is reused.
		/// </summary>
		private void toolStripButton6_Click(object sender, EventArgs e)
		{
			if (exservices == null)
			{
				EWS_Office365Login ewsLoginFrm = null;
				if (ewsLoginFrm == null)
				{
                    ewsLoginFrm = new EWS_Office365Login();
					ewsLoginFrm.isOffice365 = true;
					ewsLoginFrm._access_paramiter = _access_paramiter;
					ewsLoginFrm.StartPosition = FormStartPosition.CenterScreen;
					ewsLoginFrm.FormClosed += delegate (object _, FormClosedEventArgs arg)
					{
						if (ewsLoginFrm != null)
						{
							// The login form's results overwrite the form's fields whenever it
							// closes. Later steps rely only on connecting_thread and exservices to
							// decide whether login succeeded.
							exservices = ewsLoginFrm.exservices;
							MailBoxList = ewsLoginFrm.MailBoxList;
							usertype = ewsLoginFrm.usertype;
							_access_paramiter = ewsLoginFrm._access_paramiter;
							defaultusername = ewsLoginFrm.username;
							connecting_thread = ewsLoginFrm.connecting_thread;
						}
						ewsLoginFrm = null;
					};
                    ewsLoginFrm.ShowDialog();
				}
			}
			// The migration dialog opens only when the login reported a connection and produced a
			// service. Otherwise the click does nothing more.
			if (connecting_thread && exservices != null)
			{
				MigrateToOffice365 migrateToOffice365 = null;
				if (migrateToOffice365 == null)
				{
					// The migration dialog gets the same temp folder, tree and data collections as
					// the export dialog, together with the EWS session, mailbox list and user
					// details from login.
					migrateToOffice365 = new MigrateToOffice365();
					migrateToOffice365.StartPosition = FormStartPosition.CenterParent;
					migrateToOffice365.tempPath = tempPath;
					migrateToOffice365.sourceFileListData = sourceFileListData;
					migrateToOffice365.treeView = treeView1;
					migrateToOffice365.pd = pd;
					migrateToOffice365.exservices = exservices;
					migrateToOffice365._access_paramiter = _access_paramiter;
					migrateToOffice365.MailBoxList = MailBoxList;
					migrateToOffice365.usertype = usertype;
					migrateToOffice365.defaultusername = defaultusername;
					migrateToOffice365.connecting_thread = connecting_thread;
					migrateToOffice365.SoftwareAs = SoftwareAs;
					migrateToOffice365.treeView = treeView1;
					migrateToOffice365.FolderList = FolderList;
					migrateToOffice365.sqldata = sqldata;
					migrateToOffice365.nscnList = nscnList;
					// The handler clears the local reference once the dialog closes.
					migrateToOffice365.FormClosed += delegate (object _, FormClosedEventArgs arg)
					{
						migrateToOffice365 = null;
					};
					migrateToOffice365.ShowDialog();
				}
			}
		}

        /// <summary>
        /// Shows the about box modally, centered on the main form, passing it the form's SoftwareAs
        /// value.
        /// </summary>
        private void aboutToolStripMenuItem_Click(object sender, EventArgs e)
        {
            AboutBox1 tempFrm = new AboutBox1
            {
                StartPosition = FormStartPosition.CenterParent,
                pd = pd,
                lc = lc,
                SoftwareAs = SoftwareAs
            };
            tempFrm.FormClosed += delegate (object _, FormClosedEventArgs arg)
            {
            };
            tempFrm.ShowDialog();
        }
    }
}
