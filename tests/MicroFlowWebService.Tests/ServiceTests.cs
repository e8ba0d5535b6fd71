/*
 * Tests the site's SOAP methods Send, Return, GetConfig and UpdateIntegration, and its per-address
 * rate limit, through the SiteFixture shared by the "site" collection. The site and its database
 * are therefore started once and shared by every test in that collection. Each test instance draws
 * its own owner id, so rows and queued bodies written by different tests stay apart in the shared
 * database and queue folder. Results are the MicroFlowMessageReturn element that SiteFixture.Call
 * parses out of the SOAP answer.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Security;
using System.Text;
using System.Xml.Linq;
using Xunit;

namespace MicroFlowWebService.Tests
{
    [Collection("site")]
    public class ServiceTests
    {
        private readonly SiteFixture _site;
        /// <summary>
        /// Next's upper bound is exclusive, so owners fall in 1000 to 999999.
        /// </summary>
        private readonly int _owner = new Random().Next(1000, 1000000);

        public ServiceTests(SiteFixture site)
        {
            _site = site;
        }

        [Fact]
        public void Send_queues_the_document_for_the_engine_and_answers_its_protocol()
        {
            // RawData carries escaped markup, so the message holds the text <Nota/>, which the
            // queued JSON shows unescaped as its Document.
            var result = _site.Call("Send", "message", $"<MicroFlowMessage><OwnerId>{_owner}</OwnerId><Kind>3</Kind><RawData>&lt;Nota/&gt;</RawData></MicroFlowMessage>");

            Assert.Equal("true", (string)result.Element("Success"));
            var protocol = Guid.Parse((string)result.Element("Protocol")).ToString();
            // Guid.Parse then ToString turns the answered protocol into lowercase hyphenated form,
            // the form searched for in the body files; Single fails if no body or more than one
            // body holds it.
            var body = Directory.GetFiles(Path.Combine(_site.Queue, "torrelio.microflow", ".bodies")).Select(File.ReadAllText).Single(b => b.Contains(protocol));
            Assert.Contains("MicroFlowInputProcess", body);
            Assert.Contains($"\"Owner\":{_owner},\"WorkFlowKind\":3,\"Document\":\"<Nota/>\"", body);
        }

        [Fact]
        public void A_message_that_is_not_a_MicroFlowMessage_gives_the_exception_and_no_protocol()
        {
            // Plain text that is not a MicroFlowMessage makes the site answer with an exception
            // code and the exception type in AdditionalData, with no Protocol element.
            var result = _site.Call("Send", "message", "texto");

            Assert.Equal("false", (string)result.Element("Success"));
            Assert.Equal("Exception", (string)result.Element("MessageCode"));
            Assert.Null(result.Element("Protocol"));
            Assert.Contains("InvalidOperationException", (string)result.Element("AdditionalData"));
        }

        [Fact]
        public void Return_gives_the_pending_documents_of_the_owner_and_kind_in_Base64_and_marks_them_returned()
        {
            // Only the first two rows are pending (status 0) for this owner and kind 1; the third
            // is already returned and the fourth has kind 2, so neither may come back.
            var first = _site.Insert("p1", "<r>um</r>", 0, _owner, 1);
            var second = _site.Insert("p2", "<r>dois</r>", 0, _owner, 1);
            var returned = _site.Insert("p3", "<r>tres</r>", 1, _owner, 1);
            var otherKind = _site.Insert("p4", "<r>quatro</r>", 0, _owner, 2);
            var message = $"<MicroFlowMessage><OwnerId>{_owner}</OwnerId><Kind>1</Kind><Quantity>10</Quantity></MicroFlowMessage>";

            var result = _site.Call("Return", "message", message);

            Assert.Equal("true", (string)result.Element("Success"));
            // AdditionalData is XML text of its own; each DataInfo's Content is Base64 of the
            // document's UTF-8 bytes, decoded back here and paired with its protocol.
            var data = XElement.Parse((string)result.Element("AdditionalData")).Elements("DataInfo")
                .Select(d => (string)d.Element("Protocol") + "=" + Encoding.UTF8.GetString(Convert.FromBase64String((string)d.Element("Content"))));
            // Sorted because the test does not fix the order in which the site returns documents.
            Assert.Equal(new[] { "p1=<r>um</r>", "p2=<r>dois</r>" }, data.OrderBy(d => d));
            // After the call the two pending rows are set to 1, while the already returned row
            // stays 1 and the other kind stays 0.
            Assert.Equal(new[] { "1", "1", "1", "0" }, new[] { first, second, returned, otherKind }.Select(_site.Status));
            // A second identical call finds nothing pending, which shows the marking is stored.
            Assert.Empty(XElement.Parse((string)_site.Call("Return", "message", message).Element("AdditionalData")).Elements("DataInfo"));
        }

        [Fact]
        public void GetConfig_builds_the_agent_configuration_of_the_owners_from_MicroFlowConfig()
        {
            // Owner ids are separated by semicolons; 99 has no configuration, so only owners 1 and
            // 2 come back.
            var result = _site.Call("GetConfig", "ownerIdsParam", "1;2;99");

            var owners = XElement.Parse((string)result.Element("AdditionalData")).Descendants("AgentOwnerConfiguration").ToList();
            Assert.Equal(new[] { "1", "2" }, owners.Select(o => (string)o.Element("OwnerId")));
            var send = owners[0].Element("SendProcesses").Elements("Process").First();
            Assert.Equal("S_1_R-1000", (string)send.Element("Name"));
            Assert.Equal("*_1000.txt", (string)send.Element("DirectoryConfig").Element("SearchNamePattern"));
            var ret = owners[1].Element("ReturnProcesses").Elements("Process").Single();
            Assert.Equal("R_2_R-1000", (string)ret.Element("Name"));
            Assert.Equal("TBINTEGRATION", (string)ret.Element("DatabaseConfig").Element("IntegrationTableName"));
        }

        [Fact]
        public void UpdateIntegration_requeues_the_return_of_a_known_protocol_and_reports_an_unknown_one()
        {
            // Both rows share one protocol and start returned; the upper-case query below shows
            // that matching ignores case, and only the first inserted row is set back to pending.
            var protocol = Guid.NewGuid().ToString();
            var original = _site.Insert(protocol, "<r/>", 1, _owner, 1);
            var reprocessed = _site.Insert(protocol, "Documento reprocessado pelo ERP", 1, _owner, 1);

            var known = _site.Call("UpdateIntegration", "protocol", protocol.ToUpper());
            var unknown = _site.Call("UpdateIntegration", "protocol", Guid.NewGuid().ToString());

            Assert.Equal("true", (string)known.Element("Success"));
            Assert.Equal("0", _site.Status(original));
            Assert.Equal("1", _site.Status(reprocessed));
            Assert.Equal("false", (string)unknown.Element("Success"));
            Assert.Equal("Nenhum registro localizado para o protocolo informado.", (string)unknown.Element("AdditionalData"));
        }

        [Fact]
        public void RateLimitModule_answers_429_past_the_requests_a_minute_of_one_address()
        {
            HttpStatusCode Get()
            {
                var request = new HttpRequestMessage(HttpMethod.Get, _site.Url + "?wsdl");
                request.Headers.Add("X-Forwarded-For", "10.7.0." + (_owner % 250) + ", 127.0.0.1");
                return _site.Http.SendAsync(request).Result.StatusCode;
            }

            // Thirty requests all pass and the thirty-first is refused with 429, which fixes the
            // limit at 30 per address inside the window.
            Assert.All(Enumerable.Range(0, 30).Select(_ => Get()), s => Assert.Equal(HttpStatusCode.OK, s));
            Assert.Equal((HttpStatusCode)429, Get());
        }
    }
}
