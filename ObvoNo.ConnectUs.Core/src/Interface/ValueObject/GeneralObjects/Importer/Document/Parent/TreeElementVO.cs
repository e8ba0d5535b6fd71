/*
 * Tree node payload that ties a layout, an element or a connector object to a Windows Forms
 * TreeNode. ElementType is kept in step by the Element setter, and LayoutType is read from the
 * layout each time. Clone makes a shallow copy and then deep copies only the first of Element,
 * Layout and ConnectorElement that is set, in that order. The TreeNode and any lower-priority
 * reference stay shared with the original.
 */
using System;
using System.Windows.Forms;

using ObvoNo.ConnectUs.Core.Interface.ValueObject.GeneralObjects.Parent;
using ObvoNo.ConnectUs.Core.Interface.Class;
using ObvoNo.ConnectUs.Core.Interface.Extensions;

using ObvoNo.MapControl.Interface.Model.ParentConfiguration;
using ObvoNo.MapControl.Interface.Model.ParentConfiguration.Child;
using ObvoNo.MapControl.Interface.Model.Enum;

namespace ObvoNo.ConnectUs.Core.Interface.ValueObject.GeneralObjects.Importer.Document.Parent
{
    public class TreeElementVO : ICloneable
    {
        public LayoutVO Layout;
        private ElementVO _element;
        public ElementTypeEnum? ElementType;
        public TreeNode TreeNode;
        public ConnectorElementTypeEnum ConnectorElementType;
        public Object ConnectorElement;

        public LayoutTypeEnum? LayoutType
        {
            get { return Layout?.Type; }
        }

        public ElementVO Element
        {
            get { return _element; }
            set
            {
                _element = value;
                // Setting Element to null also resets ElementType to null.
                ElementType = Element?.Type;
            }
        }

        public object Clone()
        {
            var cloneItem = this.MemberwiseClone() as TreeElementVO;

            if (cloneItem.Element != null)
            {
                // Assigning through the setter also takes ElementType from the copy; a Layout set
                // at the same time stays shared with the original.
                cloneItem.Element = Element.DataCopy();
                return cloneItem;
            }

            if (cloneItem.Layout != null)
            {
                cloneItem.Layout = this.Layout.DataCopy();
                return cloneItem;
            }

            if (cloneItem.ConnectorElement != null)
            {
                // Any other connector type leaves the clone without a connector rather than
                // sharing the original object.
                cloneItem.ConnectorElement = null;

                if (this.ConnectorElement is TargetLigationVO ||
                    this.ConnectorElement is ActionProcessVO || 
                    this.ConnectorElement is ExecutionTimerVO)
                {
                    cloneItem.ConnectorElement = ConnectorElement.Copy();
                    return cloneItem;
                }
            }
            return cloneItem;
        }
    }
}
