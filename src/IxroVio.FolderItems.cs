/*
 * Part of the main form that maps mail folders to tree icons and message types, cleans up text,
 * and loads a selected tree folder into fastObjectListView1. Selecting a tree node resolves the
 * source by the root node's text and the folder by the node itself, storing them in CurrentSource,
 * currentFolderInfo and foldername. LoadSelectFolderData then runs on a pool thread behind a modal
 * ProgressWindow. It reads the Notes view of that folder and turns each entry into a MapiMessage
 * and a clsMessageHeader. LoadSelectFolderNSFData picks an extractor by folder name instead, and
 * ExtractTask and ExtractCalendar fill maillist and the list view with MailLinkList rows.
 * Attachments are saved under AttachmentTempPath plus the row number.
 */
namespace IxroVio
{
	using System;
	using System.IO;
	using System.Linq;
	using BrightIdeasSoftware;
	using System.Collections.Generic;
	using System.Windows.Forms;
	using System.Reflection;
	using System.Text.RegularExpressions;
	using System.IO.Compression;
	using Microsoft.Exchange.WebServices.Data;
	using System.Security.Principal;
	using System.Security.AccessControl;
	using Microsoft.Identity.Client;
	using System.Net.NetworkInformation;
	using Microsoft.Win32;
	using System.Threading;
	using System.ComponentModel;
	using Aspose.Email.Mapi;
	using System.Security.Policy;
	using System.Security.Cryptography;
	using System.Threading.Tasks;
	using Aspose.Email;
	using Notes = Domino;
	using vsoftware_comman_api;

	public partial class IxroVio : Form
	{
		/// <summary>
		/// Picks a tree icon index, testing folder names before folder classes, so the first
		/// matching branch wins. For example, "Inbox" with class "IPF.Appointment" gives 2, while
		/// "Archive" with class "IPF.Contact" gives 4. Names and classes that match nothing fall
		/// through to 0. FolderClass must not be null once the name checks fail, because Contains
		/// is called on it.
		/// </summary>
		private int GetImageIndex(string FolderName, String FolderClass)
		{
			int nIndex = 0;
			if (FolderName == "Trash" || FolderName == "Deleted Items")
			{
				nIndex = 5;
			}
			else if (FolderName == "Sent" || FolderName == "Sent Items")
			{
				nIndex = 12;
			}
			else if (FolderName == "Meetings By Category")
			{
				nIndex = 3;
			}
			else if (FolderName == "JunkMail")
			{
				nIndex = 8;
			}
			else if (FolderName == "Inbox")
			{
				nIndex = 2;
			}
			else if (FolderName == "Follow-Up")
			{
				nIndex = 10;
			}
			else if (FolderName == "Drafts")
			{
				nIndex = 6;
			}
			else if (FolderName == "Contacts" || FolderClass.Contains("IPF.Contact") || FolderClass.Contains("IPM.Contact"))
			{
				nIndex = 4;
			}
			else if (FolderName == "Calendar" || FolderClass.Contains("IPF.Appointment") || FolderClass.Contains("IPM.Appointment"))
			{
				nIndex = 3;
			}
			else if (FolderName == "Notes" || FolderClass.Contains("IPF.StickyNote") || FolderClass.Contains("IPM.StickyNote"))
			{
				nIndex = 9;
			}
			else if (FolderName == "Journal" || FolderClass.Contains("IPF.Journal") || FolderClass.Contains("IPM.Journal"))
			{
				nIndex = 7;
			}
			else if (FolderName == "All")
			{
				nIndex = 0;
			}
			else if (FolderName == "To do's" || FolderName == "Alarms" || FolderName == "Task" ||
				FolderClass.Contains("IPF.Task") || FolderClass.Contains("IPM.Task"))
			{
				nIndex = 13;
			}
			else if (FolderName == "Personal")
			{
				nIndex = 0;
			}
			else if (FolderName == "Incomplete")
			{
				nIndex = 0;
			}
			else if (FolderName == "Completed")
			{
				nIndex = 0;
			}
			else
			{
				nIndex = 0;
			}
			return nIndex;
		}

