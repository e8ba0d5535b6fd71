/*
 * Tests the e-mail components against a MailServer of their own on loopback, run one step at a
 * time through Steps.Run. The sender delivers over SMTP into the server's Mailbox. The receiver
 * and reader fetch over POP3 and delete what they read. A successful step hands on to kind 2, an
 * error to kind 3.
 */
using System.Collections.Generic;
using System.Linq;
using torrelio.MicroFlow.Model.Database;
using torrelio.MicroFlow.Model.Process;
using Xunit;

namespace MicroFlowOutside.Tests
{
    public class MailTests
    {
        /// <summary>
        /// The receiver and reader share this config and differ only in the root element name.
        /// SearchPattern lists the accepted extensions separated by '|', and MaxNumberEmails caps
        /// how many mails are read.
        /// </summary>
        private static string ReaderConfig(string root, int port, int max) =>
            $"<{root}><SearchPattern>.xml|.pdf|.csv</SearchPattern><MaxNumberEmails>{max}</MaxNumberEmails><Encoding>UTF-8</Encoding>" +
            "<Credentials><User>caixa@teste.local</User><Password>senha</Password></Credentials>" +
            $"<Server><EmailServer>127.0.0.1</EmailServer><Authentication>0</Authentication><EnableSsl>false</EnableSsl><Protocol>0</Protocol><Port>{port}</Port></Server>" +
            $"<SaveEMLContent>true</SaveEMLContent></{root}>";

        private static List<MicroFlowProcess> Send(MailServer server, string title, string attachmentName, string attachment)
        {
            var config = "<EmailSenderVO><Title>Sem titulo</Title><SenderCredentials><User>microflow@teste.local</User><Password>x</Password></SenderCredentials>" +
                $"<Server><EmailServer>127.0.0.1</EmailServer><TimeOut>10000</TimeOut><EnableSsl>false</EnableSsl><Port>{server.SmtpPort}</Port></Server>" +
                "<ReceiberCredentials><User>caixa@teste.local</User></ReceiberCredentials></EmailSenderVO>";
            // The sender takes its title, body and attachment from these bag parameters. The
            // attachment parameter name is "XmlAttachment" followed by the file name.
            var parameters = new List<BagParameter>
            {
                new BagParameter { Name = "TitleAttachment", Value = title },
                new BagParameter { Name = "BagAttachement", Value = "Corpo do e-mail" },
                new BagParameter { Name = "XmlAttachment" + attachmentName, Value = attachment }
            };
            // Every Send rewrites and reruns workflow 1.
            return Steps.Run(1, "EMAILSENDER", config, "<evento/>", parameters);
        }

        [Fact]
        public void EmailSender_SendsTitleBodyAndXmlAttachmentOverSmtp()
        {
            using (var server = new MailServer())
            {
                var sent = Assert.Single(Send(server, "Lote R-2010", "nota.xml", "<nota>1</nota>"));

                Assert.Equal(2, sent.Kind);
                Assert.Equal("E-mail Enviado com sucesso", sent.Document);
                var mail = Assert.Single(server.Mailbox);
                Assert.Contains("Subject: Lote R-2010", mail);
                // The attachment keeps the full parameter name, prefix included, as its file name.
                Assert.Contains("XmlAttachmentnota.xml", mail);
            }
        }

        [Fact]
        public void EmailReceiver_PutsFirstMailInBagAndDeletesIt()
        {
            using (var server = new MailServer())
            {
                Send(server, "Primeiro", "nota.xml", "<nota>1</nota>");
                Send(server, "Segundo", "nota.xml", "<nota>2</nota>");

                // A limit of 1 makes the receiver read only the first mail.
                var read = Assert.Single(Steps.Run(2, "EMAILRECEIVER", ReaderConfig("EmailReceiverVO", server.Pop3Port, 1), ""));

                Assert.Equal(2, read.Kind);
                Assert.Equal("Email lido", read.Document);
                Assert.Equal("Primeiro", read.Parameters.Single(p => p.Name == "Subject").Value);
                Assert.Contains("Corpo do e-mail", read.Parameters.Single(p => p.Name == "Message").Value);
                // The attachment comes back as a bag parameter named "Attachment" followed by its
                // file name.
                Assert.Equal("<nota>1</nota>", read.Parameters.Single(p => p.Name == "AttachmentXmlAttachmentnota.xml").Value);
                // Only the mail that was read is deleted; the second one stays.
                Assert.Contains("Segundo", Assert.Single(server.Mailbox));
            }
        }

        [Fact]
        public void EmailReader_ReturnsOneDocumentPerMailUpToTheLimit()
        {
            using (var server = new MailServer())
            {
                Send(server, "Primeiro", "nota.xml", "<nota>1</nota>");
                // This message goes straight into the Mailbox, past SMTP. It holds a text body, a
                // .txt attachment and a base64 .csv attachment.
                server.Mailbox.Add("From: outro@teste.local\r\nSubject: Segundo\r\nMIME-Version: 1.0\r\nContent-Type: multipart/mixed; boundary=b\r\n\r\n" +
                    "--b\r\nContent-Type: text/plain\r\n\r\ncorpo\r\n--b\r\nContent-Type: text/plain\r\nContent-Disposition: attachment; filename=leia.txt\r\n\r\ntexto\r\n" +
                    "--b\r\nContent-Type: application/octet-stream\r\nContent-Disposition: attachment; filename=dados.csv\r\nContent-Transfer-Encoding: base64\r\n\r\nYTti\r\n--b--\r\n");
                Send(server, "Terceiro", "nota.xml", "<nota>3</nota>");

                // A limit of 2 reads the first two mails and leaves the third.
                var mails = Steps.Run(3, "EMAILREADER", ReaderConfig("EmailReaderVO", server.Pop3Port, 2), "");

                Assert.Equal(2, mails.Count(m => m.Kind == 2));
                Assert.Contains("<Title>Primeiro</Title>", mails[0].Document);
                Assert.Contains("<Name>XmlAttachmentnota.xml</Name>", mails[0].Document);
                Assert.Contains("<Sender>microflow@teste.local</Sender>", mails[0].Document);
                // leia.txt is outside SearchPattern; dados.csv, in no list of the component, comes as Base64.
                Assert.DoesNotContain("leia.txt", mails[1].Document);
                // The .csv content is expected exactly as the base64 text in the message.
                Assert.Matches(@"<Name>dados.csv</Name>\s*<Content>YTti</Content>", mails[1].Document);
                Assert.Contains("Terceiro", Assert.Single(server.Mailbox));
            }
        }

        [Fact]
        public void EmailReader_ReportsAnUnreachableServer()
        {
            // The port is kept after the server is disposed, so nothing listens on it any more.
            int port;
            using (var server = new MailServer())
                port = server.Pop3Port;

            var failed = Assert.Single(Steps.Run(4, "EMAILREADER", ReaderConfig("EmailReaderVO", port, 1), ""));

            // The connection failure goes to the error step, kind 3.
            Assert.Equal(3, failed.Kind);
        }
    }
}
