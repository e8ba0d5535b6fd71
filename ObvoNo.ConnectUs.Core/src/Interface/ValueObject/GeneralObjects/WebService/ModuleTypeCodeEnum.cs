/*
 * Module codes numbered 1 to 9, covering parser rules, database managers, map control,
 * configuration, API and general processing; 0 matches none of them.
 */
namespace ObvoNo.ConnectUs.Core.Interface.ValueObject.GeneralObjects.WebService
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