		// Convert RTF to TEXT
		private static string HTMLFromRtf(string rtfString)
		{
			// Stays empty if the Rtf setter throws on input that is not valid RTF, so bad input
			// yields "" rather than an exception.
			string result = "";
			try
			{
				using (System.Windows.Forms.RichTextBox rtTemp = new System.Windows.Forms.RichTextBox())
				{
					// Assigning Rtf makes the control parse the markup, and Text then holds only
					// the plain characters, without formatting.
					rtTemp.Rtf = rtfString;
					result = rtTemp.Text;
				}
			}
			catch { }
			return result;
		}

		/// <summary>
		/// Maps a message or folder class to a type keyword by substring tests in a fixed order.
		/// "IPM.TaskRequest" already contains "IPM.Task", so it lands on "tasks" through the first
		/// task test. Any class with no listed marker, such as "IPF.Note", gives "mail".
		/// </summary>
		private string GetMessageType(string str)
		{
			string res = "mail";
			if (str.Contains("IPF.Appointment") || str.Contains("IPM.Appointment"))
				res = "calendar";
			else if (str.Contains("IPF.Journal") || str.Contains("IPM.Journal"))
				res = "journal";
			else if (str.Contains("IPF.Contact") || str.Contains("IPM.Contact"))
				res = "contacts";
			else if (str.Contains("IPF.DistList") || str.Contains("IPM.DistList"))
				res = "distlist";
			else if (str.Contains("IPF.Task") || str.Contains("IPM.Task") || str.Contains("IPF.TaskRequest") || str.Contains("IPM.TaskRequest"))
				res = "tasks";
			else if (str.Contains("IPF.StickyNote") || str.Contains("IPM.StickyNote"))
				res = "note";
			else
				res = "mail";
			return res;
		}


		/// <summary>
		/// Cleans data in place through ref. An empty or null string is left as is, and any
		/// exception is swallowed, leaving data as it was at that point.
		/// </summary>
		static void ReplaceString(ref string data, List<string> LstSpecialChar, string ReplaceChar, string sAvoidChar)
		{
			try
			{
				if (!string.IsNullOrEmpty(data))
				{
					// Turns a fixed set of control characters, the tab, '/', '(' and ')' into
					// spaces before the caller's list is applied.
					data = data.Replace('\b', ' ').Replace('\0', ' ').Replace('	', ' ').Replace('\r', ' ').Replace('\a', ' ').Replace('\v', ' ').Replace('\x0002', ' ').Replace('/', ' ').Replace('\x0003', ' ').Replace('(', ' ').Replace(')', ' ').Replace('\x0014', ' ').Replace('\x001B', ' ').Replace('\x0010', ' ').Replace('\x0012', ' ').Replace('\x0015', ' ').Replace('\x0019', ' ').Replace('\x0004', ' ').Replace('\x0011', ' ').Replace('\x0016', ' ').Replace('\x000F', ' ').Replace('\x0019', ' ').Replace('\x000E', ' ').Replace('\x0012', ' ').Replace('\x0013', ' ');

					if (LstSpecialChar.Count > 0)
					{
						for (int i = 0; i < LstSpecialChar.Count; i++)
						{
							try
							{
								// Entries equal to sAvoidChar and "@" are never replaced. For
								// example, with list {"#","@","-"}, avoid "-" and replacement "_",
								// "a#b@c-d" becomes "a_b@c-d".
								if (LstSpecialChar[i] != sAvoidChar && LstSpecialChar[i] != "@")
								{
									data = data.Replace(LstSpecialChar[i], ReplaceChar);
								}
							}
							catch
							{ }
						}
					}
					data = data.Trim();
				}
			}
			catch
			{ }
		}

		private static string ConvertRTF2TEXT(string rtf)
		{
			try
			{
				// Treats text as RTF only when its lower-cased form holds "\rtf1\" or "\rtf\",
				// such as "{\rtf1\ansi ...". Other text is returned unchanged, and a null input
				// ends in the catch and yields "".
				if (rtf.ToLower().Contains("\\rtf1\\") || rtf.ToLower().Contains("\\rtf\\"))
					return RichTextStripper.StripRichTextFormat(rtf);
				else
					return rtf;
			}
			catch
			{
				return "";
			}
		}

		public string GetLastPathSegment(string path)
		{
			// Splits on both slash kinds and drops empty parts, so "Mail/Inbox\Sub\" gives "Sub".
			// An empty path gives null.
			return path.Split(new[] { "\\", "/" }, StringSplitOptions.RemoveEmptyEntries).LastOrDefault();
		}

