using System;
using System.Linq;
using System.Xml.Serialization;
using ObvoNo.ConnectUs.Core.Interface.ValueObject.GeneralObjects.Child.Global;
using ObvoNo.ConnectUs.Core.Interface.ValueObject.GeneralObjects.Parent;

namespace ObvoNo.ConnectUs.Core.Interface.ValueObject.GeneralObjects.Child.Xml.Element
{
    /// <summary>
    /// O TagElementVO é o elemento que representa a Tag do XML
    /// </summary>
    public class TagElementVO : ValuedElementVO, IParent, IRepetionElement
    {
        /// <summary>
        /// informa se deve colocar o valor dentro de um CDATA
        /// </summary> 
        [XmlElement("IsUseCData")]
        public bool IsUseCData;

        /// <summary>
        /// informa se tem algum atributo no elemento, se tem deve ser adicionado um GroupTag
        /// </summary>
        [XmlElement("IsContainsAttribute")]
        public bool IsContainsAttribute;

        /// <summary>
        /// variavel de controle do parse utilizado pelo parse do XML
        /// </summary>
        [XmlIgnore] public int NumberOfOccurrences;

        // IRepetionElement

        /// <summary>
        /// Mínimo de ocorrencia obrigatorios, esta propriedade não tem utilidade para o TagVO, só existe para poder
        /// referenciar em outros parser que o busque como parametro
        /// </summary>
        [XmlElement("MinimalOccurrence")]
        public int MinimalOccurrence { get; set; }

        /// <summary>
        /// Máximo de ocorrencia possiveis, esta propriedade não tem utilidade para o TagVO, só existe para poder
        /// referenciar em outros parser que o busque como parametro
        /// </summary>
        [XmlElement("MaximumOccurrence")]
        public int MaximumOccurrence { get; set; }

        // IParent

        /// <summary>
        /// Pega todos os filhos
        /// </summary>
        [XmlArray("Elements")]
        [XmlArrayItem("Elements")]
        public ElementVO[] Elements;

        /// <summary>
        /// Returns the live array, not a copy.
        /// </summary>
        public ElementVO[] GetChildren() => Elements;

        public void RemoveChild(ElementVO child) => child.Remove(this);

        /// <summary>
        /// Attributes come first among the children of a tag. With 1 attribute and 2 tags,
        /// inserting an attribute at index 3 puts it at 1.
        /// </summary>
        public int InsertChild(ElementVO element, int index)
        {
            // Elements is never null after the constructor, but a deserialized or copied instance
            // with a null array would throw here.
            var countAttributes = Elements.Count(x => x.Type == ElementTypeEnum.Attribute);
            if (element.Type == ElementTypeEnum.Attribute)
                index = index > countAttributes ? countAttributes : index;
            else
                index = index < countAttributes ? countAttributes : index;

            element.Insert(index, this);

            return index;
        }

        // Methods
        public override ElementVO GetElementByGuid(string guid)
        {
            // Looks at this element first, then searches the children depth first. The first match
            // in array order wins, so duplicate guids resolve to the earliest one.
            var resultElement = base.GetElementByGuid(guid);
            if (resultElement != null)
                return resultElement;

            for (int i = 0; i < Elements.Length; i++)
            {
                resultElement = Elements[i].GetElementByGuid(guid);
                if (resultElement != null)
                    break;
            }
            return resultElement;
        }

        public override ElementVO GetElementByFullXPath(string fullPath)
        {
            // Same search order as GetElementByGuid: this element first, then each child subtree
            // in turn.
            var resultElement = base.GetElementByFullXPath(fullPath);
            if (resultElement != null)
                return resultElement;

            for (int i = 0; i < Elements.Length; i++)
            {
                resultElement = Elements[i].GetElementByFullXPath(fullPath);
                if (resultElement != null)
                    break;
            }
            return resultElement;
        }

        public override void Clear()
        {
            // Clears this element's own state, then each child recursively, so one Clear on the
            // root resets the whole subtree.
            base.Clear();
            for (int i = 0; i < Elements.Length; i++)
                Elements[i].Clear();
        }

        public override ElementVO DataCopy()
        {
            var tagVO = (TagElementVO)base.DataCopy();
            // Deep-copies the children so the copy and the source never share child instances. A
            // null Elements stays null.
            tagVO.Elements = tagVO.Elements?.Select(x => x.DataCopy()).ToArray();
            return tagVO;
        }

        public override bool WithOccurrence() => true;

        /// <summary>
        /// Defaults to exactly one occurrence, with min and max both 1.
        /// </summary>
        public TagElementVO() : base(ElementTypeEnum.Tag)
        {
            MinimalOccurrence = 1;
            MaximumOccurrence = 1;
            IsUseCData = false;
            // Starts as an empty array instead of null, because GetElementByGuid,
            // GetElementByFullXPath and Clear index into it without a null check.
            Elements = new ElementVO[0];
        }
    }
}
