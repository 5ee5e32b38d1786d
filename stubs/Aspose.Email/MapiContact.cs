// Stand-in for Aspose.Email's MapiContact (paid licence, not used): a contact with the fields that
// Step4_ConversionProcess fills, saved as vCard 3.0 text written here or as an Outlook .msg through
// MsgKit.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using MsgKit;
using MsgKit.Enums;

namespace Aspose.Email.Mapi
{
    public enum ContactSaveFormat
    {
        VCard,
        Msg
    }

    // The values are those of the MAPI gender property.
    public enum MapiContactGender
    {
        Unspecified = 0,
        Female = 1,
        Male = 2
    }

    public class ContactEvents
    {
        // DateTime.MinValue stands for a date that was never set.
        public DateTime Birthday { get; set; }
        public DateTime WeddingAnniversary { get; set; }
    }

    public class ContactNameInfo
    {
        public string DisplayName { get; set; }
        public string DisplayNamePrefix { get; set; }
        public string Generation { get; set; }
        public string GivenName { get; set; }
        public string MiddleName { get; set; }
        public string Surname { get; set; }
        public string Nickname { get; set; }
        /// <summary>
        /// Initials is kept only on the object in this stub: neither the vCard nor the .msg output
        /// includes it. Aspose writes the contact's initials into a saved .msg.
        /// </summary>
        public string Initials { get; set; }
    }

    public class ContactProfessionalInfo
    {
        public string Title { get; set; }
        public string CompanyName { get; set; }
        public string DepartmentName { get; set; }
        public string Profession { get; set; }
        public string OfficeLocation { get; set; }
        public string ManagerName { get; set; }
        public string Assistant { get; set; }
    }

    public class ContactPersonalInfo
    {
        // Null until a value is set, so an explicit Unspecified is told apart from none.
        public MapiContactGender? Gender { get; set; }
        public string[] Children { get; set; }
        public string SpouseName { get; set; }
        public string Hobbies { get; set; }
        public string Location { get; set; }
        public string Account { get; set; }
        public string GovernmentIdNumber { get; set; }
        public string ReferredByName { get; set; }
        public string BusinessHomePage { get; set; }
        public string PersonalHomePage { get; set; }
        public string InstantMessagingAddress { get; set; }
        public string FreeBusyLocation { get; set; }
    }

    public class ContactTelephones
    {
        public string AssistantTelephoneNumber { get; set; }
        public string BusinessTelephoneNumber { get; set; }
        /// <summary>
        /// In this stub, the second business number goes into the vCard as a WORK,VOICE line, but
        /// SaveMsg leaves it out of the .msg. Aspose keeps it in a saved .msg.
        /// </summary>
        public string Business2TelephoneNumber { get; set; }
        public string CallbackTelephoneNumber { get; set; }
        public string CarTelephoneNumber { get; set; }
        public string CompanyMainTelephoneNumber { get; set; }
        public string HomeTelephoneNumber { get; set; }
        public string Home2TelephoneNumber { get; set; }
        public string IsdnNumber { get; set; }
        public string MobileTelephoneNumber { get; set; }
        public string OtherTelephoneNumber { get; set; }
        public string PagerTelephoneNumber { get; set; }
        public string PrimaryTelephoneNumber { get; set; }
        public string RadioTelephoneNumber { get; set; }
        public string TelexNumber { get; set; }
        public string TtyTddPhoneNumber { get; set; }
    }

    public class ContactPhysicalAddress
    {
        // Address is the whole address as one free-form text.
        public string Address { get; set; }
        public string Street { get; set; }
        public string City { get; set; }
        public string StateOrProvince { get; set; }
        public string PostalCode { get; set; }
        public string Country { get; set; }
        /// <summary>
        /// CountryCode is kept only on the object in this stub, for every address: neither the
        /// vCard nor the .msg output includes it. Aspose writes it into a saved .msg.
        /// </summary>
        public string CountryCode { get; set; }
        public string PostOfficeBox { get; set; }
    }

    public class ContactPhysicalAddresses
    {
        public ContactPhysicalAddress HomeAddress { get; } = new ContactPhysicalAddress();
        public ContactPhysicalAddress WorkAddress { get; } = new ContactPhysicalAddress();
        public ContactPhysicalAddress OtherAddress { get; } = new ContactPhysicalAddress();
    }

    public class ContactEmailAddress
    {
        public string EmailAddress { get; set; }
        public string DisplayName { get; set; }
    }

    /// <summary>
    /// A fax entry. A plain string assigned to it becomes its number.
    /// </summary>
    public class ContactFax
    {
        public string FaxNumber { get; set; }

        public static implicit operator ContactFax(string faxNumber)
        {
            return new ContactFax { FaxNumber = faxNumber };
        }
    }