		private void treeView1_AfterSelect(System.Object sender, System.Windows.Forms.TreeViewEventArgs e)
		{

			TreeNode node = treeView1.SelectedNode;

			try
			{
				if (node != null)
				{
					foldername = "";
					string strTreeNode = node.FullPath;
					currentFolderInfo = null;


					// Walks up to the top node, whose Text is compared with each source's
					// FilePath. If no source matches, CurrentSource keeps its previous value.
					TreeNode rootNode = node;
					try
					{
						while (rootNode.Parent != null)
							rootNode = rootNode.Parent;

						foreach (sourceFileList sFileLst in sourceFileListData)
						{
							if (sFileLst.FilePath == rootNode.Text)
							{
								CurrentSource = sFileLst;
								break;
							}
						}

						foldername = "";
						if (!string.IsNullOrEmpty(node.FullPath))
						{
							if (CurrentSource.FolderList != null)
							{
								foreach (clsFolderList folderList in CurrentSource.FolderList)
								{
									// Matches by node reference, not by text, so two folders with
									// the same caption under one source stay apart.
									if (folderList.TreeNode == node)
									{
										foldername = folderList.FullPath;
										currentFolderInfo = folderList;
										break;
									}
								}
							}
						}
					}
					catch
					{
					}

					// Only a node that resolved to a folder starts a load. Root and unmatched
					// nodes just leave foldername empty.
					if (!string.IsNullOrEmpty(foldername))
					{
						fastObjectListView1.ClearObjects();
						tempMessageHeaderList = new List<clsMessageHeader>();
						tempMessageList = new List<MapiMessage>();

						ProgressWindow progressWindow = new ProgressWindow();
						progressWindow.Text = "Please wait - Loading :- " + GetLastPathSegment(foldername);
						// The progress window is the thread-pool state object, and the worker
						// casts it to IProgressCallback. ShowDialog then blocks this handler until
						// the window closes, and the window is disposed after that.
						ThreadPool.QueueUserWorkItem(LoadSelectFolderData, progressWindow);
						progressWindow.ShowDialog();
						progressWindow.Dispose();
					}

				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message);
			}
		}

		/// <summary>
		/// Returns the text after the first startString up to the next endString found after it.
		/// For example, "x=?utf-8?B?QUI=?=y" with "=?utf-8?B?" and "?=" gives "QUI=". It gives ""
		/// when either marker is absent.
		/// </summary>
		private string GetBetweenTwoString(string content, string startString, string endString)
		{
			int start = 0;
			int end = 0;
			if (content.Contains(startString) && content.Contains(endString))
			{
				start = content.IndexOf(startString, 0) + startString.Length;
				end = content.IndexOf(endString, start);
				return content.Substring(start, end - start);
			}
			else
			{
				return string.Empty;
			}
		}

