using System;
using System.IO;
using System.Linq;
using Microsoft.VisualStudio.TestTools.UnitTesting;
using MimeKit;

namespace UnitTestProject1
{
    [TestClass]
    public class MailTests
    {
        [TestMethod]
        public void SendDeliversTheMessageThroughTheServer()
        {
            string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            string attachment = Path.Combine(Path.GetTempPath(), "qsl.txt");
            File.WriteAllText(attachment, "QSL card");
            using (var server = StubServer.Stub("smtp_server.py", "--user k1abc --password secret --folder \"" + folder + "\""))
            {
                var mail = new MailKitCOMWrapper.MimeKit();
                mail.AddFromAddress("K1ABC <k1abc@example.org>");
                mail.AddToAddress("a@example.org;Bob <b@example.net>");
                mail.AddCCAddress("c@example.org");
                mail.AddBCCAddress("hidden@example.org");
                mail.AddReplyToAddress("replies@example.org");
                mail.Message.Subject = "QSL";
                mail.TextBody = "Thanks for the QSO";
                mail.HTMLBody = "<p>Thanks for the QSO</p>";
                mail.AddAttachment(attachment);

                mail.Connect(" 127.0.0.1:" + server.Port + " ", 0);
                Assert.IsFalse(mail.Authenticate("k1abc", "wrong"));
                StringAssert.StartsWith(mail.AuthenticateErrorMessage, "Authentication failed.");
                Assert.IsTrue(mail.Authenticate(" k1abc ", "secret"));
                Assert.IsTrue(mail.Send(mail.Message), mail.SendErrorMessage);
                Assert.IsNotNull(mail.SendResults);
                Assert.IsNull(mail.SendErrorMessage);
                mail.Disconnect();

                MimeMessage received = MimeMessage.Load(Directory.GetFiles(Path.Combine(folder, "new")).Single());
                Assert.AreEqual("a@example.org, \"Bob\" <b@example.net>", received.To.ToString());
                Assert.AreEqual("c@example.org", received.Cc.ToString());
                Assert.AreEqual("replies@example.org", received.ReplyTo.ToString());
                Assert.AreEqual(0, received.Bcc.Count);
                StringAssert.Contains(received.Headers["X-RcptTo"], "hidden@example.org");
                Assert.AreEqual("QSL", received.Subject);
                Assert.AreEqual("Thanks for the QSO", received.TextBody.Trim());
                Assert.AreEqual("<p>Thanks for the QSO</p>", received.HtmlBody.Trim());
                Assert.AreEqual("qsl.txt", received.Attachments.Single().ContentDisposition.FileName);
            }
            Directory.Delete(folder, true);
        }

        [TestMethod]
        public void AddressListsAreSplitAndChecked()
        {
            var mail = new MailKitCOMWrapper.MimeKit();
            mail.AddToAddress("a@example.org;Bob <b@example.net>");
            mail.AddToAddress(null);
            CollectionAssert.AreEqual(new[] { "a@example.org", "Bob <b@example.net>" }, mail.ToArray);
            Assert.AreEqual("a@example.org;Bob <b@example.net>", mail.To);
            Assert.ThrowsException<ParseException>(() => mail.AddCCAddress("c@example.org;"));
            Assert.AreEqual("c@example.org", mail.CC, "pieces before a bad one stay");
            mail.Clear();
            Assert.AreEqual("", mail.To + mail.CC);

            Assert.IsTrue(mail.IsValidEmailAddress("a@example.org;Bob <b.c+d@mail.example-net.org>"));
            foreach (string list in new[] { "", "a@example.org;", "a@example.org;;b@example.org", "a@localhost", "a..b@example.org",
                "a@-example.org", "a@example.123", "@example.org" })
                Assert.IsFalse(mail.IsValidEmailAddress(list), list);

            var ex = Assert.ThrowsException<Exception>(() => mail.Connect("127.0.0.1:abc"));
            Assert.AreEqual("Port part of 127.0.0.1:abc is not an integer.", ex.Message);
            Assert.ThrowsException<Exception>(() => mail.Connect("127.0.0.1:"));
        }
    }
}
