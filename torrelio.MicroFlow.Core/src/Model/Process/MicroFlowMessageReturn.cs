namespace torrelio.MicroFlow.Model.Process
{
    /// <summary>
    /// Retorno das operacoes do WebService.
    /// </summary>
    public class MicroFlowMessageReturn
    {
        public bool Success { get; set; }

        public string Protocol { get; set; }

        public MessageEnum MessageCode { get; set; }

        public CData AdditionalData { get; set; }
    }
}
