using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

// The tests show forms and share NOTES_DATA, so they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace MSGtoNSFConverter.Tests {
    static class TestForm {
        public static string NewFolder() {
            return Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"))).FullName;
        }

        /// <summary>A Notes data folder holding a copy of the stand-in's address book.</summary>
        public static string AddressBook() {
            string folder = NewFolder();
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "names.nsf"), Path.Combine(folder, "names.nsf"));
            return folder;
        }

        public static Control Find(Form form, string name) {
            return form.Controls.Find(name, true)[0];
        }

        /// <summary>
        /// Shows the form, calls start once it is shown, and answers each message box with
        /// answer(caption) from a timer on the form's thread. The form is closed once a box whose
        /// caption is in last has been answered, or after a minute. Returns the captions seen.
        /// </summary>
        public static List<string> Run(Form form, Action start, Func<string, DialogResult> answer, params string[] last) {
            List<string> captions = new List<string>();
            HashSet<Form> answered = new HashSet<Form>();
            DateTime deadline = DateTime.Now.AddMinutes(1);
            bool finished = false;
            Timer timer = new Timer();
            timer.Interval = 50;
            timer.Tick += delegate {
                if(finished || DateTime.Now > deadline) {
                    timer.Stop();
                    form.Close();
                    return;
                }
                foreach(Form box in Application.OpenForms.Cast<Form>().ToArray()) {
                    if(box != form && box.Visible && answered.Add(box)) {
                        captions.Add(box.Text);
                        box.DialogResult = answer(box.Text);
                        finished = last.Contains(box.Text);
                    }
                }
            };
            form.Shown += delegate {
                timer.Start();
                start();
            };
            Application.Run(form);
            timer.Dispose();
            return captions;
        }

        /// <summary>
        /// Opens the form on root as the program does, sets the destination that Browse would
        /// set, clicks Convert and closes every message box with OK, until the run ends with its
        /// success message or an alert. Convert must then be enabled again.
        /// </summary>
        public static List<string> Import(string root, string destination, string notesData) {
            ExportOptions form = Open(root, destination, notesData);
            Button convert = (Button)Find(form, "convertbutton");
            List<string> captions = Run(form, convert.PerformClick, caption => DialogResult.OK, "Message", "Alert");
            Assert.True(convert.Enabled);
            return captions;
        }

        public static ExportOptions Open(string root, string destination, string notesData) {
            Environment.SetEnvironmentVariable("NOTES_DATA", notesData);
            ExportOptions form = Program.CreateForm(root);
            typeof(ExportOptions).GetField("destinationpath", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(form, destination);
            return form;
        }
    }
}
