/*
 * Single-method contract for handing a LimitConfigurationVO to the implementing object.
 */
using ObvoNo.ConnectUs.Core.Interface.ValueObject.GeneralObjects.Parent;

namespace ObvoNo.ConnectUs.Core.Interface.Interface
{
    public interface ILimitConfiguration
    {
        void SetLimiConfiguration(LimitConfigurationVO limitConfiguration);
    }
}
