/*
 * Converts spreadsheet rows, already loaded into a DataTable, into contacts or calendar items and
 * writes them to a PST store, an Exchange or Office 365 mailbox, or loose MSG, VCF or ICS files.
 * When the wizard shows the step, the Load handler reads the table, the column mapping and the
 * target settings from the wizard's arguments and starts a BackgroundWorker. The worker calls one
 * of two import methods. Each builds one MAPI item per row from the mapping, routes it to the
 * chosen target, and updates the status label and progress bar through Invoke. PST targets are
 * opened by CreatePST before the row loop and released after it; Exchange targets are resolved
 * through InitFolderPathID and CreateFolder and filled by the EWS copy methods. Navigation out of
 * the step is refused until the worker sets savingstatus.
 */
using Aspose.Email.Mapi;
using Aspose.Email.Storage.Pst;
using Microsoft.Exchange.WebServices.Data;
using System;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using WizardFX;

namespace BradeLix
{
    /// <summary>
    /// One wizard page that runs the whole conversion as soon as it loads. It holds the data read
    /// from earlier steps, the open PST or Exchange target, and the controls that report progress.
    /// Its fields are written by Load and read by the import methods, so the imports depend on Load
    /// having run first.
    /// </summary>
    public class Step4_ConversionProcess : WizardStep
    {
        /// <summary>
        /// Licence mode, replaced by the wizard's value at load. While it is "Demo", both imports
        /// stop after ten saved items, because the loop breaks once scount exceeds 9. With 25 rows,
        /// 10 items are saved and the status ends at 10 of 25.
        /// </summary>
        private string SoftwareAs = "Demo";
        /// <summary>
        /// Destination folder for file and PST output. If it names an existing file, CreatePST
        /// opens that file as the store instead of making a new one. It is not set in Exchange
        /// modes.
        /// </summary>
        string destinationPath;
        /// <summary>
        /// Source rows, one item per row. Cells are read by the column name held in each mapping
        /// row, so every mapped ExcelColumn must exist in this table.
        /// </summary>
        DataTable table;
        /// <summary>
        /// Column mapping. Each row pairs an ExcelColumn name in table with an OutlookColumn field
        /// name. Every mapping row is applied to every source row, in table order, so when two
        /// mapping rows reach the same item property the later non-empty cell wins.
        /// </summary>
        DataTable tableMapping;
        /// <summary>
        /// Open PST store, shared by CreatePST, the import loops and ReleaseStore. ReleaseStore
        /// disposes it but does not clear the reference, and CreatePST disposes any store it finds
        /// before opening another.
        /// </summary>
        private PersonalStorage pst;
        /// <summary>
        /// Display name for a newly created store, built from the current time in CreatePST.
        /// </summary>
        string storename;
        /// <summary>
        /// Full path of the store that CreatePST opens or creates.
        /// </summary>
        string pstpath;
        /// <summary>
        /// Last folder resolved by initFolder, which is also that method's return value.
        /// </summary>
        FolderInfo currentFolder;
        /// <summary>
        /// PST folder that calendar rows are added to in PST mode. CreatePST sets it, either by
        /// creating the predefined Appointments folder or by looking it up in an existing file.
        /// </summary>
        FolderInfo CalendarFolderInfo;
        /// <summary>
        /// PST folder that contact rows are added to in PST mode, set by CreatePST in the same way
        /// as the calendar folder.
        /// </summary>
        FolderInfo ContactFolderInfo;
        /// <summary>
        /// Set to true by the worker once an import method returns. Both navigation checks test it.
        /// </summary>
        bool savingstatus;
        /// <summary>
        /// Exchange folder the current import sends items to. It is set from InitFolderPathID
        /// before the row loop, and a null there ends the import.
        /// </summary>
        private Folder CurrentFolder;
        /// <summary>
        /// Well-known Contacts, Calendar and Tasks folders, bound again by each CreateFolder call.
        /// </summary>
        private Folder ContactCurrentFolder;
        private Folder CalendarCurrentFolder;
        private Folder TaskCurrentFolder;
        /// <summary>
        /// EWS connection used by every bind, search and save in this class. In Exchange modes Load
        /// replaces this default instance with the one held in the wizard's arguments.
        /// </summary>
        public ExchangeService exservices = new ExchangeService();
        /// <summary>
        /// Mailbox address to act on. When empty, folders are resolved in the mailbox of the
        /// service's own credentials; otherwise every folder id in CreateFolder is built against
        /// this mailbox.
        /// </summary>
        string usermailbox = "";
        /// <summary>
        /// When true, file output goes to a temporary folder first and is joined into one combined
        /// .vcf or .ics file after the loop.
        /// </summary>
        bool mergeItems;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.ProgressBar progressBar1;
        private System.Windows.Forms.Label szDestination;
        private System.Windows.Forms.Label szExportMode;
        private System.Windows.Forms.Label szStatus;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label szItemtype;
        /// <summary>
        /// Builds the controls only. The conversion waits for the Load event.
        /// </summary>
        public Step4_ConversionProcess()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Navigation gate: until the worker has finished, moving on shows a wait message and keeps
        /// the step open.
        /// </summary>
        public override bool OkToMoveNext()
        {
            if (savingstatus) return true; else { MessageBox.Show("Please wait. currently running conversion process"); return false; }
        }
        /// <summary>
        /// Same gate as OkToMoveNext, so going back is also refused while rows are still being
        /// written.
        /// </summary>
        public override bool OkToMovePrevious()
        {
            if (savingstatus) return true; else { MessageBox.Show("Please wait. currently running conversion process"); return false; }
        }
        /// <summary>
        /// Opens the PST store for PST mode and sets the Calendar and Contacts folder targets. A
        /// destination that is an existing file is used directly; otherwise a new file name is made
        /// inside the destination folder. Both imports call it once before their row loop and
        /// release the store after it.
        /// </summary>
        public void CreatePST()
        {
            try
            {
                // File.Exists is false for a directory, so a destination folder falls through to
                // the naming branch below.
                if (File.Exists(destinationPath))
                {
                    pstpath = destinationPath;
                }
                else
                {
                    // The current time's text with '/' and ':' removed becomes both the file name
                    // and the store's display name. Any other characters, such as spaces, stay,
                    // and the text depends on the machine's culture. Two runs within the same
                    // second give the same name, so the second run finds the first one's file and
                    // opens it instead of creating one.
                    storename = "MineriaExcelToPST-" + DateTime.Now.ToString();
                    storename = storename.Replace("/", "");
                    storename = storename.Replace(":", "");
                    // Joined with a backslash, so a destination folder 'Exports' gives 'Exports\'
                    // plus the name plus '.pst'.
                    pstpath = destinationPath + @"\" + storename + ".pst";
                }

                // A store left open by an earlier call is disposed before another is opened, on
                // the same path or a different one.
                if (pst != null)
                {
                    ReleaseStore();
                }


                // A path that already exists is opened rather than overwritten, so new items are
                // added to the folders the file already has.
                if (!File.Exists(pstpath))
                { 
                    pst = PersonalStorage.Create(pstpath, FileFormatVersion.Unicode);

                    // Reached only through the naming branch, where storename has just been set,
                    // so the new store always gets the generated name.
                    if (storename != "")
                    {
                        pst.Store.ChangeDisplayName(storename);
                        
                        try
                        {
                            // Only the Calendar and Contacts folder infos are kept; the other
                            // predefined folders are created but not held. If any creation throws,
                            // the remaining ones are skipped and the error is dropped. The folder
                            // fields then keep whatever they held before, and each row's add fails
                            // inside the row's own catch.
                            CalendarFolderInfo = pst.CreatePredefinedFolder("Calendar", StandardIpmFolder.Appointments);
                            ContactFolderInfo = pst.CreatePredefinedFolder("Contacts", StandardIpmFolder.Contacts);
                            pst.CreatePredefinedFolder("Journal", StandardIpmFolder.Journal);
                            pst.CreatePredefinedFolder("Inbox", StandardIpmFolder.Inbox);
                            pst.CreatePredefinedFolder("Outbox", StandardIpmFolder.Outbox);
                            pst.CreatePredefinedFolder("Sent Items", StandardIpmFolder.SentItems);
                            pst.CreatePredefinedFolder("Drafts", StandardIpmFolder.Drafts);
                        }
                        catch
                        {

                        }
                    }
                }
                else
                {
                    // For an existing file the predefined Appointments and Contacts folders are
                    // looked up, not created.
                    pst = PersonalStorage.FromFile(pstpath, true);
                    CalendarFolderInfo = pst.GetPredefinedFolder(StandardIpmFolder.Appointments);
                    ContactFolderInfo = pst.GetPredefinedFolder(StandardIpmFolder.Contacts);
                }
            }
            catch (Exception)
            {
                // Errors are passed on to the import, which shows them and stops before the rows.
                throw;
            }
        }
        /// <summary>
        /// Disposes the store and ignores any error, so it can also be called after a failed or
        /// repeated open.
        /// </summary>
        void ReleaseStore()
        {
            try
            {
                pst.Dispose();
            }
            catch
            {
            }
        }
        /// <summary>
        /// Resolves the target Exchange folder. A folderPath containing "contact", "calendar" or
        /// "task" (any case) returns that well-known folder of the mailbox. Any other path is
        /// walked part by part under the root, and each missing part is created. An exception
        /// is shown and returns null.
        /// </summary>
        private Folder CreateFolder(string folderPath, string FolderType)
        {
            try
            {
                bool contactFolder = false;
                bool calendarFolder = false;
                // Both separators split the path. Doubled or leading separators give empty parts,
                // which the walk skips. 'Archive\Clients' gives 'Archive' and 'Clients'.
                string[] parts = folderPath.Split(new string[] { "\\", "/" }, StringSplitOptions.None);
                // Short item-type names become the folder classes used when a missing folder is
                // created. Each alias is matched exactly, so 'Calendar' with a capital letter
                // passes through unchanged, as does a value that is already a folder class such as
                // 'IPF.Note'.
                if (FolderType == "Appointment" || FolderType == "calendar")
                {
                    FolderType = "IPF.Appointment";
                }
                else
                if (FolderType == "Activity" || FolderType == "journal")
                {
                    FolderType = "IPF.Activity";
                }
                else
                if (FolderType == "Task" || FolderType == "task")
                {
                    FolderType = "IPF.Task";
                }
                else
                if (FolderType == "Notes" || FolderType == "note")
                {
                    FolderType = "IPF.StickyNote";
                }
                else
                if (FolderType == "Contact" || FolderType == "contact")
                {
                    FolderType = "IPF.Contact";
                }
                if (folderPath.ToLower().Contains("contact"))
                {
                    contactFolder = true;
                }
                else
                if (folderPath.ToLower().Contains("calendar"))
                {
                    calendarFolder = true;
                }
                // folder stays null when a mailbox is set and no part is handled. Otherwise it
                // holds the latest bound or made folder.
                Folder folder = null;
                FolderId id = null;
                // With a mailbox address the root id is built locally, with no server call.
                // Without one the root is bound, which asks the server; a failure there ends in
                // the outer catch.
                if (!string.IsNullOrEmpty(usermailbox))
                {
                    id = new FolderId(WellKnownFolderName.MsgFolderRoot, usermailbox);
                }
                else
                {
                    folder = Folder.Bind(exservices, WellKnownFolderName.MsgFolderRoot);
                    id = folder.Id;
                }
                // The well-known Contacts, Calendar and Tasks folders are bound before any path
                // check. Each Bind is a server call. One that fails is skipped here, as the folder
                // this call returns is bound or made below.
                try
                {
                    if (!string.IsNullOrEmpty(usermailbox))
                    {
                        ContactCurrentFolder = Folder.Bind(exservices, new FolderId(WellKnownFolderName.Contacts, usermailbox));
                        CalendarCurrentFolder = Folder.Bind(exservices, new FolderId(WellKnownFolderName.Calendar, usermailbox));
                        TaskCurrentFolder = Folder.Bind(exservices, new FolderId(WellKnownFolderName.Tasks, usermailbox));
                    }
                    else
                    {
                        ContactCurrentFolder = Folder.Bind(exservices, WellKnownFolderName.Contacts);
                        CalendarCurrentFolder = Folder.Bind(exservices, WellKnownFolderName.Calendar);
                        TaskCurrentFolder = Folder.Bind(exservices, WellKnownFolderName.Tasks);
                    }
                }
                catch
                {

                }
                // Substring test ignoring case, checked in the order contact, calendar, task. Any
                // path containing 'contact', such as 'Old Contacts\Clients', returns the Contacts
                // folder and the rest of the path is ignored. 'Contacts Calendar' gives Contacts,
                // because that test comes first.
                if (folderPath.ToLower().Contains("contact"))
                {
                    if (!string.IsNullOrEmpty(usermailbox))
                    {
                        id = new FolderId(WellKnownFolderName.Contacts, usermailbox);
                        folder = Folder.Bind(exservices, id);
                        return folder;
                    }
                    else
                    {
                        folder = Folder.Bind(exservices, WellKnownFolderName.Contacts);
                        return folder;
                    }
                }
                else
                if (folderPath.ToLower().Contains("calendar"))
                {
                    if (!string.IsNullOrEmpty(usermailbox))
                    {
                        id = new FolderId(WellKnownFolderName.Calendar, usermailbox);
                        folder = Folder.Bind(exservices, id);
                        return folder;
                    }
                    else
                    {
                        folder = Folder.Bind(exservices, WellKnownFolderName.Calendar);
                        return folder;
                    }
                }
                else
                if (folderPath.ToLower().Contains("task"))
                {
                    if (!string.IsNullOrEmpty(usermailbox))
                    {
                        id = new FolderId(WellKnownFolderName.Tasks, usermailbox);
                        folder = Folder.Bind(exservices, id);
                        return folder;
                    }
                    else
                    {
                        folder = Folder.Bind(exservices, WellKnownFolderName.Tasks);
                        return folder;
                    }
                }
                // Each non-empty part is looked up among the direct children of the current id,
                // then becomes the parent for the next part. 'Archive\Clients' lists the root's
                // children, finds or makes 'Archive', then lists Archive's children to find or
                // make 'Clients'.
                foreach (string part in parts)
                {
                    if (!string.IsNullOrEmpty(part) && exservices != null)
                    {
                        try
                        {
                            // The view size of Int32.MaxValue asks for every child folder in one
                            // call.
                            FindFoldersResults results = exservices.FindFolders(id, new FolderView(Int32.MaxValue));
                            bool exists = false;
                            foreach (Folder f in results)
                            {
                                if (contactFolder)
                                {
                                    if (f.FolderClass == "IPF.Contact")
                                    {
                                        ContactCurrentFolder = f;
                                    }
                                }
                                else
                               if (calendarFolder)
                                {
                                    if (f.FolderClass == "IPF.Appointment")
                                    {
                                        CalendarCurrentFolder = f;
                                    }
                                }
                                // Names match exactly and case-sensitively. The loop does not stop
                                // at a match, so with two children of the same name the last one
                                // listed becomes the parent.
                                if (f.DisplayName == part)
                                {
                                    exists = true;
                                    folder = f;
                                    id = f.Id;
                                }
                            }
                            if (exists == false)
                            {
                                // A folder class is chosen from the part name only when none came
                                // in. The chosen class stays in FolderType for later parts too:
                                // 'Projects\Journal' with no type makes 'Projects' as IPF.Note,
                                // and 'Journal' then also gets IPF.Note.
                                if (FolderType == "")
                                {
                                    if (part == "Inbox")
                                    {
                                        FolderType = "IPF.Note";
                                    }
                                    else
                                    if (part == "Contacts")
                                    {
                                        FolderType = "IPF.Contact";
                                    }
                                    else
                                    if (part == "Calendar")
                                    {
                                        FolderType = "IPF.Appointment";
                                    }
                                    else
                                    if (part == "Journal")
                                    {
                                        FolderType = "IPF.Activity";
                                    }
                                    else
                                    if (part == "Notes")
                                    {
                                        FolderType = "IPF.StickyNote";
                                    }
                                    else
                                    if (part == "Tasks")
                                    {
                                        FolderType = "IPF.Task";
                                    }
                                    else
                                    {
                                        FolderType = "IPF.Note";
                                    }
                                }
                                // The new folder is saved under the current parent, and its id
                                // becomes the parent for the next part.
                                Folder f = new Folder(exservices);
                                f.DisplayName = part;
                                f.FolderClass = FolderType;
                                f.Save(id);
                                folder = f;
                                id = f.Id;
                            }
                        }
                        catch (Exception er)
                        {
                            // A failed lookup or create is written to the console and the walk
                            // goes on from the last parent that worked, so the later parts are
                            // placed under that parent.
                            Console.WriteLine(er.Message);
                        }
                    }
                }
                // With no non-empty part, the result is the root bound earlier when no mailbox is
                // set, and null when one is.
                return folder;
            }
            catch (Exception ex)
            {
                // Errors from the root bind or from the well-known binds after the substring
                // checks land here. They are shown and turned into null, which the imports take as
                // a reason to stop.
                MessageBox.Show(ex.Message);
                return null;
            }
        }
        /// <summary>
        /// Finds or creates a PST folder path below the store root, one level per part, and keeps
        /// the result in currentFolder. Parts are split on the platform separator and have '$', '('
        /// and ')' removed before matching, so 'Archive\(Old)' walks to 'Archive' and then 'Old'.
        /// Names match exactly, the last same-named child wins, and a missing one is added with
        /// AddSubFolder. A part that throws is skipped and the walk stays at its parent. If pst is
        /// null the whole call fails quietly and the previous currentFolder is returned.
        /// </summary>
        FolderInfo initFolder(string FolderPath)
        {
            try
            {
                string[] parts = FolderPath.Split(new Char[] { Path.DirectorySeparatorChar });
                FolderInfo current = pst.RootFolder;
                foreach (string part in parts)
                {
                    string part2 = part.Replace("$", "");
                    part2 = part2.Replace("(", "");
                    part2 = part2.Replace(")", "");
                    if (pst != null)
                    {
                        try
                        {
                            var folders = current.EnumerateFolders();
                            bool exists = false;
                            foreach (FolderInfo f in folders)
                            {
                                if (f.DisplayName == part2)
                                {
                                    exists = true;
                                    current = f;
                                }
                            }
                            if (exists == false)
                            {
                                current = current.AddSubFolder(part2);
                            }
                        }
                        catch
                        {

                        }
                    }
                }
                currentFolder = current;
            }
            catch
            {

            }
            return currentFolder;
        }
        // Function to Save Excel Records As Calendar into Outlook/PST System
        private void ImportExceltoOutlookCalendarItems(string export_mode)
        {
            // Builds one MapiCalendar per source row and sends it to the target named by
            // export_mode: 'PST', 'LIVEEXCHANGE' or 'OFFICE365', 'MSG', and any other value as
            // ICS. It runs on the worker thread, so progress and status changes go through Invoke.
            // A null table or one with no rows does nothing, not even the completion message.
            int record_count;
            int counter;
            int scount = 0;
            string absoluteContactPath = "";
            // Temporary folder root for merged output. Path.GetTempPath ends with a separator, and
            // Windows accepts the doubled separator that the joins below produce.
            string tempPath = Path.GetTempPath();
            if (table == null)
                return;

            if (table.Rows.Count > 0)
            {
                try
                {
                    try
                    {
                        // The target is opened before any row is read. An exception here is shown
                        // and the import ends without touching rows or the progress bar.
                        if (export_mode == "PST")
                        {
                            CreatePST();
                        }
                        else
                       if (export_mode == "LIVEEXCHANGE" || export_mode == "OFFICE365")
                        {
                            // Calendar items are always placed in the mailbox's well-known
                            // Calendar folder, because the path contains "calendar". When it
                            // can't be bound, the error was shown and no row is sent.
                            CurrentFolder = InitFolderPathID("Calendar", "calendar");
                            if (CurrentFolder == null)
                            {
                                return;
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(ex.Message);
                        return;
                    }
                    // Merge mode empties the shared temporary 'vcarddata' folder so the combined
                    // file holds only this run's items. Deletion errors are ignored, and any
                    // matching file left behind is merged too. The contact import uses the same
                    // folder; the *.ics and *.vcf patterns keep the two kinds apart.
                    if (mergeItems)
                    {
                        absoluteContactPath = tempPath + "\\vcarddata\\";
                        if (Directory.Exists(absoluteContactPath))
                        {
                            try
                            {
                                System.IO.DirectoryInfo di = new DirectoryInfo(absoluteContactPath);

                                foreach (FileInfo file in di.GetFiles())
                                {
                                    file.Delete();
                                }
                            }
                            catch
                            {

                            }
                        }
                        Directory.CreateDirectory(absoluteContactPath);
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message);
                    return;
                }
                counter = 0;
                record_count = table.Rows.Count;
                // ProgressBar starts with a Maximum of 100. Only above 99 rows is it raised to the
                // row count, which keeps Value, set to the saved count, inside the range. With 250
                // rows Maximum becomes 250; with 40 it stays 100 and the bar ends at 40. On the
                // worker thread the first branch is taken, and the inner Invoke runs directly
                // because it is already on the UI thread.
                if (progressBar1.InvokeRequired)
                {
                    progressBar1.Invoke((MethodInvoker)(delegate
                    {
                        if (record_count > 99)
                        {
                            progressBar1.Invoke((MethodInvoker)(() => progressBar1.Maximum = record_count));
                        }
                    }));
                }
                else
                {
                    if (record_count > 99) progressBar1.Invoke((MethodInvoker)(() => progressBar1.Maximum = record_count));
                }

                int emptycount = 0;
                scount = 0;
                foreach (DataRow ad in table.Rows)
                {
                    emptycount = 0;
                    // Checked before each row, so rows after the tenth saved item are never read.
                    if (SoftwareAs == "Demo" && scount > 9)
                    {
                        break;
                    }
                    try
                    {
                        // A fresh item for each row, so properties with no mapped value keep the
                        // library's defaults.
                        MapiCalendar appointment = new MapiCalendar();
                        if (appointment != null)
                        {
                            // Every mapping row is applied in order. A missing ExcelColumn makes
                            // the row indexer throw, which ends this row in the row catch with a
                            // message; the same then happens for every following row.
                            foreach (DataRow rrow in tableMapping.Rows)
                            {
                                string xxx = "";
                                string yyy = "";
                                xxx = rrow["ExcelColumn"].ToString();
                                DateTime xdt;
                                string outlookColumnName = rrow["OutlookColumn"].ToString();
                                // This placeholder text marks a column left unmapped. Clearing it
                                // lets the row fall through every field test.
                                if (outlookColumnName == "Click here to map contact field")
                                {
                                    outlookColumnName = "";
                                }

                                if (ad[xxx].ToString() == "")
                                {
                                    emptycount = emptycount + 1;
                                }

                                // Cells are read as text. DBNull and empty cells give "", which
                                // never overwrites a value set by an earlier mapping row.
                                if (outlookColumnName == "StartDate")
                                {
                                    yyy = ad[xxx].ToString();
                                    if (yyy != "")
                                    {
                                        try
                                        {
                                            // Parsing uses the current culture. Text it can't read
                                            // leaves the start unset, and the row is still saved.
                                            xdt = DateTime.Parse(yyy);
                                            appointment.StartDate = xdt;
                                        }
                                        catch
                                        {

                                        }
                                    }
                                }
                                else
                                if (outlookColumnName == "EndDate")
                                {
                                    yyy = ad[xxx].ToString();
                                    try
                                    {
                                        if (yyy != "")
                                        {
                                            xdt = DateTime.Parse(yyy);
                                            appointment.EndDate = xdt;
                                        }
                                    }
                                    catch
                                    {

                                    }
                                }
                                else
                                if (outlookColumnName == "Subject")
                                {
                                    yyy = ad[xxx].ToString();
                                    if (yyy != "")
                                    {
                                        appointment.Subject = yyy;
                                    }
                                }
                                else
                                if (outlookColumnName == "Location")
                                {
                                    yyy = ad[xxx].ToString();
                                    if (yyy != "")
                                    {
                                        appointment.Location = yyy;
                                    }
                                }
                                else
                                if (outlookColumnName == "Body")
                                {
                                    yyy = ad[xxx].ToString();
                                    if (yyy != "")
                                    {
                                       appointment.Body = yyy;
                                    }
                                }
                                else
                                if (outlookColumnName == "BusyStatus")
                                {
                                    yyy = ad[xxx].ToString();
                                    if (yyy != "")
                                    {
                                        // Exact, case-sensitive match: 'Busy', 'Free' and
                                        // 'OutOfOffice' map directly, and any other non-empty
                                        // text, such as 'busy' or 'Tentative', gives Tentative.
                                        if (yyy == "Busy")
                                        {
                                            appointment.BusyStatus = MapiCalendarBusyStatus.Busy;
                                        }
                                        else
                                        if (yyy == "Free")
                                        {
                                            appointment.BusyStatus = MapiCalendarBusyStatus.Free;
                                        }
                                        else
                                        if (yyy == "OutOfOffice")
                                        {
                                            appointment.BusyStatus = MapiCalendarBusyStatus.OutOfOffice;
                                        }
                                        else
                                        {
                                            appointment.BusyStatus = MapiCalendarBusyStatus.Tentative;
                                        }
                                    }
                                }
                            }
                            // Routing uses the same mode string as the target opening above. PST
                            // mode adds the item to the Calendar folder that CreatePST found or
                            // made.
                            if (export_mode == "PST")
                            {
                                CalendarFolderInfo.AddMapiMessageItem(appointment);
                            }
                            else
                            if (export_mode == "LIVEEXCHANGE" || export_mode == "OFFICE365")
                            {
                                // The rows are only reached with a resolved folder.
                                if (CurrentFolder != null)
                                {
                                    ImportAppointmentItems(CurrentFolder.Id, appointment);
                                }
                            }
                            else
                            if (export_mode == "MSG")
                            {
                                // One file per item, numbered by counter from 0: the first saved
                                // item is MSGItems-0.msg in the destination folder. counter only
                                // advances after a save, so a failed row leaves no gap in the
                                // numbers.
                                string ttt = destinationPath + "\\MSGItems-" + counter.ToString() + ".msg";
                                appointment.Save(ttt, Aspose.Email.Calendar.AppointmentSaveFormat.Msg);
                            }
                            else
                            {
                                // ICS is the default for any other mode text. In merge mode the
                                // file goes to the temporary folder instead and is joined after
                                // the loop.
                                string ttt = destinationPath + "\\ICSItems-" + counter.ToString() + ".ics";
                                if (mergeItems)
                                {
                                    ttt = absoluteContactPath + "\\ICSItems-" + counter.ToString() + ".ics";
                                }
                                else
                                {
                                    ttt = destinationPath + "\\ICSItems-" + counter.ToString() + ".ics";
                                }
                                appointment.Save(ttt, Aspose.Email.Calendar.AppointmentSaveFormat.Ics);
                            }

                            // counter and scount rise together here. counter names the files and
                            // drives the bar; scount feeds the Demo cap and the final saved total.
                            counter = counter + 1;
                            scount = scount + 1;
                            if (progressBar1.InvokeRequired)
                            {
                                progressBar1.Invoke((MethodInvoker)(() =>
                                {
                                    // Status shows the saved count over all rows, for example
                                    // 'Total Saved Calendar : 3/25'.
                                    string smsg = "Total Saved Calendar : " + (counter).ToString() + "/" + record_count.ToString();
                                    szStatus.Text = smsg;
                                    progressBar1.Value = counter;
                                }));
                            }
                            else
                            {
                                string smsg = "Total Saved Calendar : " + (counter).ToString() + "/" + record_count.ToString();
                                szStatus.Text = smsg;
                                progressBar1.Value = counter;
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // A failed row shows its message and the loop moves on to the next row.
                        // The message box holds the worker until it is closed.
                        MessageBox.Show(ex.Message);
                    }
                }
                if (mergeItems)
                {
                    // The combined file is written anew, so running twice to the same
                    // destination leaves one copy of each item.
                    CombineMultipleFilesIntoSingleFile(absoluteContactPath, "*.ics", destinationPath + "\\combined-all-calendar.ics");
                }
                // The store is released only after every row has been written, because the folder
                // adds need it open through the whole loop.
                if (export_mode == "PST")
                {
                    ReleaseStore();
                }
                // Completion block: resets the bar, records scount under 'SavedItems' through
                // StoreValue, and for file and PST targets opens the destination with the shell.
                // Exchange targets open nothing.
                if (progressBar1.InvokeRequired)
                {
                    progressBar1.Invoke((MethodInvoker)(() =>
                    {
                        progressBar1.Value = 0;
                        StoreValue("SavedItems", scount);
                        szStatus.Text = "Excel to PST File Conversion has been completed.";
                        if (szExportMode.Text == "PST")
                        {
                            System.Diagnostics.Process.Start(destinationPath);
                        }
                        else
                        if (export_mode == "LIVEEXCHANGE" || export_mode == "OFFICE365")
                        {

                        }
                        else
                        {
                            System.Diagnostics.Process.Start(destinationPath);
                        }
                    }));
                }
                else
                {
                    progressBar1.Value = 0;
                    StoreValue("SavedItems", scount);
                    szStatus.Text = "Excel to PST File Conversion has been completed.";
                    if (szExportMode.Text == "PST")
                    {
                        System.Diagnostics.Process.Start(destinationPath);
                    }
                    else
                    if (export_mode == "LIVEEXCHANGE" || export_mode == "OFFICE365")
                    {

                    }
                    else
                    {
                        System.Diagnostics.Process.Start(Path.GetDirectoryName(destinationPath));
                    }
                }
            }
        }
        // Function to Save Excel Records As Contact into Outlook/PST System
        private void ImportExceltoOutlook(string export_mode)
        {
            // Contact counterpart of the calendar import. It builds one MapiContact per row from
            // the mapping and sends it to the PST Contacts folder, the Exchange Contacts folder,
            // an MSG file or a VCF file. Rows whose mapped cells are all empty are skipped and not
            // counted. A null or empty table does nothing.
            int record_count;
            int counter;
            int scount = 0;

            if (table == null)
                return;

            if (table.Rows.Count > 0)
            {
                try
                {
                    // Same target opening as the calendar import: any exception ends the import
                    // before rows are read, and the message is shown.
                    if (export_mode == "PST")
                    {
                        CreatePST();
                    }
                    else
                   if (export_mode == "LIVEEXCHANGE" || export_mode == "OFFICE365")
                    {
                        // Contacts always go to the well-known Contacts folder, because the path
                        // contains "contact". When it can't be bound, the error was shown and no
                        // row is sent.
                        CurrentFolder = InitFolderPathID("Contacts", "contact");
                        if (CurrentFolder == null)
                        {
                            return;
                        }
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message);
                    return;
                }
                string absoluteContactPath = "";
                string tempPath = Path.GetTempPath();
                // Same clean-up of the temporary folder as the calendar import; only its *.vcf
                // files are merged later.
                if (mergeItems)
                {
                    absoluteContactPath = tempPath + "\\vcarddata\\";
                    if (Directory.Exists(absoluteContactPath))
                    {
                        try
                        {
                            System.IO.DirectoryInfo di = new DirectoryInfo(absoluteContactPath);

                            foreach (FileInfo file in di.GetFiles())
                            {
                                file.Delete();
                            }
                        }
                        catch
                        {

                        }
                    }
                    Directory.CreateDirectory(absoluteContactPath);
                }
                counter = 0;
                record_count = table.Rows.Count;
                // Same progress range rule as the calendar import: Maximum is raised only for more
                // than 99 rows.
                if (progressBar1.InvokeRequired)
                {
                    progressBar1.Invoke((MethodInvoker)(delegate
                    {
                        if (record_count > 99)
                        {
                            progressBar1.Invoke((MethodInvoker)(() => progressBar1.Maximum = record_count));
                        }
                    }));
                }
                else
                {
                    if (record_count > 99) progressBar1.Invoke((MethodInvoker)(() => progressBar1.Maximum = record_count));
                }
                // allFieldsEmpty marks a row with no data. It turns true only when emptycount
                // reaches the number of mapping rows, which needs every mapped cell to be empty.
                // With three mappings and cells '', 'Ann', '' the count stops at 2 and the contact
                // is saved.
                bool allFieldsEmpty = false;
                int emptycount = 0;
                scount = 0;
                foreach (DataRow ad in table.Rows)
                {
                    // Name parts are kept per row, apart from the contact, so that the display
                    // name can be built after all mappings have been applied.
                    emptycount = 0;
                    allFieldsEmpty = false;
                    string firstName = "";
                    string lastName = "";
                    string middleName = "";
                    string title = "";
                    // Demo cap as in the calendar import. Empty rows skipped below do not count
                    // toward it.
                    if (SoftwareAs == "Demo" && scount > 9)
                    {
                        break;
                    }
                    try
                    {
                        MapiContact contact = new MapiContact();
                        if (contact != null)
                        {
                            foreach (DataRow rrow in tableMapping.Rows)
                            {
                                string xxx = "";
                                string yyy = "";
                                xxx = rrow["ExcelColumn"].ToString();
                                DateTime xdt;
                                string outlookColumnName = rrow["OutlookColumn"].ToString();
                                if (outlookColumnName == "Click here to map contact field")
                                {
                                    outlookColumnName = "";
                                }

                                // DBNull and empty cells both give "" here, so either one counts
                                // toward the empty total.
                                if (ad[xxx].ToString() == "")
                                {
                                    emptycount = emptycount + 1;
                                }
                                if (emptycount == tableMapping.Rows.Count)
                                {
                                    allFieldsEmpty = true;
                                }
                                // Each mapping name sets one MapiContact property. Several names
                                // reach the same property, such as 'MobileTelephoneNumber' and
                                // 'MobilePhone' or 'Notes' and 'Body'; when both are mapped, the
                                // later non-empty cell wins.
                                if (outlookColumnName == "Anniversary")
                                {
                                    yyy = ad[xxx].ToString();
                                    if (yyy != "")
                                    {
                                        try
                                        {
                                            // Culture-dependent parse. Text it can't read leaves
                                            // the anniversary unset, and the rest of the row still
                                            // goes through.
                                            xdt = DateTime.Parse(yyy);
                                            contact.Events.WeddingAnniversary = xdt;
                                        }
                                        catch
                                        {

                                        }
                                    }
                                }
                                else
                                if (outlookColumnName == "Birthday")
                                {
                                    yyy = ad[xxx].ToString();
                                    try
                                    {
                                        if (yyy != "")
                                        {
                                            xdt = DateTime.Parse(yyy);
                                            contact.Events.Birthday = xdt;
                                        }
                                    }
                                    catch
                                    {

                                    }
                                }
                                else
                                if (outlookColumnName == "Category" || outlookColumnName == "Categories")
                                {
                                    // Categories are split on commas with no trimming: 'Work,
                                    // Family' gives 'Work' and ' Family'. Any non-empty text
                                    // yields at least one entry.
                                    try
                                    {
                                        yyy = ad[xxx].ToString();
                                        if (yyy != null)
                                        {
                                            if (yyy != "" && !string.IsNullOrEmpty(yyy))
                                            {
                                                string[] myCategories = yyy.Split(',');
                                                if (myCategories != null)
                                                {
                                                    if (myCategories.Count() > 0)
                                                    {
                                                        contact.Categories = myCategories;
                                                    }
                                                }
                                            }
                                        }
                                    }
                                    catch
                                    {

                                    }
                                }
                                else
                                if (outlookColumnName == "AssistantName" || outlookColumnName == "AssistantsName")
                                {
                                    yyy = ad[xxx].ToString();
                                    if (yyy != "")
                                    {
                                        contact.ProfessionalInfo.Assistant = yyy;
                                    }
                                }
                                else
                                if (outlookColumnName == "AssistantTelephoneNumber" || outlookColumnName == "AssistantsPhone")
                                {
                                    yyy = ad[xxx].ToString();
                                    if (yyy != "")
                                    {
                                        contact.Telephones.AssistantTelephoneNumber = yyy;
                                    }
                                }
                                else
                                if (outlookColumnName == "Business2TelephoneNumber" || outlookColumnName == "BusinessPhone2")
                                {
                                    yyy = ad[xxx].ToString();
                                    if (yyy != "")
                                    {
                                        contact.Telephones.Business2TelephoneNumber = yyy;
                                    }
                                }
                                else
                                if (outlookColumnName == "BusinessAddress")
                                {
                                    yyy = ad[xxx].ToString();
                                    if (yyy != "")
                                    {
                                        contact.PhysicalAddresses.WorkAddress.Address = yyy;
                                    }
                                }
                                else
                                if (outlookColumnName == "BusinessStreet")
                                {
                                    yyy = ad[xxx].ToString();
                                    if (yyy != "")
                                    {
                                        contact.PhysicalAddresses.WorkAddress.Street = yyy;
                                    }
                                }
                                else
                                if (outlookColumnName == "BusinessCity")
                                {
                                    yyy = ad[xxx].ToString();
                                    if (yyy != "")
                                    {
                                        contact.PhysicalAddresses.WorkAddress.City = yyy;
                                    }
                                }
                                else
                                if (outlookColumnName == "BusinessCountry")
                                {
                                    yyy = ad[xxx].ToString();
                                    if (yyy != "")
                                    {
                                        contact.PhysicalAddresses.WorkAddress.Country = yyy;
                                    }
                                }
                                else
                                if (outlookColumnName == "BusinessPostalCode")
                                {
                                    yyy = ad[xxx].ToString();
                                    if (yyy != "")
                                    {
                                        contact.PhysicalAddresses.WorkAddress.PostalCode = yyy;
                                    }
                                }
                                else
                                if (outlookColumnName == "BusinessPostOfficeBox")
                                {
                                    yyy = ad[xxx].ToString();
                                    if (yyy != "")
                                    {
                                        contact.PhysicalAddresses.WorkAddress.PostOfficeBox = yyy;
                                    }
                                }
                                else
                                if (outlookColumnName == "BusinessState")
                                {
                                    yyy = ad[xxx].ToString();
                                    if (yyy != "")
                                    {
                                        contact.PhysicalAddresses.WorkAddress.StateOrProvince = yyy;
                                    }
                                }
                                else
                                if (outlookColumnName == "BusinessFaxNumber" || outlookColumnName == "BusinessFax")
                                {
                                    yyy = ad[xxx].ToString();
                                    if (yyy != "")
                                    {
                                        contact.ElectronicAddresses.BusinessFax = yyy;
                                    }
                                }
                                else
                                if (outlookColumnName == "HomeFax")
                                {
                                    yyy = ad[xxx].ToString();
                                    if (yyy != "")
                                    {
                                        contact.ElectronicAddresses.HomeFax = yyy;
                                    }
                                }
                                else
                                if (outlookColumnName == "HomePhone" || outlookColumnName == "HomeTelephoneNumber")
                                {
                                    yyy = ad[xxx].ToString();
                                    try
                                    {
                                        if (yyy != "")
                                        {
                                            contact.Telephones.HomeTelephoneNumber = yyy;
                                        }
                                    }
                                    catch
                                    {

                                    }
                                }
                                else
                                if (outlookColumnName == "HomePhone2" || outlookColumnName == "Home2TelephoneNumber")
                                {
                                    yyy = ad[xxx].ToString();
                                    if (yyy != "")
                                    {
                                        contact.Telephones.Home2TelephoneNumber = yyy;
                                    }
                                }
                                else
                                if (outlookColumnName == "BusinessHomePage")
                                {
                                    yyy = ad[xxx].ToString();
                                    if (yyy != "")
                                    {
                                        contact.PersonalInfo.BusinessHomePage = yyy;
                                    }
                                }
                                else
                                if (outlookColumnName == "BusinessTelephoneNumber" || outlookColumnName == "BusinessPhone")
                                {
                                    yyy = ad[xxx].ToString();
                                    if (yyy != "")
                                    {
                                        contact.Telephones.BusinessTelephoneNumber = yyy;
                                    }
                                }
                                else
                                if (outlookColumnName == "CallbackTelephoneNumber" || outlookColumnName == "Callback")
                                {
                                    yyy = ad[xxx].ToString();
                                    if (yyy != "")
                                    {
                                        contact.Telephones.CallbackTelephoneNumber = yyy;
                                    }
                                }
                                else
                                if (outlookColumnName == "CarTelephoneNumber" || outlookColumnName == "CarPhone")
                                {
                                    yyy = ad[xxx].ToString();
                                    if (yyy != "")
                                    {
                                        contact.Telephones.CarTelephoneNumber = yyy;
                                    }
                                }
                                else
                                if (outlookColumnName == "CompanyMainPhone")
                                {
                                    yyy = ad[xxx].ToString();
                                    if (yyy != "")
                                    {
                                        contact.Telephones.CompanyMainTelephoneNumber = yyy;
                                    }
                                }
                                else
                                if (outlookColumnName == "CompanyName" || outlookColumnName == "Company")
                                {
                                    yyy = ad[xxx].ToString();
                                    if (yyy != "")
                                    {
                                        contact.ProfessionalInfo.CompanyName = yyy;
                                    }
                                }
                                else
                                if (outlookColumnName == "Department")
                                {
                                    yyy = ad[xxx].ToString();
                                    if (yyy != "")
                                    {
                                        contact.ProfessionalInfo.DepartmentName = yyy;
                                    }
                                }
                                else
                                if (outlookColumnName == "Email1Address" || outlookColumnName == "EmailAddress")
                                {
                                    yyy = ad[xxx].ToString();
                                    if (yyy != "")
                                    {
                                        contact.ElectronicAddresses.Email1.EmailAddress = yyy;
                                    }
                                }
                                else
                                if (outlookColumnName == "Email1DisplayName" || outlookColumnName == "EmailDisplayName")
                                {
                                    yyy = ad[xxx].ToString();
                                    if (yyy != "")
                                    {
                                        contact.ElectronicAddresses.Email1.DisplayName = yyy;
                                    }
                                }
                                else
                                if (outlookColumnName == "Email2Address")
                                {
                                    yyy = ad[xxx].ToString();
                                    if (yyy != "")
                                    {
                                        contact.ElectronicAddresses.Email2.EmailAddress = yyy;
                                    }
                                }
                                else
                                if (outlookColumnName == "Email2DisplayName")
                                {
                                    yyy = ad[xxx].ToString();
                                    if (yyy != "")
                                    {
                                        contact.ElectronicAddresses.Email2.DisplayName = yyy;
                                    }
                                }
                                else
                                if (outlookColumnName == "Email3Address")
                                {
                                    yyy = ad[xxx].ToString();
                                    if (yyy != "")
                                    {
                                        contact.ElectronicAddresses.Email3.EmailAddress = yyy;
                                    }
                                }
                                else
                                if (outlookColumnName == "Email3DisplayName")
                                {
                                    yyy = ad[xxx].ToString();
                                    if (yyy != "")
                                    {
                                        contact.ElectronicAddresses.Email3.DisplayName = yyy;
                                    }
                                }
                                else
                                if (outlookColumnName == "School")
                                {
                                    yyy = ad[xxx].ToString();
                                }
                                else
                                if (outlookColumnName == "IMAddress")
                                {
                                    yyy = ad[xxx].ToString();
                                    if (yyy != "")
                                    {
                                        contact.PersonalInfo.InstantMessagingAddress = yyy;
                                    }
                                }
                                else
                                if (outlookColumnName == "FirstName")
                                {
                                    // FirstName, MiddleName, LastName and Title are also copied
                                    // into locals for the display-name fallback after the loop.
                                    yyy = ad[xxx].ToString();
                                    if (yyy != "")
                                    {
                                        firstName = yyy;
                                        contact.NameInfo.GivenName = yyy;
                                    }
                                }
                                else
                                if (outlookColumnName == "FullName" || outlookColumnName == "Given")
                                {
                                    // 'FullName' or 'Given' sets the display name directly, and a
                                    // non-empty one stops the fallback from building another.
                                    yyy = ad[xxx].ToString();
                                    if (yyy != "")
                                    {
                                        contact.NameInfo.DisplayName = yyy;
                                    }
                                }
                                else
                                if (outlookColumnName == "Gender")
                                {
                                    yyy = ad[xxx].ToString();
                                    if (yyy != "")
                                    {
                                        // Compared in upper case, so 'male' and 'Female' match.
                                        // Any other non-empty text, such as 'M', gives
                                        // Unspecified.
                                        if (yyy.ToUpper() == "MALE")
                                        {
                                            contact.PersonalInfo.Gender = MapiContactGender.Male;
                                        }
                                        else
                                        if (yyy.ToUpper() == "FEMALE")
                                        {
                                            contact.PersonalInfo.Gender = MapiContactGender.Female;
                                        }
                                        else
                                        {
                                            contact.PersonalInfo.Gender = MapiContactGender.Unspecified;
                                        }
                                    }
                                }
                                else
                                if (outlookColumnName == "Hobby")
                                {
                                    yyy = ad[xxx].ToString();
                                    if (yyy != "")
                                    {
                                        contact.PersonalInfo.Hobbies = yyy;
                                    }
                                }
                                else
                                if (outlookColumnName == "HomeAddress")
                                {
                                    yyy = ad[xxx].ToString();
                                    if (yyy != "")
                                    {
                                        contact.PhysicalAddresses.HomeAddress.Address = yyy;
                                    }
                                }
                                else
                                if (outlookColumnName == "HomeStreet")
                                {
                                    yyy = ad[xxx].ToString();
                                    if (yyy != "")
                                    {
                                        contact.PhysicalAddresses.HomeAddress.Street = yyy;
                                    }
                                }
                                else
                                if (outlookColumnName == "HomeCity")
                                {
                                    yyy = ad[xxx].ToString();
                                    if (yyy != "")
                                    {
                                        contact.PhysicalAddresses.HomeAddress.City = yyy;
                                    }
                                }
                                else
                                if (outlookColumnName == "HomeState")
                                {
                                    yyy = ad[xxx].ToString();
                                    if (yyy != "")
                                    {
                                        contact.PhysicalAddresses.HomeAddress.StateOrProvince = yyy;
                                    }
                                }
                                else
                                if (outlookColumnName == "HomeCountry")
                                {
                                    yyy = ad[xxx].ToString();
                                    if (yyy != "")
                                    {
                                        contact.PhysicalAddresses.HomeAddress.Country = yyy;
                                    }
                                }
                                else
                                if (outlookColumnName == "HomePostalCode")
                                {
                                    yyy = ad[xxx].ToString();
                                    if (yyy != "")
                                    {
                                        contact.PhysicalAddresses.HomeAddress.PostalCode = yyy;
                                    }
                                }
                                else
                                if (outlookColumnName == "LastName" || outlookColumnName == "Surname")
                                {
                                    yyy = ad[xxx].ToString();
                                    if (yyy != "")
                                    {
                                        lastName = yyy;
                                        contact.NameInfo.Surname = yyy;
                                    }
                                }
                                else
                                if (outlookColumnName == "ManagerName" || outlookColumnName == "ManagersName")
                                {
                                    yyy = ad[xxx].ToString();
                                    if (yyy != "")
                                    {
                                        contact.ProfessionalInfo.ManagerName = yyy;
                                    }
                                }
                                else
                                if (outlookColumnName == "MiddleName")
                                {
                                    yyy = ad[xxx].ToString();
                                    if (yyy != "")
                                    {
                                        middleName = yyy;
                                        contact.NameInfo.MiddleName = yyy;
                                    }
                                }
                                else
                                if (outlookColumnName == "MobileTelephoneNumber")
                                {
                                    yyy = ad[xxx].ToString();
                                    if (yyy != "")
                                    {
                                        contact.Telephones.MobileTelephoneNumber = yyy;
                                    }
                                }
                                else
                                if (outlookColumnName == "NickName")
                                {
                                    yyy = ad[xxx].ToString();
                                    if (yyy != "")
                                    {
                                        contact.NameInfo.Nickname = yyy;
                                    }
                                }
                                else
                                if (outlookColumnName == "OfficeLocation")
                                {
                                    yyy = ad[xxx].ToString();
                                    if (yyy != "")
                                    {
                                        contact.ProfessionalInfo.OfficeLocation = yyy;
                                    }
                                }
                                else
                                if (outlookColumnName == "OrganizationalIDNumber")
                                {
                                    yyy = ad[xxx].ToString();
                                    if (yyy != "")
                                    {
                                        // OrganizationalIDNumber and GovernmentIDNumber both write
                                        // the government id number, so the later mapped one wins.
                                        contact.PersonalInfo.GovernmentIdNumber = yyy;
                                    }
                                }
                                else
                                if (outlookColumnName == "OtherAddress")
                                {
                                    yyy = ad[xxx].ToString();
                                    if (yyy != "")
                                    {
                                        contact.PhysicalAddresses.OtherAddress.Address = yyy;
                                    }
                                }
                                else
                                if (outlookColumnName == "OtherCity")
                                {
                                    yyy = ad[xxx].ToString();
                                    if (yyy != "")
                                    {
                                        contact.PhysicalAddresses.OtherAddress.City = yyy;
                                    }
                                }
                                else
                                if (outlookColumnName == "OtherCountry")
                                {
                                    yyy = ad[xxx].ToString();
                                    if (yyy != "")
                                    {
                                        contact.PhysicalAddresses.OtherAddress.Country = yyy;
                                    }
                                }
                                else
                                if (outlookColumnName == "OtherPostalCode")
                                {
                                    yyy = ad[xxx].ToString();
                                    if (yyy != "")
                                    {
                                        contact.PhysicalAddresses.OtherAddress.PostalCode = yyy;
                                    }
                                }
                                else
                                if (outlookColumnName == "OtherPostOfficeBox")
                                {
                                    yyy = ad[xxx].ToString();
                                    if (yyy != "")
                                    {
                                        contact.PhysicalAddresses.OtherAddress.PostOfficeBox = yyy;
                                    }
                                }
                                else
                                if (outlookColumnName == "OtherState")
                                {
                                    yyy = ad[xxx].ToString();
                                    if (yyy != "")
                                    {
                                        contact.PhysicalAddresses.OtherAddress.StateOrProvince = yyy;
                                    }
                                }
                                else
                                if (outlookColumnName == "OtherStreet")
                                {
                                    yyy = ad[xxx].ToString();
                                    if (yyy != "")
                                    {
                                        contact.PhysicalAddresses.OtherAddress.Street = yyy;
                                    }
                                }
                                else
                                if (outlookColumnName == "OtherFaxNumber")
                                {
                                    yyy = ad[xxx].ToString();
                                    if (yyy != "")
                                    {
                                        // OtherFaxNumber and OtherFax both write PrimaryFax.
                                        contact.ElectronicAddresses.PrimaryFax = yyy;
                                    }
                                }
                                else
                                if (outlookColumnName == "OtherTelephoneNumber")
                                {
                                    yyy = ad[xxx].ToString();
                                    if (yyy != "")
                                    {
                                        contact.Telephones.OtherTelephoneNumber = yyy;
                                    }
                                }
                                else
                                if (outlookColumnName == "PagerNumber" || outlookColumnName == "Pager")
                                {
                                    yyy = ad[xxx].ToString();
                                    if (yyy != "")
                                    {
                                        contact.Telephones.PagerTelephoneNumber = yyy;
                                    }
                                }
                                else
                                if (outlookColumnName == "PersonalHomePage")
                                {
                                    yyy = ad[xxx].ToString();
                                    if (yyy != "")
                                    {
                                        contact.PersonalInfo.PersonalHomePage = yyy;
                                    }
                                }
                                else
                                if (outlookColumnName == "PrimaryTelephoneNumber")
                                {
                                    yyy = ad[xxx].ToString();
                                    if (yyy != "")
                                    {
                                        contact.Telephones.PrimaryTelephoneNumber = yyy;
                                    }
                                }
                                else
                                if (outlookColumnName == "Profession")
                                {
                                    yyy = ad[xxx].ToString();
                                    if (yyy != "")
                                    {
                                        contact.ProfessionalInfo.Profession = yyy;
                                    }
                                }
                                else
                                if (outlookColumnName == "RadioTelephoneNumber")
                                {
                                    yyy = ad[xxx].ToString();
                                    if (yyy != "")
                                    {
                                        contact.Telephones.RadioTelephoneNumber = yyy;
                                    }
                                }
                                else
                                if (outlookColumnName == "ISDN")
                                {
                                    yyy = ad[xxx].ToString();
                                    if (yyy != "")
                                    {
                                        contact.Telephones.IsdnNumber = yyy;
                                    }
                                }
                                else
                                if (outlookColumnName == "MobilePhone")
                                {
                                    yyy = ad[xxx].ToString();
                                    if (yyy != "")
                                    {
                                        // MobilePhone shares the mobile number with
                                        // MobileTelephoneNumber.
                                        contact.Telephones.MobileTelephoneNumber = yyy;
                                    }
                                }
                                else
                                if (outlookColumnName == "OtherFax")
                                {
                                    yyy = ad[xxx].ToString();
                                    if (yyy != "")
                                    {
                                        contact.ElectronicAddresses.PrimaryFax = yyy;
                                    }
                                }
                                else
                                if (outlookColumnName == "OtherPhone")
                                {
                                    yyy = ad[xxx].ToString();
                                    if (yyy != "")
                                    {
                                        contact.Telephones.OtherTelephoneNumber = yyy;
                                    }
                                }
                                else
                                if (outlookColumnName == "PrimaryPhone")
                                {
                                    yyy = ad[xxx].ToString();
                                    if (yyy != "")
                                    {
                                        contact.Telephones.PrimaryTelephoneNumber = yyy;
                                    }
                                }
                                else
                                if (outlookColumnName == "RadioPhone")
                                {
                                    yyy = ad[xxx].ToString();
                                    if (yyy != "")
                                    {
                                        contact.Telephones.RadioTelephoneNumber = yyy;
                                    }
                                }
                                else
                                if (outlookColumnName == "Account")
                                {
                                    yyy = ad[xxx].ToString();
                                    if (yyy != "")
                                    {
                                        contact.PersonalInfo.Account = yyy;
                                    }
                                }
                                else
                                if (outlookColumnName == "Spouse")
                                {
                                    yyy = ad[xxx].ToString();
                                    if (yyy != "")
                                    {
                                        contact.PersonalInfo.SpouseName = yyy;
                                    }
                                }
                                else
                                if (outlookColumnName == "Suffix")
                                {
                                    yyy = ad[xxx].ToString();
                                    if (yyy != "")
                                    {
                                        contact.NameInfo.Generation = yyy;
                                    }
                                }
                                else
                                if (outlookColumnName == "TelexNumber" || outlookColumnName == "Telex")
                                {
                                    yyy = ad[xxx].ToString();
                                    if (yyy != "")
                                    {
                                        contact.Telephones.TelexNumber = yyy;
                                    }
                                }
                                else
                                if (outlookColumnName == "Title")
                                {
                                    yyy = ad[xxx].ToString();
                                    if (yyy != "")
                                    {
                                        title = yyy;
                                        contact.ProfessionalInfo.Title = yyy;
                                    }
                                }
                                else
                                if (outlookColumnName == "TTYTDDTelephoneNumber" || outlookColumnName == "TTYTDDPhone")
                                {
                                    yyy = ad[xxx].ToString();
                                    if (yyy != "")
                                    {
                                        contact.Telephones.TtyTddPhoneNumber = yyy;
                                    }
                                }
                                else
                                if (outlookColumnName == "GovernmentIDNumber")
                                {
                                    yyy = ad[xxx].ToString();
                                    if (yyy != "")
                                    {
                                        contact.PersonalInfo.GovernmentIdNumber = yyy;
                                    }
                                }
                                else
                                if (outlookColumnName == "InternetFreeBusy")
                                {
                                    yyy = ad[xxx].ToString();
                                    if (yyy != "")
                                    {
                                        contact.PersonalInfo.FreeBusyLocation = yyy;
                                    }
                                }
                                else
                                if (outlookColumnName == "Keywords")
                                {
                                    yyy = ad[xxx].ToString();
                                }
                                else
                                if (outlookColumnName == "Mileage")
                                {
                                    yyy = ad[xxx].ToString();
                                    if (yyy != "")
                                    {
                                        contact.Mileage = yyy;
                                    }
                                }
                                else
                                if (outlookColumnName == "POBox")
                                {
                                    yyy = ad[xxx].ToString();
                                    if (yyy != "")
                                    {
                                        // POBox goes to the home address, while
                                        // BusinessPostOfficeBox and OtherPostOfficeBox fill their
                                        // own addresses.
                                        contact.PhysicalAddresses.HomeAddress.PostOfficeBox = yyy;
                                    }
                                }
                                else
                                if (outlookColumnName == "WebPage")
                                {
                                    yyy = ad[xxx].ToString();
                                    if (yyy != "")
                                    {
                                        // WebPage shares PersonalHomePage with the mapping of that
                                        // name.
                                        contact.PersonalInfo.PersonalHomePage = yyy;
                                    }
                                }
                                else
                                if (outlookColumnName == "ReferredBy")
                                {
                                    yyy = ad[xxx].ToString();
                                    if (yyy != "")
                                    {
                                        contact.PersonalInfo.ReferredByName = yyy;
                                    }
                                }
                                else
                                if (outlookColumnName == "Sensitivity")
                                {
                                    yyy = ad[xxx].ToString();
                                }
                                else
                                if (outlookColumnName == "Notes")
                                {
                                    yyy = ad[xxx].ToString();
                                    if (yyy != "")
                                    {
                                        // Notes and Body both fill the contact body.
                                        contact.Body = yyy;
                                    }
                                }
                                else
                                if (outlookColumnName == "BillingInformation")
                                {
                                    yyy = ad[xxx].ToString();
                                }
                                else
                                if (outlookColumnName == "Children")
                                {
                                    yyy = ad[xxx].ToString();
                                    if (yyy != "")
                                    {
                                        // Children are split on commas, untrimmed, like
                                        // categories.
                                        contact.PersonalInfo.Children = yyy.Split(',');
                                    }
                                }
                                else
                                if (outlookColumnName == "Location")
                                {
                                    yyy = ad[xxx].ToString();
                                    if (yyy != "")
                                    {
                                        contact.PersonalInfo.Location = yyy;
                                    }
                                }
                                else
                                if (outlookColumnName == "Body")
                                {
                                    yyy = ad[xxx].ToString();
                                    if (yyy != "")
                                    {
                                        contact.Body = yyy;
                                    }
                                }
                            }
                            // Without a mapped FullName the display name is built from Title,
                            // FirstName, MiddleName and LastName, the filled ones separated by
                            // single spaces.
                            if (string.IsNullOrEmpty(contact.NameInfo.DisplayName))
                            {
                                // Title 'Dr', first 'Ann', an empty middle name and last 'Lee'
                                // give 'Dr Ann Lee'. With none of them set, the name stays empty.
                                contact.NameInfo.DisplayName = string.Join(" ", new[] { title, firstName, middleName, lastName }.Where(w => w != ""));
                            }
                            
                            // A skipped row writes nothing and leaves counter unchanged, so file
                            // numbers stay consecutive.
                            if (!allFieldsEmpty)
                            {
                                if (export_mode == "PST")
                                {
                                    // PST mode adds the contact to the Contacts folder that
                                    // CreatePST found or made.
                                    ContactFolderInfo.AddMapiMessageItem(contact);
                                }
                                else
                                if (export_mode == "LIVEEXCHANGE" || export_mode == "OFFICE365")
                                {
                                    // The rows are only reached with a resolved folder.
                                    if (CurrentFolder != null)
                                    {
                                        // Forwards the contact with its message class.
                                        // ImportOffice365ServerContact saves only contact classes,
                                        // and the row counts as saved either way.
                                        ImportOffice365ServerContact(contact.MessageClass, contact);
                                    }
                                }
                                else
                                if (export_mode == "MSG")
                                {
                                    // Named by counter as in the calendar import: MSGItems-0.msg,
                                    // MSGItems-1.msg, and so on.
                                    string ttt = destinationPath + "\\MSGItems-" + counter.ToString() + ".msg";
                                    contact.Save(ttt, Aspose.Email.Mapi.ContactSaveFormat.Msg);
                                }
                                else
                                {
                                    // VCF is the default for any other mode text; merge mode
                                    // writes to the temporary folder instead.
                                    string ttt = destinationPath + "\\VCFItems-" + counter.ToString() + ".vcf";
                                    if (mergeItems)
                                    {
                                        ttt = absoluteContactPath + "\\VCFItems-" + counter.ToString() + ".vcf";
                                    }
                                    else
                                    {
                                        ttt = destinationPath + "\\VCFItems-" + counter.ToString() + ".vcf";
                                    }
                                    contact.Save(ttt, Aspose.Email.Mapi.ContactSaveFormat.VCard);
                                }
                                counter = counter + 1;
                                scount = scount + 1;
                            }
                            // Progress updates also run for skipped rows, showing the unchanged
                            // saved count.
                            if (progressBar1.InvokeRequired)
                            {
                                progressBar1.Invoke((MethodInvoker)(() =>
                                {
                                    string smsg = "Total Saved Contact : " + (counter).ToString() + "//" + record_count.ToString();
                                    szStatus.Text = smsg;
                                    progressBar1.Value = counter;
                                }));
                            }
                            else
                            {
                                string smsg = "Total Saved Contact : " + (counter).ToString() + "//" + record_count.ToString();
                                szStatus.Text = smsg;
                                progressBar1.Value = counter;
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // An error stops only this row. The message box holds the worker until it
                        // is closed.
                        MessageBox.Show(ex.Message);
                    }
                }
                if (mergeItems)
                {
                    // Same merge as the calendar import, into combined-all-contacts.vcf in the
                    // destination folder, which is replaced on each run.
                    CombineMultipleFilesIntoSingleFile(absoluteContactPath, "*.vcf", destinationPath + "\\combined-all-contacts.vcf");
                }
                if (export_mode == "PST")
                {
                    ReleaseStore();
                }
                if (progressBar1.InvokeRequired)
                {
                    progressBar1.Invoke((MethodInvoker)(() =>
                    {
                        progressBar1.Value = 0;
                        StoreValue("SavedItems", scount);
                        szStatus.Text = "Excel to PST File Conversion has been completed.";
                        if (export_mode == "PST")
                        {
                            System.Diagnostics.Process.Start(destinationPath);
                        }
                        else
                        if (export_mode == "LIVEEXCHANGE" || export_mode == "OFFICE365")
                        {
                            
                        }
                        else
                        {
                            System.Diagnostics.Process.Start(destinationPath);
                        }
                    }));
                }
                else
                {
                    progressBar1.Value = 0;
                    StoreValue("SavedItems", scount);
                    szStatus.Text = "Excel to PST File Conversion has been completed.";
                    if (szExportMode.Text == "PST")
                    {
                        System.Diagnostics.Process.Start(destinationPath);
                    }
                    else
                    if (export_mode == "LIVEEXCHANGE" || export_mode == "OFFICE365")
                    {

                    }
                    else
                    {
                        System.Diagnostics.Process.Start(Path.GetDirectoryName(destinationPath));
                    }
                }
            }
        }
        /// <summary>
        /// Wraps CreateFolder for the imports. CreateFolder catches its own errors and returns
        /// null, which passes straight through. The Inbox fallback here applies only to an
        /// exception that escapes it, and that Bind can itself throw to the caller's catch.
        /// </summary>
        private Folder InitFolderPathID(string folderpath,string folderType)
        {
            try
            {
                return CreateFolder(folderpath, folderType);
            }
            catch (Exception er)
            {
                MessageBox.Show(er.Message);
                return Folder.Bind(exservices, WellKnownFolderName.Inbox);
            }
        }
		// Function to Save Excel Records As Contact into Outlook Server System
        private void ImportContactItems(Microsoft.Exchange.WebServices.Data.FolderId folder, Aspose.Email.Mapi.MapiContact message)
        {
            // Copies a MAPI contact onto a new EWS contact and saves it in the given folder. Each
            // group of fields has its own catch, so one failing group does not stop the others. A
            // failed save is passed on to the row, which shows it and does not count the contact.
            try
            {
                // Only names, professional details, the business home page, the spouse, addresses,
                // email, phones, initials, nickname and body are copied. Other properties that the
                // import sets, such as categories, birthday or gender, are not read here.
                Contact contact = new Contact(exservices);
                MapiContact c = message;
                // Address and email holders are filled field by field and attached to the contact
                // only at the end of their group.
                PhysicalAddressEntry home = new PhysicalAddressEntry();
                PhysicalAddressEntry work = new PhysicalAddressEntry();
                PhysicalAddressEntry other = new PhysicalAddressEntry();
                
                EmailAddress email = new EmailAddress();
                EmailAddress email2 = new EmailAddress();
                EmailAddress email3 = new EmailAddress();
                // Throughout, only non-empty values are copied, so the EWS properties for empty
                // fields stay unset.
                string fullname = c.NameInfo.DisplayName;
                if (!string.IsNullOrEmpty(fullname))
                {
                    try
                    {
                        contact.DisplayName = fullname;
                    }
                    catch
                    {
                    }
                }
                try
                {
                    contact.GivenName = c.NameInfo.GivenName;
                    contact.MiddleName = c.NameInfo.MiddleName;
                    contact.Surname = c.NameInfo.Surname;
                    // Name parts are copied even when null, and the file-as order is fixed to
                    // surname, comma, given name.
                    contact.FileAsMapping = FileAsMapping.SurnameCommaGivenName;
                }
                catch
                {
                }
                try
                {
                    string companyName = c.ProfessionalInfo.CompanyName;
                    if (!string.IsNullOrEmpty(companyName))
                    {
                        contact.CompanyName = companyName;
                    }
                    string departmentName = c.ProfessionalInfo.DepartmentName;
                    if (!string.IsNullOrEmpty(departmentName))
                    {
                        contact.Department = departmentName;
                    }
                    string managerName = c.ProfessionalInfo.ManagerName;
                    if (!string.IsNullOrEmpty(managerName))
                    {
                        contact.Manager = managerName;
                    }
                    string officeLocation = c.ProfessionalInfo.OfficeLocation;
                    if (!string.IsNullOrEmpty(officeLocation))
                    {
                        contact.OfficeLocation = officeLocation;
                    }
                    string profession = c.ProfessionalInfo.Profession;
                    if (!string.IsNullOrEmpty(profession))
                    {
                        contact.Profession = profession;
                    }
                    string jobTitle = c.ProfessionalInfo.Title;
                    if (!string.IsNullOrEmpty(jobTitle))
                    {
                        contact.JobTitle = jobTitle;
                    }
                    string assistantName = c.ProfessionalInfo.Assistant;
                    if (!string.IsNullOrEmpty(assistantName))
                    {
                        contact.AssistantName = assistantName;
                    }
                    string businessHomePage = c.PersonalInfo.BusinessHomePage;
                    if (!string.IsNullOrEmpty(businessHomePage))
                    {
                        contact.BusinessHomePage = businessHomePage;
                    }
                    string spouseName = c.PersonalInfo.SpouseName;
                    if (!string.IsNullOrEmpty(spouseName))
                    {
                        contact.SpouseName = spouseName;
                    }

                    // HomeAddress text goes into Street first. A mapped HomeStreet is copied later
                    // and replaces it; the same order holds for the work and other addresses.
                    string homeAddress = c.PhysicalAddresses.HomeAddress.Address;
                    if (!string.IsNullOrEmpty(homeAddress))
                    {
                        home.Street = homeAddress;
                    }
                    string homeCity = c.PhysicalAddresses.HomeAddress.City;
                    if (!string.IsNullOrEmpty(homeCity))
                    {
                        home.City = homeCity;
                    }
                    string homeCountry = c.PhysicalAddresses.HomeAddress.Country;
                    if (!string.IsNullOrEmpty(homeCountry))
                    {
                        home.CountryOrRegion = homeCountry;
                    }
                    // A country code is appended directly onto the country text, with no
                    // separator.
                    string homeCountryCode = c.PhysicalAddresses.HomeAddress.CountryCode;
                    if (!string.IsNullOrEmpty(homeCountryCode))
                    {
                        home.CountryOrRegion += homeCountryCode;
                    }
                    string homePostalCode = c.PhysicalAddresses.HomeAddress.PostalCode;
                    if (!string.IsNullOrEmpty(homePostalCode))
                    {
                        home.PostalCode = homePostalCode;
                    }
                    string homeState = c.PhysicalAddresses.HomeAddress.StateOrProvince;
                    if (!string.IsNullOrEmpty(homeState))
                    {
                        home.State = homeState;
                    }
                    string homeStreet = c.PhysicalAddresses.HomeAddress.Street;
                    if (!string.IsNullOrEmpty(homeStreet))
                    {
                        home.Street = homeStreet;
                    }
                    string workAddress = c.PhysicalAddresses.WorkAddress.Address;
                    if (!string.IsNullOrEmpty(workAddress))
                    {
                        work.Street = workAddress;
                    }
                    string workCity = c.PhysicalAddresses.WorkAddress.City;
                    if (!string.IsNullOrEmpty(workCity))
                    {
                        work.City = workCity;
                    }
                    string workCountry = c.PhysicalAddresses.WorkAddress.Country;
                    if (!string.IsNullOrEmpty(workCountry))
                    {
                        work.CountryOrRegion = workCountry;
                    }
                    string workPostalCode = c.PhysicalAddresses.WorkAddress.PostalCode;
                    if (!string.IsNullOrEmpty(workPostalCode))
                    {
                        work.PostalCode = workPostalCode;
                    }
                    string workState = c.PhysicalAddresses.WorkAddress.StateOrProvince;
                    if (!string.IsNullOrEmpty(workState))
                    {
                        work.State = workState;
                    }
                    string workStreet = c.PhysicalAddresses.WorkAddress.Street;
                    if (!string.IsNullOrEmpty(workStreet))
                    {
                        work.Street = workStreet;
                    }
                    string otherAddress = c.PhysicalAddresses.OtherAddress.Address;
                    if (!string.IsNullOrEmpty(otherAddress))
                    {
                        other.Street = otherAddress;
                    }
                    string otherCity = c.PhysicalAddresses.OtherAddress.City;
                    if (!string.IsNullOrEmpty(otherCity))
                    {
                        other.City = otherCity;
                    }
                    string otherCountry = c.PhysicalAddresses.OtherAddress.Country;
                    if (!string.IsNullOrEmpty(otherCountry))
                    {
                        other.CountryOrRegion = otherCountry;
                    }
                    string otherPostalCode = c.PhysicalAddresses.OtherAddress.PostalCode;
                    if (!string.IsNullOrEmpty(otherPostalCode))
                    {
                        other.PostalCode = otherPostalCode;
                    }
                    string otherState = c.PhysicalAddresses.OtherAddress.StateOrProvince;
                    if (!string.IsNullOrEmpty(otherState))
                    {
                        other.State = otherState;
                    }
                    string otherStreet = c.PhysicalAddresses.OtherAddress.Street;
                    if (!string.IsNullOrEmpty(otherStreet))
                    {
                        other.Street = otherStreet;
                    }

                    // All three address entries are stored, even when every part is empty.
                    contact.PhysicalAddresses[PhysicalAddressKey.Home] = home;
                    contact.PhysicalAddresses[PhysicalAddressKey.Business] = work;
                    contact.PhysicalAddresses[PhysicalAddressKey.Other] = other;
                }
                catch
                {
                }
                try
                {
                    // An email slot is written when either its display name or its address is set.
                    bool isemail = false;
                    string email1disname = c.ElectronicAddresses.Email1.DisplayName;
                    if (!string.IsNullOrEmpty(email1disname))
                    {
                        email.Name = email1disname;
                        isemail = true;
                    }
                    string email1address = c.ElectronicAddresses.Email1.EmailAddress;
                    if (!string.IsNullOrEmpty(email1address))
                    {
                        email.Address = email1address;
                        isemail = true;
                    }

                    bool isemail2 = false;
                    string email2disname = c.ElectronicAddresses.Email2.DisplayName;
                    if (!string.IsNullOrEmpty(email2disname))
                    {
                        email2.Name = email2disname;
                        isemail2 = true;
                    }
                    string email2address = c.ElectronicAddresses.Email2.EmailAddress;
                    if (!string.IsNullOrEmpty(email2address))
                    {
                        email2.Address = email2address;
                        isemail2 = true;
                    }

                    bool isemail3 = false;
                    string email3disname = c.ElectronicAddresses.Email3.DisplayName;
                    if (!string.IsNullOrEmpty(email3disname))
                    {
                        email3.Name = email3disname;
                        isemail3 = true;
                    }
                    string email3address = c.ElectronicAddresses.Email3.EmailAddress;
                    if (!string.IsNullOrEmpty(email3address))
                    {
                        email3.Address = email3address;
                        isemail3 = true;
                    }
                    if (isemail)
                    {
                        contact.EmailAddresses[EmailAddressKey.EmailAddress1] = email;
                    }
                    if (isemail2)
                    {
                        contact.EmailAddresses[EmailAddressKey.EmailAddress2] = email2;
                    }
                    if (isemail3)
                    {
                        contact.EmailAddresses[EmailAddressKey.EmailAddress3] = email3;
                    }
                }
                catch
                {
                }
                try
                {
                    string assistantTelephoneNumber = c.Telephones.AssistantTelephoneNumber;
                    if (!string.IsNullOrEmpty(assistantTelephoneNumber))
                    {
                        contact.PhoneNumbers[PhoneNumberKey.AssistantPhone] = assistantTelephoneNumber;
                    }
                    string business2TelephoneNumber = c.Telephones.Business2TelephoneNumber;
                    if (!string.IsNullOrEmpty(business2TelephoneNumber))
                    {
                        contact.PhoneNumbers[PhoneNumberKey.BusinessPhone2] = business2TelephoneNumber;
                    }
                    string businessTelephoneNumber = c.Telephones.BusinessTelephoneNumber;
                    if (!string.IsNullOrEmpty(businessTelephoneNumber))
                    {
                        contact.PhoneNumbers[PhoneNumberKey.BusinessPhone] = businessTelephoneNumber;
                    }
                    string callbackTelephoneNumber = c.Telephones.CallbackTelephoneNumber;
                    if (!string.IsNullOrEmpty(callbackTelephoneNumber))
                    {
                        contact.PhoneNumbers[PhoneNumberKey.Callback] = callbackTelephoneNumber;
                    }
                    // Faxes are read from the FaxNumber of the home and business fax entries.
                    string fax1Number = c.ElectronicAddresses.HomeFax.FaxNumber;
                    if (!string.IsNullOrEmpty(fax1Number))
                    {
                        contact.PhoneNumbers[PhoneNumberKey.HomeFax] = fax1Number;
                    }
                    string fax2Number = c.ElectronicAddresses.BusinessFax.FaxNumber;
                    if (!string.IsNullOrEmpty(fax2Number))
                    {
                        contact.PhoneNumbers[PhoneNumberKey.BusinessFax] = fax2Number;
                    }
                    string carTelephoneNumber = c.Telephones.CarTelephoneNumber;
                    if (!string.IsNullOrEmpty(carTelephoneNumber))
                    {
                        contact.PhoneNumbers[PhoneNumberKey.CarPhone] = carTelephoneNumber;
                    }
                    string companyMainTelephoneNumber = c.Telephones.CompanyMainTelephoneNumber;
                    if (!string.IsNullOrEmpty(companyMainTelephoneNumber))
                    {
                        contact.PhoneNumbers[PhoneNumberKey.CompanyMainPhone] = companyMainTelephoneNumber;
                    }
                    string home2TelephoneNumber = c.Telephones.Home2TelephoneNumber;
                    if (!string.IsNullOrEmpty(home2TelephoneNumber))
                    {
                        contact.PhoneNumbers[PhoneNumberKey.HomePhone2] = home2TelephoneNumber;
                    }
                    string homeTelephoneNumber = c.Telephones.HomeTelephoneNumber;
                    if (!string.IsNullOrEmpty(homeTelephoneNumber))
                    {
                        contact.PhoneNumbers[PhoneNumberKey.HomePhone] = homeTelephoneNumber;
                    }
                    string isdnNumber = c.Telephones.IsdnNumber;
                    if (!string.IsNullOrEmpty(isdnNumber))
                    {
                        contact.PhoneNumbers[PhoneNumberKey.Isdn] = isdnNumber;
                    }
                    string mobileTelephoneNumber = c.Telephones.MobileTelephoneNumber;
                    if (!string.IsNullOrEmpty(mobileTelephoneNumber))
                    {
                        contact.PhoneNumbers[PhoneNumberKey.MobilePhone] = mobileTelephoneNumber;
                    }
                    string otherTelephoneNumber = c.Telephones.OtherTelephoneNumber;
                    if (!string.IsNullOrEmpty(otherTelephoneNumber))
                    {
                        contact.PhoneNumbers[PhoneNumberKey.OtherTelephone] = otherTelephoneNumber;
                    }
                    string pagerTelephoneNumber = c.Telephones.PagerTelephoneNumber;
                    if (!string.IsNullOrEmpty(pagerTelephoneNumber))
                    {
                        contact.PhoneNumbers[PhoneNumberKey.Pager] = pagerTelephoneNumber;
                    }
                    string primaryTelephoneNumber = c.Telephones.PrimaryTelephoneNumber;
                    if (!string.IsNullOrEmpty(primaryTelephoneNumber))
                    {
                        contact.PhoneNumbers[PhoneNumberKey.PrimaryPhone] = primaryTelephoneNumber;
                    }
                    string radioTelephoneNumber = c.Telephones.RadioTelephoneNumber;
                    if (!string.IsNullOrEmpty(radioTelephoneNumber))
                    {
                        contact.PhoneNumbers[PhoneNumberKey.RadioPhone] = radioTelephoneNumber;
                    }
                    string telexNumber = c.Telephones.TelexNumber;
                    if (!string.IsNullOrEmpty(telexNumber))
                    {
                        contact.PhoneNumbers[PhoneNumberKey.Telex] = telexNumber;
                    }
                    string ttyTddPhoneNumber = c.Telephones.TtyTddPhoneNumber;
                    if (!string.IsNullOrEmpty(ttyTddPhoneNumber))
                    {
                        contact.PhoneNumbers[PhoneNumberKey.TtyTddPhone] = ttyTddPhoneNumber;
                    }
                    // Initials, nickname and body share the phone group's try, so a failure among
                    // the phones above leaves them unset.
                    string initials = c.NameInfo.Initials;
                    if (!string.IsNullOrEmpty(initials))
                    {
                        contact.Initials = initials;
                    }
                    string nickName = c.NameInfo.Nickname;
                    if (!string.IsNullOrEmpty(nickName))
                    {
                        contact.NickName = nickName;
                    }
                    string body = c.Body;
                    if (!string.IsNullOrEmpty(body))
                    {
                        contact.Body = body;
                    }
                }
                catch
                {

                }
                try
                {
                    contact.Save(folder);
                }
                catch (Exception)
                {
                    throw;
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        // Function to Save Excel Records As Calendar into Outlook Server System
        private void ImportAppointmentItems(Microsoft.Exchange.WebServices.Data.FolderId folder, Aspose.Email.Mapi.MapiCalendar mAppointment)
        {
            // Copies body, attachments, start, end, subject and location onto a new EWS
            // appointment and saves it to the folder. A failed field copy is swallowed, and a
            // failed save is passed on to the row, which shows it and does not count the item.
            try
            {
                // Create an Microsoft.Exchange.WebServices.Data.Appointment object 
                var appointment = new Microsoft.Exchange.WebServices.Data.Appointment(exservices);

                try
                {
                    // Body is copied first, and start, subject, location and end last, all in one
                    // try. A failure on any of them leaves the remaining ones unset, and the
                    // appointment is still saved.
                    appointment.Body = mAppointment.Body;
                    if (mAppointment.Attachments.Count > 0)
                    {
                        foreach (Aspose.Email.Mapi.MapiAttachment attachment in mAppointment.Attachments)
                        {
                            try
                            {
                                // Each attachment is added by file name and bytes. A failing one
                                // is skipped on its own.
                                appointment.Attachments.AddFileAttachment(attachment.FileName, attachment.BinaryData);
                            }
                            catch
                            {

                            }
                        }
                    }
                    appointment.Start = mAppointment.StartDate;
                    appointment.Subject = mAppointment.Subject;
                    appointment.Location = mAppointment.Location;
                    appointment.End = mAppointment.EndDate;
                }
                catch
                {

                }
                try
                {
                    appointment.Save(folder);
                }
                catch (Exception)
                {
                    throw;
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        // Function to Save Excel Records As Contact into respective Outlook Server System
        private void ImportOffice365ServerContact(string itemType, Aspose.Email.Mapi.MapiContact message)
        {
            // Sends the contact to CurrentFolder when its message class is 'IPF.Contact' or
            // 'IPM.Contact'. Any other class, or a null folder, returns without saving and without
            // an error. Errors from the save pass through unchanged to the row's catch.
            try
            {
                if (CurrentFolder != null)
                {      
                   
                        try
                        {
                            if (itemType == "IPF.Contact" || itemType == "IPM.Contact")
                            {
                                ImportContactItems(CurrentFolder.Id, message);
                            }
                        }
                        catch (Exception)
                        {
                            throw;
                        }                   
                }
            }
            catch
            {
                throw;
            }
        }
        // Function to Append all the Saved Item Files into a Single File
        private void CombineMultipleFilesIntoSingleFile(string inputDirectoryPath, string inputFileNamePattern, string outputFilePath)
        {
            // Every file in the input folder that matches the pattern is read whole and written in
            // the order GetFiles returns, which need not follow the item numbers. Each file is
            // followed by a line break and one blank line, so files 'A' and 'B' give 'A', an empty
            // line, 'B', an empty line.
            string[] inputFilePaths = Directory.GetFiles(inputDirectoryPath, inputFileNamePattern);
            // CreateText replaces a combined file left by an earlier run.
            using (StreamWriter outputFile = File.CreateText(outputFilePath))
            {
                foreach (string inputFilePath in inputFilePaths)
                {
                    string allLines = File.ReadAllText(inputFilePath);
                    outputFile.WriteLine(allLines);
                    outputFile.WriteLine();
                    // Status shows each merged file's path under the 'Merge Contacts' text, for
                    // both kinds. Refresh repaints the label at once.
                    if (progressBar1.InvokeRequired)
                    {
                        progressBar1.Invoke((MethodInvoker)(() =>
                        {
                            szStatus.Text = "Merge Contacts : " + inputFilePath;
                            szStatus.Refresh();
                        }));
                    }
                    else
                    {
                        szStatus.Text = "Merge Contacts : " + inputFilePath;
                        szStatus.Refresh();
                    }
                }
            }
        }
        // function to Start Background Process
        private void bw_DoWorkSaveMailbox(object sender, DoWorkEventArgs e)
        {
            // savingstatus becomes true only after an import method returns. Until then
            // OkToMoveNext and OkToMovePrevious refuse to leave the step. The wizard then advances
            // on its own, on the UI thread.
            if (table != null)
            {
                // Item type comes from szItemtype, which Load fills in upper case: 'CONTACT' runs
                // the contact import, and any other value runs the calendar import.
                if (szItemtype.Text == "CONTACT")
                {
                    ImportExceltoOutlook(szExportMode.Text);
                    savingstatus = true;
                    Invoke((MethodInvoker)(() => base.ParentWizard.MoveNext()));
                }
                else
                {
                    ImportExceltoOutlookCalendarItems(szExportMode.Text);
                    savingstatus = true;
                    Invoke((MethodInvoker)(() => base.ParentWizard.MoveNext()));
                }
            }
        }

        /// <summary>
        /// Reads the earlier steps' choices from the wizard's Args and starts the conversion.
        /// Export type and mode are upper-cased, so 'Office365' and 'OFFICE365' behave alike.
        /// Exchange modes take the service and the mailbox; every other mode takes the destination
        /// path, shown in szDestination, and the merge flag.
        /// </summary>
        private void Step4_ConversionProcess_Load(object sender, EventArgs e)
        {
            try
            {
                // Load Selected Values

                Args values = base.ParentWizard.Args;
                this.tableMapping = (System.Data.DataTable)values["tableMapping"];
                this.table = (System.Data.DataTable)values["table"];
                this.szItemtype.Text = (values["SetExportType"]).ToString().ToUpper();
                this.SoftwareAs = values["SoftwareAs"].ToString();
                // The mode text drives all routing. The worker passes it back to the imports from
                // szExportMode as their export_mode.
                szExportMode.Text = (values["export_mode"]).ToString().ToUpper();
                if (szExportMode.Text == "OFFICE365" || szExportMode.Text == "LIVEEXCHANGE")
                {
                    // Cast from the wizard's value; a wrong-typed entry throws into the catch
                    // below.
                    exservices = (ExchangeService)values["exchservices"];
                    usermailbox = (values["usermailbox"]).ToString();
                }
                else
                {
                    // One expression sets both the field and the label on screen.
                    destinationPath = this.szDestination.Text = (values["destinationPath"]).ToString();
                    // Unboxed as bool, so a null or non-bool value throws into the catch below.
                    mergeItems = (bool)values["mergeItems"];
                }
            }
            catch (Exception er)
            {
                // A read failure is shown, and the worker below still starts with the fields that
                // were set before the failure.
                MessageBox.Show("Error : " + er.Message);
            }
                // The worker runs the import off the UI thread so the page keeps repainting. It
                // has no completion handler; the DoWork method moves the wizard on by itself.
                BackgroundWorker bw = new BackgroundWorker();
                bw.DoWork += new DoWorkEventHandler(bw_DoWorkSaveMailbox);
                bw.RunWorkerAsync();
        }

        /// <summary>
        /// Disposes the designer container, when present, and then the base control.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout: four bold captions on the left, value labels beside them that Load and
        /// the imports fill, and the progress bar below. The Load event is hooked here, and that
        /// event starts the conversion.
        /// </summary>
        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.progressBar1 = new System.Windows.Forms.ProgressBar();
            this.szDestination = new System.Windows.Forms.Label();
            this.szExportMode = new System.Windows.Forms.Label();
            this.szStatus = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.szItemtype = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new System.Drawing.Point(60, 54);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(113, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Destination Path : ";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label2.Location = new System.Drawing.Point(60, 90);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(90, 13);
            this.label2.TabIndex = 1;
            this.label2.Text = "Export Mode : ";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label3.Location = new System.Drawing.Point(60, 164);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(82, 13);
            this.label3.TabIndex = 2;
            this.label3.Text = "Status Logs :";
            // 
            // progressBar1
            // 
            this.progressBar1.Location = new System.Drawing.Point(63, 203);
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new System.Drawing.Size(561, 22);
            this.progressBar1.TabIndex = 3;
            // 
            // szDestination
            // 
            this.szDestination.AutoSize = true;
            this.szDestination.Location = new System.Drawing.Point(186, 54);
            this.szDestination.Name = "szDestination";
            this.szDestination.Size = new System.Drawing.Size(40, 13);
            this.szDestination.TabIndex = 4;
            this.szDestination.Text = "-----------";
            // 
            // szExportMode
            // 
            this.szExportMode.AutoSize = true;
            this.szExportMode.Location = new System.Drawing.Point(186, 90);
            this.szExportMode.Name = "szExportMode";
            this.szExportMode.Size = new System.Drawing.Size(31, 13);
            this.szExportMode.TabIndex = 5;
            this.szExportMode.Text = "--------";
            // 
            // szStatus
            // 
            this.szStatus.AutoSize = true;
            this.szStatus.Location = new System.Drawing.Point(186, 164);
            this.szStatus.Name = "szStatus";
            this.szStatus.Size = new System.Drawing.Size(49, 13);
            this.szStatus.TabIndex = 6;
            this.szStatus.Text = "--------------";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label4.Location = new System.Drawing.Point(60, 125);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(75, 13);
            this.label4.TabIndex = 7;
            this.label4.Text = "Item Type : ";
            // 
            // szItemtype
            // 
            this.szItemtype.AutoSize = true;
            this.szItemtype.Location = new System.Drawing.Point(186, 125);
            this.szItemtype.Name = "szItemtype";
            this.szItemtype.Size = new System.Drawing.Size(49, 13);
            this.szItemtype.TabIndex = 8;
            this.szItemtype.Text = "--------------";
            // 
            // Step4_ConversionProcess
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(671, 277);
            this.Controls.Add(this.szItemtype);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.szStatus);
            this.Controls.Add(this.szExportMode);
            this.Controls.Add(this.szDestination);
            this.Controls.Add(this.progressBar1);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Name = "Step4_ConversionProcess";
            this.Text = "Step4_ConversionProcess";
            this.Load += new System.EventHandler(this.Step4_ConversionProcess_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
