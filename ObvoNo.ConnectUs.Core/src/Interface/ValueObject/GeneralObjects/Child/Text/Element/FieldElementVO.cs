using ObvoNo.ConnectUs.Core.Interface.ValueObject.GeneralObjects.Child.Global;
using ObvoNo.ConnectUs.Core.Interface.ValueObject.GeneralObjects.Parent;

namespace ObvoNo.ConnectUs.Core.Interface.ValueObject.GeneralObjects.Child.Text.Element
{
    /// <summary>
    /// Elemento quer guarda informações de campo contendo o que esta contido entre o espaçador
    /// </summary>
    public class FieldElementVO : ValuedElementVO
    {
        /// <summary>
        /// Text field: a valued element that holds the content between two delimiters.
        /// </summary>
        public FieldElementVO() : base(ElementTypeEnum.Field)
        {
        }
    }
}
