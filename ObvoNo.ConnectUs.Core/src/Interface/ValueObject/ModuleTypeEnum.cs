/*
 * Module scope: everything (0) or transformation only (1).
 */
namespace ObvoNo.ConnectUs.Core.Interface.ValueObject
{
    public enum ModuleTypeEnum
    {
        All = 0,

        OnlyTransformation = 1
    }
}
