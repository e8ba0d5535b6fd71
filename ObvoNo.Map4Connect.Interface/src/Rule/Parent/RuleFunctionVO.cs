namespace ObvoNo.Map4Connect.Interface.ValueObject.Rule.Parent
{
    using System.Collections.Generic;
    using System.Xml.Serialization;

    using ObvoNo.Map4Connect.Interface.ValueObject.GeneralObjects.Parent;
    using ObvoNo.Map4Connect.Interface.ValueObject.Rule.Child;

    /// <summary>
    /// The rule function vo.
    /// </summary>
    public class RuleFunctionVO
    {
        #region Public Fields

        /// <summary>
        /// The Name.
        /// </summary>
        public string Name;

        /// <summary>
        /// The Description.
        /// </summary>
        public string Description;

        /// <summary>
        /// The Category.
        /// </summary>
        public string Category;

        /// <summary>
        /// The ReturnDescription.
        /// </summary>
        public string ReturnDescription;

        /// <summary>
        /// The OwnerName.
        /// </summary>
        public string OwnerName;

        /// <summary>
        /// The ObjectToExecute.
        /// </summary>
        public FunctionMember ObjectToExecute;

        /// <summary>
        /// The RuleParameterFunction.
        /// </summary>
        public List<RuleParameterFunctionVO> Parameters;

        /// <summary>
        /// The DataTypeFunction.
        /// </summary>
        public TypeEnum FunctionReturnType;

        #endregion
    }
}
