using System;
using System.Collections.Generic;
using NServiceBus;
using torrelio.MicroFlow.Model.Process;

namespace torrelio.MicroFlow.Model.Database
{
    /// <summary>
    /// Processo que percorre os componentes de um workflow; tambem e a mensagem enviada a fila
    /// do MicroFlow. As propriedades sao lidas por nome (parametro INPUTPROCESS).
    /// </summary>
    public class MicroFlowProcess : ICommand
    {
        public Guid Protocol { get; set; }

        public DateTime InsertDate { get; set; }

        public int Owner { get; set; }

        public string OwnerName { get; set; }

        public string OwnerDescription { get; set; }

        public int WorkFlowKind { get; set; }

        public string WorkFlowName { get; set; }

        /// <summary>
        /// Kind do componente que executa este processo.
        /// </summary>
        public int Kind { get; set; }

        public int Status { get; set; }

        public string Document { get; set; }

        /// <summary>
        /// Quando preenchida, cada documento segue como um processo proprio.
        /// </summary>
        public List<string> Documents { get; set; }

        public List<BagParameter> Parameters { get; set; }

        /// <summary>
        /// Espera, em segundos, antes do proximo passo.
        /// </summary>
        public int TimeSpan { get; set; }
    }
}
