namespace ObvoNo.Map4Connect.Interface.ValueObject.Rule.Parent
{
    using System;
    using System.Collections.Generic;
    using System.Xml.Serialization;

    using ObvoNo.Map4Connect.Interface.ValueObject.GeneralObjects.Child.Global;
    using ObvoNo.Map4Connect.Interface.ValueObject.GeneralObjects.Parent;
    using ObvoNo.Map4Connect.Interface.ValueObject.Rule.Child;

    /// <summary>
    /// The rule item vo.
    /// </summary>
    public class RuleItemVO
    {
        #region Public Fields

        /// <summary>
        /// The Name.
        /// </summary>
        public string Name;

        /// <summary>
        /// The RuleItemKind.
        /// </summary>
        public RuleItemKindEnum RuleItemKind;

        /// <summary>
        /// The FullName.
        /// </summary>
        public string FullName;

        /// <summary>
        /// The ChildElements.
        /// </summary>
        public List<RuleItemVO> ChildElements;

        /// <summary>
        /// The Parameters.
        /// </summary>
        public List<RuleItemVO> Parameters;

        /// <summary>
        /// The Guid.
        /// </summary>
        public string Guid;

        /// <summary>
        /// The ParentGuid.
        /// </summary>
        public string ParentGuid;

        /// <summary>
        /// The LineValue.
        /// </summary>
        public string LineValue;

        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="RuleItemVO"/> class.
        /// </summary>
        public RuleItemVO()
        {
            // Both lists start empty, so a tree of rule items can be built without null checks on
            // any node.
            this.ChildElements = new List<RuleItemVO>();
            this.Parameters = new List<RuleItemVO>();
        }

        #endregion
    }
}
