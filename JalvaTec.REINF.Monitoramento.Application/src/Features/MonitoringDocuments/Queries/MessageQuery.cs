/*
 * Read model for one message: its text, when it was inserted and the protocol it is filed under.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace JalvaTec.REINF.Monitoramento.Application.Features.MonitoringDocuments.Queries
{
    public class MessageQuery
    {
        public string Content { get; set; }
        public DateTime InsertDate { get; set; }
        public string Protocol { get; set; }
    }
}
