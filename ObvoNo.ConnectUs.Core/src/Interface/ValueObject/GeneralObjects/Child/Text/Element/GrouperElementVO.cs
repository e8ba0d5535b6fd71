using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using ObvoNo.ConnectUs.Core.Interface.ValueObject.GeneralObjects.Child.Global;
using ObvoNo.ConnectUs.Core.Interface.ValueObject.GeneralObjects.Parent;

namespace ObvoNo.ConnectUs.Core.Interface.ValueObject.GeneralObjects.Child.Text.Element
{
    /// <summary>
    /// Elemento que tem a especificação da definição de um grupo de campos juntados no parser de texto
    /// </summary>
    public class GrouperElementVO : WithChildrenElementVO, IValues
    {
        /// <summary>
        /// Quais são os campos que devem ser agrupados
        /// </summary>
        [XmlElement("FieldsToGroup")]
        public string FieldsToGroup;

        /// <summary>
        /// Valor usado para busca em todos os Values dos filhos do grouper
        /// </summary>
        [XmlIgnore]
        public Dictionary<string, object> CurrentValues;

        /// <summary>
        /// Informa os dados que devem ser agrupado quando o Linha realize o parse
        /// </summary>
        [XmlIgnore]
        public Dictionary<string, string[]> GroupedValues;

        /// <summary>
        /// Construtor básico do grouper
        /// </summary>
        public GrouperElementVO() : base(ElementTypeEnum.Grouper)
        {
            // Starts with one occurrence. Clear sets it back to 1, not 0 as GroupTag does.
            NumberOfOccurrences = 1;
            GroupedValues = new Dictionary<string, string[]>();
        }

        public override bool WithOccurrence() => true;

        /// <summary>
        /// Método de Limpar os dados carregados a partir do parser de string 
        /// </summary>
        public override void Clear()
        {
            NumberOfOccurrences = 1;
            // Null-conditional because the constructor does not create CurrentValues. It stays
            // null until SetCurrentValues is called.
            CurrentValues?.Clear();
            GroupedValues?.Clear();
            // Own state is reset before base.Clear, so base.Clear runs last.
            base.Clear();
        }

        /// <summary>
        /// Fields stay ahead of the other children. The count is taken before the insert.
        /// </summary>
        public override int InsertChild(ElementVO element, int index)
        {
            var countFields = Elements.Count(x => x.Type == ElementTypeEnum.Field);
            if (element.Type == ElementTypeEnum.Field)
                index = index > countFields ? countFields : index;
            else
                index = index < countFields ? countFields : index;

            element.Insert(index, this);

            return index;
        }

        /// <summary>
        /// Can return null when SetCurrentValues was never called.
        /// </summary>
        public Dictionary<string, object> GetCurrentValues() => CurrentValues;

        public void SetCurrentValues(Dictionary<string, object> values) => CurrentValues = values;

    }
}