		private void LoadSelectFolderData(object status)
		{
			// The callback is stored in a shared field, which is cleared once loading ends.
			callback = status as IProgressCallback;
			if (!callback.IsAborting)
			{
				if (treeView1.InvokeRequired)
				{
					treeView1.Invoke((MethodInvoker)delegate
					{
						fastObjectListView1.ClearObjects();
					});



				}
				else
				{
					fastObjectListView1.ClearObjects();
				}
				try
				{
					messageheader = new List<clsMessageHeader>();
				}
				catch (Exception ex)
				{
				}
				if (!callback.IsAborting)
				{
					callback.SetText("Loading Message");
				}
				int nIndex = 0;
				int iCount = 0;
				if (CurrentSource != null)
				{
					if (CurrentSource.notesDatabase != null)
					{
						notesMailItems = new NotesMailItems();
						notesMailItems.notesDatabase = CurrentSource.notesDatabase;
						notesMailItems.exporter = CurrentSource.exporter;
						notesMailItems.extactBodyByDXL = CurrentSource.extactBodyByDXL;
						notesMailItems.tempPath = tempPath;
						notesMailItems.FolderName = currentFolderInfo.FullPath;
						// The view is looked up by the selected folder's full path. If no view is
						// returned, nothing is listed, and End still runs.
						Notes.NotesView nview = CurrentSource.notesDatabase.GetView(currentFolderInfo.FullPath);
						if (nview != null)
						{
							List<AttachmentList> List_Attachment = new List<AttachmentList>();
							Notes.NotesViewEntryCollection nvec = nview.AllEntries;
							if (nvec != null)
							{
								iCount = nvec.Count;
								callback.Begin(0, iCount);
								// The loop starts at 1 because GetNthEntry counts entries from 1,
								// and the loop runs up to the view's entry count.
								for (int i = 1; i <= iCount; i++)
								{
									if (!callback.IsAborting)
									{
										Notes.NotesViewEntry nent = nvec.GetNthEntry(i);
										clsMessageHeader msg = new clsMessageHeader();
										Aspose.Email.Mapi.MapiMessage mmessage = notesMailItems.CreateMapiMessage(nent, msg);
										{
											if (mmessage != null)
											{
												msg.isRead = false;
												String strSender = mmessage.SenderName;

												{
													// The detection is case-insensitive, but
													// GetBetweenTwoString only finds the exact
													// lower-case "=?utf-8?B?" marker. A "=?UTF-8?B?"
													// sender therefore enters the loop and leaves it
													// unchanged.
													if (strSender != null && strSender.ToLower().Contains("=?utf-8"))
													{
														try
														{
															bool checkflag = false;
															// Replaces one encoded word per pass with
															// Base64Decode of its payload, and stops once no
															// marker pair remains.
															while (checkflag == false)
															{
																String IndexString = GetBetweenTwoString(strSender, "=?utf-8?B?", "?=");
																if (!string.IsNullOrEmpty(IndexString))
																{
																	strSender = strSender.Replace("=?utf-8?B?" + IndexString + "?=", Base64Decode(IndexString));
																}
																else
																	checkflag = true;
															}
														}
														catch
														{

														}
													}
													if (mmessage.SenderEmailAddress != "" && mmessage.SenderEmailAddress != null)
														strSender = strSender + "<" + mmessage.SenderEmailAddress + ">";
												}
												msg.szFrom = strSender;
												msg.szSubject = mmessage.Subject;
												msg.szDate = mmessage.DeliveryTime.ToString();
												fastObjectListView1.AddObject(msg);
												messageheader.Add(msg);
												if (!callback.IsAborting)
												{
													if (treeView1.InvokeRequired)
													{
														treeView1.Invoke((MethodInvoker)delegate
														{
															// The counter is advanced inside the UI-thread
															// delegate. Invoke waits for the delegate, so nIndex
															// has grown before the next entry is read.
															nIndex = nIndex + 1;
															callback.StepTo(nIndex);
															callback.SetText("Please wait - " + nIndex.ToString() + "/" + iCount.ToString() + " Loading Message :" + msg.szSubject);
														});

													}
													else
													{
														nIndex = nIndex + 1;
														callback.StepTo(nIndex);
														callback.SetText("Please wait - " + nIndex.ToString() + "/" + iCount.ToString() + " Loading Message :" + msg.szSubject);
													}
												}
											}
										}
									}
								}
							}
						}
					}
				}
			}
			// End is reached on every path, including an abort or a missing source, so the modal
			// progress window is released.
			callback.End();
			callback = null;
		}

		/// <summary>
		/// Get first datetime out of a string
		/// </summary>
		/// <param name="dateTimeStr">string with datetime info</param>
		private DateTime GetFirstDateFromString(string dateTimeStr)
		{
			//"Wed, 28 Mar 2018 13:32:09"
			string Pattern = @"[A-Z]+,\s+\d+\s+[A-Z]+\s+\d{4}\s+(?:\d+:){2}\d{2}";
			// The pattern needs a weekday, day, month name, four-digit year and h:m:ss. For
			// example, "Date: Wed, 28 Mar 2018 13:32:09 +0000" matches "Wed, 28 Mar 2018
			// 13:32:09". DateTime.TryParse then reads that text with the current culture.
			var match = Regex.Match(dateTimeStr, Pattern, RegexOptions.IgnoreCase);
			if (match.Success)
			{
				if (DateTime.TryParse(match.Value, out DateTime dt))
				{
					return dt;
				}
				// Both a failed parse and a missing match fall back to the current time, so the
				// caller never gets an error or a default date.
				return DateTime.Now;
			}
			return DateTime.Now;
		}

		/// <summary>
		/// Empties a directory recursively but keeps the directory itself. Subfolders are cleared
		/// before they are deleted, because DirectoryInfo.Delete() without recursion throws on a
		/// folder that is not empty.
		/// </summary>
		private void clearFolder(string FolderName)
		{
			try
			{
				DirectoryInfo dir = new DirectoryInfo(FolderName);

				foreach (FileInfo fi in dir.GetFiles())
				{
					fi.Delete();
				}

				foreach (DirectoryInfo di in dir.GetDirectories())
				{
					clearFolder(di.FullName);
					di.Delete();
				}
			}
			catch (Exception)
			{


			}
		}

