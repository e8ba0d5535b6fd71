namespace ObvoNo.Map4Connect.Interface.ValueObject.Rule.Child
{
    using System.Collections.Generic;
    using System.Xml.Serialization;

    using ObvoNo.Map4Connect.Interface.ValueObject.GeneralObjects.Child.Global;
    using ObvoNo.Map4Connect.Interface.ValueObject.GeneralObjects.Parent;

    /// <summary>
    /// The internal function vo.
    /// 
    /// </summary>
    public class InternalFunctionVO
    {
        #region Fields

        /// <summary>
        /// The name.
        /// 
        /// </summary>
        public string Name;

        /// <summary>
        /// The parameters value.
        /// 
        /// </summary>
        public Dictionary<int, List<ElementXPathValueVO>> ParametersValue;

        /// <summary>
        /// The result values.
        /// 
        /// </summary>
        public List<ElementXPathValueVO> ResultValues;

        #endregion

        #region Constructors and Destructors

        /// <summary>
        ///   Initializes a new instance of the <see cref = "InternalFunctionVO" /> class.
        /// </summary>
        public InternalFunctionVO()
        {
            // Only ParametersValue is created here. ResultValues stays null until something
            // assigns it.
            this.ParametersValue = new Dictionary<int, List<ElementXPathValueVO>>();
        }

        #endregion
    }
}
