/*
 * Drives the NSF writer made by LN8_5WriterCreator.CreateWriter against a temporary folder. Each
 * test adds folders and items, calls Release, then reads the database files as text and searches
 * their FOLDER and ITEM lines. The constructor registers version Lotus.NotesSession.8 under
 * CurVer, and Dispose restores the previous value. Success, failure and rename events are
 * collected into lists so they can be checked alongside the files.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Microsoft.Win32;
using TORTEZA.NSFWriter;
using TORTEZA.SysMessagingItems;
using TORTEZA.Writer;
using TORTEZA.Writer.SysWriterCommon;
using Xunit;

namespace Tests
{
    // The NSF writer of 006 on the Domino stand-in, created as the wizard's MMWriterManager
    // creates it (LN8_5WriterCreator: loadDominoAssembly, loadCSVData, then the constructor).
    // The Notes session is static and the registered version is machine-wide, so these run in
    // one collection.
    [Collection("NotesRegistry")]
    public class WriterTests : IDisposable
    {
        /// <summary>
        /// Relative to HKEY_CLASSES_ROOT; this is the key the writer reads for its version.
        /// </summary>
        private const string CurVerKey = "Lotus.NotesSession\\CurVer";
        private readonly string m_Dir;
        private readonly object m_PreviousVersion;
        private readonly List<ItemInfo> m_Succeeded = new List<ItemInfo>();
        private readonly List<ItemInfo> m_Failed = new List<ItemInfo>();
        private readonly List<ExportFileInfo> m_Renamed = new List<ExportFileInfo>();

        public WriterTests()
        {
            // Eight hex digits of a GUID keep each test's folder apart; Dispose also uses this
            // name as a file prefix.
            m_Dir = Path.Combine(Path.GetTempPath(), "nsfw" + Guid.NewGuid().ToString("N").Substring(0, 8));
            Directory.CreateDirectory(m_Dir);
            using (RegistryKey key = Registry.ClassesRoot.CreateSubKey(CurVerKey))
            {
                // Saved so Dispose can restore it; it is null when the key had no default value.
                m_PreviousVersion = key.GetValue("");
                key.SetValue("", "Lotus.NotesSession.8");
            }
        }

        public void Dispose()
        {
            // Passing false avoids an error when the key is already gone, as after
            // MissingNotesVersion_ThrowsVersionNull; a key that had no value stays deleted.
            Registry.ClassesRoot.DeleteSubKeyTree(CurVerKey, false);
            if (m_PreviousVersion != null)
                using (RegistryKey key = Registry.ClassesRoot.CreateSubKey(CurVerKey))
                    key.SetValue("", m_PreviousVersion);
            // Cleanup errors are ignored so they do not hide the test's own result.
            try { Directory.Delete(m_Dir, true); } catch (Exception) { }
            // Where backslash is not a path separator, the backslash-joined names become files in
            // the temp folder whose names start with the folder name, and this loop removes them.
            foreach (string stray in Directory.GetFiles(Path.GetDirectoryName(m_Dir), Path.GetFileName(m_Dir) + "*"))
                File.Delete(stray);
        }

        private string DbPath(string p_name)
        {
            // The writer joins its numbered and companion files with a backslash.
            return m_Dir + "\\" + p_name;
        }

        private string Db(string p_name)
        {
            // The backslash path is tried first; on Windows both forms name the same file.
            string path = File.Exists(DbPath(p_name)) ? DbPath(p_name) : Path.Combine(m_Dir, p_name);
            return File.ReadAllText(path);
        }

        private IWriter NewWriter(bool p_separateNames = false, long p_sizeLimit = 0)
        {
            // Every writer writes box.nsf; create_SepareteNsf adds box_Names.nsf for contacts, and
            // SizeLimit stays 0 except in the rollover tests.
            CreateWriterParams param = new CreateWriterParams
            {
                p_strPath = Path.Combine(m_Dir, "box.nsf"),
                objMode = Mode.CREATE,
                create_SepareteNsf = p_separateNames,
                SizeLimit = p_sizeLimit
            };
            IWriter writer = LN8_5WriterCreator.CreateWriter(param);
            // The handlers are subscribed before any item is added, so every event of the writer
            // is seen.
            writer.eveExportSuccess += m_Succeeded.Add;
            writer.eveExportFailure += m_Failed.Add;
            writer.eveExportFileNameChanged += m_Renamed.Add;
            return writer;
        }

        private static Folder NewFolder(string p_path)
        {
            FolderID id = new FolderID { m_strFolderID = p_path, m_objMailboxId = new MailboxID { m_strReaderID = "reader" } };
            return new Folder { m_folderPath = p_path, m_objFolderID = id, FolderItemCount = 1 };
        }

        private static CreateParams Item(GenericMessageItem p_item)
        {
            return new CreateParams { objGenericMsgItem = p_item };
        }

        [Fact]
        public void FolderAndMails_AreWrittenIntoTheMailDatabase()
        {
            IWriter writer = NewWriter();
            Folder folder = NewFolder("Projects\\2024");
            Mail mail = new Mail { Subject = "Plain", Body = "Hello", To = "Ann <ann@example.com>", SenderEmailAddress = "bob@example.com", m_objMailID = new ItemID { m_objFolderID = folder.m_objFolderID } };
            string eml = Path.Combine(m_Dir, "m.eml");
            File.WriteAllText(eml, "From: Carl <carl@example.com>\r\nTo: dan@example.com\r\nSubject: From EML\r\nDate: Tue, 2 Jan 2024 10:00:00 +0000\r\nContent-Type: text/plain\r\n\r\nEML body\r\n");
            // Its subject "listed" differs from the one in the EML file, which shows that the
            // database takes Subject and From from the file while the success event reports the
            // item's own subject.
            Mail emlMail = new Mail { Subject = "listed", m_strEMLFilePath = eml, To = "dan@example.com", m_objMailID = mail.m_objMailID };

            Assert.True(writer.AddFolder(folder));
            Assert.True(writer.AddItem(folder, Item(mail)));
            Assert.True(writer.AddItem(folder, Item(emlMail)));
            writer.Release();

            string text = Db("box.nsf");
            // The C# literal holds two backslashes, so the folder separator is written doubled.
            Assert.Contains("FOLDER Projects\\\\2024", text);
            Assert.Contains("ITEM Subject=Plain", text);
            // Only the address part of "Ann <...>" is kept.
            Assert.Contains("ITEM SendTo=ann@example.com", text);
            Assert.Contains("ITEM Subject=From EML", text);
            Assert.Contains("EML body", text);
            Assert.Contains("ITEM From=carl@example.com", text);
            Assert.Equal(new[] { "Plain", "listed" }, m_Succeeded.ConvertAll(i => i.Subject));
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void ContactAndGroup_GoToTheNamesDatabaseOnlyWhenSeparate(bool p_separate)
        {
            // Runs twice: with separate names the contact and group go to box_Names.nsf under
            // box\Contacts, and otherwise to box.nsf under ($Contacts).
            IWriter writer = NewWriter(p_separate);
            Folder folder = NewFolder("Contacts");
            ContactItem contact = new ContactItem { FirstName = "Eve", LastName = "Stone", Email1Address = "eve@example.com" };
            DistListItem group = new DistListItem { DLName = "Team" };
            group.Members.Add(new DistListEntry { Name = "Eve", EmailID = "eve@example.com" });
            group.Members.Add(new DistListEntry { Name = "Fay" });

            Assert.True(writer.AddItem(folder, Item(contact)));
            Assert.True(writer.AddItem(folder, Item(group)));
            writer.Release();

            Assert.Equal(p_separate, File.Exists(DbPath("box_Names.nsf")));
            string text = Db(p_separate ? "box_Names.nsf" : "box.nsf");
            Assert.Contains("ITEM Form=Person", text);
            Assert.Contains("ITEM FirstName=Eve", text);
            Assert.Contains("ITEM ListName=Team", text);
            // A member without an EmailID is listed by its Name.
            Assert.Contains("ITEM Members=eve@example.com,Fay", text);
            Assert.Contains(p_separate ? "FOLDER box\\\\Contacts" : "FOLDER ($Contacts)", text);
        }

        [Fact]
        public void CalendarTaskJournalAndNote_AreWritten()
        {
            IWriter writer = NewWriter();
            DateTime start = new DateTime(2024, 3, 4, 9, 0, 0);
            Recurrence daily = new Recurrence { RecurrencePattern = RecType.DAILY, RecurrenceStartDate = start };
            daily.DailyRecurrence.Occurrence = 3;
            // Interval 2 with 3 occurrences gives the start day and the days two and four days
            // later.
            daily.DailyRecurrence.Interval = 2;
            AppointmentItem meeting = new AppointmentItem { Subject = "Standup", Start = start, End = start.AddHours(1), IsRecurring = true, RecurrenceObject = daily };
            TaskItem task = new TaskItem { Subject = "Report", Owner = "Ann", StartDate = start, DueDate = start.AddDays(2) };
            JournalItem journal = new JournalItem { Subject = "Call", Body = "Talked", Start = start };
            NoteItem note = new NoteItem { Subject = "Sticky", Body = "Buy milk" };

            Assert.True(writer.AddItem(NewFolder("Calendar"), Item(meeting)));
            Assert.True(writer.AddItem(NewFolder("Tasks"), Item(task)));
            Assert.True(writer.AddItem(NewFolder("Journal"), Item(journal)));
            Assert.True(writer.AddItem(NewFolder("Notes"), Item(note)));
            writer.Release();

            string mail = Db("box.nsf");
            Assert.Contains("ITEM RepeatDates=2024-03-04 09:00:00; 2024-03-06 09:00:00; 2024-03-08 09:00:00", mail);
            Assert.Contains("($Calendar)", mail);
            // The renamed export joins folder and subject with three underscores, with the folder
            // changed to the ($Calendar) view name.
            Assert.Contains(m_Renamed, r => r.OriginalFileName == "Calendar___Standup" && r.ChangedFileName == "($Calendar)___Standup");
            Assert.Contains("ITEM Subject=Report", mail);
            Assert.Contains("ITEM Subject=Sticky", mail);
            Assert.Contains("ITEM Body=Buy milk", mail);
            // Journal entries go to their own box_Journal.nsf even without the separate option.
            Assert.Contains("ITEM Subject=Call", Db("box_Journal.nsf"));
        }

        [Fact]
        public void TaskWithoutDatesOrRecurrence_WritesNeither()
        {
            IWriter writer = NewWriter();
            Assert.True(writer.AddItem(NewFolder("Tasks"), Item(new TaskItem { Subject = "Undated" })));
            writer.Release();

            string text = Db("box.nsf");
            Assert.Contains("ITEM Subject=Undated", text);
            // Missing dates and recurrence leave their items out rather than writing empty values.
            Assert.DoesNotContain("ITEM STARTDATE=", text);
            Assert.DoesNotContain("ITEM DueDate=", text);
            Assert.DoesNotContain("ITEM Repeats=", text);
        }

        [Fact]
        public void AppointmentRecurrenceAndImportance_AreWritten()
        {
            IWriter writer = NewWriter();
            DateTime start = new DateTime(2024, 1, 31, 10, 0, 0);
            Recurrence monthly = new Recurrence { RecurrencePattern = RecType.MONTHLY, RecurrenceStartDate = start };
            // Day 31 with 4 occurrences gives the last day of the month in months without a 31st,
            // as the first expected list shows.
            monthly.MonthlyRecurrence.DayOfMonth = 31;
            monthly.MonthlyRecurrence.Occurrence = 4;
            Recurrence weekly = new Recurrence { RecurrencePattern = RecType.WEEKLY, RecurrenceStartDate = start, RecurrenceEndDate = start.AddDays(20) };
            // EndBy with an end 20 days after the start allows days 0, 7 and 14; day 21 falls past
            // the end.
            weekly.WeeklyRecurrence.EndBy = true;
            Recurrence yearly = new Recurrence { RecurrencePattern = RecType.YEARLY, RecurrenceStartDate = start };
            yearly.YearlyRecurrence.Occurrence = 2;
            foreach (Recurrence rec in new[] { monthly, weekly, yearly })
                Assert.True(writer.AddItem(NewFolder("Calendar"), Item(new AppointmentItem { Subject = "Meet", Start = start, End = start.AddHours(1), Importance = 0, IsRecurring = true, RecurrenceObject = rec })));
            writer.Release();

            string text = Db("box.nsf");
            // Each list ends with a newline, so no further dates follow it.
            Assert.Contains("ITEM RepeatDates=2024-01-31 10:00:00; 2024-02-29 10:00:00; 2024-03-31 10:00:00; 2024-04-30 10:00:00" + Environment.NewLine, text);
            Assert.Contains("ITEM RepeatDates=2024-01-31 10:00:00; 2024-02-07 10:00:00; 2024-02-14 10:00:00" + Environment.NewLine, text);
            Assert.Contains("ITEM RepeatDates=2024-01-31 10:00:00; 2025-01-31 10:00:00" + Environment.NewLine, text);
            Assert.Contains("ITEM RepeatUnit=YD", text);
            // Importance 0 is written as L and never as N.
            Assert.Contains("ITEM DeliveryPriority=L", text);
            Assert.DoesNotContain("ITEM DeliveryPriority=N", text);
        }

        [Fact]
        public void FolderNames_AreCutAndLongPathsGoToOrphanFolder()
        {
            IWriter writer = NewWriter();
            // The 70-character name is cut to 62 characters, and no rename event is raised for it.
            string longPart = new string('a', 70);
            // 3 + 60 + 60 + 4 characters plus three separators make 130; such a path is moved to
            // Orphan Folder keeping only Leaf, with one rename event.
            string deep = string.Join("\\", "Top", new string('b', 60), new string('c', 60), "Leaf");

            Assert.True(writer.AddFolder(NewFolder(longPart)));
            Assert.True(writer.AddFolder(NewFolder(deep)));
            writer.Release();

            string text = Db("box.nsf");
            Assert.Contains("FOLDER " + new string('a', 62) + Environment.NewLine, text);
            Assert.Contains("FOLDER Orphan Folder\\\\Leaf", text);
            ExportFileInfo renamed = Assert.Single(m_Renamed);
            Assert.Equal(deep, renamed.OriginalFileName);
            Assert.Equal("\\Orphan Folder\\Leaf", renamed.ChangedFileName);
        }

        [Fact]
        public void FullDatabase_RollsOverToNumberedFile()
        {
            // The size limit is 2048; the 3000-character body exceeds it by itself.
            IWriter writer = NewWriter(p_sizeLimit: 2048);
            Folder folder = NewFolder("Inbox");
            ItemID id = new ItemID { m_objFolderID = folder.m_objFolderID };

            Assert.True(writer.AddItem(folder, Item(new Mail { Subject = "Big", Body = new string('x', 3000), m_objMailID = id })));
            // The full database still takes the item that filled it; the numbered file appears
            // only when the next item comes.
            Assert.False(File.Exists(DbPath("box(1).nsf")));
            Assert.True(writer.AddItem(folder, Item(new Mail { Subject = "Next", Body = "small", m_objMailID = id })));
            writer.Release();

            Assert.Contains("ITEM Subject=Big", Db("box.nsf"));
            Assert.DoesNotContain("Subject=Next", Db("box.nsf"));
            Assert.Contains("ITEM Subject=Next", Db("box(1).nsf"));
        }

        [Fact]
        public void JournalRollover_KeepsTheMailPath()
        {
            IWriter writer = NewWriter(p_sizeLimit: 2048);
            Folder folder = NewFolder("Inbox");
            ItemID id = new ItemID { m_objFolderID = folder.m_objFolderID };
            CreateParams[] items = { Item(new Mail { Subject = "Big", Body = new string('x', 3000), m_objMailID = id }), Item(new JournalItem { Subject = "Call" }), Item(new Mail { Subject = "Next", Body = "small", m_objMailID = id }) };

            // The journal item between the two mails goes to box_Journal.nsf and does not change
            // the mail path, so the rollover still lands in box(1).nsf.
            Assert.True(writer.AddFolderItems(folder, items));
            writer.Release();

            Assert.Contains("ITEM Subject=Call", Db("box_Journal.nsf"));
            Assert.Contains("ITEM Subject=Next", Db("box(1).nsf"));
        }

        [Fact]
        public void DatabasesThatCannotBeCreated_FailTheirItems()
        {
            // A folder in the way makes each copy from the template fail.
            foreach (string name in new[] { "box.nsf", "box_Journal.nsf", "box_Names.nsf" })
                Directory.CreateDirectory(DbPath(name));
            IWriter writer = NewWriter(true);
            Folder folder = NewFolder("Inbox");

            // Each database path is a folder here, so every AddItem returns false and raises one
            // failure event.
            Assert.False(writer.AddItem(folder, Item(new Mail { Subject = "Plain", m_objMailID = new ItemID { m_objFolderID = folder.m_objFolderID } })));
            Assert.False(writer.AddItem(NewFolder("Journal"), Item(new JournalItem { Subject = "Call" })));
            Assert.False(writer.AddItem(NewFolder("Contacts"), Item(new DistListItem { DLName = "Team" })));
            writer.Release();

            Assert.Equal(3, m_Failed.Count);
            Assert.Empty(m_Succeeded);
        }

        [Fact]
        public void ExistingDatabase_IsOpenedUnchanged()
        {
            IWriter writer = NewWriter();
            Assert.True(writer.AddFolder(NewFolder("Tasks")));
            writer.Release();
            string before = Db("box.nsf");

            // Opening the existing file with Mode.CREATE must leave its text as it was.
            NewWriter().Release();

            Assert.Equal(before, Db("box.nsf"));
        }

        [Fact]
        public void MissingNotesVersion_ThrowsVersionNull()
        {
            // A writer is first made and released while the version is registered; the later
            // creation must still fail once the key is removed.
            NewWriter().Release();
            // Without false this call throws if the key is missing; the constructor created it.
            Registry.ClassesRoot.DeleteSubKeyTree(CurVerKey);

            NSFWriterException ex = Assert.Throws<NSFWriterException>(() => LN8_5WriterCreator.CreateWriter(new CreateWriterParams { p_strPath = Path.Combine(m_Dir, "box.nsf") }));
            Assert.Equal(NSFErrorCode.VersionNull, ex.ErrorCode);
            Assert.Equal("Lotus Notes Version Null", ex.Message);
        }
    }
}
