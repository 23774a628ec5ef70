/*
 * Collects a destination folder and, on Convert, imports Outlook .msg files into a new Lotus Notes
 * database on a background worker. LoadData opens a local address book to use as a design template
 * and creates a uniquely named .nsf in the chosen folder. It then walks the checked entries of
 * FolderList and turns each .msg file into a MIME Memo document with its headers, body and
 * attachments. Each document is filed under its folder's path relative to the first list entry.
 * Cancel and form closing set ConversionCount to 1, which the worker reads between files. Separate
 * helpers share pstStore1 to build PST folder trees, and others write LumiSoft MIME files and
 * convert RTF, HTML and Base64 text.
 */
namespace MSGtoNSFConverter {
    using System;
    using System.Collections.Generic;
    using System.Text;
    using System.IO;
    using System.Linq;
    using System.Runtime.InteropServices;
    using System.Windows.Forms;
    using System.ComponentModel;

    using System.Management;

    using Domino;
    using System.Text.RegularExpressions;
    using Aspose.Email.Outlook.Pst;
    using System.Xml.Linq;
    using Aspose.Email;
    using LumiSoft.Net.Mime;

    public class ExportOptions : Form {
        /// <summary>
        /// Mode string set by the radio handlers. convertbutton_Click only checks that it is not
        /// empty, and LoadData never reads it, so every mode runs the same import.
        /// </summary>
        private string convertMode;
        /// <summary>
        /// Folder chosen in cmbBrowse_Click. convertbutton_Click refuses to start while it is null
        /// or empty, and CreateNewDatabasePath puts the new .nsf file directly inside it.
        /// </summary>
        private string destinationpath;
        private Mime mime;
        private System.Threading.Thread t;
        private System.Threading.ThreadStart ThreadStart1;
        private PersonalStorage PSTStore;
        /// <summary>
        /// PST store shared by CreateNSF, which opens or creates it, by AddFolder and initFolder,
        /// which add folders to it, and by ReleaseStore, which disposes it. It stays null until
        /// CreateNSF runs.
        /// </summary>
        private PersonalStorage pstStore1;
        /// <summary>
        /// Cursor that initFolder moves down the PST tree, one path segment at a time. After the
        /// walk it holds the deepest folder reached.
        /// </summary>
        private FolderInfo pstFolder1;
        private string dbpath;
        private int ConversionLimit;
        private string tumTextcontent;
        private string dbposerver;
        private int countFolder;
        /// <summary>
        /// Stop flag for the import. convertbutton_Click sets it to 0 when a run starts, Cancel and
        /// FormClosing set it to 1, and LoadData returns as soon as it sees 1 before the next file.
        /// </summary>
        private int ConversionCount;
        private string filename;
        private StreamWriter txtlog;
        /// <summary>
        /// Full path of the .nsf file that the current run creates, as returned by
        /// CreateNewDatabasePath.
        /// </summary>
        private string destinationDatabase;

        //controls
        private IContainer components;
        private TextBox txtdestination;
        private GroupBox groupBox3;
        private LinkLabel lbldestination;
        private Button cmbBrowse;
        private Button convertbutton;
        private Button cancelbtn;
        private LinkLabel lblstatustitle;
        private ProgressBar progressBar1;
        private Label lblstatus;
        private FolderBrowserDialog folderBrowserDialog1;
        private LinkLabel lblstatus1;

        public TreeView treeView {
            get;
            set;
        }

        /// <summary>
        /// Source kind chosen by the caller. Any value other than "MSG" shows the close-Notes
        /// warning before a run and limits each folder to 30 imported .msg files.
        /// </summary>
        public string SoftwareAs {
            get;
            set;
        }

        /// <summary>
        /// CreateNewDatabasePath overwrites this with "MSGExport" on every call, so a value set by
        /// the caller does not reach the database file name.
        /// </summary>
        public string DestinationStoreName {
            get;
            set;
        }

        public string SourceOSTPath {
            get;
            set;
        }

        /// <summary>
        /// Folders offered for import. LoadData only visits entries whose TreeNode is checked, and
        /// it reads each TreeNode.FullPath as a file system directory. The FullPath of entry 0 is
        /// stripped from every path to give the database folder name, so that entry must be the
        /// common root.
        /// </summary>
        public List<clsFolderList> FolderList{
            get;
            set;
        }
        /// <summary>
        /// Directory where attachments are written before they are embedded. The file name is
        /// appended with no separator, so the value needs its own trailing path separator.
        /// </summary>
        public string tempPath{
            get;
            set;
        }
        /// <summary>
        /// The default mode "NSF" keeps the non-empty check in convertbutton_Click passing even
        /// when no radio button is ever clicked.
        /// </summary>
        public ExportOptions() {
            InitializeComponent();
            convertMode = "NSF";
            dbpath = "";
            destinationDatabase = "";
        }

        /// <summary>
        /// Each radio handler stores one mode string. "NSF" comes from the first two handlers and
        /// "Mode2" to "Mode5" from the rest.
        /// </summary>
        private void rdonsf_CheckedChanged(object o, EventArgs eventargs) {
            convertMode = "NSF";
        }

        private void rdoDefault_CheckedChanged(object o, EventArgs eventargs) {
            convertMode = "NSF";
        }

        private void rdoMode2_CheckedChanged(object o, EventArgs eventargs) {
            convertMode = "Mode2";
        }

        private void rdoMode3_CheckedChanged(object o, EventArgs eventargs) {
            convertMode = "Mode3";
        }

        private void rdoMode4_CheckedChanged(object o, EventArgs eventargs) {
            convertMode = "Mode4";
        }

        private void rdoMode5_CheckedChanged(object o, EventArgs eventargs) {
            convertMode = "Mode5";
        }

