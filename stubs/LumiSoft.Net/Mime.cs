// Stand-in for LumiSoft.Net's MIME classes (namespace LumiSoft.Net.Mime), which no registry here
// serves. A Mime holds a tree of entities; ToFile hands the writing on to MimeKit.
namespace LumiSoft.Net.Mime {
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Text;

    public enum MediaType_enum { Multipart_mixed, Application_octet_stream, Text_plain, Text_html }

    public enum ContentDisposition_enum { Attachment, Inline }

    public enum ContentTransferEncoding_enum { Base64, QuotedPrintable }

    public class MailboxAddress {
        public MailboxAddress(string email) : this("", email) {
        }

        public MailboxAddress(string displayName, string email) {
            DisplayName = displayName;
            EmailAddress = email;
        }

        public string DisplayName {
            get;
            private set;
        }

        public string EmailAddress {
            get;
            private set;
        }
    }

    public class AddressList : List<MailboxAddress> {
    }

    public class MimeEntityCollection : List<MimeEntity> {
        public MimeEntity Add() {
            MimeEntity entity = new MimeEntity();
            Add(entity);
            return entity;
        }
    }

    public class MimeEntity {
        private byte[] data = new byte[0];

        public MimeEntity() {
            ChildEntities = new MimeEntityCollection();
        }

        public AddressList From {
            get;
            set;
        }

        public AddressList To {
            get;
            set;
        }

        public AddressList Cc {
            get;
            set;
        }

        public AddressList Bcc {
            get;
            set;
        }

        public string Subject {
            get;
            set;
        }

        public DateTime Date {
            get;
            set;
        }

        public MediaType_enum ContentType {
            get;
            set;
        }

        public ContentDisposition_enum ContentDisposition {
            get;
            set;
        }

        public ContentTransferEncoding_enum ContentTransferEncoding {
            get;
            set;
        }

        public string ContentDisposition_FileName {
            get;
            set;
        }

        public MimeEntityCollection ChildEntities {
            get;
            private set;
        }

        /// <summary>
        /// Here DataText can only be set and always stores UTF-8 bytes, while LumiSoft's MimeEntity
        /// lets the text be read back as well.
        /// </summary>
        public string DataText {
            set { data = Encoding.UTF8.GetBytes(value); }
        }

        public void DataFromFile(string path) {
            data = File.ReadAllBytes(path);
        }

        internal IEnumerable<MimeEntity> WithDescendants() {
            return new[] { this }.Concat(ChildEntities.SelectMany(child => child.WithDescendants()));
        }

        /// <summary>
        /// A multipart entity becomes a multipart of its children; any other one becomes a part
        /// with its data in the transfer encoding set, its disposition and its file name.
        /// </summary>
        internal MimeKit.MimeEntity ToMimeKit() {
            string[] type = ContentType.ToString().ToLower().Split(new[] { '_' }, 2);
            string subtype = type[1].Replace('_', '-');
            if(type[0] == "multipart") {
                MimeKit.Multipart multipart = new MimeKit.Multipart(subtype);
                foreach(MimeEntity child in ChildEntities) {
                    multipart.Add(child.ToMimeKit());
                }
                return multipart;
            }
            MimeKit.MimePart part = new MimeKit.MimePart(type[0], subtype);
            if(type[0] == "text") {
                part.ContentType.Charset = "utf-8";
            }
            part.Content = new MimeKit.MimeContent(new MemoryStream(data));
            part.ContentTransferEncoding = ContentTransferEncoding == ContentTransferEncoding_enum.Base64 ? MimeKit.ContentEncoding.Base64 : MimeKit.ContentEncoding.QuotedPrintable;
            part.ContentDisposition = new MimeKit.ContentDisposition(ContentDisposition == ContentDisposition_enum.Attachment ? MimeKit.ContentDisposition.Attachment : MimeKit.ContentDisposition.Inline);
            part.ContentDisposition.FileName = ContentDisposition_FileName;
            return part;
        }
    }

    public class Mime {
        public Mime() {
            MainEntity = new MimeEntity();
        }

        public MimeEntity MainEntity {
            get;
            private set;
        }

        public MimeEntity[] MimeEntities {
            get { return MainEntity.WithDescendants().ToArray(); }
        }

        public void ToFile(string path) {
            MimeKit.MimeMessage message = new MimeKit.MimeMessage();
            AddAddresses(message.From, MainEntity.From);
            AddAddresses(message.To, MainEntity.To);
            AddAddresses(message.Cc, MainEntity.Cc);
            AddAddresses(message.Bcc, MainEntity.Bcc);
            message.Subject = MainEntity.Subject;
            if(MainEntity.Date != DateTime.MinValue) {
                message.Date = MainEntity.Date;
            }
            message.Body = MainEntity.ToMimeKit();
            message.WriteTo(path);
        }

        private static void AddAddresses(MimeKit.InternetAddressList list, AddressList addresses) {
            if(addresses != null) {
                foreach(MailboxAddress address in addresses) {
                    list.Add(new MimeKit.MailboxAddress(address.DisplayName, address.EmailAddress));
                }
            }
        }
    }
}
