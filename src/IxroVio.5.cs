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
		private void MessagePreView(clsMessageHeader tempobj)
		{
			textBoxszFrom.Text = tempobj.szFrom;
			textBoxszSubject.Text = tempobj.szSubject;
			textBoxszDate.Text = tempobj.szDate;
			textBoxszTo.Text = tempobj.szTO;
			textBoxszCc.Text = tempobj.szCC;
			NotesViewEntry viewEntry = tempobj.viewEntry;
			MapiMessage tempobj2 = notesMailItems.CreateMapiMessage(viewEntry);
			listView1.Items.Clear();
			if (tempobj2 != null)
			{
				string text = "";
				string text2 = "";
				string text3 = "";
				string text4 = "";
				text4 = tempobj2.SenderName;
				if (tempobj2.SenderEmailAddress != "" && tempobj2.SenderEmailAddress != null)
				{
					text4 = text4 + "<" + tempobj2.SenderEmailAddress + ">";
				}
				string subject = tempobj2.Subject;
				try
				{
					foreach (MapiRecipient mapiRecipient in tempobj2.Recipients)
					{
						if (mapiRecipient.RecipientType == MapiRecipientType.MAPI_TO)
						{
							text = text + mapiRecipient.DisplayName + "<" + mapiRecipient.EmailAddress + ">,";
						}
						if (mapiRecipient.RecipientType == MapiRecipientType.MAPI_CC)
						{
							text2 = text2 + mapiRecipient.DisplayName + "<" + mapiRecipient.EmailAddress + ">,";
						}
						if (mapiRecipient.RecipientType == MapiRecipientType.MAPI_BCC)
						{
							text3 = text3 + mapiRecipient.DisplayName + "<" + mapiRecipient.EmailAddress + ">,";
						}
					}
				}
				catch
				{
				}
				attachmentList = new List<string>();
				if (tempobj2.Attachments.Count > 0)
				{
					foreach (MapiAttachment mapiAttachment in tempobj2.Attachments)
					{
						try
						{
							string text5 = mapiAttachment.FileName;
							if (string.IsNullOrEmpty(text5))
							{
								text5 = mapiAttachment.LongFileName;
							}
							if (string.IsNullOrEmpty(text5))
							{
								text5 = mapiAttachment.DisplayName;
							}
							if (!string.IsNullOrEmpty(text5))
							{
								text5 = Path.GetFileName(text5);
							}
							if (string.IsNullOrEmpty(text5) || text5 == "." || text5 == "..")
							{
								text5 = "unknown";
							}
							string text6 = IxroVio.PathCombine(tempPath, text5);
							IxroVio.ByteArrayToFile(text6, mapiAttachment.BinaryData);
							listView1.Items.Add(text5, _iconListManager.AddFileIcon(text6));
							attachmentList.Add(text6);
						}
						catch (Exception ex)
						{
							MessageBox.Show(ex.Message.ToString());
						}
					}
				}
				string text7 = tempPath;
				if (tempobj2.BodyType == BodyContentType.Html)
				{
					text7 = IxroVio.PathCombine(text7, "temp.html");
					string contents = "<meta http-equiv='Content-Type' content='text/html;charset=UTF-8'>" + tempobj2.BodyHtml;
					File.WriteAllText(text7, contents);
				}
				else if (tempobj2.BodyType == BodyContentType.PlainText)
				{
					text7 = IxroVio.PathCombine(text7, "temp.txt");
					File.WriteAllText(text7, tempobj2.Body);
				}
				else
				{
					text7 = IxroVio.PathCombine(text7, "temp.html");
					string contents2 = "<meta http-equiv='Content-Type' content='text/html;charset=UTF-8'>" + IxroVio.HTMLFromRtf(tempobj2.BodyRtf);
					File.WriteAllText(text7, contents2);
				}
				if (tempobj2.MessageClass.ToLower().Contains("contact"))
				{
					string text8 = "";
					MapiContact mapiContact = new MapiContact();
					MapiContact mapiContact2 = (MapiContact)tempobj2.ToMapiMessageItem();
					string displayName = mapiContact2.NameInfo.DisplayName;
					if (!string.IsNullOrEmpty(displayName))
					{
						text8 = text8 + "<b>DisplayName : </b>" + WebUtility.HtmlEncode(displayName) + "<br>";
					}
					string companyName = mapiContact2.ProfessionalInfo.CompanyName;
					if (!string.IsNullOrEmpty(companyName))
					{
						text8 = text8 + "<b>CompanyName : </b>" + WebUtility.HtmlEncode(companyName) + "<br>";
					}
					string departmentName = mapiContact2.ProfessionalInfo.DepartmentName;
					if (!string.IsNullOrEmpty(departmentName))
					{
						text8 = text8 + "<b>DepartmentName : </b>" + WebUtility.HtmlEncode(departmentName) + "<br>";
					}
					string managerName = mapiContact2.ProfessionalInfo.ManagerName;
					if (!string.IsNullOrEmpty(managerName))
					{
						text8 = text8 + "<b>ManagerName : </b>" + WebUtility.HtmlEncode(managerName) + "<br>";
					}
					string officeLocation = mapiContact2.ProfessionalInfo.OfficeLocation;
					if (!string.IsNullOrEmpty(officeLocation))
					{
						text8 = text8 + "<b>OfficeLocation : </b>" + WebUtility.HtmlEncode(officeLocation) + "<br>";
					}
					string profession = mapiContact2.ProfessionalInfo.Profession;
					if (!string.IsNullOrEmpty(profession))
					{
						text8 = text8 + "<b>Profession : </b>" + WebUtility.HtmlEncode(profession) + "<br>";
					}
					string title = mapiContact2.ProfessionalInfo.Title;
					if (!string.IsNullOrEmpty(title))
					{
						text8 = text8 + "<b>Title : </b>" + WebUtility.HtmlEncode(title) + "<br>";
					}
					string assistant = mapiContact2.ProfessionalInfo.Assistant;
					if (!string.IsNullOrEmpty(assistant))
					{
						text8 = text8 + "<b>Assistant : </b>" + WebUtility.HtmlEncode(assistant) + "<br>";
					}
					string personalHomePage = mapiContact2.PersonalInfo.PersonalHomePage;
					if (!string.IsNullOrEmpty(personalHomePage))
					{
						text8 = text8 + "<b>PersonalHomePage : </b>" + WebUtility.HtmlEncode(personalHomePage) + "<br>";
					}
					string businessHomePage = mapiContact2.PersonalInfo.BusinessHomePage;
					if (!string.IsNullOrEmpty(businessHomePage))
					{
						text8 = text8 + "<b>BusinessHomePage : </b>" + WebUtility.HtmlEncode(businessHomePage) + "<br>";
					}
					string spouseName = mapiContact2.PersonalInfo.SpouseName;
					if (!string.IsNullOrEmpty(spouseName))
					{
						text8 = text8 + "<b>SpouseName : </b>" + WebUtility.HtmlEncode(spouseName) + "<br>";
					}
					string text9 = mapiContact2.PhysicalAddresses.HomeAddress.Address;
					if (!string.IsNullOrEmpty(text9))
					{
						text9 = text9.Replace("\r\n, \r\n", "");
						if (!string.IsNullOrEmpty(text9))
						{
							text8 = text8 + "<b>HomeAddress_Address : </b>" + WebUtility.HtmlEncode(text9) + "<br>";
						}
					}
					string city = mapiContact2.PhysicalAddresses.HomeAddress.City;
					if (!string.IsNullOrEmpty(city))
					{
						text8 = text8 + "<b>HomeAddress_City : </b>" + WebUtility.HtmlEncode(city) + "<br>";
					}
					string country = mapiContact2.PhysicalAddresses.HomeAddress.Country;
					if (!string.IsNullOrEmpty(country))
					{
						text8 = text8 + "<b>HomeAddress_Country : </b>" + WebUtility.HtmlEncode(country) + "<br>";
					}
					string countryCode = mapiContact2.PhysicalAddresses.HomeAddress.CountryCode;
					if (!string.IsNullOrEmpty(countryCode))
					{
						text8 = text8 + "<b>HomeAddress_CountryCode : </b>" + WebUtility.HtmlEncode(countryCode) + "<br>";
					}
					string postalCode = mapiContact2.PhysicalAddresses.HomeAddress.PostalCode;
					if (!string.IsNullOrEmpty(postalCode))
					{
						text8 = text8 + "<b>HomeAddress_PostalCode : </b>" + WebUtility.HtmlEncode(postalCode) + "<br>";
					}
					string postOfficeBox = mapiContact2.PhysicalAddresses.HomeAddress.PostOfficeBox;
					if (!string.IsNullOrEmpty(postOfficeBox))
					{
						text8 = text8 + "<b>HomeAddress_PostOfficeBox : </b>" + WebUtility.HtmlEncode(postOfficeBox) + "<br>";
					}
					string stateOrProvince = mapiContact2.PhysicalAddresses.HomeAddress.StateOrProvince;
					if (!string.IsNullOrEmpty(stateOrProvince))
					{
						text8 = text8 + "<b>HomeAddress_StateOrProvince : </b>" + WebUtility.HtmlEncode(stateOrProvince) + "<br>";
					}
					string street = mapiContact2.PhysicalAddresses.HomeAddress.Street;
					if (!string.IsNullOrEmpty(street))
					{
						text8 = text8 + "<b>HomeAddress_Street : </b>" + WebUtility.HtmlEncode(street) + "<br>";
					}
					string text10 = mapiContact2.PhysicalAddresses.WorkAddress.Address;
					if (!string.IsNullOrEmpty(text10))
					{
						text10 = text10.Replace("\r\n, \r\n", "");
						if (!string.IsNullOrEmpty(text10))
						{
							text8 = text8 + "<b>WorkAddress_Address : </b>" + WebUtility.HtmlEncode(text10) + "<br>";
						}
					}
					string city2 = mapiContact2.PhysicalAddresses.WorkAddress.City;
					if (!string.IsNullOrEmpty(city2))
					{
						text8 = text8 + "<b>WorkAddress_City : </b>" + WebUtility.HtmlEncode(city2) + "<br>";
					}
					string country2 = mapiContact2.PhysicalAddresses.WorkAddress.Country;
					if (!string.IsNullOrEmpty(country2))
					{
						text8 = text8 + "<b>WorkAddress_Country : </b>" + WebUtility.HtmlEncode(country2) + "<br>";
					}
					string countryCode2 = mapiContact2.PhysicalAddresses.WorkAddress.CountryCode;
					if (!string.IsNullOrEmpty(countryCode2))
					{
						text8 = text8 + "<b>WorkAddress_CountryCode : </b>" + WebUtility.HtmlEncode(countryCode2) + "<br>";
					}
					string postalCode2 = mapiContact2.PhysicalAddresses.WorkAddress.PostalCode;
					if (!string.IsNullOrEmpty(postalCode2))
					{
						text8 = text8 + "<b>WorkAddress_PostalCode : </b>" + WebUtility.HtmlEncode(postalCode2) + "<br>";
					}
					string postOfficeBox2 = mapiContact2.PhysicalAddresses.WorkAddress.PostOfficeBox;
					if (!string.IsNullOrEmpty(postOfficeBox2))
					{
						text8 = text8 + "<b>WorkAddress_PostOfficeBox : </b>" + WebUtility.HtmlEncode(postOfficeBox2) + "<br>";
					}
					string stateOrProvince2 = mapiContact2.PhysicalAddresses.WorkAddress.StateOrProvince;
					if (!string.IsNullOrEmpty(stateOrProvince2))
					{
						text8 = text8 + "<b>WorkAddress_StateOrProvince : </b>" + WebUtility.HtmlEncode(stateOrProvince2) + "<br>";
					}
					string street2 = mapiContact2.PhysicalAddresses.WorkAddress.Street;
					if (!string.IsNullOrEmpty(street2))
					{
						text8 = text8 + "<b>WorkAddress_Street : </b>" + WebUtility.HtmlEncode(street2) + "<br>";
					}
					string text11 = mapiContact2.PhysicalAddresses.OtherAddress.Address;
					if (!string.IsNullOrEmpty(text11))
					{
						text11 = text11.Replace("\r\n, \r\n", "");
						if (!string.IsNullOrEmpty(text11))
						{
							text8 = text8 + "<b>OtherAddress_Address : </b>" + WebUtility.HtmlEncode(text11) + "<br>";
						}
					}
					string city3 = mapiContact2.PhysicalAddresses.OtherAddress.City;
					if (!string.IsNullOrEmpty(city3))
					{
						text8 = text8 + "<b>OtherAddress_City : </b>" + WebUtility.HtmlEncode(city3) + "<br>";
					}
					string country3 = mapiContact2.PhysicalAddresses.OtherAddress.Country;
					if (!string.IsNullOrEmpty(country3))
					{
						text8 = text8 + "<b>OtherAddress_Country : </b>" + WebUtility.HtmlEncode(country3) + "<br>";
					}
					string countryCode3 = mapiContact2.PhysicalAddresses.OtherAddress.CountryCode;
					if (!string.IsNullOrEmpty(countryCode3))
					{
						text8 = text8 + "<b>OtherAddress_CountryCode : </b>" + WebUtility.HtmlEncode(countryCode3) + "<br>";
					}
					string postalCode3 = mapiContact2.PhysicalAddresses.OtherAddress.PostalCode;
					if (!string.IsNullOrEmpty(postalCode3))
					{
						text8 = text8 + "<b>OtherAddress_PostalCode : </b>" + WebUtility.HtmlEncode(postalCode3) + "<br>";
					}
					string postOfficeBox3 = mapiContact2.PhysicalAddresses.OtherAddress.PostOfficeBox;
					if (!string.IsNullOrEmpty(postOfficeBox3))
					{
						text8 = text8 + "<b>OtherAddress_PostOfficeBox : </b>" + WebUtility.HtmlEncode(postOfficeBox3) + "<br>";
					}
					string stateOrProvince3 = mapiContact2.PhysicalAddresses.OtherAddress.StateOrProvince;
					if (!string.IsNullOrEmpty(stateOrProvince3))
					{
						text8 = text8 + "<b>OtherAddress_StateOrProvince : </b>" + WebUtility.HtmlEncode(stateOrProvince3) + "<br>";
					}
					string street3 = mapiContact2.PhysicalAddresses.OtherAddress.Street;
					if (!string.IsNullOrEmpty(street3))
					{
						text8 = text8 + "<b>OtherAddress_Street : </b>" + WebUtility.HtmlEncode(street3) + "<br>";
					}
					string displayName2 = mapiContact2.ElectronicAddresses.Email1.DisplayName;
					if (!string.IsNullOrEmpty(displayName2))
					{
						text8 = text8 + "<b>Email1_DisplayName : </b>" + WebUtility.HtmlEncode(displayName2) + "<br>";
					}
					string emailAddress = mapiContact2.ElectronicAddresses.Email1.EmailAddress;
					if (!string.IsNullOrEmpty(emailAddress))
					{
						text8 = text8 + "<b>Email1_EmailAddress : </b>" + WebUtility.HtmlEncode(emailAddress) + "<br>";
					}
					string displayName3 = mapiContact2.ElectronicAddresses.Email2.DisplayName;
					if (!string.IsNullOrEmpty(displayName3))
					{
						text8 = text8 + "<b>Email2_DisplayName : </b>" + WebUtility.HtmlEncode(displayName3) + "<br>";
					}
					string emailAddress2 = mapiContact2.ElectronicAddresses.Email2.EmailAddress;
					if (!string.IsNullOrEmpty(emailAddress2))
					{
						text8 = text8 + "<b>Email2_EmailAddress : </b>" + WebUtility.HtmlEncode(emailAddress2) + "<br>";
					}
					string displayName4 = mapiContact2.ElectronicAddresses.Email3.DisplayName;
					if (!string.IsNullOrEmpty(displayName4))
					{
						text8 = text8 + "<b>Email3_DisplayName : </b>" + WebUtility.HtmlEncode(displayName4) + "<br>";
					}
					string emailAddress3 = mapiContact2.ElectronicAddresses.Email3.EmailAddress;
					if (!string.IsNullOrEmpty(emailAddress3))
					{
						text8 = text8 + "<b>Email3_EmailAddress : </b>" + WebUtility.HtmlEncode(emailAddress3) + "<br>";
					}
					string assistantTelephoneNumber = mapiContact2.Telephones.AssistantTelephoneNumber;
					if (!string.IsNullOrEmpty(assistantTelephoneNumber))
					{
						text8 = text8 + "<b>AssistantTelephoneNumber : </b>" + WebUtility.HtmlEncode(assistantTelephoneNumber) + "<br>";
					}
					string business2TelephoneNumber = mapiContact2.Telephones.Business2TelephoneNumber;
					if (!string.IsNullOrEmpty(business2TelephoneNumber))
					{
						text8 = text8 + "<b>Business2TelephoneNumber : </b>" + WebUtility.HtmlEncode(business2TelephoneNumber) + "<br>";
					}
					string businessTelephoneNumber = mapiContact2.Telephones.BusinessTelephoneNumber;
					if (!string.IsNullOrEmpty(businessTelephoneNumber))
					{
						text8 = text8 + "<b>BusinessTelephoneNumber : </b>" + WebUtility.HtmlEncode(businessTelephoneNumber) + "<br>";
					}
					string callbackTelephoneNumber = mapiContact2.Telephones.CallbackTelephoneNumber;
					if (!string.IsNullOrEmpty(callbackTelephoneNumber))
					{
						text8 = text8 + "<b>CallbackTelephoneNumber : </b>" + WebUtility.HtmlEncode(callbackTelephoneNumber) + "<br>";
					}
					string faxNumber = mapiContact2.ElectronicAddresses.HomeFax.FaxNumber;
					if (!string.IsNullOrEmpty(faxNumber))
					{
						text8 = text8 + "<b>HomeFax_FaxNumber : </b>" + WebUtility.HtmlEncode(faxNumber) + "<br>";
					}
					string faxNumber2 = mapiContact2.ElectronicAddresses.BusinessFax.FaxNumber;
					if (!string.IsNullOrEmpty(faxNumber2))
					{
						text8 = text8 + "<b>BusinessFax_FaxNumber : </b>" + WebUtility.HtmlEncode(faxNumber2) + "<br>";
					}
					string carTelephoneNumber = mapiContact2.Telephones.CarTelephoneNumber;
					if (!string.IsNullOrEmpty(carTelephoneNumber))
					{
						text8 = text8 + "<b>CarTelephoneNumber : </b>" + WebUtility.HtmlEncode(carTelephoneNumber) + "<br>";
					}
					string companyMainTelephoneNumber = mapiContact2.Telephones.CompanyMainTelephoneNumber;
					if (!string.IsNullOrEmpty(companyMainTelephoneNumber))
					{
						text8 = text8 + "<b>CompanyMainTelephoneNumber : </b>" + WebUtility.HtmlEncode(companyMainTelephoneNumber) + "<br>";
					}
					string home2TelephoneNumber = mapiContact2.Telephones.Home2TelephoneNumber;
					if (!string.IsNullOrEmpty(home2TelephoneNumber))
					{
						text8 = text8 + "<b>Home2TelephoneNumber : </b>" + WebUtility.HtmlEncode(home2TelephoneNumber) + "<br>";
					}
					string homeTelephoneNumber = mapiContact2.Telephones.HomeTelephoneNumber;
					if (!string.IsNullOrEmpty(homeTelephoneNumber))
					{
						text8 = text8 + "<b>HomeTelephoneNumber : </b>" + WebUtility.HtmlEncode(homeTelephoneNumber) + "<br>";
					}
					string isdnNumber = mapiContact2.Telephones.IsdnNumber;
					if (!string.IsNullOrEmpty(isdnNumber))
					{
						text8 = text8 + "<b>IsdnNumber : </b>" + WebUtility.HtmlEncode(isdnNumber) + "<br>";
					}
					string mobileTelephoneNumber = mapiContact2.Telephones.MobileTelephoneNumber;
					if (!string.IsNullOrEmpty(mobileTelephoneNumber))
					{
						text8 = text8 + "<b>MobileTelephoneNumber : </b>" + WebUtility.HtmlEncode(mobileTelephoneNumber) + "<br>";
					}
					string otherTelephoneNumber = mapiContact2.Telephones.OtherTelephoneNumber;
					if (!string.IsNullOrEmpty(otherTelephoneNumber))
					{
						text8 = text8 + "<b>OtherTelephoneNumber : </b>" + WebUtility.HtmlEncode(otherTelephoneNumber) + "<br>";
					}
					string pagerTelephoneNumber = mapiContact2.Telephones.PagerTelephoneNumber;
					if (!string.IsNullOrEmpty(pagerTelephoneNumber))
					{
						text8 = text8 + "<b>PagerTelephoneNumber : </b>" + WebUtility.HtmlEncode(pagerTelephoneNumber) + "<br>";
					}
					string primaryTelephoneNumber = mapiContact2.Telephones.PrimaryTelephoneNumber;
					if (!string.IsNullOrEmpty(primaryTelephoneNumber))
					{
						text8 = text8 + "<b>PrimaryTelephoneNumber : </b>" + WebUtility.HtmlEncode(primaryTelephoneNumber) + "<br>";
					}
					string radioTelephoneNumber = mapiContact2.Telephones.RadioTelephoneNumber;
					if (!string.IsNullOrEmpty(radioTelephoneNumber))
					{
						text8 = text8 + "<b>RadioTelephoneNumber : </b>" + WebUtility.HtmlEncode(radioTelephoneNumber) + "<br>";
					}
					string telexNumber = mapiContact2.Telephones.TelexNumber;
					if (!string.IsNullOrEmpty(telexNumber))
					{
						text8 = text8 + "<b>TelexNumber : </b>" + WebUtility.HtmlEncode(telexNumber) + "<br>";
					}
					string ttyTddPhoneNumber = mapiContact2.Telephones.TtyTddPhoneNumber;
					if (!string.IsNullOrEmpty(ttyTddPhoneNumber))
					{
						text8 = text8 + "<b>TtyTddPhoneNumber : </b>" + WebUtility.HtmlEncode(ttyTddPhoneNumber) + "<br>";
					}
					string initials = mapiContact2.NameInfo.Initials;
					if (!string.IsNullOrEmpty(initials))
					{
						text8 = text8 + "<b>Initials : </b>" + WebUtility.HtmlEncode(initials) + "<br>";
					}
					string nickname = mapiContact2.NameInfo.Nickname;
					if (!string.IsNullOrEmpty(nickname))
					{
						text8 = text8 + "<b>Nickname : </b>" + WebUtility.HtmlEncode(nickname) + "<br>";
					}
					string givenName = mapiContact2.NameInfo.GivenName;
					if (!string.IsNullOrEmpty(givenName))
					{
						text8 = text8 + "<b>First Name : </b>" + WebUtility.HtmlEncode(givenName) + "<br>";
					}
					string middleName = mapiContact2.NameInfo.MiddleName;
					if (!string.IsNullOrEmpty(middleName))
					{
						text8 = text8 + "<b>Middle Name : </b>" + WebUtility.HtmlEncode(middleName) + "<br>";
					}
					string surname = mapiContact2.NameInfo.Surname;
					if (!string.IsNullOrEmpty(surname))
					{
						text8 = text8 + "<b>Last Name : </b>" + WebUtility.HtmlEncode(surname) + "<br>";
					}
					string text12 = tempPath + "left.html";
					if (File.Exists(text12))
					{
						File.Delete(text12);
					}
					using (StreamWriter streamWriter = new StreamWriter(text12, false, System.Text.Encoding.UTF8))
					{
						streamWriter.Write(text8);
						streamWriter.Close();
					}
					string text13 = "";
					string text14 = "<frameset cols=\"50%,*\">";
					text14 = text14 + "<frame src=\"" + text12 + "\">";
					text14 = text14 + "<frame src=\"" + text7 + "\">";
					text14 += "</frameset>";
					try
					{
						text13 = tempPath + "main.html";
						if (File.Exists(text13))
						{
							File.Delete(text13);
						}
						using (StreamWriter streamWriter2 = new StreamWriter(text13, false, System.Text.Encoding.UTF8))
						{
							streamWriter2.Write(text14);
							streamWriter2.Close();
						}
					}
					catch
					{
					}
					if (text13 != "" && File.Exists(text13))
					{
						webBrowser1.Url = new Uri(text13);
						return;
					}
				}
				else
				{
					if (tempobj2.MessageClass.ToLower().Contains("appointment"))
					{
						string text15 = "";
						MapiCalendar mapiCalendar = new MapiCalendar();
						mapiCalendar = (MapiCalendar)tempobj2.ToMapiMessageItem();
						DateTime startDate = mapiCalendar.StartDate;
						startDate = mapiCalendar.StartDate;
						string text16 = startDate.ToString();
						if (!string.IsNullOrEmpty(text16))
						{
							text15 = text15 + "<b>StartDate : </b>" + text16 + "<br>";
						}
						startDate = mapiCalendar.EndDate;
						startDate = mapiCalendar.EndDate;
						string text17 = startDate.ToString();
						if (!string.IsNullOrEmpty(text17))
						{
							text15 = text15 + "<b>EndDate : </b>" + text17 + "<br>";
						}
						if (mapiCalendar.Location != null)
						{
							string text18 = mapiCalendar.Location;
							if (!string.IsNullOrEmpty(text18))
							{
								text15 = text15 + "<b>Location : </b>" + WebUtility.HtmlEncode(text18) + "<br>";
							}
						}
						if (mapiCalendar.Subject != null)
						{
							string text19 = mapiCalendar.Subject;
							if (!string.IsNullOrEmpty(text19))
							{
								text15 = text15 + "<b>Subject : </b>" + WebUtility.HtmlEncode(text19) + "<br>";
							}
						}
						string text20 = tempPath + "left.html";
						if (File.Exists(text20))
						{
							File.Delete(text20);
						}
						using (StreamWriter streamWriter3 = new StreamWriter(text20, false, System.Text.Encoding.UTF8))
						{
							streamWriter3.Write(text15);
							streamWriter3.Close();
						}
						string text21 = "";
						string text22 = "<frameset cols=\"50%,*\">";
						text22 = text22 + "<frame src=\"" + text20 + "\">";
						text22 = text22 + "<frame src=\"" + text7 + "\">";
						text22 += "</frameset>";
						try
						{
							text21 = tempPath + "main.html";
							if (File.Exists(text21))
							{
								File.Delete(text21);
							}
							using (StreamWriter streamWriter4 = new StreamWriter(text21, false, System.Text.Encoding.UTF8))
							{
								streamWriter4.Write(text22);
								streamWriter4.Close();
							}
						}
						catch
						{
						}
						if (text21 != "" && File.Exists(text21))
						{
							webBrowser1.Url = new Uri(text21);
							return;
						}
					}
					else if (tempobj2.MessageClass.ToLower().Contains("task"))
					{
						string text23 = "";
						MapiTask mapiTask = new MapiTask();
						mapiTask = (MapiTask)tempobj2.ToMapiMessageItem();
						DateTime startDate = mapiTask.StartDate;
						startDate = mapiTask.StartDate;
						string text24 = startDate.ToString();
						if (!string.IsNullOrEmpty(text24))
						{
							text23 = text23 + "<b>StartDate : </b>" + text24 + "<br>";
						}
						startDate = mapiTask.DueDate;
						startDate = mapiTask.DueDate;
						string text25 = startDate.ToString();
						if (!string.IsNullOrEmpty(text25))
						{
							text23 = text23 + "<b>DueDate : </b>" + text25 + "<br>";
						}
						if (mapiTask.Subject != null)
						{
							string text26 = mapiTask.Subject;
							if (!string.IsNullOrEmpty(text26))
							{
								text23 = text23 + "<b>Subject : </b>" + WebUtility.HtmlEncode(text26) + "<br>";
							}
						}
						string text27 = tempPath + "left.html";
						if (File.Exists(text27))
						{
							File.Delete(text27);
						}
						using (StreamWriter streamWriter5 = new StreamWriter(text27, false, System.Text.Encoding.UTF8))
						{
							streamWriter5.Write(text23);
							streamWriter5.Close();
						}
						string text28 = "";
						string text29 = "<frameset cols=\"50%,*\">";
						text29 = text29 + "<frame src=\"" + text27 + "\">";
						text29 = text29 + "<frame src=\"" + text7 + "\">";
						text29 += "</frameset>";
						try
						{
							text28 = tempPath + "main.html";
							if (File.Exists(text28))
							{
								File.Delete(text28);
							}
							using (StreamWriter streamWriter6 = new StreamWriter(text28, false, System.Text.Encoding.UTF8))
							{
								streamWriter6.Write(text29);
								streamWriter6.Close();
							}
						}
						catch
						{
						}
						if (text28 != "" && File.Exists(text28))
						{
							webBrowser1.Url = new Uri(text28);
							return;
						}
					}
					else if (text7 != "" && File.Exists(text7))
					{
						webBrowser1.Url = new Uri(text7);
					}
				}
			}
		}
        private void exitToolStripMenuItem_Click(object sender, EventArgs e)
		{
			Application.Exit();
		}

		private void toolStripButton5_Click(object sender, EventArgs e)
		{
			Application.Exit();
		}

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

		private void toolStripButton1_Click(object sender, EventArgs e)
		{
			openToolStripMenuItem_Click(null, null);
		}

		private void progressBar1_Click(object sender, EventArgs e)
		{
		}

		private void toolStripButton3_Click(object sender, EventArgs e)
		{
			if (pd.pd_buyurl != "")
			{
				// Mono (Debian) no longer hands a URL to the desktop itself, so xdg-open (xdg-utils) is named for the links.
				Process.Start("xdg-open", pd.pd_buyurl);
			}
		}

		private void softwareHelpToolStripMenuItem_Click(object sender, EventArgs e)
		{
			Process.Start("xdg-open", pd.pd_helpurl);
		}

		private void orderNowToolStripMenuItem_Click(object sender, EventArgs e)
		{
			Process.Start("xdg-open", pd.pd_buyurl);
		}

		private void aboutUsToolStripMenuItem_Click(object sender, EventArgs e)
		{
			Process.Start("xdg-open", pd.pd_about_url);
		}

		private void exportMailboxToolStripMenuItem_Click(object sender, EventArgs e)
		{
			toolStripButton2_Click(null, null);
		}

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

		private int TreeviewCountCheckedNodes(TreeNodeCollection treeNodeCollection)
		{
			int num = 0;
			if (treeNodeCollection != null)
			{
				foreach (object obj in treeNodeCollection)
				{
					TreeNode treeNode = (TreeNode)obj;
					if (treeNode.Nodes.Count == 0 && treeNode.Checked)
					{
						num++;
					}
					else if (treeNode.Nodes.Count > 0)
					{
						num += TreeviewCountCheckedNodes(treeNode.Nodes);
					}
				}
			}
			return num;
		}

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
			if (connecting_thread && exservices != null)
			{
				MigrateToOffice365 migrateToOffice365 = null;
				if (migrateToOffice365 == null)
				{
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
					migrateToOffice365.FormClosed += delegate (object _, FormClosedEventArgs arg)
					{
						migrateToOffice365 = null;
					};
					migrateToOffice365.ShowDialog();
				}
			}
		}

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
