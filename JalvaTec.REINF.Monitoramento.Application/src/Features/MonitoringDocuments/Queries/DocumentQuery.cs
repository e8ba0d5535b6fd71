/*
 * List row for monitoring documents, with Display names used as labels and two computed
 * descriptions that turn the numeric Kind and Status into text.
 */
using JalvaTec.REINF.Monitoramento.Infra;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace JalvaTec.REINF.Monitoramento.Application.Features.MonitoringDocuments.Queries
{
    public class DocumentQuery
    {
        [Display(Name = "Identificador")]
        public long Id { get; set; }
        [Display(Name = "Data de Processamento")]
        public DateTime InsertDate { get; set; }
        [Display(Name = "Empresa")]
        public string OwnerName { get; set; }
        [Display(Name = "CNPJ Raiz")]
        public string OwnerCNPJ { get; set; }
        [Display(Name = "Id Evento")]
        public string DocId { get; set; }
        /// <summary>
        /// NotMapped makes the data mapping ignore these computed properties, so they are worked
        /// out on each read and never stored.
        /// </summary>
        [Display(Name = "Tipo")]
        [NotMapped]
        public string KindDescription
        {
            get
            {
                // Maps each Kind from 1 to 20 to one event code, and the codes are not in numeric
                // order: 14 gives "R-2055" and 15 gives "R-1050". Any other value, including 0,
                // gives an empty string.
                switch (Kind)
                {
                    case 1: return "R-1000";
                    case 2: return "R-1070";
                    case 3: return "R-2010";
                    case 4: return "R-2020";
                    case 5: return "R-2030";
                    case 6: return "R-2040";
                    case 7: return "R-2050";
                    case 8: return "R-2060";
                    case 9: return "R-2070";
                    case 10: return "R-2098";
                    case 11: return "R-2099";
                    case 12: return "R-3010";
                    case 13: return "R-9000";
                    case 14: return "R-2055";
                    case 15: return "R-1050";
                    case 16: return "R-4010";
                    case 17: return "R-4020";
                    case 18: return "R-4040";
                    case 19: return "R-4080";
                    case 20: return "R-4099";
                    default: return "";
                }
            }
        }
        public int Kind { get; set; }
        [Display(Name = "Status")]
        [NotMapped]
        public string StatusDescription
        {
            get
            {
                // Only 0 and 1 have their own labels; any other byte, such as 2 or 255, reads as
                // "Processando".
                if (Status == 0)
                    return "Sucesso";
                else if (Status == 1)
                    return "Falha";
                return "Processando";
            }
        }
        public byte Status { get; set; }
        [Display(Name = "Recibo")]
        public string ReinfProtocol { get; set; }
        [Display(Name = "Última Mensagem")]
        public string LastMessage { get; set; }
        /// <summary>
        /// Protocol and the two CNPJ fields have no Display name, unlike the labelled fields above.
        /// </summary>
        public string Protocol { get; set; }
        public string TakerCNPJ { get; set; }
        public string ProviderCNPJ { get; set; }
    }
}
