namespace ObvoNo.Map4Connect.Interface.ValueObject.GeneralObjects.Importer.Document.Parent
{
    using System;
    using System.Windows.Forms;
    using System.Xml.Serialization;

    using ObvoNo.Map4Connect.Interface.ValueObject.GeneralObjects.Parent;
    
    /// <summary>
    /// The tree element vo.
    /// </summary>
    public class TreeElementVO : ICloneable
    {
        #region Public Fields

        /// <summary>
        /// The LayoutType.
        /// </summary>
        public LayoutTypeEnum? LayoutType;

        /// <summary>
        /// The Layout.
        /// </summary>
        public LayoutVO Layout;

        /// <summary>
        /// The ElementType.
        /// </summary>
        public ElementTypeEnum? ElementType;
        /// <summary>
        /// The Element.
        /// </summary>
        public ElementVO Element;

        /// <summary>
        /// The treeNode.
        /// </summary>
        public TreeNode TreeNode;

        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="TreeElementVO"/> class.
        /// </summary>
        public TreeElementVO()
        {
            // Null means no element type has been chosen yet, as distinct from any enum value.
            this.ElementType = null;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// The clone.
        /// </summary>
        /// <returns>
        /// The object.
        /// </returns>
        public object Clone()
        {
            // MemberwiseClone copies references, so TreeNode and anything not replaced below stay
            // shared with the original.
            var newObject = (TreeElementVO)this.MemberwiseClone();

            // Only one of Element and Layout is deep-copied. If both are set, Layout stays shared
            // with the original.
            if (newObject.Element != null)
            {
                // The clone is cast to ElementVO, so ElementVO.Clone must return an object of that
                // type.
                var newElement = (ElementVO)this.Element.Clone();
                newObject.Element = null;
                newObject.Element = newElement;    
            }
            else if (newObject.Layout != null)
            {
                var newLayout = (LayoutVO)this.Layout.Clone();

                newObject.Layout = null;
                newObject.Layout = newLayout;
            }

            return newObject;
        }

        #endregion
    }
}
