/*
 * Checks that GetMessageHeader copies the sender, subject, date and recipients of a LumiSoft Mime
 * message onto an Aspose MapiMessage. The MapiMessage is read back from a .msg file that MsgKit
 * saves with one To recipient. A Mime carrying From, To, Cc, Bcc, subject and date is then passed,
 * with that message, to a form created on a fresh folder.
 */
using System;
using System.IO;
using System.Linq;
using Aspose.Email.Outlook;
using LumiSoft.Net.Mime;
using MsgKit;
using Xunit;

namespace MSGtoNSFConverter.Tests {
    public class MessageHeaderTests {
        [Fact]
        public void CopiesTheHeadersOfAMimeMessageOntoAMessage() {
            string path = Path.Combine(TestForm.NewFolder(), "message.msg");
            using(Email email = new Email(new Sender("old@example.com", "Old"), "Old subject")) {
                email.Recipients.AddTo("first@example.com", "First");
                email.BodyText = "text";
                email.Save(path);
            }
            MapiMessage msg = MapiMessage.FromFile(path);
            Mime mime = new Mime();
            mime.MainEntity.From = new AddressList { new LumiSoft.Net.Mime.MailboxAddress("Alice", "alice@example.com") };
            mime.MainEntity.To = new AddressList { new LumiSoft.Net.Mime.MailboxAddress("to@example.com") };
            mime.MainEntity.Cc = new AddressList { new LumiSoft.Net.Mime.MailboxAddress("Cc Person", "cc@example.com") };
            mime.MainEntity.Bcc = new AddressList { new LumiSoft.Net.Mime.MailboxAddress("Bcc Person", "bcc@example.com") };
            mime.MainEntity.Subject = "New subject";
            DateTime date = new DateTime(2024, 5, 6, 7, 8, 9);
            mime.MainEntity.Date = date;

            Program.CreateForm(TestForm.NewFolder()).GetMessageHeader(mime, msg);

            Assert.Equal("Alice", msg.SenderName);
            Assert.Equal("alice@example.com", msg.SenderEmailAddress);
            Assert.Equal("New subject", msg.Subject);
            // Both the delivery time and the client submit time must equal the one MIME Date.
            Assert.Equal(date, msg.DeliveryTime);
            Assert.Equal(date, msg.ClientSubmitTime);
            // The original To recipient stays first, followed by Cc and Bcc, with the MIME To
            // last; its mailbox has no display name, so nothing sits before the angle bracket.
            Assert.Equal(new[] {
                "MAPI_TO First<first@example.com>", "MAPI_CC Cc Person<cc@example.com>",
                "MAPI_BCC Bcc Person<bcc@example.com>", "MAPI_TO <to@example.com>"
            }, msg.Recipients.Select(r => r.RecipientType + " " + r.DisplayName + "<" + r.EmailAddress + ">"));
        }
    }
}