		/// <summary>
		/// Background-worker body. It disables the tree and shows a block-style bar while
		/// extracting, then restores the tree and switches the bar back to marquee.
		/// </summary>
		private void LoadSelectFolderNSFData(object sender, DoWorkEventArgs doWorkEventArgs)
		{
			if (treeView1.InvokeRequired)
			{
				treeView1.Invoke((MethodInvoker)delegate
				{
					treeView1.Enabled = false;
					progressBar1.Style = ProgressBarStyle.Blocks;
					progressBar1.Visible = true;
					fastObjectListView1.ClearObjects();
					toolStripStatusL1.Text = "Please wait";
				});

			}
			else
			{
				treeView1.Enabled = false;
				progressBar1.Visible = true;
				progressBar1.Style = ProgressBarStyle.Blocks;
				fastObjectListView1.ClearObjects();
				toolStripStatusL1.Text = "Please wait";
			}
			try
			{
				maillist = new List<MailLinkList>();
			}
			catch (Exception Ex)
			{
			}

			// The substring tests run in order, so a name holding both "Contact" and "Calendar"
			// goes to ExtractContact. "($Meetings By Category)" must match exactly, and any name
			// not matched is handled by ExtractFolder.
			if (foldername.IndexOf("Contact") != -1)
			{
				ExtractContact(foldername);
			}
			else if (foldername.IndexOf("Calendar") != -1)
			{
				ExtractCalendar(foldername);
			}
			else if (foldername == "($Meetings By Category)")
			{
				ExtractCalendar(foldername);
			}
			else if (foldername.IndexOf("Alarms") != -1)
			{
				ExtractTask(foldername);
			}
			else if (foldername.IndexOf("To do's") != -1)
			{
				ExtractTask(foldername);
			}
			else
			{
				ExtractFolder(foldername);
			}

			if (treeView1.InvokeRequired)
			{
				treeView1.Invoke((MethodInvoker)delegate
				{
					treeView1.Enabled = true;
					progressBar1.Visible = false;
					progressBar1.Style = ProgressBarStyle.Marquee;
					toolStripStatusL1.Text = "";
				});

			}
			else
			{
				treeView1.Enabled = true;
				progressBar1.Style = ProgressBarStyle.Marquee;
				progressBar1.Visible = false;
				toolStripStatusL1.Text = "";
			}
		}


