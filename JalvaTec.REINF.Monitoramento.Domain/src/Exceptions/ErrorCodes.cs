namespace JalvaTec.REINF.Monitoramento.Domain.Exceptions
{
    /// <summary>
    /// Sent to clients as the number in ExceptionPayload.ErrorCode.
    /// </summary>
    public enum ErrorCodes
    {
        InternalServerError = 0,
        AlreadyExists = 1,
        CnpjAlreadyExists = 2,
        FantasyNameAlreadyExists = 3,
        NameAlreadyExists = 4,
        Unauthorized = 5,
        InvalidObject = 6,
        NotAllowed = 7,
        NotFound = 8
    }
}
