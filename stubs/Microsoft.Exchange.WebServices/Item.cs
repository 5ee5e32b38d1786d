// Stand-in for the EWS Managed API's items (Microsoft.Exchange.WebServices, not served): the contact
// and appointment that Step4_ConversionProcess saves, with the properties it sets. Saving writes the
// item into the stand-in mailbox (see ExchangeService.cs) as one text file, a "Name: value" line
// for each property that holds a value.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;

namespace Microsoft.Exchange.WebServices.Data
{
    /// <summary>
    /// Holds only two of the EWS FileAsMapping values; the library's enum has many more ways to
    /// file a contact.
    /// </summary>
    public enum FileAsMapping
    {
        None,
        SurnameCommaGivenName
    }

    public enum EmailAddressKey
    {
        EmailAddress1,
        EmailAddress2,
        EmailAddress3
    }

    public enum PhysicalAddressKey
    {
        Home,
        Business,
        Other
    }

    public enum PhoneNumberKey
    {
        AssistantPhone,
        BusinessFax,
        BusinessPhone,
        BusinessPhone2,
        Callback,
        CarPhone,
        CompanyMainPhone,
        HomeFax,
        HomePhone,
        HomePhone2,
        Isdn,
        MobilePhone,
        OtherTelephone,
        Pager,
        PrimaryPhone,
        RadioPhone,
        Telex,
        TtyTddPhone
    }

    public class EmailAddress
    {
        public string Name { get; set; }
        public string Address { get; set; }
    }

    public class PhysicalAddressEntry
    {
        public string Street { get; set; }
        public string City { get; set; }
        public string State { get; set; }
        public string PostalCode { get; set; }
        public string CountryOrRegion { get; set; }
    }

    /// <summary>
    /// The files attached to an item. The item's text file lists each by name and size.
    /// </summary>
    public class AttachmentCollection
    {
        private readonly List<string> files = new List<string>();

        public void AddFileAttachment(string name, byte[] content)
        {
            files.Add(name + " (" + content.Length + " bytes)");
        }

        public override string ToString()
        {
            return files.Count == 0 ? null : string.Join(", ", files);
        }
    }

    public abstract class Item
    {
        private readonly ExchangeService service;

        protected Item(ExchangeService service)
        {
            this.service = service;
        }

        /// <summary>
        /// Body is a plain string here, while in EWS it is a MessageBody; a string assigned to it
        /// still compiles against EWS through MessageBody's implicit conversion from string.
        /// </summary>
        public string Body { get; set; }

        /// <summary>
        /// Writes the item as the next numbered text file of the folder, such as "Contact-1.txt".
        /// </summary>
        public void Save(FolderId parentFolderId)
        {
            // Binding first fails for a folder that the mailbox does not hold.
            Folder.Bind(service, parentFolderId);
            string folder = service.PathOf(parentFolderId);
            StringBuilder text = new StringBuilder();
            foreach (PropertyInfo property in GetType().GetProperties())
            {
                Write(text, property.Name, property.GetValue(this));
            }
            string name = GetType().Name + "-" + (Directory.GetFiles(folder, GetType().Name + "-*.txt").Length + 1) + ".txt";
            File.WriteAllText(Path.Combine(folder, name), text.ToString());
        }

        private static void Write(StringBuilder text, string name, object value)
        {
            if (value is IDictionary)
            {
                foreach (DictionaryEntry entry in (IDictionary)value)
                {
                    Write(text, name + "[" + entry.Key + "]", entry.Value);
                }
            }
            else if (value is EmailAddress || value is PhysicalAddressEntry)
            {
                foreach (PropertyInfo property in value.GetType().GetProperties())
                {
                    Write(text, name + "." + property.Name, property.GetValue(value));
                }
            }
            else if (value is DateTime)
            {
                text.AppendLine(name + ": " + ((DateTime)value).ToString("yyyy-MM-dd HH:mm:ss"));
            }
            else if (!string.IsNullOrEmpty(value?.ToString()))
            {
                text.AppendLine(name + ": " + value);
            }
        }
    }

    public class Contact : Item
    {
        public Contact(ExchangeService service) : base(service)
        {
        }

        public string DisplayName { get; set; }
        public string GivenName { get; set; }
        public string MiddleName { get; set; }
        public string Surname { get; set; }
        public string Initials { get; set; }
        public string NickName { get; set; }
        public FileAsMapping FileAsMapping { get; set; }
        public string JobTitle { get; set; }
        public string CompanyName { get; set; }
        public string Department { get; set; }
        public string Manager { get; set; }
        public string OfficeLocation { get; set; }
        public string Profession { get; set; }
        public string AssistantName { get; set; }
        public string BusinessHomePage { get; set; }
        public string SpouseName { get; set; }
        /// <summary>
        /// These three are plain Dictionary objects here, while EWS uses EmailAddressDictionary,
        /// PhoneNumberDictionary and PhysicalAddressDictionary, which are filled through their
        /// indexers and not through Add.
        /// </summary>
        public Dictionary<EmailAddressKey, EmailAddress> EmailAddresses { get; } = new Dictionary<EmailAddressKey, EmailAddress>();
        public Dictionary<PhoneNumberKey, string> PhoneNumbers { get; } = new Dictionary<PhoneNumberKey, string>();
        public Dictionary<PhysicalAddressKey, PhysicalAddressEntry> PhysicalAddresses { get; } = new Dictionary<PhysicalAddressKey, PhysicalAddressEntry>();
    }

    public class Appointment : Item
    {
        public Appointment(ExchangeService service) : base(service)
        {
        }

        public string Subject { get; set; }
        public string Location { get; set; }
        public DateTime Start { get; set; }
        public DateTime End { get; set; }
        public AttachmentCollection Attachments { get; } = new AttachmentCollection();
    }
}
