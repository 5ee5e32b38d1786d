using MsgReader.Outlook;
using System.IO;
using System.Linq;
using Xunit;
using static Converter.Tests.StepRun;

namespace Converter.Tests
{
    /// <summary>
    /// One test for each job of the conversion step.
    /// </summary>
    public class JobTests
    {
        /// <summary>
        /// The fields follow the order of ContactColumns; Bob's fifth field, the title, is empty.
        /// </summary>
        static readonly string[] ContactRows = { "Ann|Smith|ann@example.com|Acme|Dr", "Bob|Jones|bob@example.com|Beta|" };
        static readonly string ContactColumns = "First|Last|Mail|Company|Title";
        /// <summary>
        /// Each pair is spreadsheet column=Outlook field; Title is expected as JobTitle in the
        /// mailbox and as Function in the MSG file.
        /// </summary>
        static readonly string[] ContactMapping = { "First=FirstName", "Last=LastName", "Mail=Email1Address", "Company=CompanyName", "Title=Title" };
        /// <summary>
        /// The dates are written as "yyyy-MM-dd HH:mm", and the ICS test expects 2026-12-24 10:00
        /// back as 20261224T100000.
        /// </summary>
        static readonly string[] CalendarRows = { "2026-12-24 10:00|2026-12-24 11:30|Review|Room 1|Bring slides", "2026-12-25 09:00|2026-12-25 09:30|Standup|Hall|Short" };
        static readonly string CalendarColumns = "Start|End|Subject|Where|Notes";
        static readonly string[] CalendarMapping = { "Start=StartDate", "End=EndDate", "Subject=Subject", "Where=Location", "Notes=Body" };

        /// <summary>
        /// The type is "Contact" here and "CONTACT" in the demo test; the label test expects
        /// szItemtype to read "CONTACT" after a run with "Contact".
        /// </summary>
        static StepRun Contacts(string mode, string dest, string extra = "")
        {
            return Start(Table(ContactColumns, ContactRows), Mapping(ContactMapping), "Contact", mode, dest, extra);
        }

        static StepRun Calendar(string mode, string dest, string extra = "")
        {
            return Start(Table(CalendarColumns, CalendarRows), Mapping(CalendarMapping), "Calendar", mode, dest, extra);
        }

        [Fact]
        public void ContactsAreSavedAsVCardFilesPerRowAndMerged()
        {
            string dest = NewFolder();
            Contacts("VCF", dest);
            // Per-row files are numbered from 0 in row order, so Ann is VCFItems-0 and Bob is
            // VCFItems-1.
            string card = File.ReadAllText(Path.Combine(dest, "VCFItems-0.vcf"));
            // vCard's N line puts the surname first, then the given name.
            Assert.Contains("N:Smith;Ann;;;", card);
            Assert.Contains("EMAIL;TYPE=INTERNET:ann@example.com", card);
            Assert.Contains("ORG:Acme", card);
            Assert.True(File.Exists(Path.Combine(dest, "VCFItems-1.vcf")));

            string merged = NewFolder();
            Contacts("VCF", merged, "merge");
            string all = File.ReadAllText(Path.Combine(merged, "combined-all-contacts.vcf"));
            // The text is split on '\n' alone, so with CRLF endings each line keeps a trailing
            // '\r', and StartsWith still matches.
            Assert.Equal(2, all.Split('\n').Count(l => l.StartsWith("BEGIN:VCARD")));
            Assert.Contains("bob@example.com", all);
            // Comparing the full list of names shows that merging leaves only the combined file
            // and no per-row files.
            Assert.Equal(new[] { "combined-all-contacts.vcf" }, Directory.GetFiles(merged).Select(Path.GetFileName));
        }

        [Fact]
        public void ContactsAreSavedAsMsgFiles()
        {
            string dest = NewFolder();
            Contacts("MSG", dest);
            using (Storage.Message msg = new Storage.Message(Path.Combine(dest, "MSGItems-0.msg"), FileAccess.Read))
            {
                Assert.Equal("Ann", msg.Contact.GivenName);
                Assert.Equal("Smith", msg.Contact.SurName);
                Assert.Equal("ann@example.com", msg.Contact.Email1EmailAddress);
                Assert.Equal("Acme", msg.Contact.Company);
                // The mapped Title, "Dr", is expected in MsgReader's Function property.
                Assert.Equal("Dr", msg.Contact.Function);
            }
            Assert.True(File.Exists(Path.Combine(dest, "MSGItems-1.msg")));
        }

