// Stand-in for Aspose.Email's MapiCalendar (paid licence, not used): a calendar item with the fields
// that Step4_ConversionProcess fills, saved as iCalendar text (one VEVENT) written here or as an
// Outlook .msg through MsgKit.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using MsgKit;

namespace Aspose.Email.Calendar
{
    public enum AppointmentSaveFormat
    {
        Ics,
        Msg
    }
}

namespace Aspose.Email.Mapi
{
    // The values are those of the MAPI busy status property.
    public enum MapiCalendarBusyStatus
    {
        Free = 0,
        Tentative = 1,
        Busy = 2,
        OutOfOffice = 3
    }

    public class MapiAttachment
    {
        public string FileName { get; set; }
        public byte[] BinaryData { get; set; }
    }

    public class MapiCalendar : MapiMessageItemBase
    {
        // DateTime.MinValue stands for a date that was never set.
        public DateTime StartDate { get; set; }
        public DateTime EndDate { get; set; }
        public string Subject { get; set; }
        public string Location { get; set; }
        public MapiCalendarBusyStatus BusyStatus { get; set; } = MapiCalendarBusyStatus.Busy;
        // Items built from sheet rows have none, so the saved formats leave them out.
        public List<MapiAttachment> Attachments { get; } = new List<MapiAttachment>();

        public void Save(string path, Aspose.Email.Calendar.AppointmentSaveFormat format)
        {
            if (format == Aspose.Email.Calendar.AppointmentSaveFormat.Msg)
            {
                SaveMsg(path);
            }
            else
            {
                File.WriteAllText(path, ToICalendar());
            }
        }

        private string ToICalendar()
        {
            StringBuilder ics = new StringBuilder("BEGIN:VCALENDAR\r\nVERSION:2.0\r\nPRODID:-//Aspose.Email stand-in//EN\r\nBEGIN:VEVENT\r\n");
            Add(ics, "UID", Guid.NewGuid().ToString());
            Add(ics, "DTSTAMP", DateTime.UtcNow.ToString("yyyyMMdd'T'HHmmss'Z'"));
            // Dates are written as floating local times, as the sheet gave them.
            if (StartDate != DateTime.MinValue)
            {
                Add(ics, "DTSTART", StartDate.ToString("yyyyMMdd'T'HHmmss"));
            }
            if (EndDate != DateTime.MinValue)
            {
                Add(ics, "DTEND", EndDate.ToString("yyyyMMdd'T'HHmmss"));
            }
            Add(ics, "SUMMARY", Subject);
            Add(ics, "LOCATION", Location);
            Add(ics, "DESCRIPTION", Body);
            Add(ics, "TRANSP", BusyStatus == MapiCalendarBusyStatus.Free ? "TRANSPARENT" : "OPAQUE");
            Add(ics, "X-MICROSOFT-CDO-BUSYSTATUS", BusyStatus == MapiCalendarBusyStatus.OutOfOffice ? "OOF" : BusyStatus.ToString().ToUpper());
            return ics.Append("END:VEVENT\r\nEND:VCALENDAR\r\n").ToString();
        }

        internal override void SaveMsg(Stream stream)
        {
            using (Appointment msg = new Appointment(new Sender("", ""), Subject ?? ""))
            {
                // A .msg appointment always holds both dates, so an unset one is written as the
                // earliest date the format has.
                msg.MeetingStart = StartDate == DateTime.MinValue ? DateTime.FromFileTimeUtc(0) : StartDate;
                msg.MeetingEnd = EndDate == DateTime.MinValue ? DateTime.FromFileTimeUtc(0) : EndDate;
                msg.Location = Location;
                msg.BodyText = Body;
                msg.AddProperty(NamedPropertyTags.PidLidBusyStatus, (int)BusyStatus);
                msg.Save(stream);
            }
        }
    }
}
