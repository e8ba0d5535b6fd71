namespace torrelio.MicroFlow.Model.Process
{
    /// <summary>
    /// Mensagem recebida pelo WebService (Send e Return).
    /// </summary>
    public class MicroFlowMessage
    {
        public int OwnerId { get; set; }

        public int Kind { get; set; }

        public int Quantity { get; set; }

        public string RawData { get; set; }
    }
}