        [Fact]
        public void ContactsGoToANewPstAndAreAppendedToAnExistingOne()
        {
            string dest = NewFolder();
            Contacts("PST", dest);
            // Single fails unless the step made exactly one file; its name is not fixed, only the
            // .pst ending is checked.
            string pst = Directory.GetFiles(dest).Single();
            Assert.EndsWith(".pst", pst);
            // A new store already holds these standard folders as zip entries ending in "/".
            string[] entries = Entries(pst);
            foreach (string folder in new[] { "Calendar/", "Contacts/", "Journal/", "Inbox/", "Outbox/", "Sent Items/", "Drafts/" })
            {
                Assert.Contains(folder, entries);
            }

            // Giving the existing .pst file as the destination adds to it: the second run's rows
            // become 2.msg and 3.msg, so Jones, its second row, is 3.msg.
            Contacts("PST", pst);
            Assert.Equal(new[] { "Contacts/0.msg", "Contacts/1.msg", "Contacts/2.msg", "Contacts/3.msg" }, Entries(pst).Where(e => e.EndsWith(".msg")).OrderBy(e => e));
            using (Storage.Message msg = ReadMsg(pst, "Contacts/3.msg"))
            {
                Assert.Equal("Jones", msg.Contact.SurName);
            }

            // A store that can't be made is one error, and no row is tried.
            StepRun failed = Contacts("PST", Path.Combine(dest, "missing"));
            // Errors holds the message boxes the step showed, so Single means exactly one box.
            Assert.Single(failed.Errors);
            // Null means the step never stored a count.
            Assert.Null(failed.Values["SavedItems"]);
        }

        [Fact]
        public void CalendarItemsAreSavedAsICalendarFilesPerRowAndMerged()
        {
            string dest = NewFolder();
            Calendar("ICS", dest);
            string ics = File.ReadAllText(Path.Combine(dest, "ICSItems-0.ics"));
            // The 10:00 start on 2026-12-24 is expected as yyyyMMdd, "T", then HHmmss.
            Assert.Contains("DTSTART:20261224T100000", ics);
            Assert.Contains("DTEND:20261224T113000", ics);
            Assert.Contains("SUMMARY:Review", ics);
            Assert.Contains("LOCATION:Room 1", ics);
            Assert.Contains("DESCRIPTION:Bring slides", ics);
            Assert.True(File.Exists(Path.Combine(dest, "ICSItems-1.ics")));

            string merged = NewFolder();
            Calendar("ICS", merged, "merge");
            string all = File.ReadAllText(Path.Combine(merged, "combined-all-calendar.ics"));
            // Counting VEVENT lines checks for two events whatever number of calendar wrappers the
            // merged file has.
            Assert.Equal(2, all.Split('\n').Count(l => l.StartsWith("BEGIN:VEVENT")));
            Assert.Contains("SUMMARY:Standup", all);
        }

        [Fact]
        public void CalendarItemsAreSavedAsMsgFiles()
        {
            string dest = NewFolder();
            Calendar("MSG", dest);
            // MSGItems-1 is the second row, the Standup meeting.
            using (Storage.Message msg = new Storage.Message(Path.Combine(dest, "MSGItems-1.msg"), FileAccess.Read))
            {
                Assert.Equal("Standup", msg.Subject);
                Assert.Equal("Hall", msg.Appointment.Location);
                // .DateTime drops the offset, so only the clock time 09:00 on 2026-12-25 is
                // compared.
                Assert.Equal(new System.DateTime(2026, 12, 25, 9, 0, 0), msg.Appointment.Start.Value.DateTime);
                Assert.Equal(new System.DateTime(2026, 12, 25, 9, 30, 0), msg.Appointment.End.Value.DateTime);
                // Trim lets the check ignore white space around the body text.
                Assert.Equal("Short", msg.BodyText.Trim());
            }
        }

        [Fact]
        public void CalendarItemsGoToThePstCalendarFolder()
        {
            string dest = NewFolder();
            Calendar("PST", dest);
            string pst = Directory.GetFiles(dest).Single();
            Calendar("PST", pst);
            // Two runs of two rows each give four messages under Calendar/.
            Assert.Equal(4, Entries(pst).Count(e => e.StartsWith("Calendar/") && e.EndsWith(".msg")));
            // 0.msg is the first row of the first run, Review.
            using (Storage.Message msg = ReadMsg(pst, "Calendar/0.msg"))
            {
                Assert.Equal("Review", msg.Subject);
            }
        }

