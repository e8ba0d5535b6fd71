/*
 * Shared state for a mapping or parsing run, holding result and alert messages, the current XPath,
 * the extracted values and two progress flags. A new context starts with an empty XPath and an
 * empty dictionary, InStartingOfMapping set to true and IsErrorOccurred set to false.
 */
using System.Collections.Generic;
using ObvoNo.ConnectUs.Core.Interface.Class;
using ObvoNo.ConnectUs.Core.Interface.ValueObject.GeneralObjects.Child.Text.Element;

namespace ObvoNo.ConnectUs.Core.Interface.ValueObject.GeneralObjects.Context
{
    public class GlobalContextVO
    {
        public ResultMessageHelper ResultMessage;
        public ResultMessageHelper AlertMessage;
        public string CurrentXPathElement;
        public Dictionary<string, object> ExtratedValues;
        public bool InStartingOfMapping;
        public bool IsErrorOccurred;

        public GlobalContextVO()
        {
            this.ResultMessage = new ResultMessageHelper();
            this.AlertMessage = new ResultMessageHelper();
            this.CurrentXPathElement = string.Empty;
            this.ExtratedValues = new Dictionary<string, object>();
            this.InStartingOfMapping = true;
        }
    }
}
