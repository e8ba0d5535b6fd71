namespace ObvoNo.Map4Connect.Interface.ValueObject.Rule.Parent
{
    using System.Collections.Generic;
    using System.Xml.Serialization;

    using ObvoNo.Map4Connect.Interface.ValueObject.GeneralObjects.Child.Global;
    using ObvoNo.Map4Connect.Interface.ValueObject.GeneralObjects.Parent;
    using ObvoNo.Map4Connect.Interface.ValueObject.Rule.Child;

    /// <summary>
    /// The signature function.
    /// </summary>
    public class SignatureFunction
    {
        #region Fields

        /// <summary>
        /// The description.
        /// </summary>
        public string Description;

        /// <summary>
        /// The function return type.
        /// </summary>
        public TypeEnum ReturnType;

        /// <summary>
        /// The return description.
        /// </summary>
        public string ReturnDescription;

        /// <summary>
        /// The rule parameter function vos.
        /// </summary>
        private readonly List<RuleParameterFunctionVO> _ruleParameterFunctions;

        #endregion

        #region Constructors and Destructors

        /// <summary>
        ///   Initializes a new instance of the <see cref = "SignatureFunction" /> class.
        /// </summary>
        public SignatureFunction()
        {
            // Parameters start empty, so GetRuleParameterFunctions never returns null.
            this._ruleParameterFunctions = new List<RuleParameterFunctionVO>();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SignatureFunction"/> class.
        /// </summary>
        /// <param name="description">
        /// The description.
        /// </param>
        /// <param name="returnDescription">
        /// The return description.
        /// </param>
        /// <param name="returnType">
        /// The function return type.
        /// </param>
        public SignatureFunction(string description, string returnDescription, TypeEnum returnType)
        {
            this._ruleParameterFunctions = new List<RuleParameterFunctionVO>();
            this.Description = description;
            this.ReturnDescription = returnDescription;
            this.ReturnType = returnType;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// The add parameter.
        /// </summary>
        /// <param name="ruleParameterFunction">
        /// The rule parameter function.
        /// </param>
        public void AddParameter(RuleParameterFunctionVO ruleParameterFunction)
        {
            // Parameters keep the order in which they are added, and duplicates are not rejected.
            this._ruleParameterFunctions.Add(ruleParameterFunction);
        }

        /// <summary>
        /// The get rule parameter functions.
        /// </summary>
        /// <returns>
        /// List of RuleParameterFunctionVO items.
        /// </returns>
        public List<RuleParameterFunctionVO> GetRuleParameterFunctions()
        {
            // The internal list is handed out directly, so callers can change the signature's
            // parameters.
            return this._ruleParameterFunctions;
        }

        #endregion
    }
}
