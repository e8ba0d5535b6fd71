/*
 * Base state for a parser run, holding the layout, the outcome, a dictionary of global variable
 * lists and an array of error messages. Result starts as NotExecuted and becomes Error whenever
 * SetMessage records a message. Dispose drops every reference, after which GetErrors returns null.
 */
using log4net;
using System;
using System.Collections.Generic;
using System.Linq;
using ObvoNo.ConnectUs.Core.Interface.ValueObject.GeneralObjects.Parent;

namespace ObvoNo.ConnectUs.Core.Interface.ValueObject.GeneralObjects.Context
{
    public abstract class BaseContextParserVO : IDisposable
    {
        public LayoutVO Layout;
        public ProcessParserResultEnum Result;
        public Dictionary<string, List<Object>> GlobalVariables;
        string[] _errors;

        public BaseContextParserVO(LayoutVO layout)
        {
            this.Result = ProcessParserResultEnum.NotExecuted;

            this.Layout = layout;
            this._errors = new string[0];
            this.GlobalVariables = new Dictionary<string, List<object>>();
        }

        /// <summary>
        /// The finalizer can run after an explicit Dispose, so Dispose may run twice and must
        /// tolerate fields that are already null.
        /// </summary>
        ~BaseContextParserVO()
        {
            this.Dispose();
        }

        public string[] GetErrors()
        {
            return this._errors;
        }

        public void SetMessage(String message)
        {
            this.Result = ProcessParserResultEnum.Error;
            // Add's result is assigned back to the field, so each message is appended in call
            // order.
            this._errors = this._errors.Add(message);
        }

        public virtual void Dispose()
        {
            this.Layout = null;
            this._errors = null;
            // The null-conditional call keeps a second Dispose from throwing once GlobalVariables
            // has been set to null.
            this.GlobalVariables?.Clear();
            this.GlobalVariables = null;
        }
    }
}
