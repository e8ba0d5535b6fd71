/*
 * Flat description of a monitored document used by the reprocess and integration calls; AutoMapper
 * maps it onto MonitoringDocument by matching property names.
 */
using System;

namespace JalvaTec.REINF.Monitoramento.Application.Features.MonitoringDocuments.Commands
{
    public class DocumentWsCommand
    {
        /// <summary>
        /// Reprocess uses Id to load the stored document and Protocol to tag the audit message,
        /// while Integration sends only Protocol.
        /// </summary>
        public long Id { get; set; }
        public string Protocol { get; set; }
        public int Kind { get; set; }
        public string DocId { get; set; }
        public string ReinfProtocol { get; set; }
        public string OwnerName { get; set; }
        public string OwnerCNPJ { get; set; }
        public DateTime InsertDate { get; set; }
        public byte? Status { get; set; }
        public string IntegrationDocument { get; set; }
        public string TakerCNPJ { get; set; }
        public string ProviderCNPJ { get; set; }
        public string LastMessage { get; set; }
    }
}
