/*
 * Mapping outcome: success, or whether input parsing, mapping or target parsing failed.
 */
namespace ObvoNo.ConnectUs.Core.Interface.ValueObject.GeneralObjects.Context
{
    public enum ProcessMapperResultEnum
    {
        Success = 0,

        ErrorParserInput = 1,

        ErrorMapping = 2,

        ErrorParserTarget = 3
    }
}