    public class ContactElectronicAddresses
    {
        public ContactEmailAddress Email1 { get; } = new ContactEmailAddress();
        public ContactEmailAddress Email2 { get; } = new ContactEmailAddress();
        public ContactEmailAddress Email3 { get; } = new ContactEmailAddress();
        public ContactFax BusinessFax { get; set; } = new ContactFax();
        public ContactFax HomeFax { get; set; } = new ContactFax();
        public ContactFax PrimaryFax { get; set; } = new ContactFax();
    }

    public class MapiContact : MapiMessageItemBase
    {
        public string MessageClass { get { return "IPM.Contact"; } }
        public ContactNameInfo NameInfo { get; } = new ContactNameInfo();
        public ContactProfessionalInfo ProfessionalInfo { get; } = new ContactProfessionalInfo();
        public ContactPersonalInfo PersonalInfo { get; } = new ContactPersonalInfo();
        public ContactTelephones Telephones { get; } = new ContactTelephones();
        public ContactPhysicalAddresses PhysicalAddresses { get; } = new ContactPhysicalAddresses();
        public ContactElectronicAddresses ElectronicAddresses { get; } = new ContactElectronicAddresses();
        public ContactEvents Events { get; } = new ContactEvents();
        public string[] Categories { get; set; }
        public string Mileage { get; set; }

        public void Save(string path, ContactSaveFormat format)
        {
            if (format == ContactSaveFormat.Msg)
            {
                SaveMsg(path);
            }
            else
            {
                File.WriteAllText(path, ToVCard());
            }
        }

        private string ToVCard()
        {
            StringBuilder card = new StringBuilder("BEGIN:VCARD\r\nVERSION:3.0\r\n");
            ContactNameInfo name = NameInfo;
            // N and FN are required, so both are written even when empty.
            AddJoined(card, "N", ";", true, name.Surname, name.GivenName, name.MiddleName, name.DisplayNamePrefix, name.Generation);
            AddJoined(card, "FN", ";", true, name.DisplayName);
            Add(card, "NICKNAME", name.Nickname);
            Add(card, "ORG", ProfessionalInfo.CompanyName, ProfessionalInfo.DepartmentName);
            Add(card, "TITLE", ProfessionalInfo.Title);
            Add(card, "ROLE", ProfessionalInfo.Profession);
            Add(card, "X-OFFICE-LOCATION", ProfessionalInfo.OfficeLocation);
            Add(card, "X-MANAGER", ProfessionalInfo.ManagerName);
            Add(card, "X-ASSISTANT", ProfessionalInfo.Assistant);
            ContactTelephones phones = Telephones;
            Add(card, "TEL;TYPE=WORK,VOICE", phones.BusinessTelephoneNumber);
            Add(card, "TEL;TYPE=WORK,VOICE", phones.Business2TelephoneNumber);
            Add(card, "TEL;TYPE=HOME,VOICE", phones.HomeTelephoneNumber);
            Add(card, "TEL;TYPE=HOME,VOICE", phones.Home2TelephoneNumber);
            Add(card, "TEL;TYPE=CELL", phones.MobileTelephoneNumber);
            Add(card, "TEL;TYPE=PREF", phones.PrimaryTelephoneNumber);
            Add(card, "TEL;TYPE=VOICE", phones.OtherTelephoneNumber);
            Add(card, "TEL;TYPE=CAR", phones.CarTelephoneNumber);
            Add(card, "TEL;TYPE=PAGER", phones.PagerTelephoneNumber);
            Add(card, "TEL;TYPE=ISDN", phones.IsdnNumber);
            Add(card, "TEL;TYPE=X-ASSISTANT", phones.AssistantTelephoneNumber);
            Add(card, "TEL;TYPE=X-CALLBACK", phones.CallbackTelephoneNumber);
            Add(card, "TEL;TYPE=X-COMPANY", phones.CompanyMainTelephoneNumber);
            Add(card, "TEL;TYPE=X-RADIO", phones.RadioTelephoneNumber);
            Add(card, "TEL;TYPE=X-TELEX", phones.TelexNumber);
            Add(card, "TEL;TYPE=X-TTYTDD", phones.TtyTddPhoneNumber);
            Add(card, "TEL;TYPE=WORK,FAX", ElectronicAddresses.BusinessFax.FaxNumber);
            Add(card, "TEL;TYPE=HOME,FAX", ElectronicAddresses.HomeFax.FaxNumber);
            Add(card, "TEL;TYPE=FAX", ElectronicAddresses.PrimaryFax.FaxNumber);
            ContactEmailAddress[] emails = { ElectronicAddresses.Email1, ElectronicAddresses.Email2, ElectronicAddresses.Email3 };
            for (int i = 0; i < emails.Length; i++)
            {
                Add(card, "EMAIL;TYPE=INTERNET", emails[i].EmailAddress);
                Add(card, "X-EMAIL" + (i + 1) + "-DISPLAYNAME", emails[i].DisplayName);
            }
            AddAddress(card, "HOME", PhysicalAddresses.HomeAddress);
            AddAddress(card, "WORK", PhysicalAddresses.WorkAddress);
            AddAddress(card, "X-OTHER", PhysicalAddresses.OtherAddress);
            if (Events.Birthday != DateTime.MinValue)
            {
                Add(card, "BDAY", Events.Birthday.ToString("yyyy-MM-dd"));
            }
            if (Events.WeddingAnniversary != DateTime.MinValue)
            {
                Add(card, "X-ANNIVERSARY", Events.WeddingAnniversary.ToString("yyyy-MM-dd"));
            }
            AddJoined(card, "CATEGORIES", ",", false, Categories);
            ContactPersonalInfo personal = PersonalInfo;
            Add(card, "URL;TYPE=WORK", personal.BusinessHomePage);
            Add(card, "URL;TYPE=HOME", personal.PersonalHomePage);
            Add(card, "FBURL", personal.FreeBusyLocation);
            Add(card, "X-GENDER", personal.Gender.ToString());
            Add(card, "X-SPOUSE", personal.SpouseName);
            AddJoined(card, "X-CHILDREN", ",", false, personal.Children);
            Add(card, "X-HOBBIES", personal.Hobbies);
            Add(card, "X-LOCATION", personal.Location);
            Add(card, "X-ACCOUNT", personal.Account);
            Add(card, "X-GOVERNMENT-ID", personal.GovernmentIdNumber);
            Add(card, "X-REFERRED-BY", personal.ReferredByName);
            Add(card, "X-IM", personal.InstantMessagingAddress);
            Add(card, "X-MILEAGE", Mileage);
            Add(card, "NOTE", Body);
            return card.Append("END:VCARD\r\n").ToString();
        }