        [Fact]
        public void ContactsGoIntoTheOwnMailboxOrANamedOne()
        {
            // The folder stands in for the server URL; each mailbox is a subfolder of it.
            string server = NewFolder();
            // An empty mailbox name puts items under "default". The stub numbers files from 1 by
            // counting the existing Contact-*.txt files, so Ann is Contact-1.
            Assert.Equal(2, Contacts("LIVEEXCHANGE", server).Values["SavedItems"]);
            string contact = File.ReadAllText(Path.Combine(server, "default", "Contacts", "Contact-1.txt"));
            Assert.Contains("GivenName: Ann", contact);
            Assert.Contains("CompanyName: Acme", contact);
            // The stub writes dictionary entries as Name[key].Property, so Ann's address is under
            // the EmailAddress1 key.
            Assert.Contains("EmailAddresses[EmailAddress1].Address: ann@example.com", contact);
            // The title is the job title, and the surname stays.
            Assert.Contains("Surname: Smith", contact);
            Assert.Contains("JobTitle: Dr", contact);

            // A named mailbox becomes a subfolder named by its address.
            Contacts("OFFICE365", server, "boss@example.com");
            Assert.Equal(2, Directory.GetFiles(Path.Combine(server, "boss@example.com", "Contacts"), "Contact-*.txt").Length);

            // A Tasks folder that can't be had doesn't stop the contacts.
            Directory.CreateDirectory(Path.Combine(server, "notasks"));
            // A plain file named Tasks stands where this mailbox's Tasks folder would be.
            File.WriteAllText(Path.Combine(server, "notasks", "Tasks"), "");
            Assert.Equal(2, Contacts("OFFICE365", server, "notasks").Values["SavedItems"]);
            Assert.Equal(2, Directory.GetFiles(Path.Combine(server, "notasks", "Contacts"), "Contact-*.txt").Length);

            // A Contacts folder that can't be had is one error, and nothing is counted.
            Directory.CreateDirectory(Path.Combine(server, "nocontacts"));
            // A plain file takes the place of the Contacts folder in the same way.
            File.WriteAllText(Path.Combine(server, "nocontacts", "Contacts"), "");
            StepRun failed = Contacts("OFFICE365", server, "nocontacts");
            Assert.Single(failed.Errors);
            Assert.Null(failed.Values["SavedItems"]);

            // A contact the server refuses to store is shown and not counted.
            Directory.CreateDirectory(Path.Combine(server, "full", "Contacts", "Contact-1.txt"));
            failed = Contacts("OFFICE365", server, "full");
            // One box for each refused row.
            Assert.Equal(2, failed.Errors.Count);
            Assert.Equal(0, failed.Values["SavedItems"]);
        }

        [Fact]
        public void AppointmentsGoIntoTheMailboxCalendar()
        {
            string server = NewFolder();
            Calendar("OFFICE365", server);
            // Appointment-2 is the second row, because the stub numbers files from 1.
            string appointment = File.ReadAllText(Path.Combine(server, "default", "Calendar", "Appointment-2.txt"));
            Assert.Contains("Subject: Standup", appointment);
            Assert.Contains("Location: Hall", appointment);
            // The stub writes every DateTime as "yyyy-MM-dd HH:mm:ss".
            Assert.Contains("Start: 2026-12-25 09:00:00", appointment);
            Assert.Contains("End: 2026-12-25 09:30:00", appointment);
            Assert.Contains("Body: Short", appointment);

            // An appointment the server refuses to store is shown and not counted.
            Directory.CreateDirectory(Path.Combine(server, "full", "Calendar", "Appointment-1.txt"));
            StepRun failed = Calendar("OFFICE365", server, "full");
            Assert.Equal(2, failed.Errors.Count);
            Assert.Equal(0, failed.Values["SavedItems"]);
        }

        [Fact]
        public void TheStepShowsItsWorkStoresSavedItemsAndAdvances()
        {
            string dest = NewFolder();
            StepRun run = Contacts("VCF", dest);
            // Labels holds the texts of the step's controls by name, read as the wizard closed.
            Assert.Equal("Excel to PST File Conversion has been completed.", run.Labels["szStatus"]);
            Assert.Equal(dest, run.Labels["szDestination"]);
            Assert.Equal("VCF", run.Labels["szExportMode"]);
            Assert.Equal("CONTACT", run.Labels["szItemtype"]);
            Assert.Equal(2, run.Values["SavedItems"]);

            // In server modes StepRun waits for the wizard to close, and the wizard closes when it
            // moves past its only step.
            run = Calendar("LIVEEXCHANGE", NewFolder());
            Assert.True(run.Closed);
            // The step still lets the wizard move either way after the run.
            Assert.True(run.Step.OkToMoveNext());
            Assert.True(run.Step.OkToMovePrevious());
        }

        [Fact]
        public void TheDemoEditionSavesTenItems()
        {
            string dest = NewFolder();
            // Eleven rows; StepRun always sets SoftwareAs to "Demo".
            string[] rows = Enumerable.Range(0, 11).Select(i => "Name" + i + "|Last|x@example.com|Co|").ToArray();
            StepRun run = Start(Table(ContactColumns, rows), Mapping(ContactMapping), "CONTACT", "VCF", dest);
            // The demo edition stops at ten: the count and the files both show one row left out.
            Assert.Equal(10, run.Values["SavedItems"]);
            Assert.Equal(10, Directory.GetFiles(dest).Length);
        }
    }
}
