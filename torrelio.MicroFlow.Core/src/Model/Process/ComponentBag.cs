using System.Collections.Generic;
using torrelio.MicroFlow.Logging;
using torrelio.MicroFlow.Model.Config;
using torrelio.MicroFlow.Model.Database;

namespace torrelio.MicroFlow.Model.Process
{
    /// <summary>
    /// Dados entregues a um componente em cada passo: o processo de entrada, a configuracao do
    /// passo e os parametros acumulados; o componente devolve o processo de saida e o estado do
    /// passo.
    /// </summary>
    public class ComponentBag
    {
        public MicroFlowProcess InputProcess { get; set; }

        public MicroFlowProcess OutputProcess { get; set; }

        public ComponentConfig ComponentConfig { get; set; }

        public List<BagParameter> Parameters { get; set; }

        public bool HasErrors { get; set; }

        public System.Exception Exception { get; set; }

        public LogHelper LogHelper { get; set; }

        public string DefaultLogMessage { get; set; }

        public int Attempts { get; set; }
    }
}
