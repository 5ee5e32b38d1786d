/*
 * Each test converts a few rows through StepRun and checks how one field is read or written. Cards
 * converts the rows to vCard files and returns their texts in file order, as many as SavedItems
 * counts. The assertions that end in "\r\n" also check that the value ends its line.
 */
using System.IO;
using Xunit;
using static Converter.Tests.StepRun;

namespace Converter.Tests
{
    /// <summary>
    /// The rules by which the step turns a row into a contact or a calendar item.
    /// </summary>
    public class RuleTests
    {
        static string[] Cards(string columns, string[] mapping, params string[] rows)
        {
            string dest = NewFolder();
            // A skipped row lowers the count, and the loop reads VCFItems-0 up to count minus one,
            // so it expects no gaps in the numbering.
            int saved = (int)Start(Table(columns, rows), Mapping(mapping), "CONTACT", "VCF", dest).Values["SavedItems"];
            string[] cards = new string[saved];
            for (int i = 0; i < saved; i++)
            {
                cards[i] = File.ReadAllText(Path.Combine(dest, "VCFItems-" + i + ".vcf"));
            }
            return cards;
        }

        [Fact]
        public void EmptyRowsAreSkippedWithoutAGapAndThePlaceholderMapsNothing()
        {
            // The row "|" splits into two empty fields and is skipped, so Bob becomes VCFItems-1.
            // The placeholder text used as an Outlook field maps nothing, so "hidden" never
            // appears.
            string[] cards = Cards("First|Note", new[] { "First=FirstName", "Note=Click here to map contact field" }, "Ann|hidden", "|", "Bob|");
            Assert.Equal(2, cards.Length);
            Assert.Contains("N:;Ann;;;", cards[0]);
            Assert.DoesNotContain("hidden", cards[0]);
            Assert.Contains("N:;Bob;;;", cards[1]);
        }

        [Fact]
        public void GenderFallsBackToUnspecified()
        {
            // Expected outputs: "MALE" gives Male and "female" gives Female, so case is ignored;
            // "robot" gives Unspecified; an empty field gives no X-GENDER line at all.
            string[] cards = Cards("First|Gender", new[] { "First=FirstName", "Gender=Gender" }, "A|MALE", "B|female", "C|robot", "D|");
            Assert.Contains("X-GENDER:Male", cards[0]);
            Assert.Contains("X-GENDER:Female", cards[1]);
            Assert.Contains("X-GENDER:Unspecified", cards[2]);
            Assert.DoesNotContain("X-GENDER", cards[3]);
        }

        [Fact]
        public void BusyStatusFallsBackToTentative()
        {
            string dest = NewFolder();
            // "Busy" gives BUSY but "busy" gives TENTATIVE, so matching here is case-sensitive;
            // OutOfOffice is written as OOF.
            Start(Table("Subject|Busy", "a|Busy", "b|Free", "c|OutOfOffice", "d|busy"), Mapping("Subject=Subject", "Busy=BusyStatus"), "CALENDAR", "ICS", dest);
            string[] expected = { "BUSY", "FREE", "OOF", "TENTATIVE" };
            for (int i = 0; i < expected.Length; i++)
            {
                Assert.Contains("X-MICROSOFT-CDO-BUSYSTATUS:" + expected[i] + "\r\n", File.ReadAllText(Path.Combine(dest, "ICSItems-" + i + ".ics")));
            }
        }

        [Fact]
        public void CategoriesAndChildrenAreSplitOnCommas()
        {
            string[] cards = Cards("First|Cats|Kids", new[] { "First=FirstName", "Cats=Categories", "Kids=Children" }, "Ann|VIP, Friends|Tom,Jill");
            // The expected line keeps the text as given, including the space after the comma.
            Assert.Contains("CATEGORIES:VIP, Friends\r\n", cards[0]);
            Assert.Contains("X-CHILDREN:Tom,Jill\r\n", cards[0]);
        }

        [Fact]
        public void AnUnparseableDateLeavesTheDateUnset()
        {
            // "soon" cannot be read as a date, so no BDAY is written, while the anniversary on the
            // same row still is.
            string[] cards = Cards("First|Birthday|Anniversary", new[] { "First=FirstName", "Birthday=Birthday", "Anniversary=Anniversary" }, "Ann|soon|1999-06-01");
            Assert.DoesNotContain("BDAY", cards[0]);
            Assert.Contains("X-ANNIVERSARY:1999-06-01", cards[0]);

            string dest = NewFolder();
            // "someday" drops DTSTART, and the valid end time is still written.
            Start(Table("Subject|Start|End", "a|someday|2026-12-24 11:00"), Mapping("Subject=Subject", "Start=StartDate", "End=EndDate"), "CALENDAR", "ICS", dest);
            string ics = File.ReadAllText(Path.Combine(dest, "ICSItems-0.ics"));
            Assert.DoesNotContain("DTSTART", ics);
            Assert.Contains("DTEND:20261224T110000", ics);
        }

        [Fact]
        public void TheDisplayNameIsTheFullNameOrBuiltFromTitleAndNames()
        {
            // The first row's full name wins over its parts. The second row has none, so the name
            // is built as "Dr Ann Smith", with no extra space for the empty middle name.
            string[] cards = Cards("Full|Title|First|Middle|Last", new[] { "Full=FullName", "Title=Title", "First=FirstName", "Middle=MiddleName", "Last=LastName" }, "Someone Else|Dr|Ann|Q|Smith", "|Dr|Ann||Smith");
            Assert.Contains("FN:Someone Else\r\n", cards[0]);
            Assert.Contains("FN:Dr Ann Smith\r\n", cards[1]);
        }

        [Fact]
        public void OtherPhoneAndOtherFaxKeepTheirOwnFields()
        {
            // Each of the four numbers is expected under its own TEL type, so none of them
            // overwrites another.
            string[] cards = Cards("First|B2|Other|BFax|OFax", new[] { "First=FirstName", "B2=BusinessPhone2", "Other=OtherPhone", "BFax=BusinessFax", "OFax=OtherFax" }, "Ann|1|2|3|4");
            Assert.Contains("TEL;TYPE=WORK,VOICE:1\r\n", cards[0]);
            Assert.Contains("TEL;TYPE=VOICE:2\r\n", cards[0]);
            Assert.Contains("TEL;TYPE=WORK,FAX:3\r\n", cards[0]);
            Assert.Contains("TEL;TYPE=FAX:4\r\n", cards[0]);
        }
    }
}
