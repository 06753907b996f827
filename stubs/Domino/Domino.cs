// Stand-in for the Notes host's COM interop (Interop.Domino.dll): a plain local host that lets the
// NSF writer run without Notes. Each database is a file at the path the writer gives; a template
// (a name ending in ".ntf") is known to the host without a file. Documents are kept in memory and
// each change (title, view removal, folder, saved document, filing) is appended to the database's
// file as text lines, so the file exists and grows as the writer's checks expect, and a database
// opened again is rebuilt from its file.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Domino
{
    public enum EMBED_TYPE { EMBED_ATTACHMENT }

    public enum EOL_TYPE { EOL_NONE }

    public enum MIME_ENCODING { ENC_NONE }

    public interface NotesSession
    {
        void Initialize(string Password);
        string GetEnvironmentString(string Name, bool IsSystem);
        NotesDatabase GetDatabase(string Server, string DbFile, bool CreateOnFail);
        NotesStream CreateStream();
    }

    public interface NotesDatabase
    {
        string Title { get; set; }
        NotesDatabase CreateCopy(string Server, string DbFile, int MaxSize);
        NotesDocument CreateDocument();
        NotesView GetView(string Name);
        void EnableFolder(string Folder);
    }

    public interface NotesView
    {
        void Remove();
    }

    public interface NotesDocument
    {
        void AppendItemValue(string ItemName, object Value);
        NotesRichTextItem CreateRichTextItem(string Name);
        NotesMIMEEntity CreateMIMEEntity(string ItemName);
        bool ComputeWithForm(bool DoDataTypes, bool RaiseError);
        bool Save(bool Force, bool CreateResponse, bool MarkRead);
        void PutInFolder(string Folder, bool CreateOnFail);
    }

    public interface NotesRichTextItem
    {
        void AppendText(string Text);
        NotesEmbeddedObject EmbedObject(EMBED_TYPE Type, string ClassName, string Source, string Name);
    }

    public interface NotesEmbeddedObject
    {
    }

    public interface NotesStream
    {
        int WriteText(string Text, EOL_TYPE EOL);
    }

    public interface NotesMIMEEntity
    {
        void SetContentFromText(NotesStream Stream, string ContentType, MIME_ENCODING Encoding);
    }

    /// <summary>The session the writer creates by name. Databases opened by path are shared.</summary>
    public class NotesSessionClass : NotesSession
    {
        private readonly Dictionary<string, string> m_Environment = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        private readonly Dictionary<string, NotesDatabaseClass> m_Databases = new Dictionary<string, NotesDatabaseClass>(StringComparer.OrdinalIgnoreCase);
        private bool m_Initialized;

        public NotesSessionClass()
        {
            // The host's notes.ini settings that the writer asks for.
            m_Environment["DefaultMailTemplate"] = "mail85.ntf";
            m_Environment["JOURNAL"] = "journal.ntf";
        }

        /// <summary>
        /// In this stub the password is ignored and the call always succeeds, unlike Notes, where
        /// Initialize unlocks the user ID with the password and fails on a wrong one.
        /// </summary>
        public void Initialize(string Password)
        {
            m_Initialized = true;
        }

        /// <summary>
        /// Only the two names set in the constructor give a value here, and IsSystem is ignored;
        /// Notes reads notes.ini and, when IsSystem is false, looks the name up with a dollar sign
        /// in front.
        /// </summary>
        public string GetEnvironmentString(string Name, bool IsSystem)
        {
            string value;
            return m_Environment.TryGetValue(Name ?? "", out value) ? value : "";
        }

        /// <summary>
        /// This stub ignores Server and always opens a local file, and it ignores CreateOnFail: a
        /// missing file gives a database that is not open, unlike Notes, which creates the database
        /// when CreateOnFail is true.
        /// </summary>
        public NotesDatabase GetDatabase(string Server, string DbFile, bool CreateOnFail)
        {
            if (!m_Initialized) throw new InvalidOperationException("Notes session not initialized");
            string key = DbFile ?? "";
            NotesDatabaseClass db;
            if (!m_Databases.TryGetValue(key, out db) || (!db.IsTemplate && !File.Exists(key)))
            {
                db = new NotesDatabaseClass(this, key);
                if (db.IsOpen) m_Databases[key] = db;
            }
            return db;
        }

        public NotesStream CreateStream()
        {
            return new NotesStreamClass();
        }

        internal void Register(NotesDatabaseClass p_db)
        {
            m_Databases[p_db.FilePath] = p_db;
        }
    }

    internal class NotesDatabaseClass : NotesDatabase
    {
        private static readonly string[] s_TemplateViews = { "Tasks", "Calendar", "$Trash", "($Drafts)", "($All)", "($Inbox)", "($Sent)" };
        private readonly NotesSessionClass m_Session;
        private readonly List<string> m_Views = new List<string>();
        private readonly List<string> m_Folders = new List<string>();
        private readonly Dictionary<string, NotesDocumentClass> m_Documents = new Dictionary<string, NotesDocumentClass>();
        private string m_Title = "";

        internal string FilePath { get; }
        internal bool IsTemplate { get; }
        internal bool IsOpen { get; }

        internal NotesDatabaseClass(NotesSessionClass p_session, string p_path)
        {
            m_Session = p_session;
            FilePath = p_path;
            IsTemplate = p_path.EndsWith(".ntf", StringComparison.OrdinalIgnoreCase);
            if (IsTemplate)
            {
                m_Views.AddRange(s_TemplateViews);
                m_Title = Path.GetFileNameWithoutExtension(p_path);
                IsOpen = true;
            }
            else if (p_path.Length > 0 && File.Exists(p_path))
            {
                Replay(File.ReadAllLines(p_path, Encoding.UTF8));
                IsOpen = true;
            }
        }

        public string Title
        {
            get { return m_Title; }
            set { CheckOpen(); m_Title = value ?? ""; Append("TITLE " + Escape(m_Title)); }
        }

        /// <summary>
        /// Server and MaxSize are ignored in this stub, and the copy is always a local file.
        /// </summary>
        public NotesDatabase CreateCopy(string Server, string DbFile, int MaxSize)
        {
            CheckOpen();
            if (string.IsNullOrEmpty(DbFile)) throw new ArgumentException("File name is empty");
            if (File.Exists(DbFile)) throw new IOException("Database " + DbFile + " already exists");
            string dir = Path.GetDirectoryName(DbFile);
            if (!string.IsNullOrEmpty(dir) && !Directory.Exists(dir)) Directory.CreateDirectory(dir);
            StringBuilder text = new StringBuilder("NSF " + Escape(Path.GetFileName(FilePath)) + Environment.NewLine);
            foreach (string view in m_Views) text.Append("VIEW " + Escape(view) + Environment.NewLine);
            File.WriteAllText(DbFile, text.ToString(), new UTF8Encoding(false));
            NotesDatabaseClass copy = new NotesDatabaseClass(m_Session, DbFile);
            m_Session.Register(copy);
            return copy;
        }

        public NotesDocument CreateDocument()
        {
            CheckOpen();
            return new NotesDocumentClass(this, Guid.NewGuid().ToString("N").ToUpperInvariant());
        }

        public NotesView GetView(string Name)
        {
            CheckOpen();
            if (m_Views.Contains(Name) || m_Folders.Contains(Name)) return new NotesViewClass(this, Name);
            return null;
        }

        public void EnableFolder(string Folder)
        {
            CheckOpen();
            if (string.IsNullOrEmpty(Folder)) throw new ArgumentException("Folder name is empty");
            if (m_Views.Contains(Folder) || m_Folders.Contains(Folder)) return;
            m_Folders.Add(Folder);
            Append("FOLDER " + Escape(Folder));
        }

        internal void RemoveView(string p_name)
        {
            m_Views.Remove(p_name);
            m_Folders.Remove(p_name);
            Append("REMOVE " + Escape(p_name));
        }

        internal void SaveDocument(NotesDocumentClass p_doc)
        {
            CheckOpen();
            m_Documents[p_doc.UniversalID] = p_doc;
            StringBuilder text = new StringBuilder("DOC " + p_doc.UniversalID + Environment.NewLine);
            foreach (KeyValuePair<string, string> item in p_doc.ItemLines())
                text.Append("ITEM " + Escape(item.Key) + "=" + item.Value + Environment.NewLine);
            text.Append("END");
            Append(text.ToString());
        }

        internal void PutInFolder(NotesDocumentClass p_doc, string p_folder, bool p_create)
        {
            if (!m_Documents.ContainsKey(p_doc.UniversalID)) throw new InvalidOperationException("Document has not been saved");
            if (!m_Views.Contains(p_folder) && !m_Folders.Contains(p_folder))
            {
                if (!p_create) throw new InvalidOperationException("Folder " + p_folder + " not found");
                EnableFolder(p_folder);
            }
            Append("PUT " + p_doc.UniversalID + " " + Escape(p_folder));
        }

        private void CheckOpen()
        {
            if (!IsOpen) throw new InvalidOperationException("Database " + FilePath + " has not been opened yet");
        }

        private void Append(string p_text)
        {
            if (IsTemplate) return;
            File.AppendAllText(FilePath, p_text + Environment.NewLine, new UTF8Encoding(false));
        }

        private void Replay(string[] p_lines)
        {
            foreach (string line in p_lines)
            {
                int space = line.IndexOf(' ');
                if (space < 0) continue;
                string word = line.Substring(0, space), rest = line.Substring(space + 1);
                switch (word)
                {
                    case "TITLE": m_Title = Unescape(rest); break;
                    case "VIEW": m_Views.Add(Unescape(rest)); break;
                    case "FOLDER": m_Folders.Add(Unescape(rest)); break;
                    case "REMOVE": m_Views.Remove(Unescape(rest)); m_Folders.Remove(Unescape(rest)); break;
                    // A reopened database gets its documents back by ID only, because ITEM and PUT
                    // lines are skipped, so their items and folder filing are lost; Notes keeps
                    // both in the database.
                    case "DOC": m_Documents[rest] = new NotesDocumentClass(this, rest); break;
                }
            }
        }

        internal static string Escape(string p_text)
        {
            return (p_text ?? "").Replace("\\", "\\\\").Replace("\r", "\\r").Replace("\n", "\\n");
        }

        private static string Unescape(string p_text)
        {
            StringBuilder text = new StringBuilder();
            for (int i = 0; i < p_text.Length; i++)
            {
                char c = p_text[i];
                if (c == '\\' && i + 1 < p_text.Length)
                {
                    char n = p_text[++i];
                    text.Append(n == 'n' ? '\n' : n == 'r' ? '\r' : n);
                }
                else text.Append(c);
            }
            return text.ToString();
        }
    }

    internal class NotesViewClass : NotesView
    {
        private readonly NotesDatabaseClass m_Database;
        private readonly string m_Name;

        internal NotesViewClass(NotesDatabaseClass p_db, string p_name)
        {
            m_Database = p_db;
            m_Name = p_name;
        }

        public void Remove()
        {
            m_Database.RemoveView(m_Name);
        }
    }

    internal class NotesItemClass
    {
        internal readonly string Name;
        internal readonly List<object> Values = new List<object>();

        internal NotesItemClass(string p_name)
        {
            Name = p_name;
        }

        internal virtual string Text()
        {
            List<string> parts = new List<string>();
            foreach (object value in Values)
                parts.Add(NotesDatabaseClass.Escape(value is DateTime ? ((DateTime)value).ToString("yyyy-MM-dd HH:mm:ss") : Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture)));
            return string.Join("; ", parts);
        }
    }

    internal class NotesDocumentClass : NotesDocument
    {
        private readonly NotesDatabaseClass m_Database;
        private readonly List<NotesItemClass> m_Items = new List<NotesItemClass>();

        internal string UniversalID { get; }

        internal NotesDocumentClass(NotesDatabaseClass p_db, string p_unid)
        {
            m_Database = p_db;
            UniversalID = p_unid;
        }

        public void AppendItemValue(string ItemName, object Value)
        {
            if (string.IsNullOrEmpty(ItemName)) throw new ArgumentException("Item name is empty");
            NotesItemClass item = new NotesItemClass(ItemName);
            System.Collections.IEnumerable list = Value as System.Collections.IEnumerable;
            if (list != null && !(Value is string))
                foreach (object value in list) item.Values.Add(value);
            else
                item.Values.Add(Value);
            m_Items.Add(item);
        }

        public NotesRichTextItem CreateRichTextItem(string Name)
        {
            NotesRichTextItemClass item = new NotesRichTextItemClass(Name);
            m_Items.Add(item);
            return item;
        }

        public NotesMIMEEntity CreateMIMEEntity(string ItemName)
        {
            NotesItemClass item = new NotesItemClass(string.IsNullOrEmpty(ItemName) ? "Body" : ItemName);
            m_Items.Add(item);
            return new NotesMIMEEntityClass(item);
        }

        /// <summary>
        /// Always returns true in this stub without running any form logic, unlike Notes, which
        /// evaluates the document's form and returns false when validation fails.
        /// </summary>
        public bool ComputeWithForm(bool DoDataTypes, bool RaiseError)
        {
            return true;
        }

        /// <summary>
        /// Force, CreateResponse and MarkRead are ignored, and the result is always true; each call
        /// appends another DOC block to the file.
        /// </summary>
        public bool Save(bool Force, bool CreateResponse, bool MarkRead)
        {
            m_Database.SaveDocument(this);
            return true;
        }

        public void PutInFolder(string Folder, bool CreateOnFail)
        {
            m_Database.PutInFolder(this, Folder, CreateOnFail);
        }

        internal IEnumerable<KeyValuePair<string, string>> ItemLines()
        {
            foreach (NotesItemClass item in m_Items)
                yield return new KeyValuePair<string, string>(item.Name, item.Text());
        }
    }

    internal class NotesRichTextItemClass : NotesItemClass, NotesRichTextItem
    {
        private readonly StringBuilder m_Text = new StringBuilder();

        internal NotesRichTextItemClass(string p_name) : base(p_name)
        {
        }

        public void AppendText(string Text)
        {
            m_Text.Append(Text);
        }

        public NotesEmbeddedObject EmbedObject(EMBED_TYPE Type, string ClassName, string Source, string Name)
        {
            byte[] bytes = File.ReadAllBytes(Source);
            Values.Add(Path.GetFileName(Source) + " (" + bytes.Length + " bytes) " + Convert.ToBase64String(bytes));
            return new NotesEmbeddedObjectClass();
        }

        internal override string Text()
        {
            string values = base.Text();
            return NotesDatabaseClass.Escape(m_Text.ToString()) + (values.Length > 0 && m_Text.Length > 0 ? "; " : "") + values;
        }
    }

    internal class NotesEmbeddedObjectClass : NotesEmbeddedObject
    {
    }

    internal class NotesStreamClass : NotesStream
    {
        internal readonly StringBuilder Content = new StringBuilder();

        public int WriteText(string Text, EOL_TYPE EOL)
        {
            Content.Append(Text);
            return Encoding.UTF8.GetByteCount(Text ?? "");
        }
    }

    internal class NotesMIMEEntityClass : NotesMIMEEntity
    {
        private readonly NotesItemClass m_Item;

        internal NotesMIMEEntityClass(NotesItemClass p_item)
        {
            m_Item = p_item;
        }

        /// <summary>
        /// The encoding argument is ignored in this stub; the stream's text is stored as it is,
        /// headed by the content type.
        /// </summary>
        public void SetContentFromText(NotesStream Stream, string ContentType, MIME_ENCODING Encoding)
        {
            m_Item.Values.Clear();
            m_Item.Values.Add("[" + ContentType + "] " + ((NotesStreamClass)Stream).Content);
        }
    }
}
