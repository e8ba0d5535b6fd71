namespace torrelio.MicroFlow.Model.Agent
{
    /// <summary>
    /// Padrao de nome dos arquivos de um tipo de workflow: de busca (envio) ou de gravacao
    /// (retorno).
    /// </summary>
    public class MicroFlowConfiguration
    {
        public int WorkFlowKind { get; set; }

        public string SearchNamePattern { get; set; }

        public string SaveNamePattern { get; set; }
    }
}
