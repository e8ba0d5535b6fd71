namespace ObvoNo.ConnectUs.Core.Interface.ValueObject.GeneralObjects.Context
{
    public interface IMappingResult
    {
        /// <summary>
        /// Obtém o documento de entrada.
        /// </summary>
        string InputDocument();
    }
}