        private static void AddAddress(StringBuilder card, string type, ContactPhysicalAddress address)
        {
            Add(card, "ADR;TYPE=" + type, address.PostOfficeBox, "", address.Street, address.City, address.StateOrProvince, address.PostalCode, address.Country);
            Add(card, "LABEL;TYPE=" + type, address.Address);
        }

        internal override void SaveMsg(Stream stream)
        {
            ContactNameInfo name = NameInfo;
            ContactPhysicalAddress work = PhysicalAddresses.WorkAddress;
            using (Contact msg = new Contact(new Sender("", ""), name.DisplayName ?? ""))
            {
                msg.GivenName = name.GivenName;
                msg.MiddleName = name.MiddleName;
                msg.SurName = name.Surname;
                msg.NickName = name.Nickname;
                msg.Title = ProfessionalInfo.Title;
                msg.DepartmentName = ProfessionalInfo.DepartmentName;
                msg.Profession = ProfessionalInfo.Profession;
                msg.OfficeLocation = ProfessionalInfo.OfficeLocation;
                msg.ManagerName = ProfessionalInfo.ManagerName;
                msg.CompanyMain = new ContactCompanyMain { Name = ProfessionalInfo.CompanyName, TelephoneNumber = Telephones.CompanyMainTelephoneNumber };
                msg.Assistant = new ContactAssistant { Name = ProfessionalInfo.Assistant, TelephoneNumber = Telephones.AssistantTelephoneNumber };
                msg.CallBackTelePhoneNumber = Telephones.CallbackTelephoneNumber;
                msg.CarTelePhoneNumber = Telephones.CarTelephoneNumber;
                msg.ISDNNumber = Telephones.IsdnNumber;
                msg.MobileTelephoneNumber = Telephones.MobileTelephoneNumber;
                msg.PagerTelephoneNumber = Telephones.PagerTelephoneNumber;
                msg.PrimaryTelephoneNumber = Telephones.PrimaryTelephoneNumber;
                msg.RadioTelephoneNumber = Telephones.RadioTelephoneNumber;
                msg.TelexNumber = Telephones.TelexNumber;
                msg.TTYTDDPhoneNumber = Telephones.TtyTddPhoneNumber;
                msg.PrimaryFaxNumber = ElectronicAddresses.PrimaryFax.FaxNumber;
                msg.Email1 = ToAddress(ElectronicAddresses.Email1);
                msg.Email2 = ToAddress(ElectronicAddresses.Email2);
                msg.Email3 = ToAddress(ElectronicAddresses.Email3);
                msg.Home = new ContactHome { TelephoneNumber = Telephones.HomeTelephoneNumber, TelephoneNumber2 = Telephones.Home2TelephoneNumber, FaxNumber = ElectronicAddresses.HomeFax.FaxNumber };
                msg.Business = new ContactBusiness { TelephoneNumber = Telephones.BusinessTelephoneNumber, FaxNumber = ElectronicAddresses.BusinessFax.FaxNumber, HomePage = PersonalInfo.BusinessHomePage };
                msg.Other = new ContactOther { TelephoneNumber = Telephones.OtherTelephoneNumber };
                msg.Work = new ContactWork { Address = work.Address, Street = work.Street, City = work.City, PostalCode = work.PostalCode, Country = work.Country, PostOfficeBox = work.PostOfficeBox };
                CopyAddress(PhysicalAddresses.HomeAddress, msg.Home);
                CopyAddress(work, msg.Business);
                CopyAddress(PhysicalAddresses.OtherAddress, msg.Other);
                msg.PersonalHomePage = PersonalInfo.PersonalHomePage;
                msg.InstantMessagingAddress = PersonalInfo.InstantMessagingAddress;
                msg.SpouseName = PersonalInfo.SpouseName;
                msg.Location = PersonalInfo.Location;
                msg.ChildrensNames = PersonalInfo.Children?.ToList();
                msg.BirthDay = Events.Birthday == DateTime.MinValue ? (DateTime?)null : Events.Birthday;
                msg.WeddingAnniversary = Events.WeddingAnniversary == DateTime.MinValue ? (DateTime?)null : Events.WeddingAnniversary;
                msg.BodyText = Body;
                AddProperty(msg, NamedPropertyTags.PidLidCategories, Categories);
                AddProperty(msg, NamedPropertyTags.PidLidFreeBusyLocation, PersonalInfo.FreeBusyLocation);
                AddProperty(msg, NamedPropertyTags.PidLidMileage, Mileage);
                AddProperty(msg, Tag(0x3001, PropertyType.PT_UNICODE), name.DisplayName);
                AddProperty(msg, Tag(0x3A45, PropertyType.PT_UNICODE), name.DisplayNamePrefix);
                AddProperty(msg, Tag(0x3A05, PropertyType.PT_UNICODE), name.Generation);
                AddProperty(msg, Tag(0x3A16, PropertyType.PT_UNICODE), ProfessionalInfo.CompanyName);
                AddProperty(msg, Tag(0x3A4D, PropertyType.PT_SHORT), PersonalInfo.Gender == null ? null : (object)(short)PersonalInfo.Gender);
                AddProperty(msg, Tag(0x3A43, PropertyType.PT_UNICODE), PersonalInfo.Hobbies);
                AddProperty(msg, Tag(0x3A47, PropertyType.PT_UNICODE), PersonalInfo.ReferredByName);
                AddProperty(msg, Tag(0x3A00, PropertyType.PT_UNICODE), PersonalInfo.Account);
                AddProperty(msg, Tag(0x3A07, PropertyType.PT_UNICODE), PersonalInfo.GovernmentIdNumber);
                AddProperty(msg, Tag(0x3A5E, PropertyType.PT_UNICODE), PhysicalAddresses.HomeAddress.PostOfficeBox);
                AddProperty(msg, Tag(0x3A64, PropertyType.PT_UNICODE), PhysicalAddresses.OtherAddress.PostOfficeBox);
                msg.Save(stream);
            }
        }

