/*
 * Mapping state: target elements keyed by string with lists of XPath values, extracted values
 * keyed by string, and the result message helper.
 */
using System.Collections.Generic;
using ObvoNo.ConnectUs.Core.Interface.Class;
using ObvoNo.ConnectUs.Core.Interface.ValueObject.GeneralObjects.Child.Global;

namespace ObvoNo.ConnectUs.Core.Interface.ValueObject.GeneralObjects.Context
{
    public interface IMapperContext
    {
        Dictionary<string, List<ElementXPathValueVO>> ElementsTarget { get; set; }

        Dictionary<string, object> ValuesExtrated { get; set; }

        ResultMessageHelper MessageResult { get; set; }
    }
}
