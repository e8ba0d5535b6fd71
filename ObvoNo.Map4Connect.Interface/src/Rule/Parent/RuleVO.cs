namespace ObvoNo.Map4Connect.Interface.ValueObject.Rule.Parent
{
    using System.Collections.Generic;
    using System.Xml.Serialization;

    using ObvoNo.Map4Connect.Interface.ValueObject.GeneralObjects.Child.Global;
    using ObvoNo.Map4Connect.Interface.ValueObject.GeneralObjects.Parent;
    using ObvoNo.Map4Connect.Interface.ValueObject.Rule.Child;

    /// <summary>
    /// The rule vo.
    /// </summary>
    public class RuleVO : ElementVO
    {
        #region Public Fields

        /// <summary>
        /// The ContentValue.
        /// </summary>
        [XmlElement("ContentValue")]
        public string ContentValue;

        /// <summary>
        /// The TargetElementGuid.
        /// </summary>
        [XmlElement("TargetElementGuid")]
        public string TargetElementGuid;

        /// <summary>
        /// The TargetElements.
        /// </summary>
        [XmlIgnore]
        public Dictionary<string, List<ElementXPathValueVO>> TargetElements;

        /// <summary>
        /// The CreateOnlyChildren.
        /// </summary>
        [XmlElement("CreateOnlyChildren")]
        public bool CreateOnlyChildren;

        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="RuleVO"/> class.
        /// </summary>
        public RuleVO()
            : base(ElementTypeEnum.Rule)
        {
            // TargetElements is not serialized, because it is marked XmlIgnore, so it is rebuilt
            // empty here and on every copy.
            this.TargetElements = new Dictionary<string, List<ElementXPathValueVO>>();
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// The data copy.
        /// </summary>
        /// <returns>
        /// The <see cref="RuleVO"/>.
        /// </returns>
        public override ElementVO DataCopy()
        {
            // The base copy creates the RuleVO instance. The cast holds only if ElementVO.DataCopy
            // creates an object of the runtime type.
            var newItem = (RuleVO)base.DataCopy();

            // Each copy gets its own empty map, so a copy never shares target values with the
            // source rule.
            newItem.TargetElements = new Dictionary<string, List<ElementXPathValueVO>>();

            return newItem;
        }

        #endregion
    }
}
