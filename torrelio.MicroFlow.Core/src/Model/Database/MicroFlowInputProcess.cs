using System;
using NServiceBus;
using torrelio.MicroFlow.Model.Config;

namespace torrelio.MicroFlow.Model.Database
{
    /// <summary>
    /// Documento de entrada de um owner para um workflow, enviado a fila do MicroFlow.
    /// </summary>
    public class MicroFlowInputProcess : ICommand
    {
        public Guid Protocol { get; set; }

        public DateTime InsertDate { get; set; }

        public int Owner { get; set; }

        public int WorkFlowKind { get; set; }

        public string Document { get; set; }

        public Owner OwnerConfig { get; set; }
    }
}
