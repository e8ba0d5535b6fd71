/*
 * Reads and replaces the current values as a dictionary keyed by string.
 */
using System.Collections.Generic;

namespace ObvoNo.ConnectUs.Core.Interface.ValueObject.GeneralObjects.Child.Global
{
    public interface IValues
    {
        Dictionary<string, object> GetCurrentValues();

        void SetCurrentValues(Dictionary<string, object> values);
    }
}
