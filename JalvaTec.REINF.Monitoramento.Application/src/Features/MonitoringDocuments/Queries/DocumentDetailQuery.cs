/*
 * Detail view of one monitoring document, filled by AutoMapper in GetById; besides the list
 * fields, it carries the original document and the XML that was sent and received.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace JalvaTec.REINF.Monitoramento.Application.Features.MonitoringDocuments.Queries
{
    public class DocumentDetailQuery
    {
        public long Id { get; set; }
        public string OriginalDocument { get; set; }
        public string XmlSent { get; set; }
        public string XmlResponse { get; set; }
        public string Protocol { get; set; }
        public int Kind { get; set; }
        public string DocId { get; set; }
        public string ReinfProtocol { get; set; }
        public string OwnerName { get; set; }
        public string OwnerCNPJ { get; set; }
        public DateTime InsertDate { get; set; }
        /// <summary>
        /// Nullable here, unlike the byte Status on DocumentQuery.
        /// </summary>
        public byte? Status { get; set; }
        public string IntegrationDocument { get; set; }
        public string TakerCNPJ { get; set; }
        public string ProviderCNPJ { get; set; }
        public string LastMessage { get; set; }
    }
}