		/// <summary>
		/// Reads every document of the named view into a "task" MailLinkList row, adds the row to
		/// maillist and the list view, and saves its attachments to disk. Setting scanningProcess
		/// to true stops the loop before the next row.
		/// </summary>
		private void ExtractTask(string foldername)
		{
			string doc_from = "";
			string doc_subject = "";
			string doc_body = "";
			string doc_location = "";
			string doc_start = "";
			string doc_due = "";
			string doc_createddate = "";
			string doc_file_name = "";

			string doc_starttimezone = "";
			string doc_endtimezone = "";

			int c = 0;
			List<AttachmentList> List_Attachment = new List<AttachmentList>();
			try
			{
				if (maillist.Count > 0)
				{
					maillist = new List<MailLinkList>();
				}
				if (currentNotesDatabase != null)
				{
					var view = currentNotesDatabase.GetView(foldername);
					Notes.NotesViewEntryCollection notesViewCollection = view.AllEntries;
					if (treeView1.InvokeRequired)
					{
						treeView1.Invoke((MethodInvoker)delegate
						{
							// Maximum is raised only for more than 100 entries. Smaller views keep
							// whatever Maximum the bar already had.
							if (notesViewCollection.Count > 100)
							{
								progressBar1.Maximum = notesViewCollection.Count;
							}
						});

					}
					else
					{
						if (notesViewCollection.Count > 100)
						{
							progressBar1.Maximum = notesViewCollection.Count;
						}
					}
					for (int rowCount = 1; rowCount <= notesViewCollection.Count; rowCount++)
					{
						if (scanningProcess)
							break;

						doc_file_name = "";
						Notes.NotesDocument notesDocument = notesViewCollection.GetNthEntry(rowCount).Document;
						System.Array tem = (System.Array)notesDocument.Items;
						// Items are matched by exact name. STARTDATETIME fills both the created
						// date and the start, and no item fills doc_body, so task rows have an
						// empty body.
						foreach (Notes.NotesItem notesItem in tem)
						{
							if (notesItem.Name == "From")
							{
								doc_from = notesItem.Text;
							}
							if (notesItem.Name == "Location")
							{
								doc_location = notesItem.Text;
							}
							if (notesItem.Name == "Subject")
							{
								doc_subject = notesItem.Text;
							}
							if (notesItem.Name == "STARTDATETIME")
							{
								doc_createddate = notesItem.Text;
								doc_start = doc_createddate;
							}
							if (notesItem.Name == "DueDateTime")
							{
								doc_due = notesItem.Text;
							}

							if (notesItem.Name == "StartTimeZone")
							{
								doc_starttimezone = notesItem.Text;
							}
							if (notesItem.Name == "EndTimeZone")
							{
								doc_endtimezone = notesItem.Text;
							}

							// This block sits inside the item loop, so the attachment list is
							// rebuilt and the files are extracted again on each item pass. The row
							// keeps the list from the last pass.
							List_Attachment = new List<AttachmentList>();
							if (notesDocument.HasEmbedded)
							{
								foreach (Notes.NotesItem item in (object[])notesDocument.Items)
								{
									if (item.Name.Equals("$FILE"))
									{
										object[] tarr = (object[])item.Values;
										doc_file_name = doc_file_name + tarr[0].ToString() + ";";
										string fname = tarr[0].ToString();
										// Each row extracts into its own numbered subfolder under
										// AttachmentTempPath. This keeps equal file names from different
										// documents apart. Path.GetFileName drops any directory
										// part stored with the attachment name.
										string targetpath = AttachmentTempPath + rowCount;
										Directory.CreateDirectory(targetpath);
										string filenamepath = targetpath + @"\" + Path.GetFileName(fname);
										AttachmentList lsr = new AttachmentList();
										lsr.fileName = fname;
										lsr.filepath = filenamepath;
										List_Attachment.Add(lsr);
										{
											notesDocument.GetAttachment(tarr[0].ToString()).ExtractFile(filenamepath);
										}

									}
								}
							}
						}
						// c counts the rows built so far, so szNo runs 1, 2, 3 ... in view order.
						c++;
						mail_node = new MailLinkList();
						mail_node.szNo = c;
						mail_node.szFrom = doc_from;
						mail_node.szSubject = doc_subject;
						mail_node.body = doc_body;
						mail_node.szDate = doc_createddate;
						mail_node.startdate = doc_start;
						mail_node.enddate = doc_due;
						mail_node.szTYPE = "task";
						if (List_Attachment.Count > 0)
						{
							mail_node.szATTSTAT = "True";
							mail_node.List_Attachment = List_Attachment;
						}
						else
							mail_node.szATTSTAT = "False";
						mail_node.startdate_timezone = doc_starttimezone;
						mail_node.enddate_timezone = doc_endtimezone;
						maillist.Add(mail_node);
						if (fastObjectListView1.InvokeRequired)
						{
							// Invoke waits for the UI thread, so the shared mail_node field still
							// holds this row's node when it is added. The progress bar is then set
							// to the 1-based row number.
							fastObjectListView1.Invoke((MethodInvoker)delegate
							{
								fastObjectListView1.AddObject(mail_node);
								progressBar1.Value = rowCount;
							});

						}
						else
						{
							fastObjectListView1.AddObject(mail_node);
							progressBar1.Value = rowCount;
						}
					}
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message);
			}
		}


