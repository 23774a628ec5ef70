// Stand-in for the Lotus Notes COM classes (namespace Domino) that ExportOptions calls. Notes itself
// can't run here, so a database is a plain text file, written whole again after each change: its
// title, its access entries, then every saved document with its items, MIME entities, attachments
// and folders. The local data directory is the folder named by NOTES_DATA, else the current folder.
namespace Domino {
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Text;

    public enum ACLLEVEL { ACLLEVEL_READER }

    public enum EOL_TYPE { EOL_ANY }

    public enum MIME_ENCODING { ENC_NONE }

    public enum EMBED_TYPE { EMBED_ATTACHMENT }

    public class NotesSession {
        public bool ConvertMime {
            get;
            set;
        }

        /// <summary>
        /// The password is ignored and nothing is authenticated, unlike Notes, which uses it to
        /// open the user's ID.
        /// </summary>
        public void Initialize(string password) {
        }

        public NotesDbDirectory GetDbDirectory(string server) {
            // The server argument is ignored: every directory is local, even where Notes would
            // look on the named server.
            return new NotesDbDirectory(Environment.GetEnvironmentVariable("NOTES_DATA") ?? Environment.CurrentDirectory);
        }

        public NotesStream CreateStream() {
            return new NotesStream();
        }
    }

    public class NotesDbDirectory {
        private readonly string dataPath;

        public NotesDbDirectory(string dataPath) {
            this.dataPath = dataPath;
        }

        public NotesDatabase OpenDatabase(string file, bool failover) {
            string path = Path.Combine(dataPath, file);
            if(!File.Exists(path)) {
                throw new FileNotFoundException("Database not found", path);
            }
            return new NotesDatabase(path);
        }
    }

    public class NotesDatabase {
        private readonly string path;
        private readonly List<string> access = new List<string>();
        private readonly List<NotesDocument> documents = new List<NotesDocument>();
        private string title = "";

        public NotesDatabase(string path) {
            this.path = path;
        }

        public string Title {
            get { return title; }
            set { title = value; Write(); }
        }

        public NotesDatabase CreateFromTemplate(string server, string file, bool inherit, int maxSize) {
            // Unlike Notes, this copies no design from the template and ignores the server,
            // inherit and size arguments. The file name is used as given rather than resolved
            // against the data directory.
            NotesDatabase database = new NotesDatabase(file);
            database.Write();
            return database;
        }

        public void GrantAccess(string name, ACLLEVEL level) {
            access.Add(name + " " + level);
            Write();
        }

        public NotesDocument CreateDocument() {
            return new NotesDocument(this);
        }

        internal void Save(NotesDocument document) {
            if(!documents.Contains(document)) {
                documents.Add(document);
            }
            Write();
        }

        internal void Write() {
            StringBuilder text = new StringBuilder();
            text.AppendLine("Title: " + title);
            foreach(string entry in access) {
                text.AppendLine("Access: " + entry);
            }
            for(int i = 0; i < documents.Count; i++) {
                text.AppendLine("Document " + (i + 1));
                documents[i].Write(text);
            }
            File.WriteAllText(path, text.ToString());
        }
    }

    public class NotesDocument {
        private readonly NotesDatabase database;
        private readonly Dictionary<string, object> items = new Dictionary<string, object>();
        private readonly List<NotesMIMEEntity> entities = new List<NotesMIMEEntity>();
        private readonly List<NotesRichTextItem> richTextItems = new List<NotesRichTextItem>();
        private readonly List<string> folders = new List<string>();

        public NotesDocument(NotesDatabase database) {
            this.database = database;
        }

        public void ReplaceItemValue(string name, object value) {
            items[name] = value;
        }

        public NotesMIMEEntity CreateMIMEEntity(string item) {
            NotesMIMEEntity entity = new NotesMIMEEntity(item);
            entities.Add(entity);
            return entity;
        }

        public NotesRichTextItem CreateRichTextItem(string name) {
            NotesRichTextItem item = new NotesRichTextItem(name);
            richTextItems.Add(item);
            return item;
        }

        public void Save(bool force, bool makeResponse, bool markRead) {
            database.Save(this);
        }

        public void PutInFolder(string folder, bool createOnFail) {
            folders.Add(folder);
            database.Write();
        }

        internal void Write(StringBuilder text) {
            foreach(KeyValuePair<string, object> item in items) {
                object value = item.Value is DateTime ? ((DateTime)item.Value).ToString("s") : item.Value;
                text.AppendLine(item.Key + ": " + value);
            }
            foreach(NotesMIMEEntity entity in entities) {
                entity.Write(text);
            }
            foreach(NotesRichTextItem item in richTextItems) {
                text.AppendLine(item.Name + ": " + string.Join(", ", item.Attachments));
            }
            foreach(string folder in folders) {
                text.AppendLine("Folder: " + folder);
            }
        }
    }

    public class NotesMIMEEntity {
        private readonly string item;
        private readonly List<NotesMIMEHeader> headers = new List<NotesMIMEHeader>();
        private string contentType = "";
        private string content = "";

        public NotesMIMEEntity(string item) {
            this.item = item;
        }

        public NotesMIMEHeader CreateHeader(string name) {
            NotesMIMEHeader header = new NotesMIMEHeader(name);
            headers.Add(header);
            return header;
        }

        public void SetContentFromText(NotesStream stream, string contentType, MIME_ENCODING encoding) {
            this.contentType = contentType;
            content = stream.Text;
        }

        internal void Write(StringBuilder text) {
            text.AppendLine("MIME " + item);
            foreach(NotesMIMEHeader header in headers) {
                text.AppendLine("  " + header.Name + ": " + header.Value);
            }
            text.AppendLine("  Content-Type: " + contentType);
            text.AppendLine(content);
        }
    }

    public class NotesMIMEHeader {
        public NotesMIMEHeader(string name) {
            Name = name;
        }

        internal string Name {
            get;
            private set;
        }

        internal string Value {
            get;
            private set;
        }

        public void SetHeaderVal(string value) {
            Value = value;
        }
    }

    public class NotesStream {
        private readonly StringBuilder text = new StringBuilder();

        internal string Text {
            get { return text.ToString(); }
        }

        public void WriteText(string text, EOL_TYPE eol) {
            this.text.Append(text);
        }

        public void Close() {
            text.Clear();
        }
    }

    public class NotesRichTextItem {
        public NotesRichTextItem(string name) {
            Name = name;
            Attachments = new List<string>();
        }

        internal string Name {
            get;
            private set;
        }

        internal List<string> Attachments {
            get;
            private set;
        }

        public void EmbedObject(EMBED_TYPE type, string className, string source, string name) {
            Attachments.Add(Path.GetFileName(source) + " (" + new FileInfo(source).Length + " bytes)");
        }
    }
}
