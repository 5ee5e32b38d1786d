// Stand-in for Aspose.Email (paid licence, not used): the part shared by the contact and calendar
// items. An item saves itself as an Outlook .msg through MsgKit, and writes its vCard or iCalendar
// text with the helpers below.
using System.IO;
using System.Linq;
using System.Text;

namespace Aspose.Email.Mapi
{
    public abstract class MapiMessageItemBase
    {
        public string Body { get; set; }

        /// <summary>
        /// Writes the item as an Outlook .msg file to the stream.
        /// </summary>
        internal abstract void SaveMsg(Stream stream);

        internal void SaveMsg(string path)
        {
            using (FileStream file = File.Create(path))
            {
                SaveMsg(file);
            }
        }

        /// <summary>
        /// Adds "NAME:value" with the parts joined by ";", each escaped as vCard and iCalendar text
        /// requires. Nothing is added when every part is empty.
        /// </summary>
        internal static void Add(StringBuilder text, string name, params string[] parts)
        {
            AddJoined(text, name, ";", false, parts);
        }

        /// <summary>
        /// Adds the parts joined by the separator. A required line is added even when it is empty.
        /// </summary>
        internal static void AddJoined(StringBuilder text, string name, string separator, bool required, params string[] parts)
        {
            parts = parts ?? new string[0];
            if (!required && parts.All(string.IsNullOrEmpty))
            {
                return;
            }
            text.Append(name).Append(':').Append(string.Join(separator, parts.Select(Escape))).Append("\r\n");
        }

        private static string Escape(string value)
        {
            return (value ?? "").Replace("\\", "\\\\").Replace(";", "\\;").Replace(",", "\\,").Replace("\r\n", "\\n").Replace("\n", "\\n");
        }
    }
}