		/// <summary>
		/// Works like ExtractTask but reads items through GetItemValue and ConvertToDisplayString,
		/// fills the body and location, takes the end from EndDateTime, and tags rows "cal". It
		/// does not reset maillist itself, so it relies on LoadSelectFolderNSFData creating a new
		/// list.
		/// </summary>
		private void ExtractCalendar(string foldername)
		{
			string doc_from = "";
			string doc_subject = "";
			string doc_body = "";
			string doc_location = "";
			string doc_start = "";
			string doc_end = "";
			string doc_createddate = "";
			string doc_file_name = "";

			string doc_starttimezone = "";
			string doc_endtimezone = "";

			int c = 0;
			List<AttachmentList> List_Attachment = new List<AttachmentList>();
			try
			{
				if (currentNotesDatabase != null)
				{
					var view = currentNotesDatabase.GetView(foldername);
					Notes.NotesViewEntryCollection notesViewCollection = view.AllEntries;
					if (treeView1.InvokeRequired)
					{
						treeView1.Invoke((MethodInvoker)delegate
						{
							if (notesViewCollection.Count > 100)
							{
								progressBar1.Maximum = notesViewCollection.Count;
							}
						});

					}
					else
					{
						if (notesViewCollection.Count > 100)
						{
							progressBar1.Maximum = notesViewCollection.Count;
						}
					}
					for (int rowCount = 1; rowCount <= notesViewCollection.Count; rowCount++)
					{
						if (scanningProcess)
							break;

						doc_file_name = "";
						Notes.NotesDocument notesDocument = notesViewCollection.GetNthEntry(rowCount).Document;
						doc_from = ConvertToDisplayString(notesDocument.GetItemValue("From"));
						doc_location = ConvertToDisplayString(notesDocument.GetItemValue("Location"));
						doc_subject = ConvertToDisplayString(notesDocument.GetItemValue("Subject"));
						doc_start = ConvertToDisplayString(notesDocument.GetItemValue("STARTDATETIME"));
						doc_createddate = doc_start;
						doc_end = ConvertToDisplayString(notesDocument.GetItemValue("EndDateTime"));
						doc_starttimezone = ConvertToDisplayString(notesDocument.GetItemValue("StartTimeZone"));
						doc_endtimezone = ConvertToDisplayString(notesDocument.GetItemValue("EndTimeZone"));
						doc_body = ConvertToDisplayString(notesDocument.GetItemValue("Body"));

						List_Attachment = new List<AttachmentList>();
						// HasEmbedded gates the scan. Each "$FILE" item's first value is used as
						// the attachment name both for the path and for GetAttachment.
						if (notesDocument.HasEmbedded)
						{
							foreach (Notes.NotesItem item in (object[])notesDocument.Items)
							{
								if (item.Name.Equals("$FILE"))
								{
									object[] tarr = (object[])item.Values;
									doc_file_name = doc_file_name + tarr[0].ToString() + ";";
									string fname = tarr[0].ToString();
									// As with tasks, attachments go to AttachmentTempPath plus the row
									// number. A later folder load can write to the same numbered
									// subfolder.
									string targetpath = AttachmentTempPath + rowCount;
									Directory.CreateDirectory(targetpath);
									// Path.GetFileName removes any directory part from the stored
									// name before it is joined to the row folder, for example
									// "AttachmentTempPath3\report.pdf".
									string filenamepath = targetpath + @"\" + Path.GetFileName(fname);
									AttachmentList lsr = new AttachmentList();
									lsr.fileName = fname;
									lsr.filepath = filenamepath;
									List_Attachment.Add(lsr);
									{
										notesDocument.GetAttachment(tarr[0].ToString()).ExtractFile(filenamepath);
									}

								}
							}
						}
						c++;
						mail_node = new MailLinkList();
						mail_node.szNo = c;
						mail_node.szFrom = doc_from;
						mail_node.locations = doc_location;
						mail_node.szSubject = doc_subject;
						mail_node.body = doc_body;
						// As with tasks, a calendar row's date is its start.
						mail_node.szDate = doc_createddate;
						mail_node.startdate = doc_start;
						mail_node.enddate = doc_end;
						mail_node.szTYPE = "cal";
						// szATTSTAT is the text "True" or "False". List_Attachment is set only
						// when at least one file was found.
						if (List_Attachment.Count > 0)
						{
							mail_node.szATTSTAT = "True";
							mail_node.List_Attachment = List_Attachment;
						}
						else
							mail_node.szATTSTAT = "False";
						mail_node.startdate_timezone = doc_starttimezone;
						mail_node.enddate_timezone = doc_endtimezone;
						maillist.Add(mail_node);
						if (fastObjectListView1.InvokeRequired)
						{
							fastObjectListView1.Invoke((MethodInvoker)delegate
							{
								fastObjectListView1.AddObject(mail_node);
								progressBar1.Value = rowCount;
							});

						}
						else
						{
							fastObjectListView1.AddObject(mail_node);
							progressBar1.Value = rowCount;
						}
					}
				}
			}
			catch (Exception ex)
			{
				// Any failure ends the whole view at that row with a message box. Rows already
				// added stay in maillist and the list view.
				MessageBox.Show(ex.Message);
			}
		}
	}
}
