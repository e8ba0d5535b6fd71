/*
 * Parser outcome, where -1 means the parser did not run.
 */
namespace ObvoNo.ConnectUs.Core.Interface.ValueObject.GeneralObjects.Context
{
    public enum ProcessParserResultEnum
    {
        NotExecuted = -1,

        Success = 0,

        Error = 1
    }
}
