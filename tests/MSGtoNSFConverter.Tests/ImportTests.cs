/*
 * End-to-end tests that write .msg files with MsgKit into a folder tree, run ExportOptions through
 * TestForm and read the Notes database file that the Domino stub writes as text. The captions
 * TestForm returns are those of the message boxes shown during a run, in order. The tests cover a
 * full import, the per-folder limit and files that are not messages, missing inputs, and
 * cancelling during a run and from the idle form.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using MsgKit;
using Xunit;

namespace MSGtoNSFConverter.Tests {
    public class ImportTests {
        /// <summary>
        /// Each message gets the same sender and one To recipient, with a plain-text body built
        /// from the subject so a document can be found by it later.
        /// </summary>
        private static void WriteMessage(string path, string subject) {
            using(Email email = new Email(new Sender("sam@example.com", "Sam"), subject)) {
                email.Recipients.AddTo("bob@example.com", "Bob");
                email.BodyText = "Text of " + subject;
                email.Save(path);
            }
        }

        /// <summary>
        /// Counts saved documents by their Form line, one per memo. The Domino stub writes each
        /// item as a "Name: value" line, so anchoring the pattern to whole lines keeps a subject or
        /// body that happens to contain the text from being counted.
        /// </summary>
        private static int Documents(string database) {
            return Regex.Matches(File.ReadAllText(database), "^Form: Memo$", RegexOptions.Multiline).Count;
        }

        [Fact]
        public void ImportsEveryMessageIntoANewNotesDatabase() {
            string root = TestForm.NewFolder();
            string sub = Directory.CreateDirectory(Path.Combine(root, "Sub")).FullName;
            string report = Path.Combine(TestForm.NewFolder(), "report.txt");
            File.WriteAllText(report, "quarterly report");
            DateTime received = new DateTime(2024, 1, 2, 3, 4, 5, DateTimeKind.Utc);
            using(Email email = new Email(new Sender("alice@example.com", "Alice"), "HTML message")) {
                email.Recipients.AddTo("bob@example.com", "Bob");
                email.BodyHtml = "<p>Hello <b>Bob</b></p>";
                email.ReceivedOn = received;
                email.Attachments.Add(report);
                email.Save(Path.Combine(root, "html.msg"));
            }
            using(Email email = new Email(new Sender("bare@example.com", ""), "RTF message")) {
                email.Recipients.AddTo("to@example.com", "To Person");
                email.Recipients.AddCc("cc@example.com", "Cc Person");
                email.Recipients.AddBcc("bcc@example.com", "Bcc Person");
                email.BodyRtf = @"{\rtf1\ansi\deff0{\fonttbl{\f0 Arial;}}\f0 Hello \b bold\b0 world\par}";
                email.BodyRtfCompressed = true;
                email.Save(Path.Combine(root, "rtf.msg"));
            }
            WriteMessage(Path.Combine(sub, "plain.msg"), "Sub message");
            string destination = TestForm.NewFolder();

            List<string> captions = TestForm.Import(root, destination, TestForm.AddressBook());

            // The limited edition's warning to close Notes comes first, then the success message.
            Assert.Equal(new[] { "", "Message" }, captions);
            string database = Path.Combine(destination, "MSGExport.nsf");
            string text = File.ReadAllText(database).Replace("\r\n", "\n");
            Assert.StartsWith("Title: MSG Export\nAccess: Anonymous ACLLEVEL_READER\n", text);
            Assert.Equal(3, Documents(database));
            // The Aspose stub converts the received time to local time, and the Domino stub writes
            // DateTime items in the sortable "s" format. So the UTC value 2024-01-02T03:04:05 has
            // to be compared after ToLocalTime, or the test would depend on the machine's time
            // zone.
            Assert.Contains("PostedDate: " + received.ToLocalTime().ToString("s") + "\n", text);
            // This block pins the header order. Recipient lists are written as "Name<address>;",
            // and an empty Cc or Bcc list still gives an empty header line.
            Assert.Contains("  Subject: HTML message\n  BlindCopyTo: \n  CopyTo: \n  SendTo: Bob<bob@example.com>;\n  From: Alice<alice@example.com>\n  Content-Type: text/html; charset=UTF-8\n<p>Hello <b>Bob</b></p>", text);
            Assert.Contains("Attachment: report.txt (16 bytes)\n", text);
            // This message's sender has an empty display name, which the Aspose stub turns into
            // null. The From header is then the bare address with no angle brackets.
            Assert.Contains("  Subject: RTF message\n  BlindCopyTo: Bcc Person<bcc@example.com>;\n  CopyTo: Cc Person<cc@example.com>;\n  SendTo: To Person<to@example.com>;\n  From: bare@example.com\n  Content-Type: text/html; charset=UTF-8\n", text);
            // The compressed RTF body is turned into HTML before it is stored. The \b ... \b0 run
            // therefore has to come out as a strong element, and the part's type is text/html, not
            // RTF.
            Assert.Contains("Hello <strong>bold</strong>", text);
            // The subfolder is read after the root, and its document is filed under its relative path.
            string last = text.Substring(text.IndexOf("Document 3\n"));
            Assert.Contains("Subject: Sub message\n", last);
            Assert.Contains("Content-Type: text/plain; charset=UTF-8\nText of Sub message", last);
            // The folder is named by its path relative to the chosen root, with a leading
            // separator. The root's own documents carry no Folder line, so this one ends the last
            // document.
            Assert.EndsWith("Folder: " + Path.DirectorySeparatorChar + "Sub\n", last);
        }

        [Fact]
        public void StopsEachFolderAt30AndAlertsOnWhatIsNoMessage() {
            string root = TestForm.NewFolder();
            for(int i = 1; i <= 31; i++) {
                WriteMessage(Path.Combine(root, "message" + i + ".msg"), "Message " + i);
            }
            string sub = Directory.CreateDirectory(Path.Combine(root, "Sub")).FullName;
            WriteMessage(Path.Combine(sub, "upper.MSG"), "Upper case extension");
            WriteMessage(Path.Combine(sub, "message.txt"), "Text extension");
            File.WriteAllText(Path.Combine(sub, "broken.msg"), "not a message");
            WriteMessage(Path.Combine(sub, "good.msg"), "Good message");
            string destination = TestForm.NewFolder();
            // A database of the expected name already exists. The run must not overwrite it and
            // instead picks a new name that starts with MSGExport.
            File.WriteAllText(Path.Combine(destination, "MSGExport.nsf"), "an earlier export");

            // broken.msg can't be read, so the run ends with an alert instead of the success message.
            Assert.Equal("Alert", TestForm.Import(root, destination, TestForm.AddressBook()).Last());

            // The earlier export stays, and the run writes a new file beside it.
            Assert.Equal("an earlier export", File.ReadAllText(Path.Combine(destination, "MSGExport.nsf")));
            string database = Directory.GetFiles(destination).Single(file => Path.GetFileName(file) != "MSGExport.nsf");
            Assert.Matches(@"MSGExport\w+\.nsf$", database);
            Assert.Equal(32, Documents(database));
            string text = File.ReadAllText(database);
            Assert.Contains("Subject: Good message", text);
            Assert.Contains("Subject: Upper case extension", text);
            Assert.DoesNotContain("Text extension", text);
        }

        [Fact]
        public void WithoutAnAddressBookOrADestinationAlertsAndCreatesNoDatabase() {
            string root = TestForm.NewFolder();
            WriteMessage(Path.Combine(root, "message.msg"), "Message");
            string destination = TestForm.NewFolder();

            Assert.Equal(new[] { "", "Alert" }, TestForm.Import(root, destination, TestForm.NewFolder()));
            Assert.Empty(Directory.GetFiles(destination));
            // With no destination chosen, Convert alerts before the run starts.
            Assert.Equal(new[] { "Alert" }, TestForm.Import(root, null, TestForm.AddressBook()));
        }

        [Fact]
        public void CancelDuringAnImportStopsIt() {
            string root = TestForm.NewFolder();
            for(int i = 1; i <= 3; i++) {
                WriteMessage(Path.Combine(root, "message" + i + ".msg"), "Message " + i);
            }
            string destination = TestForm.NewFolder();
            ExportOptions form = TestForm.Open(root, destination, TestForm.AddressBook());
            Button cancel = (Button)TestForm.Find(form, "cancelbtn");
            // The status shows each saved message; Cancel is pressed while it shows the first.
            TestForm.Find(form, "lblstatus").TextChanged += delegate {
                // Without this check, a status change that arrives after the form has closed would
                // click a button on a disposed form.
                if(!form.IsDisposed) {
                    cancel.PerformClick();
                }
            };

            TestForm.Run(form, ((Button)TestForm.Find(form, "convertbutton")).PerformClick, caption => caption == "Confirm cancel" ? DialogResult.Yes : DialogResult.OK, "Confirm cancel");
            // Time for the worker to import the other two, were it not stopped.
            System.Threading.Thread.Sleep(1000);

            Assert.Equal(1, Documents(Path.Combine(destination, "MSGExport.nsf")));
        }

        [Fact]
        public void CancelClosesTheFormOnlyWhenAnsweredYes() {
            ExportOptions form = Program.CreateForm(TestForm.NewFolder());
            Button cancel = (Button)TestForm.Find(form, "cancelbtn");
            Queue<DialogResult> answers = new Queue<DialogResult>(new[] { DialogResult.No, DialogResult.Yes });
            bool openAfterNo = false;

            List<string> captions = TestForm.Run(form, delegate {
                cancel.PerformClick();
                openAfterNo = form.Visible;
                cancel.PerformClick();
            }, caption => answers.Dequeue());

            Assert.Equal(new[] { "Confirm cancel", "Confirm cancel" }, captions);
            Assert.True(openAfterNo);
            Assert.True(form.IsDisposed);
        }
    }
}
