/*
 * Checks that CreateNSF writes a store file whose first line is the store name and whose other
 * lines pair a backslash folder path with a tab and a folder kind. It also checks that initFolder
 * returns the path it lays out, and that reopening the same file reuses folders rather than adding
 * them again.
 */
using System.IO;
using Xunit;

namespace MSGtoNSFConverter.Tests {
    public class StoreTests {
        [Fact]
        public void LaysOutAStoreAndReusesItsFolders() {
            ExportOptions form = Program.CreateForm(TestForm.NewFolder());
            string path = Path.Combine(TestForm.NewFolder(), "export.pst");
            // Paths go in with the platform separator but come back and are written with
            // backslashes.
            string separator = Path.DirectorySeparatorChar.ToString();

            form.CreateNSF(path, "My Store");
            Assert.Equal(@"\Work\2024", form.initFolder("Work" + separator + "2024"));
            form.AddFolder("Work" + separator + "Projects", "");
            form.AddFolder("Contacts" + separator + "Friends", "");
            // Given H_Calendario as its second argument, Calendar is written with the kind
            // Appointment.
            form.AddFolder("Calendar", "H_Calendario");
            form.ReleaseStore();
            // Opened again, the predefined folders already stand and the path is walked, not added.
            form.CreateNSF(path, "My Store");
            Assert.Equal(@"\Work\2024", form.initFolder("Work" + separator + "2024"));
            form.ReleaseStore();

            // Seven predefined folders follow the store name, and Work and Work\2024 each appear
            // once, so the second initFolder added no lines.
            Assert.Equal(new[] {
                "My Store",
                "\\Local Address Book\tJournal", "\\Inbox\tInbox", "\\Forms\tOutbox", "\\Browse Web\tAppointments",
                "\\Gettingstarted\tTasks", "\\Recyle Bin\tNotes", "\\tmp\tDeletedItems",
                "\\Work\t", "\\Work\\2024\t", "\\Work\\Projects\tInbox",
                "\\Contacts\tContact", "\\Contacts\\Friends\tContact", "\\Calendar\tAppointment"
            }, File.ReadAllLines(path));
        }
    }
}