        // MsgKit's contact has no member for these MAPI properties, and its tag constructor is not
        // public, so the tag is made through reflection.
        private static PropertyTags.PropertyTag Tag(ushort id, PropertyType type)
        {
            return (PropertyTags.PropertyTag)Activator.CreateInstance(typeof(PropertyTags.PropertyTag), BindingFlags.NonPublic | BindingFlags.Instance, null, new object[] { id, type }, null);
        }

        private static void AddProperty(Contact msg, object tag, object value)
        {
            if (value == null || "".Equals(value))
            {
                return;
            }
            if (tag is NamedPropertyTag)
            {
                msg.AddProperty((NamedPropertyTag)tag, value);
            }
            else
            {
                msg.AddProperty((PropertyTags.PropertyTag)tag, value);
            }
        }

        private static Address ToAddress(ContactEmailAddress email)
        {
            if (string.IsNullOrEmpty(email.EmailAddress) && string.IsNullOrEmpty(email.DisplayName))
            {
                return null;
            }
            return new Address(email.EmailAddress ?? "", email.DisplayName ?? email.EmailAddress ?? "", AddressType.Smtp);
        }

        private static void CopyAddress(ContactPhysicalAddress from, ContactOther to)
        {
            to.Address = from.Address;
            to.Street = from.Street;
            to.City = from.City;
            to.State = from.StateOrProvince;
            to.PostalCode = from.PostalCode;
            to.Country = from.Country;
        }
    }
}
