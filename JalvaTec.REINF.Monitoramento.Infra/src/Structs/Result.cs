namespace JalvaTec.REINF.Monitoramento.Infra.Structs
{
    /// <summary>
    /// Success value of an operation that returns nothing else.
    /// </summary>
    public class Result
    {
        public static readonly Result Successful = new Result();

        private Result() { }
    }
}
