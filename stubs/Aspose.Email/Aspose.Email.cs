// Stand-in for Aspose.Email, which needs a paid licence. Aspose.Email.Outlook reads a .msg file by
// handing on to MsgReader. Aspose.Email.Outlook.Pst keeps a store's folder tree in its file as
// plain text: the display name, then a line a folder with its path and its container class or
// predefined kind, written after each change and read back by FromFile.
namespace Aspose.Email.Outlook {
    using System;
    using System.Collections.Generic;
    using System.IO;
    using MsgReader.Outlook;

    public enum MapiRecipientType { MAPI_TO, MAPI_CC, MAPI_BCC }

    public class MapiRecipient {
        public string DisplayName {
            get;
            set;
        }

        public string EmailAddress {
            get;
            set;
        }

        public MapiRecipientType RecipientType {
            get;
            set;
        }
    }

    public class MapiRecipientCollection : List<MapiRecipient> {
        public void Add(string email, string displayName, MapiRecipientType type) {
            Add(new MapiRecipient { EmailAddress = email, DisplayName = displayName, RecipientType = type });
        }
    }

    public class MapiAttachment {
        public string FileName {
            get;
            set;
        }

        public byte[] BinaryData {
            get;
            set;
        }
    }

    public class MapiMessage {
        /// <summary>
        /// Only FromFile can build a message in this stub; Aspose.Email's MapiMessage also has
        /// public constructors for building one in code.
        /// </summary>
        private MapiMessage() {
            Recipients = new MapiRecipientCollection();
            Attachments = new List<MapiAttachment>();
        }

        public string Subject {
            get;
            set;
        }

        public string SenderName {
            get;
            set;
        }

        public string SenderEmailAddress {
            get;
            set;
        }

        public DateTime DeliveryTime {
            get;
            set;
        }

        public DateTime ClientSubmitTime {
            get;
            set;
        }

        public string BodyHtml {
            get;
            set;
        }

        public string BodyRtf {
            get;
            set;
        }

        public string Body {
            get;
            set;
        }

        public MapiRecipientCollection Recipients {
            get;
            private set;
        }

        public List<MapiAttachment> Attachments {
            get;
            private set;
        }

        /// <summary>
        /// Reads the file with MsgReader, which throws when it is not a readable .msg. An empty
        /// sender name or body reads as null.
        /// </summary>
        public static MapiMessage FromFile(string path) {
            using(Storage.Message message = new Storage.Message(path, FileAccess.Read)) {
                MapiMessage msg = new MapiMessage();
                msg.Subject = message.Subject;
                if(message.Sender != null) {
                    msg.SenderName = NullIfEmpty(message.Sender.DisplayName);
                    msg.SenderEmailAddress = message.Sender.Email;
                }
                msg.DeliveryTime = message.ReceivedOn.GetValueOrDefault().LocalDateTime;
                msg.ClientSubmitTime = message.SentOn.GetValueOrDefault().LocalDateTime;
                msg.BodyHtml = NullIfEmpty(message.BodyHtml);
                msg.BodyRtf = NullIfEmpty(message.BodyRtf);
                msg.Body = NullIfEmpty(message.BodyText);
                foreach(Storage.Recipient recipient in message.Recipients) {
                    if(recipient.Type == RecipientType.To) {
                        msg.Recipients.Add(recipient.Email, recipient.DisplayName, MapiRecipientType.MAPI_TO);
                    }
                    else if(recipient.Type == RecipientType.Cc) {
                        msg.Recipients.Add(recipient.Email, recipient.DisplayName, MapiRecipientType.MAPI_CC);
                    }
                    else if(recipient.Type == RecipientType.Bcc) {
                        msg.Recipients.Add(recipient.Email, recipient.DisplayName, MapiRecipientType.MAPI_BCC);
                    }
                }
                foreach(object attachment in message.Attachments) {
                    Storage.Attachment file = attachment as Storage.Attachment;
                    if(file != null) {
                        msg.Attachments.Add(new MapiAttachment { FileName = file.FileName, BinaryData = file.Data });
                    }
                }
                return msg;
            }
        }