        /// <summary>
        /// Starts one import run. It clears the stop flag, makes sure a destination is set and
        /// shows the Notes warning when needed. It then hands LoadData to a new BackgroundWorker
        /// and returns at once, so the form stays responsive. LoadData disables this button, which
        /// blocks a second click until that run ends.
        /// </summary>
        private void convertbutton_Click(object o, EventArgs eventargs) {
            try {
                // Clears the flag that an earlier Cancel or close may have left at 1. Without this
                // reset, a new run would stop before its first file.
                ConversionCount = 0;
                // The button text is "Convert" as set in InitializeComponent. If the mode is ever
                // empty or the text differs, the click only closes the form.
                if((convertMode != "") && (convertbutton.Text == "Convert")) {
                    if(string.IsNullOrEmpty(destinationpath)) {
                        MessageBox.Show("Please select a destination folder.", "Alert", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }
                    // The warning is modal and only informs. The run starts when it is dismissed,
                    // whatever the user does with Notes.
                    if(SoftwareAs != "MSG") {
                        MessageBox.Show("Before you run this export, please close Lotus Notes as Notes must not be running in order for export to successfully run.");
                    }
                    try {
                        // A new worker is created for each run and has no completion handler.
                        // LoadData reports back to the UI itself through Invoke calls and message
                        // boxes.
                        System.ComponentModel.BackgroundWorker backgroundWorker1 = new System.ComponentModel.BackgroundWorker();
                        backgroundWorker1.DoWork += new System.ComponentModel.DoWorkEventHandler(LoadData);
                        backgroundWorker1.RunWorkerAsync();
                    }
                    catch(Exception ex) {

                    }


                } else {
                    Close();
                }
            }
            catch(Exception ex) {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Worker body. It creates the target database from a found address book, then walks each
        /// checked folder, turns every .msg file into a Memo document and files it under the
        /// folder's relative path. Any exception ends the run with an alert showing its message.
        /// </summary>
        public void LoadData(object sender, System.ComponentModel.DoWorkEventArgs doWorkEventArgs) {

            try {

                // LoadData runs on a worker thread, so the Invoke branch is the normal one.
                // Disabling the button stops a second run from being started while this one is
                // busy.
                if(convertbutton.InvokeRequired) {
                    convertbutton.Invoke(new MethodInvoker(delegate() { convertbutton.Enabled = false; }));
                }
                else {
                    convertbutton.Enabled = false;
                }

                // One session serves the whole run. It opens the template, creates the target
                // database, and supplies a stream for every message body.
                NotesSession session = new NotesSession();
                session.Initialize("");
                NotesDbDirectory directory = null;
                NotesDatabase database = null;
                NotesDatabase testdb = null;
                // An empty server name addresses the local Notes installation, so the candidate
                // paths below are looked up on this machine.
                directory = session.GetDbDirectory("");

                // The database opened here only serves as the template for CreateFromTemplate
                // below. The candidate paths are tried in order, and a later one is tried only
                // when every earlier one threw. If none opens, the run ends with an alert.
                try {
                    testdb = directory.OpenDatabase("names.nsf", true);
                }
                catch {
                    try {
                        testdb = directory.OpenDatabase("names4.nsf", true);
                    }
                    catch {
                        try {
                            testdb = directory.OpenDatabase(@"data\names.nsf", true);
                        }
                        catch {
                            try {
                                testdb = directory.OpenDatabase(@"data\names4.nsf", true);
                            }
                            catch {
                                try {
                                    testdb = directory.OpenDatabase(@"Notes\names.nsf", true);
                                }
                                catch {
                                    try {
                                        testdb = directory.OpenDatabase(@"Notes\names4.nsf", true);

                                    }
                                    catch {
                                        try {
                                            testdb = directory.OpenDatabase(@"Data\Domino\names.nsf", true);

                                        }
                                        catch {
                                            try {
                                                testdb = directory.OpenDatabase(@"Data\Domino\names4.nsf", true);

                                            }
                                            catch {
                                                try {
                                                    testdb = directory.OpenDatabase(@"Data\Domino\Data\names.nsf", true);
                                                }
                                                catch {
                                                    throw new Exception("Please make sure that the Lotus Notes application is configured properly.");
                                                }
                                            }
                                        }
                                    }

                                }
                            }
                        }
                    }

                }
                // The dbpath argument is passed along, but the new file name comes from
                // destinationpath and "MSGExport". See CreateNewDatabasePath.
                destinationDatabase = CreateNewDatabasePath(dbpath, false);
                // The empty server name creates the database locally at destinationDatabase. The
                // true argument makes it inherit the design of the address book opened above, and
                // 0 is passed as the size argument.
                database = testdb.CreateFromTemplate("", destinationDatabase, true, 0);
                database.Title = "MSG Export";
                // Adds a Reader entry for Anonymous to the new database's access control list.
                database.GrantAccess("Anonymous", ACLLEVEL.ACLLEVEL_READER);
                // Collects, one per line, the paths of folders or messages that could not be
                // imported. If it is not empty at the end, the run reports them instead of
                // success.
                string failed = "";
                foreach(clsFolderList fol in FolderList) {
                    if(fol.TreeNode.Checked) {
                        // Example: if entry 0 is "C:\Mail" and this folder is "C:\Mail\Work\Q1",
                        // then newpath is "\Work\Q1". For entry 0 itself newpath is empty. Replace
                        // removes every occurrence of the prefix, not only a leading one.
                        string prefolder = FolderList[0].TreeNode.FullPath;
                        string folpath = fol.TreeNode.FullPath;
                        string newpath = folpath.Replace(prefolder, "");
                        try {
                            // If the directory is missing or cannot be read, GetFiles throws. The
                            // catch at the end of this folder adds the folder path to failed and
                            // moves on to the next entry.
                            System.IO.DirectoryInfo dinfo = new System.IO.DirectoryInfo(fol.TreeNode.FullPath);
                            // Every file is counted, not only .msg files, so the progress bar's
                            // maximum can be larger than the number of messages that are imported.
                            int countfile = dinfo.GetFiles().Count();
                            if(countfile > 0) {
                                if(lblstatus1.InvokeRequired) {
                                    lblstatus1.Invoke(new MethodInvoker(delegate() { progressBar1.Maximum = countfile; lblstatus1.Text = "loading... (" + fol.TreeNode.FullPath + ")"; }));
                                }
                                else {
                                    progressBar1.Maximum = countfile;
                                    lblstatus1.Text = "loading... (" + fol.TreeNode.FullPath + ")";
                                }

                                // Counts only .msg files in this folder. It drives the progress
                                // value, the status text and the 30-file limit.
                                int counti = 0;
                                foreach(FileInfo fInfo in dinfo.GetFiles()) {
                                    // Cancel, or closing the form, ends the run before the next file.
                                    if(ConversionCount == 1) {
                                        // Returning here skips the failure report, the completion
                                        // message and ReleaseStore, and it leaves the Convert
                                        // button disabled.
                                        return;
                                    }
                                    string fext = fInfo.Extension;
                                    // The extension match ignores case, so files ending in .MSG
                                    // are imported too.
                                    if(fext.ToLower() == ".msg") {
                                        counti += 1;

                                        // For sources other than "MSG", the 31st .msg file in a
                                        // folder ends that folder's loop, and the run goes on with
                                        // the next checked folder.
                                        if(SoftwareAs != "MSG" && counti > 30) {
                                            break;
                                        }
                                        else {

                                            try {
                                                System.DateTime time;
                                                // Each message is imported on its own. A failure
                                                // anywhere in this block drops that message only,
                                                // lists it in failed, and the loop moves on to the
                                                // next file.
                                                Aspose.Email.Outlook.MapiMessage msg = Aspose.Email.Outlook.MapiMessage.FromFile(fInfo.FullName);
                                                string subject = msg.Subject;

#region "Message header"
                                                string senderemail = "";
                                                string sendto = "";
                                                string sendcc = "";
                                                string sendbcc = "";
                                                // Sender is written as DisplayName<EmailAddress>.
                                                // When there is no display name, only the bare
                                                // address is used.
                                                if(msg.SenderName != null) {
                                                    senderemail = msg.SenderName + "<" + msg.SenderEmailAddress + ">";
                                                }
                                                else {
                                                    senderemail =  msg.SenderEmailAddress;
                                                }
                                                // Each recipient is appended as
                                                // DisplayName<EmailAddress> followed by ';', so two
                                                // To recipients give "N1<A1>;N2<A2>;". Recipients of
                                                // any other type are left out of all three lists.
                                                foreach(Aspose.Email.Outlook.MapiRecipient rep in msg.Recipients)
                                                {
                                                    if(rep.RecipientType == Aspose.Email.Outlook.MapiRecipientType.MAPI_TO)
                                                    {
                                                        sendto +=rep.DisplayName + "<" + rep.EmailAddress+ ">;";
                                                        
                                                    }
                                                    if(rep.RecipientType == Aspose.Email.Outlook.MapiRecipientType.MAPI_CC)
                                                    {
                                                        sendcc +=rep.DisplayName + "<" + rep.EmailAddress+ ">;";
                                                        
                                                    }
                                                    if(rep.RecipientType == Aspose.Email.Outlook.MapiRecipientType.MAPI_BCC)
                                                    {
                                                        sendbcc +=rep.DisplayName + "<" + rep.EmailAddress+ ">;";
                                                        
                                                    }
                                                    
                                                    
                                                }
                                                time = msg.DeliveryTime;
#endregion
                                                // Each message gets a fresh stream, which is closed
                                                // once the body has been copied into the MIME
                                                // entity.
                                                NotesStream nStream = session.CreateStream();
                                                string content = "";
                                                string contenttype = "";
                                                // Body priority is HTML, then RTF converted to HTML
                                                // by convertformat, then plain text. If reading the
                                                // body throws, content and contenttype both stay
                                                // empty, and the message falls through to the
                                                // text/plain branch below with an empty body.
                                                try {
                                                    if(msg.BodyHtml != null) {
                                                        content = msg.BodyHtml;
                                                        contenttype = "htmlbody";

                                                    }
                                                    else if(msg.BodyRtf != null) {
                                                        content = msg.BodyRtf;
                                                        content = convertformat(content);
                                                        contenttype = "htmlbody";
                                                    }
                                                    else {
                                                        content = msg.Body;
                                                        contenttype = "Plaintext";

                                                    }
                                                }
                                                catch {

                                                }

                                                // The document is built as a Memo whose Body item is
                                                // a MIME entity. The subject and address headers are
                                                // set on that entity rather than as separate items.
                                                NotesDocument doc = database.CreateDocument();
                                                doc.ReplaceItemValue("Form", "Memo");
                                                NotesMIMEEntity mimeEntity = doc.CreateMIMEEntity("Body");
                                                // subject
                                                NotesMIMEHeader mimeHeader = mimeEntity.CreateHeader("Subject");
                                                mimeHeader.SetHeaderVal(subject);
                                                // bcc
                                                mimeHeader = mimeEntity.CreateHeader("BlindCopyTo");
                                                mimeHeader.SetHeaderVal(sendbcc);

                                                // cc
                                                mimeHeader = mimeEntity.CreateHeader("CopyTo");
                                                mimeHeader.SetHeaderVal(sendcc);

                                                // to
                                                mimeHeader = mimeEntity.CreateHeader("SendTo");
                                                mimeHeader.SetHeaderVal(sendto);

                                                // from
                                                mimeHeader = mimeEntity.CreateHeader("From");
                                                mimeHeader.SetHeaderVal(senderemail);

                                                // PostedDate is the message's DeliveryTime, as read
                                                // in the header region above.
                                                doc.ReplaceItemValue("PostedDate", time);

                                                nStream.WriteText(content, EOL_TYPE.EOL_ANY);
                                                MIME_ENCODING attmethod = 0;

                                                // HTML and converted RTF bodies are stored as UTF-8
                                                // text/html, and everything else as UTF-8 text/plain
                                                // with ENC_NONE.
                                                if(contenttype == "htmlbody") {
                                                    mimeEntity.SetContentFromText(nStream, "text/html; charset=UTF-8", attmethod);
                                                    // ConvertMime is a session-wide setting. Once an
                                                    // HTML body sets it, it stays set for every later
                                                    // message in this run.
                                                    session.ConvertMime = true;
                                                }
                                                else {
                                                    mimeEntity.SetContentFromText(nStream, "text/plain; charset=UTF-8", MIME_ENCODING.ENC_NONE);
                                                }
                                                nStream.Close();

                                                #region "Start Attachment"
                                                // A new "Attachment" rich text item is created for
                                                // every attachment, even one with no file name,
                                                // which then gets nothing embedded.
                                                int attcount = msg.Attachments.Count;
                                                for(int j = 0; j < attcount; j++) {
                                                    NotesRichTextItem rtitem = doc.CreateRichTextItem("Attachment");
                                                    if(msg.Attachments[j].FileName != null) {
                                                      
                                                        string filename = msg.Attachments[j].FileName;
                                                        // Example: "C:\docs\a.pdf" becomes "C\docs\a.pdf"
                                                        // and then "a.pdf". A name with no separator gives
                                                        // an index of -1, and adding 1 keeps the whole name.
                                                        filename = filename.Replace(":", "");
                                                        filename = filename.Substring(filename.LastIndexOfAny(new char[] { '\\', '/' }) + 1);
                                                        
                                                        // Attachments that share a file name write to the
                                                        // same temp path. Each one is embedded right after
                                                        // it is written, before the next one overwrites it.
                                                        string filepath = tempPath + filename ;
                                                        try {
                                                            // Attachments without binary data are skipped. Any
                                                            // write or embed error is caught here, so it costs
                                                            // only that attachment and the document is still
                                                            // saved.
                                                            if(msg.Attachments[j].BinaryData != null) {
                                                                ByteArrayToFile(filepath, msg.Attachments[j].BinaryData);
                                                                rtitem.EmbedObject(EMBED_TYPE.EMBED_ATTACHMENT, "", filepath, "Attachment");
                                                            }
                                                        }
                                                        catch(Exception ex) {
                                                        }
                                                    }
                                                }
                                                #endregion
                                                // The document is saved first and then filed. The
                                                // true argument to PutInFolder creates the folder
                                                // path if it does not exist yet.
                                                doc.Save(true, true, false);
                                                doc.PutInFolder(newpath, true);
                                               


                                                // The status line shows the running count and
                                                // subject, for example "(3)Loading complete,Hello)".
                                                if(lblstatus.InvokeRequired) {
                                                    lblstatus.Invoke(new MethodInvoker(delegate() { progressBar1.Value = counti; lblstatus.Text = "(" + counti + ")Loading complete," + subject + ")"; }));
                                                }
                                                else {
                                                    lblstatus.Text = "(" + counti + ")Loading complete," + subject + ")";
                                                }
                                                
                                                
                                            }
                                            catch(Exception ex) {
                                                // Only this message is lost. Its full file path goes
                                                // into failed, and the loop goes on with the next
                                                // file.
                                                failed += fInfo.FullName + "\r\n";
                                            }

                                        }
                                    }

                                }
                            }

                        }
                        catch(Exception ex) {
                            // Reached when listing or counting the folder's files throws. The
                            // whole folder is reported as one failed entry.
                            failed += fol.TreeNode.FullPath + "\r\n";
                        }
                    }
                }

                // Turning the list into an exception sends it to the catch below, which shows it
                // as an alert. In that case ReleaseStore is not called.
                if(failed != "") {
                    throw new Exception("These files could not be imported:\r\n" + failed);
                }
           

                // The completion message is shown only when every checked folder and message was
                // imported.
                if(convertbutton.InvokeRequired) {
                    convertbutton.Invoke(new MethodInvoker(delegate() { convertbutton.Enabled = true;
                    MessageBox.Show("Operation done successfully", "Message"); }));
                }
                else {
                    convertbutton.Enabled = true;
                    MessageBox.Show("Operation done successfully", "Message");
                }
                // This run never opens a PST store. ReleaseStore catches whatever Dispose throws,
                // including the case where pstStore1 is still null.
                ReleaseStore();
                
            }
            catch(Exception ex) {
                // This catch handles the missing-template exception, the failed-files list and any
                // other error. It re-enables Convert so another run can be started.
                if(convertbutton.InvokeRequired) {
                    convertbutton.Invoke(new MethodInvoker(delegate() { convertbutton.Enabled = true;
                    MessageBox.Show(ex.Message, "Alert", MessageBoxButtons.OK, MessageBoxIcon.Error); }));
                }
                else {
                    convertbutton.Enabled = true;
                    MessageBox.Show(ex.Message, "Alert", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }
       
            
           
        /// <summary>
        /// Creates a new converter for each call and returns its HTML rendering of the RTF body.
        /// LoadData stores that result as a text/html part.
        /// </summary>
        private string convertformat(string content) {
            MarkupConverter.MarkupConverter1 converter = new MarkupConverter.MarkupConverter1();
            return converter.ConvertRtfToHtml(content);
             
        }

        /// <summary>
        /// Decodes the bytes with StreamReader's default encoding handling, which is UTF-8 unless a
        /// byte order mark says otherwise.
        /// </summary>
        static string MemoryStreamToString(byte[] msbytes) {
            using(var stream = new MemoryStream(msbytes)) {
                using(var reader = new StreamReader(stream)) {
                    return reader.ReadToEnd();
                }
            }
        }

        /// <summary>
        /// Copies the address headers from a LumiSoft Mime into an Aspose MapiMessage. For every
        /// entity with a From list, each mailbox overwrites the sender, so the last one wins. Cc,
        /// Bcc and To mailboxes are appended as recipients of the matching type. Any entity with a
        /// subject replaces the message subject. Delivery and submit time both come from the main
        /// entity's Date, and they are only set when the entity array is not null.
        /// </summary>
        public void GetMessageHeader(Mime tempmime, Aspose.Email.Outlook.MapiMessage msg) {
            MimeEntity[] temp = tempmime.MimeEntities;
            if(temp != null) {
                for(int j1 = 0; j1 < temp.Length; j1++) {
                    if(temp[j1].From != null) {
                        try {
                            AddressList from = temp[j1].From;

                            for(int j = 0; j < from.Count; j++) {
                                if(from[j] != null) {
                                    try {
                                        // An address that is not a MailboxAddress makes this cast
                                        // throw. The inner catch skips just that address and goes
                                        // on with the rest of the list.
                                        MailboxAddress address = (MailboxAddress)from[j];

                                        if(address != null) {
                                            // An empty display name falls back to the email
                                            // address, so SenderName is never set to an empty
                                            // display name from here.
                                            if(address.DisplayName != "") {
                                                msg.SenderName = address.DisplayName;
                                            }
                                            else {
                                                msg.SenderName = address.EmailAddress;
                                            }
                                            msg.SenderEmailAddress = address.EmailAddress;
                                        }
                                    }
                                    catch(Exception ex) {
                                    }

                                }
                            }

                        }
                        catch(Exception ex) {
                        }
                    }
                    if(temp[j1].Cc != null) {
                        try {
                            AddressList cc = temp[j1].Cc;
                            for(int j = 0; j < cc.Count; j++) {
                                if(cc[j] != null) {
                                    try {
                                        MailboxAddress address = (MailboxAddress)cc[j];
                                        if(address != null) {
                                            msg.Recipients.Add(address.EmailAddress, address.DisplayName, Aspose.Email.Outlook.MapiRecipientType.MAPI_CC);
                                        }
                                    }
                                    catch(Exception ex) {
                                    }

                                }
                            }
                        }
                        catch(Exception ex) {
                        }
                    }
                    if(temp[j1].Bcc != null) {
                        try {
                            AddressList bcc = temp[j1].Bcc;
                            for(int j = 0; j < bcc.Count; j++) {
                                if(bcc[j] != null) {
                                    try {
                                        MailboxAddress address = (MailboxAddress)bcc[j];
                                        if(address != null) {
                                            msg.Recipients.Add(address.EmailAddress, address.DisplayName, Aspose.Email.Outlook.MapiRecipientType.MAPI_BCC);
                                        }
                                    }
                                    catch(Exception ex) {
                                    }

                                }
                            }
                        }
                        catch(Exception ex) {
                        }
                    }
                    if(temp[j1].To != null) {
                        try {
                            AddressList to = temp[j1].To;
                            for(int j = 0; j < to.Count; j++) {
                                if(to[j] != null) {
                                    try {
                                        MailboxAddress address = (MailboxAddress)to[j];
                                        if(address != null) {
                                            msg.Recipients.Add(address.EmailAddress, address.DisplayName, Aspose.Email.Outlook.MapiRecipientType.MAPI_TO);
                                        }
                                    }
                                    catch(Exception ex) {
                                    }

                                }
                            }
                        }
                        catch(Exception ex) {
                        }
                    }
                    if(temp[j1].Subject != null) {
                        msg.Subject = temp[j1].Subject;
                    }

                }
                msg.DeliveryTime = tempmime.MainEntity.Date;
                msg.ClientSubmitTime = tempmime.MainEntity.Date;

            }
        }

        /// <summary>
        /// Example: "12:30 PM" becomes "1230PM". Only colons and spaces are removed.
        /// </summary>
        private string RemoveTimeSeparators(string text) {
            text = text.Replace(":", "");
            return text.Replace(" ", string.Empty);
        }

        /// <summary>
        /// Keeps ASCII letters, digits, '&amp;', '.', '@' and spaces. Example: "Re: Q#1" becomes
        /// "Re Q1".
        /// </summary>
        public string RemoveSpecialCharacters(string str) {
            return Regex.Replace(str, @"[^a-zA-Z0-9&.@ ]", "", RegexOptions.Compiled);
        }
        /// <summary>
        /// Throws FormatException when the input is not valid Base64. The decoded bytes are read as
        /// UTF-8.
        /// </summary>
        private string base64Decode(string str) {
            var encodedDataAsBytes = System.Convert.FromBase64String(str);
          return  System.Text.Encoding.UTF8.GetString(encodedDataAsBytes);
        }

        /// <summary>
        /// Reads the file one character at a time and drops every U+0000. The encoding is UTF-8
        /// unless a byte order mark names another one.
        /// </summary>
        private static string ReadTextWithoutNulls(string path) {
            StreamReader reader = new StreamReader(path, System.Text.Encoding.UTF8, true);
            string text = "";
            char character;
            while(!reader.EndOfStream) {
                character = (char)reader.Read();
                if(character != 0) {
                    text = text + character;
                }
            }
            reader.Close();
            reader.Dispose();
            return text;
        }

        /// <summary>
        /// Flattens HTML to plain text in fixed stages. First all whitespace is collapsed to single
        /// spaces. Then head, script and style blocks are removed, and block tags become tabs or
        /// carriage returns. All other tags are stripped, and known entities are replaced. Finally
        /// runs of breaks and tabs are shortened. The order matters, because the block-removal
        /// patterns only match after their tags have been rewritten to bare form.
        /// </summary>
        public static string ConvertHtmlToText(string source) {
            var result = source.Replace("\r", " ");
            result = result.Replace("\n", " ");
            result = result.Replace("\t", string.Empty);

            result = Regex.Replace(result, @"( )+", " ");
            // Rewrites tags such as "<HEAD lang=x>" and "< / head >" to "<head>" and "</head>" so
            // that the next pattern can match them. The greedy .* removes everything from the
            // first opening tag to the last closing tag.
            result = Regex.Replace(result, @"<( )*head([^>])*>", "<head>", RegexOptions.IgnoreCase);
            result = Regex.Replace(result, @"(<( )*(/)( )*head( )*>)", "</head>", RegexOptions.IgnoreCase);
            result = Regex.Replace(result, @"(<head>).*(</head>)", string.Empty, RegexOptions.IgnoreCase);

            result = Regex.Replace(result, @"<( )*script([^>])*>", "<script>", RegexOptions.IgnoreCase);
            result = Regex.Replace(result, @"(<( )*(/)( )*script( )*>)", "</script>", RegexOptions.IgnoreCase);

            result = Regex.Replace(result, @"(<script>).*(</script>)", string.Empty, RegexOptions.IgnoreCase);

            result = Regex.Replace(result, @"<( )*style([^>])*>", "<style>", RegexOptions.IgnoreCase);
            result = Regex.Replace(result, @"(<( )*(/)( )*style( )*>)", "</style>", RegexOptions.IgnoreCase);
            result = Regex.Replace(result, @"(<style>).*(</style>)", string.Empty, RegexOptions.IgnoreCase);

            // Table cells become tabs. Line breaks, list items, closing div and tr tags, and p
            // tags become carriage returns. After that, every other tag is removed.
            result = Regex.Replace(result, @"<( )*td([^>])*>", "\t", RegexOptions.IgnoreCase);
            result = Regex.Replace(result, @"<( )*br( )*>", "\r", RegexOptions.IgnoreCase);
            result = Regex.Replace(result, @"<( )*li( )*>", "\r", RegexOptions.IgnoreCase);
            result = Regex.Replace(result, @"<( )*(/)( )*div( )*>", "\r", RegexOptions.IgnoreCase);
            result = Regex.Replace(result, @"<( )*(/)( )*tr( )*>", "\r", RegexOptions.IgnoreCase);
            result = Regex.Replace(result, @"<( )*p([^>])*>", "\r", RegexOptions.IgnoreCase);

            result = Regex.Replace(result, @"<[^>]*>", string.Empty, RegexOptions.IgnoreCase);

            result = Regex.Replace(result, @"&nbsp;", " ", RegexOptions.IgnoreCase);
            result = Regex.Replace(result, @"&bull;", "*", RegexOptions.IgnoreCase);
            result = Regex.Replace(result, @"&lsaquo;", "<", RegexOptions.IgnoreCase);
            result = Regex.Replace(result, @"&rsaquo;", ">", RegexOptions.IgnoreCase);
            result = Regex.Replace(result, @"&trade;", "(tm)", RegexOptions.IgnoreCase);
            result = Regex.Replace(result, @"&frasl;", "/", RegexOptions.IgnoreCase);
            result = Regex.Replace(result, @"&lt;", "<", RegexOptions.IgnoreCase);
            result = Regex.Replace(result, @"&gt;", ">", RegexOptions.IgnoreCase);
            result = Regex.Replace(result, @"&copy;", "(c)", RegexOptions.IgnoreCase);
            result = Regex.Replace(result, @"&reg;", "(r)", RegexOptions.IgnoreCase);
            // Entities not listed above, such as "&amp;" or numeric ones like "&#39;", are removed
            // instead of being decoded.
            result = Regex.Replace(result, @"&(.{2,6});", string.Empty, RegexOptions.IgnoreCase);

            result = Regex.Replace(result, @"\n", "\r", RegexOptions.IgnoreCase);
            result = Regex.Replace(result, @"(\r)( )+(\r)", "\r\r", RegexOptions.IgnoreCase);
            result = Regex.Replace(result, @"(\t)( )+(\t)", "\t\t", RegexOptions.IgnoreCase);
            result = Regex.Replace(result, @"(\t)( )+(\r)", "\t\r", RegexOptions.IgnoreCase);
            // A break followed by spaces and a tab collapses to a bare break, so the tab is
            // dropped. The next rule moves tabs that follow a break in front of it.
            result = Regex.Replace(result, @"(\r)( )+(\t)", "\r", RegexOptions.IgnoreCase);
            result = Regex.Replace(result, @"(\r)(\t)+", "\t\r", RegexOptions.IgnoreCase);

            string breaks = "\r\r\r";
            string tabs = "\t\t\t\t\t";
            // Each pass replaces longer runs with a shorter form, for example "\r\r\r" becomes
            // "\r" and five tabs become four. The loop bound is re-read as result shrinks.
            for(int i = 0; i < result.Length; i++) {
                result = result.Replace(breaks, "\r");
                result = result.Replace(tabs, "\t\t\t\t");
                breaks += "\r";
                tabs += "\t";
            }
            return result;
        }
       /// <summary>
       /// FileMode.Create overwrites an existing file. Failures are written to the console and
       /// return false instead of throwing, and LoadData does not check the returned value.
       /// </summary>
       public bool ByteArrayToFile(string _FileName, byte[] _ByteArray) {
            try {
                System.IO.FileStream _FileStream =
                   new System.IO.FileStream(_FileName, System.IO.FileMode.Create,
                                            System.IO.FileAccess.Write);
                // Writes a block of bytes to this stream using data from
                // a byte array.
                _FileStream.Write(_ByteArray, 0, _ByteArray.Length);

                // close file stream
                _FileStream.Close();

                return true;
            }
            catch(Exception _Exception) {
                // Error
                Console.WriteLine("Exception caught in process: {0}",
                                  _Exception.ToString());
            }

            // error occured, return false
            return false;
        }

        /// <summary>
        /// Walks FolderPath from the root of pstStore1, one separator-delimited segment at a time.
        /// It moves into a subfolder with the same display name, or creates that subfolder when
        /// none matches. Example: "Inbox\2020" ends at root/Inbox/2020. It returns the full path of
        /// the deepest folder reached, and CreateNSF must have set pstStore1 first.
        /// </summary>
        public string initFolder(string FolderPath) {
            try {

                string[] allFolders = FolderPath.Split(System.IO.Path.DirectorySeparatorChar);
                pstFolder1 = pstStore1.RootFolder;
                foreach(var value in allFolders) {
                    if(pstStore1 != null) {
                        try {
                            var enumerator = pstFolder1.EnumerateFolders();
                            Boolean isCreated = false;
                            // The loop has no break, so when several subfolders share a name, the
                            // last match wins. Names are compared with a case-sensitive ordinal
                            // comparison.
                            foreach(FolderInfo folder in enumerator) {
                                if(folder.DisplayName == value) {
                                    isCreated = true;
                                    pstFolder1 = folder;
                                }
                            }
                            if(!isCreated) {
                                pstFolder1 = pstFolder1.AddSubFolder(value);
                            }


                        }
                        catch {
                        }
                    }
                }
                
               
            }
            catch {
            }

            return pstFolder1.RetrieveFullPath();
        }
        /// <summary>
        /// Opens the PST file at Path, or creates it in Unicode format when it does not exist. When
        /// a store name is given, it renames the store and adds the predefined folders. All of
        /// those calls share one try, so the first call that throws skips the remaining ones.
        /// </summary>
        public void CreateNSF(string Path, string NSFStoreName) {
        
            if(!File.Exists(Path))
                pstStore1 = PersonalStorage.Create(Path, FileFormatVersion.Unicode);
            else
                pstStore1 = PersonalStorage.FromFile(Path, true);
            if(NSFStoreName != "") {
                pstStore1.Store.ChangeDisplayName(NSFStoreName);
                try {
                    pstStore1.CreatePredefinedFolder("Local Address Book" , StandardIpmFolder.Journal);
                    pstStore1.CreatePredefinedFolder("Inbox" , StandardIpmFolder.Inbox);
                    pstStore1.CreatePredefinedFolder("Forms" , StandardIpmFolder.Outbox);
                    pstStore1.CreatePredefinedFolder("Browse Web" , StandardIpmFolder.Appointments);
                    pstStore1.CreatePredefinedFolder("Gettingstarted" , StandardIpmFolder.Tasks);
                    pstStore1.CreatePredefinedFolder("Recyle Bin" , StandardIpmFolder.Notes);
                    pstStore1.CreatePredefinedFolder("tmp" , StandardIpmFolder.DeletedItems);
                }
                catch {
                }
            }
        }
        /// <summary>
        /// Disposes the store opened by CreateNSF and catches any exception, including the one
        /// thrown when no store was opened.
        /// </summary>
        public void ReleaseStore() {
            try {
                pstStore1.Dispose();
            }
            catch {
            }
        }
        
        /// <summary>
        /// Creates the folder chain for folderPath under the root of pstStore1 and reuses segments
        /// that already exist. The listed FolderType values are first mapped to other type names.
        /// When FolderType is empty, the name of the first segment that has to be created picks a
        /// type. That type then applies to every later new segment, because FolderType is no longer
        /// empty. Example: with "Forms\Sub" new, both folders get "Appointment". The return value
        /// is the root's path, not the new folder's.
        /// </summary>
        public string AddFolder(string folderPath, string FolderType) {
            string[] allFolders = folderPath.Split(System.IO.Path.DirectorySeparatorChar);
            if(FolderType == "Archivo" || FolderType == "H_Archivo") {
                FolderType = "Journal";
            }
            else if(FolderType == "Calendario" || FolderType == "H_Calendario") {
                FolderType = "Appointment";
            }
            else if(FolderType == "H_Contactos" || FolderType == "H_InfContactos") {
                FolderType = "Contact";
            }
            else if(FolderType == "H_Estaciones_de_correo" || FolderType == "H_Eliminados") {
                FolderType = "Note";
            }
            else if(FolderType == "Notas_Reemplazadas"  || FolderType == "H_Acciones") {
                FolderType = "Post";
            }
            FolderInfo currentFolder = pstStore1.RootFolder;

            foreach(var value in allFolders) {
                
                if(pstStore1 != null) {
                    try {
                        var enumerator = currentFolder.EnumerateFolders();
                        Boolean isCreated = false;
                        foreach(FolderInfo folder in enumerator) {
                            if(folder.DisplayName == value) {
                                isCreated = true;
                                currentFolder = folder;
                            }
                        }
                        if(!isCreated) {
                            if(FolderType == "") {
                                if(value == "Browse Web") {
                                    FolderType = "Inbox";
                                }
                                else if(value == "Inbox") {
                                    FolderType = "Post";
                                }
                                else if(value == "Local Address Book") {
                                    FolderType = "Journal";
                                }
                                else if(value == "Forms") {
                                    FolderType = "Appointment";
                                }
                                else if(value == "H_Estaciones_de_correo") {
                                    FolderType = "Note";
                                }
                                else if(value == "Contacts") {
                                    FolderType = "Contact";
                                }
                                else {
                                    FolderType = "Inbox";
                                }
                            }
                            // FolderType is passed as the second argument of AddSubFolder.
                            // Existing folders keep whatever type they already have.
                            currentFolder = currentFolder.AddSubFolder(value, FolderType);

                        }


                    }
                    catch {
                    }
                }
            }
                return pstStore1.RootFolder.RetrieveFullPath();
        }
        /// <summary>
        /// Builds a multipart/mixed LumiSoft message and writes it to destinationpath. The address
        /// strings use the same "Name&lt;addr&gt;;" layout that LoadData builds. Attachments come
        /// from filepath as '*'-separated paths, and the body part is added last. Every stage
        /// catches its own errors, so a failed stage only leaves its part out. The method always
        /// returns destinationpath, even when nothing was written.
        /// </summary>
        private string saveMail(string destinationpath, string senderemail, string content, string contentsubType, String filepath, string sendfrom, string sendto, string sendcc, string sendbcc, string Date, string Subject) {
            try {
               
                    Mime message = new Mime();
                    MimeEntity msgEntity = message.MainEntity;
                    msgEntity.To = new AddressList();


                    sendto = sendto.Trim();
                    if(sendto != "") {
                        try {
                            string[] tos = System.Text.RegularExpressions.Regex.Split(sendto, ";");

                            foreach(var toaddress in tos) {
                                if(toaddress != "") {
                                    // Example: "Name<addr>" splits on '<' into "Name" and "addr>",
                                    // and the '>' is then removed. An entry with no '<' is used
                                    // whole. The empty entry after a trailing ';' is skipped.
                                    string[] tosplit = System.Text.RegularExpressions.Regex.Split(toaddress, "<");
                                    int countTo = 0;
                                    string toaddresstext = "";
                                    string toaddressemail = "";

                                    countTo = tosplit.Length;


                                    if(countTo == 1) {
                                        msgEntity.To.Add(new MailboxAddress(toaddress));
                                    }
                                    else if(countTo > 1) {
                                        toaddresstext = tosplit[0];
                                        toaddressemail = tosplit[1];
                                        toaddressemail = toaddressemail.Replace(">", "");
                                        // When the text before '<' equals the address, the
                                        // single-argument form is used, so the name is not
                                        // repeated.
                                        if(toaddresstext == toaddressemail) {
                                            msgEntity.To.Add(new MailboxAddress(toaddresstext));
                                        }
                                        else {
                                            msgEntity.To.Add(new MailboxAddress(toaddresstext, toaddressemail));
                                        }
                                    }
                                }

                            }
                        }
                        catch {
                        }

                    }

                    if(sendfrom != "") {
                        try {
                            msgEntity.From = new AddressList();

                            sendfrom.Trim();
                            string[] from = System.Text.RegularExpressions.Regex.Split(sendfrom, ";");
                            foreach(var fromaddress in from) {
                                if(fromaddress != "") {
                                    string[] fromsplit = System.Text.RegularExpressions.Regex.Split(fromaddress, "<");
                                    int countfrom = 0;
                                    countfrom = fromsplit.Length;
                                    if(countfrom == 1) {
                                        msgEntity.From.Add(new MailboxAddress(fromaddress));
                                    }
                                    else {
                                        string fromaddresstext = "";
                                        string fromaddressemail = "";
                                        if(countfrom > 1) {
                                            fromaddresstext = fromsplit[0];
                                            fromaddressemail = fromsplit[1];
                                            fromaddressemail = fromaddressemail.Replace(">", "");
                                        }
                                        if(fromaddresstext == fromaddressemail) {
                                            msgEntity.From.Add(new MailboxAddress(fromaddresstext));
                                        }
                                        else {
                                            msgEntity.From.Add(new MailboxAddress(fromaddresstext, fromaddressemail));
                                        }
                                    }
                                }
                            }
                        }
                        catch {
                        }

                    }

                    if(sendcc != "") {
                        try {
                            msgEntity.Cc = new AddressList();

                            sendcc = sendcc.Trim();
                            string[] cc = System.Text.RegularExpressions.Regex.Split(sendcc, ";");
                            foreach(var ccaddress in cc) {
                                if(ccaddress != "") {
                                    string[] ccsplit = System.Text.RegularExpressions.Regex.Split(ccaddress, "<");
                                    int countcc = 0;
                                    string ccaddresstext = "";
                                    string ccaddressemail = "";

                                    countcc = ccsplit.Length;
                                    if(countcc == 1) {
                                        msgEntity.Cc.Add(new MailboxAddress(ccaddress));
                                    }
                                    else {
                                        if(countcc > 1) {
                                            ccaddresstext = ccsplit[0];
                                            ccaddressemail = ccsplit[1];
                                            ccaddressemail = ccaddressemail.Replace(">", "");
                                        }
                                        if(ccaddresstext == ccaddressemail) {
                                            msgEntity.Cc.Add(new MailboxAddress(ccaddresstext));
                                        }
                                        else {
                                            msgEntity.Cc.Add(new MailboxAddress(ccaddresstext, ccaddressemail));
                                        }
                                    }
                                }
                            }
                        }
                        catch {
                        }

                    }
                    if(sendbcc != "") {
                        try {
                            msgEntity.Bcc = new AddressList();
                            sendbcc = sendbcc.Trim();
                            string[] bcc = System.Text.RegularExpressions.Regex.Split(sendbcc, ";");
                            foreach(var bccaddress in bcc) {

                                if(bccaddress != "") {
                                    string[] bccsplit = System.Text.RegularExpressions.Regex.Split(bccaddress, "<");
                                    int countbcc = 0;
                                    string bccaddresstext = "";
                                    string bccaddressemail = "";

                                    countbcc = bccsplit.Length;
                                    if(countbcc == 1) {
                                        msgEntity.Bcc.Add(new MailboxAddress(bccaddress));
                                    }
                                    else if(countbcc > 1) {
                                        bccaddresstext = bccsplit[0];
                                        bccaddressemail = bccsplit[1];
                                        bccaddressemail = bccaddressemail.Replace(">", "");
                                        if(bccaddresstext == bccaddressemail) {
                                            msgEntity.Bcc.Add(new MailboxAddress(bccaddresstext));
                                        }
                                        else {
                                            msgEntity.Bcc.Add(new MailboxAddress(bccaddresstext, bccaddressemail));
                                        }
                                    }
                                }
                            }
                        }
                        catch {
                        }
                    }
                   
                    // A date string that cannot be parsed leaves the header unset, and the message
                    // is still written.
                    if(Date != null && Date != "") {
                        try {
                            msgEntity.Date = DateTime.Parse(Date);
                        }
                        catch {
                        }
                    }
                    if(Subject != null) {
                        msgEntity.Subject = Subject;
                    }

                    try {
                        msgEntity.ContentType = MediaType_enum.Multipart_mixed;

                        if(filepath != "") {

                            // "\\*" is the regex for a literal '*'. Example: "C:\a.txt*C:\b.pdf"
                            // gives two Base64 attachment parts named a.txt and b.pdf.
                            string[] attachFiles = System.Text.RegularExpressions.Regex.Split(filepath, "\\*");
                            foreach(var attpath in attachFiles) {
                                if(attpath != "") {
                                    string attfilename = System.IO.Path.GetFileName(attpath);
                                    MimeEntity ch1 = msgEntity.ChildEntities.Add();
                                    ch1.ContentType = MediaType_enum.Application_octet_stream;
                                    ch1.ContentDisposition = ContentDisposition_enum.Attachment;
                                    ch1.ContentTransferEncoding = ContentTransferEncoding_enum.Base64;
                                    ch1.ContentDisposition_FileName = attfilename;
                                    ch1.DataFromFile(attpath);
                                }
                            }
                        }
                    }
                    catch {
                    }

                    // Only "Plaintext" and "htmltext" fill the body part as quoted-printable
                    // inline text. Any other value leaves the added part empty.
                    try {
                          MimeEntity ch = msgEntity.ChildEntities.Add();

                        if(contentsubType == "Plaintext") {
                            ch.ContentType = MediaType_enum.Text_plain;
                            ch.ContentTransferEncoding = ContentTransferEncoding_enum.QuotedPrintable;
                            ch.ContentDisposition = ContentDisposition_enum.Inline;
                            ch.DataText = content;
                        }
                        else if(contentsubType == "htmltext") {
                            ch.ContentType = MediaType_enum.Text_html;
                            ch.ContentTransferEncoding = ContentTransferEncoding_enum.QuotedPrintable;
                            ch.ContentDisposition = ContentDisposition_enum.Inline;
                            ch.DataText = content;
                        }
                    }
                    catch {
                    }
                    message.ToFile(destinationpath);
            }
            catch(Exception ex) {
            }
            return destinationpath;
        }
        /// <summary>
        /// Builds destinationpath\MSGExport.nsf, with "_Dateversion" before the extension when
        /// isDating is true. If that file exists, the current time is inserted before the suffix.
        /// It comes from DateTime.Now.ToString() with ':', '\', '/' and spaces removed, so its
        /// exact form follows the current culture. As a side effect, DestinationStoreName is set to
        /// "MSGExport".
        /// </summary>
        private string CreateNewDatabasePath(string basePath, bool isDating) {

            string suffix = "";
            DestinationStoreName = "MSGExport";
            if(isDating) {
                suffix = "_Dateversion";
            }
            string destination = destinationpath + "\\" + DestinationStoreName + suffix + ".nsf";
            if(System.IO.File.Exists(destination)) {
                string date;
                System.DateTime currentTime = System.DateTime.Now;
                date = currentTime.ToString();
                date = date.Replace(":", "");
                date = date.Replace(@"\", "");
                date = date.Replace("/", "");
                date = date.Replace(" ", "");

                destination = destinationpath + "\\" + DestinationStoreName + date + suffix + ".nsf";
            }
            return destination;
        }

        /// <summary>
        /// Depth-first search that returns the first node whose FullPath equals path exactly, or
        /// null when no node in the tree matches.
        /// </summary>
        public TreeNode GetNodeFromPath(TreeNodeCollection nodes, string path) {
            TreeNode node = null;

            foreach(TreeNode child in nodes) {
                if(child.FullPath == path) {
                    return child;
                }
                if(child.Nodes.Count > 0) {
                    node = GetNodeFromPath(child.Nodes, path);
                }
                if(node != null) {
                    return node;
                }
            }
            return null;
        }
        /// <summary>
        /// The destination text box is disabled, so this dialog is the only way to set
        /// destinationpath. Cancelling the dialog keeps the earlier value.
        /// </summary>
        private void cmbBrowse_Click(object o, EventArgs eventargs) {
            FolderBrowserDialog destinationDialog = new FolderBrowserDialog();
            DialogResult result = destinationDialog.ShowDialog();
            if(result == DialogResult.OK) {
                
                    destinationpath = destinationDialog.SelectedPath;
                    txtdestination.Text = destinationpath;
                    
            }
        }

        /// <summary>
        /// Returns an empty string for null. Any other value must be an object array with at least
        /// one element, and its first element is returned as a string.
        /// </summary>
        private static string EncodedWordValue(object value)
        {
            if(value == null)
                return string.Empty;
            return ((object[])value)[0].ToString();
        }

        /// <summary>
        /// After confirmation it raises the stop flag and closes the form. A running LoadData
        /// finishes its current message and returns before the next file. Closing also raises
        /// FormClosing, which sets the same flag again.
        /// </summary>
        private void cancelbtn_Click(object o, EventArgs eventargs) {
            DialogResult result = MessageBox.Show("Do you want to cancel the conversion?", "Confirm cancel", MessageBoxButtons.YesNo);
            if(result == DialogResult.Yes) {
                // ConversionCount is set to 1 here, which stops LoadData before its next file.
                ConversionCount = 1;
                try {
                    if(t.ThreadState.ToString() == System.Threading.ThreadState.Running.ToString() && t != null) {
                        t.Suspend();
                        ThreadStart1 = null;
                    }
                }
                catch {
                }
                Close();
            }
        }

        /// <summary>
        /// Raises the stop flag on every close, so a background import stops before its next file
        /// even when the form is closed some other way than Cancel.
        /// </summary>
        private void ExportOptions_FormClosing(object sender, FormClosingEventArgs e) {
            ConversionCount = 1;
            try {
                if(t.ThreadState.ToString() == System.Threading.ThreadState.Running.ToString() && t != null) {
                    t.Suspend();
                    ThreadStart1 = null;
                }
            }
            catch {
            }
        }

        /// <summary>
        /// Disposes the designer components, then lets the base form release its controls.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if(disposing && components != null) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. It wires the Browse, Convert and Cancel click handlers and the
        /// FormClosing handler, and it turns off the destination text box and the title-bar control
        /// box. The radio handlers above are not attached here. The background image and icon come
        /// from the form's resources.
        /// </summary>
        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ExportOptions));
            this.txtdestination = new System.Windows.Forms.TextBox();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.cmbBrowse = new System.Windows.Forms.Button();
            this.lbldestination = new System.Windows.Forms.LinkLabel();
            this.convertbutton = new System.Windows.Forms.Button();
            this.cancelbtn = new System.Windows.Forms.Button();
            this.lblstatustitle = new System.Windows.Forms.LinkLabel();
            this.progressBar1 = new System.Windows.Forms.ProgressBar();
            this.lblstatus = new System.Windows.Forms.Label();
            this.folderBrowserDialog1 = new System.Windows.Forms.FolderBrowserDialog();
            this.lblstatus1 = new System.Windows.Forms.LinkLabel();
            this.groupBox3.SuspendLayout();
            this.SuspendLayout();
            // 
            // txtdestination
            // 
            this.txtdestination.Enabled = false;
            this.txtdestination.Location = new System.Drawing.Point(11, 16);
            this.txtdestination.Multiline = true;
            this.txtdestination.Name = "txtdestination";
            this.txtdestination.Size = new System.Drawing.Size(501, 32);
            this.txtdestination.TabIndex = 5;
            // 
            // groupBox3
            // 
            this.groupBox3.BackColor = System.Drawing.Color.Transparent;
            this.groupBox3.Controls.Add(this.cmbBrowse);
            this.groupBox3.Controls.Add(this.txtdestination);
            this.groupBox3.Location = new System.Drawing.Point(9, 44);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(605, 56);
            this.groupBox3.TabIndex = 12;
            this.groupBox3.TabStop = false;
            // 
            // cmbBrowse
            // 
            this.cmbBrowse.Location = new System.Drawing.Point(520, 16);
            this.cmbBrowse.Name = "cmbBrowse";
            this.cmbBrowse.Size = new System.Drawing.Size(75, 32);
            this.cmbBrowse.TabIndex = 6;
            this.cmbBrowse.Text = "Browse";
            this.cmbBrowse.UseVisualStyleBackColor = true;
            this.cmbBrowse.Click += new System.EventHandler(this.cmbBrowse_Click);
            // 
            // lbldestination
            // 
            this.lbldestination.AutoSize = true;
            this.lbldestination.BackColor = System.Drawing.Color.Transparent;
            this.lbldestination.LinkBehavior = System.Windows.Forms.LinkBehavior.NeverUnderline;
            this.lbldestination.Location = new System.Drawing.Point(13, 28);
            this.lbldestination.Name = "lbldestination";
            this.lbldestination.Size = new System.Drawing.Size(91, 13);
            this.lbldestination.TabIndex = 13;
            this.lbldestination.TabStop = true;
            this.lbldestination.Text = "Select destination";
            // 
            // convertbutton
            // 
            this.convertbutton.Location = new System.Drawing.Point(222, 257);
            this.convertbutton.Name = "convertbutton";
            this.convertbutton.Size = new System.Drawing.Size(120, 40);
            this.convertbutton.TabIndex = 14;
            this.convertbutton.Text = "Convert";
            this.convertbutton.UseVisualStyleBackColor = true;
            this.convertbutton.Click += new System.EventHandler(this.convertbutton_Click);
            // 
            // cancelbtn
            // 
            this.cancelbtn.Location = new System.Drawing.Point(348, 257);
            this.cancelbtn.Name = "cancelbtn";
            this.cancelbtn.Size = new System.Drawing.Size(85, 40);
            this.cancelbtn.TabIndex = 15;
            this.cancelbtn.Text = "Cancel";
            this.cancelbtn.UseVisualStyleBackColor = true;
            this.cancelbtn.Click += new System.EventHandler(this.cancelbtn_Click);
            // 
            // lblstatustitle
            // 
            this.lblstatustitle.AutoSize = true;
            this.lblstatustitle.BackColor = System.Drawing.Color.Transparent;
            this.lblstatustitle.LinkBehavior = System.Windows.Forms.LinkBehavior.NeverUnderline;
            this.lblstatustitle.Location = new System.Drawing.Point(13, 105);
            this.lblstatustitle.Name = "lblstatustitle";
            this.lblstatustitle.Size = new System.Drawing.Size(40, 13);
            this.lblstatustitle.TabIndex = 16;
            this.lblstatustitle.TabStop = true;
            this.lblstatustitle.Text = "Status";
            // 
            // progressBar1
            // 
            this.progressBar1.Location = new System.Drawing.Point(14, 225);
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new System.Drawing.Size(600, 18);
            this.progressBar1.TabIndex = 17;
            // 
            // lblstatus
            // 
            this.lblstatus.BackColor = System.Drawing.Color.Transparent;
            this.lblstatus.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblstatus.Location = new System.Drawing.Point(13, 173);
            this.lblstatus.Name = "lblstatus";
            this.lblstatus.Size = new System.Drawing.Size(601, 49);
            this.lblstatus.TabIndex = 18;
            // 
            // lblstatus1
            // 
            this.lblstatus1.BackColor = System.Drawing.Color.Transparent;
            this.lblstatus1.LinkBehavior = System.Windows.Forms.LinkBehavior.NeverUnderline;
            this.lblstatus1.Location = new System.Drawing.Point(14, 137);
            this.lblstatus1.Name = "lblstatus1";
            this.lblstatus1.Size = new System.Drawing.Size(600, 23);
            this.lblstatus1.TabIndex = 19;
            this.lblstatus1.TabStop = true;
            this.lblstatus1.Text = "Ready";
            // 
            // ExportOptions
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Lavender;
            this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
            this.ClientSize = new System.Drawing.Size(626, 324);
            this.ControlBox = false;
            this.Controls.Add(this.lblstatus1);
            this.Controls.Add(this.lblstatus);
            this.Controls.Add(this.progressBar1);
            this.Controls.Add(this.lblstatustitle);
            this.Controls.Add(this.cancelbtn);
            this.Controls.Add(this.convertbutton);
            this.Controls.Add(this.lbldestination);
            this.Controls.Add(this.groupBox3);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ExportOptions";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Export Options";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ExportOptions_FormClosing);
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
