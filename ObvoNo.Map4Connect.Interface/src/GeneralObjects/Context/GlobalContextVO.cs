/*
 * Holds the state shared during a mapping run: two message helpers, the current XPath element, a
 * string-to-string dictionary of extracted values, and flags for being at the start and for an
 * error having occurred. The constructor allocates every reference member, so callers can write to
 * them at once, and it sets InStartingOfMapping to true. Dispose only drops references.
 */
using System;
using System.Collections.Generic;
using ObvoNo.Map4Connect.Interface.Class;

namespace ObvoNo.Map4Connect.Interface.ValueObject.GeneralObjects.Context
{
    public class GlobalContextVO : IDisposable
    {
        public ResultMessageHelper ResultMessage;
        public ResultMessageHelper AlertMessage;
        public string CurrentXPathElement;
        public Dictionary<string, string> ExtratedValues;

        public bool InStartingOfMapping;
        public bool IsErrorOccurred;

        #region Métodos Públicos
        public GlobalContextVO()
        {
            ResultMessage = new ResultMessageHelper();
            AlertMessage = new ResultMessageHelper();
            CurrentXPathElement = string.Empty;
            ExtratedValues = new Dictionary<string, string>();
            InStartingOfMapping = true;
        }

        /// <summary>
        /// Virtual so derived contexts can add their own cleanup; the dictionary is released here
        /// without being cleared first.
        /// </summary>
        public virtual void Dispose()
        {
            ExtratedValues = null;
            ResultMessage = null;
            AlertMessage = null;
        }
        #endregion
    }
}