        private static string NullIfEmpty(string text) {
            return string.IsNullOrEmpty(text) ? null : text;
        }
    }
}

namespace Aspose.Email.Outlook.Pst {
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Text;

    public enum FileFormatVersion { Unicode }

    public enum StandardIpmFolder { Journal, Inbox, Outbox, Appointments, Tasks, Notes, DeletedItems }

    public class PersonalStorage : IDisposable {
        private readonly string path;
        private string displayName = "";

        private PersonalStorage(string path) {
            this.path = path;
            RootFolder = new FolderInfo(this, null, "", "");
        }

        public FolderInfo RootFolder {
            get;
            private set;
        }

        /// <summary>
        /// The store's own settings live on the storage itself here.
        /// </summary>
        public PersonalStorage Store {
            get { return this; }
        }

        /// <summary>
        /// The version argument is ignored here, whereas Aspose.Email uses it to choose the format
        /// of the new store.
        /// </summary>
        public static PersonalStorage Create(string path, FileFormatVersion version) {
            PersonalStorage storage = new PersonalStorage(path);
            storage.Save();
            return storage;
        }

        /// <summary>
        /// Each folder line names its parent's path first, so the parents are read before it.
        /// </summary>
        public static PersonalStorage FromFile(string path, bool writable) {
            // The writable argument is ignored, so a store opened with false can still be changed
            // and saved. In Aspose.Email, false opens the store read-only.
            PersonalStorage storage = new PersonalStorage(path);
            string[] lines = File.ReadAllLines(path);
            storage.displayName = lines[0];
            Dictionary<string, FolderInfo> folders = new Dictionary<string, FolderInfo>();
            folders[""] = storage.RootFolder;
            for(int i = 1; i < lines.Length; i++) {
                string[] fields = lines[i].Split('\t');
                int cut = fields[0].LastIndexOf('\\');
                folders[fields[0]] = folders[fields[0].Substring(0, cut)].Add(fields[0].Substring(cut + 1), fields[1]);
            }
            return storage;
        }

        public void ChangeDisplayName(string name) {
            displayName = name;
            Save();
        }

        public FolderInfo CreatePredefinedFolder(string name, StandardIpmFolder kind) {
            foreach(FolderInfo folder in RootFolder.EnumerateFolders()) {
                if(folder.DisplayName == name) {
                    throw new InvalidOperationException("The folder " + name + " already exists.");
                }
            }
            return RootFolder.AddSubFolder(name, kind.ToString());
        }

        internal void Save() {
            StringBuilder text = new StringBuilder();
            text.AppendLine(displayName);
            RootFolder.Write(text);
            File.WriteAllText(path, text.ToString());
        }

        /// <summary>
        /// Every change is already in the file, so nothing is left to release.
        /// </summary>
        public void Dispose() {
        }
    }

    public class FolderInfo {
        private readonly PersonalStorage storage;
        private readonly FolderInfo parent;
        private readonly string containerClass;
        private readonly List<FolderInfo> folders = new List<FolderInfo>();

        internal FolderInfo(PersonalStorage storage, FolderInfo parent, string name, string containerClass) {
            this.storage = storage;
            this.parent = parent;
            this.containerClass = containerClass;
            DisplayName = name;
        }

        public string DisplayName {
            get;
            private set;
        }

        public IEnumerable<FolderInfo> EnumerateFolders() {
            return folders.ToArray();
        }

        public FolderInfo AddSubFolder(string name) {
            return AddSubFolder(name, "");
        }

        public FolderInfo AddSubFolder(string name, string containerClass) {
            FolderInfo folder = Add(name, containerClass);
            storage.Save();
            return folder;
        }

        public string RetrieveFullPath() {
            return parent == null ? DisplayName : parent.RetrieveFullPath() + "\\" + DisplayName;
        }

        internal FolderInfo Add(string name, string containerClass) {
            FolderInfo folder = new FolderInfo(storage, this, name, containerClass);
            folders.Add(folder);
            return folder;
        }

        internal void Write(StringBuilder text) {
            foreach(FolderInfo folder in folders) {
                text.AppendLine(folder.RetrieveFullPath() + "\t" + folder.containerClass);
                folder.Write(text);
            }
        }
    }
}
