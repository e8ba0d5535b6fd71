using System.Collections.Generic;
using System.Linq;
using torrelio.MicroFlow.Model.Process;
using Xunit;

namespace MicroFlowOutside.Tests
{
    public class MailTests
    {
        private static string ReaderConfig(string root, int port, int max) =>
            $"<{root}><SearchPattern>.xml|.pdf</SearchPattern><MaxNumberEmails>{max}</MaxNumberEmails><Encoding>UTF-8</Encoding>" +
            "<Credentials><User>caixa@teste.local</User><Password>senha</Password></Credentials>" +
            $"<Server><EmailServer>127.0.0.1</EmailServer><Authentication>0</Authentication><EnableSsl>false</EnableSsl><Protocol>0</Protocol><Port>{port}</Port></Server>" +
            $"<SaveEMLContent>true</SaveEMLContent></{root}>";

        private static ComponentBag Send(MailServer server, string title, string attachmentName, string attachment)
        {
            var config = "<EmailSenderVO><Title>Sem titulo</Title><SenderCredentials><User>microflow@teste.local</User><Password>x</Password></SenderCredentials>" +
                $"<Server><EmailServer>127.0.0.1</EmailServer><TimeOut>10000</TimeOut><EnableSsl>false</EnableSsl><Port>{server.SmtpPort}</Port></Server>" +
                "<ReceiberCredentials><User>caixa@teste.local</User></ReceiberCredentials></EmailSenderVO>";
            var parameters = new List<BagParameter>
            {
                new BagParameter { Name = "TitleAttachment", Value = title },
                new BagParameter { Name = "BagAttachement", Value = "Corpo do e-mail" },
                new BagParameter { Name = "XmlAttachment" + attachmentName, Value = attachment }
            };
            return Steps.Run(new torrelio.MicroFlow.Component.EmailSender.Process(), config, "<evento/>", parameters);
        }

        [Fact]
        public void EmailSender_SendsTitleBodyAndXmlAttachmentOverSmtp()
        {
            using (var server = new MailServer())
            {
                var bag = Send(server, "Lote R-2010", "nota.xml", "<nota>1</nota>");

                Assert.False(bag.HasErrors, bag.Exception?.ToString());
                Assert.Equal("E-mail Enviado com sucesso", bag.OutputProcess.Document);
                var mail = Assert.Single(server.Mailbox);
                Assert.Contains("Subject: Lote R-2010", mail);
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

                var bag = Steps.Run(new torrelio.MicroFlow.Component.EmailReceiver.Process(), ReaderConfig("EmailReceiverVO", server.Pop3Port, 1), "");

                Assert.False(bag.HasErrors, bag.Exception?.ToString());
                Assert.Equal("Email lido", bag.OutputProcess.Document);
                Assert.Equal("Primeiro", bag.Parameters.Single(p => p.Name == "Subject").Value);
                Assert.Contains("Corpo do e-mail", bag.Parameters.Single(p => p.Name == "Message").Value);
                Assert.Equal("<nota>1</nota>", bag.Parameters.Single(p => p.Name == "AttachmentXmlAttachmentnota.xml").Value);
                Assert.Contains("Segundo", Assert.Single(server.Mailbox));
            }
        }

        [Fact]
        public void EmailReader_ReturnsOneDocumentPerMailUpToTheLimit()
        {
            using (var server = new MailServer())
            {
                Send(server, "Primeiro", "nota.xml", "<nota>1</nota>");
                Send(server, "Segundo", "leia.txt", "texto");
                Send(server, "Terceiro", "nota.xml", "<nota>3</nota>");

                var bag = Steps.Run(new torrelio.MicroFlow.Component.EmailReader.Process(), ReaderConfig("EmailReaderVO", server.Pop3Port, 2), "");

                Assert.False(bag.HasErrors, bag.Exception?.ToString());
                Assert.Equal(2, bag.OutputProcess.Documents.Count);
                Assert.Contains("<Title>Primeiro</Title>", bag.OutputProcess.Documents[0]);
                Assert.Contains("<Name>XmlAttachmentnota.xml</Name>", bag.OutputProcess.Documents[0]);
                Assert.Contains("<Sender>microflow@teste.local</Sender>", bag.OutputProcess.Documents[0]);
                // The .txt attachment is outside SearchPattern, so it is left out.
                Assert.DoesNotContain("<Attachment>", bag.OutputProcess.Documents[1]);
                Assert.Contains("Terceiro", Assert.Single(server.Mailbox));
            }
        }

        [Fact]
        public void EmailReader_ReportsAnUnreachableServer()
        {
            int port;
            using (var server = new MailServer())
                port = server.Pop3Port;

            var bag = Steps.Run(new torrelio.MicroFlow.Component.EmailReader.Process(), ReaderConfig("EmailReaderVO", port, 1), "");

            Assert.True(bag.HasErrors);
            Assert.IsAssignableFrom<System.Net.Sockets.SocketException>(bag.Exception);
        }
    }
}
