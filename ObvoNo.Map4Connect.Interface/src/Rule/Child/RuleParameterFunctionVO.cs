namespace ObvoNo.Map4Connect.Interface.ValueObject.Rule.Child
{
    using System;
    using System.Xml.Serialization;

    using ObvoNo.Map4Connect.Interface.ValueObject.GeneralObjects.Child.Global;
    using ObvoNo.Map4Connect.Interface.ValueObject.GeneralObjects.Parent;

    /// <summary>
    /// The rule parameter function vo.
    /// </summary>
    public class RuleParameterFunctionVO
    {
        #region Fields

        /// <summary>
        /// The description.
        /// </summary>
        public string Description;

        /// <summary>
        /// The name.
        /// </summary>
        public string Name;

        /// <summary>
        /// The parameter type.
        /// </summary>
        public TypeEnum Type;

        #endregion
    }
}
