using System.Xml.Serialization;
using ObvoNo.Map4Connect.Interface.ValueObject.GeneralObjects.Child.Global;
using ObvoNo.Map4Connect.Interface.ValueObject.GeneralObjects.Parent;

namespace ObvoNo.Map4Connect.Interface.ValueObject.GeneralObjects.Child.Xml.Element
{
    /// <summary>
    /// A sequence layout element; its children and behaviour come from WithChildrenElementVO.
    /// </summary>
    public sealed class SequenceElementVO : WithChildrenElementVO
    {
        /// <summary>
        /// Only fixes the element type to Sequence.
        /// </summary>
        public SequenceElementVO()
            : base(ElementTypeEnum.Sequence)
        {
        }
    }
}
