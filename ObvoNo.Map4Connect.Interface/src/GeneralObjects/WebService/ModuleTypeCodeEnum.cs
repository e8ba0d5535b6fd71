/*
 * Numeric codes naming the middleware modules; they start at 1, so a default-initialized value of
 * 0 matches no member.
 */
namespace ObvoNo.Map4Connect.Interface.ValueObject.GeneralObjects.WebService
{
    public enum ModuleTypeCodeEnum
    {
        ParserMapperRules = 1,
        DbManagerInput = 2,
        DbManagerOutput = 3,
        DbManagerSync = 4,
        MapControlParcial = 5,
        MapControlComplete = 6,
        ConfigurationInterface = 7,
        Api = 8,
        GeneralProcess = 9
    }
}
