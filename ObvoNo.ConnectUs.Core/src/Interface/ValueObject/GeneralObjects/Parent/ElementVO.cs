using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using ObvoNo.ConnectUs.Core.Interface.ValueObject.GeneralObjects.Child.Global;
using ObvoNo.ConnectUs.Core.Interface.ValueObject.GeneralObjects.Child.Json.Element;
using ObvoNo.ConnectUs.Core.Interface.ValueObject.GeneralObjects.Child.Text.Element;
using ObvoNo.ConnectUs.Core.Interface.ValueObject.GeneralObjects.Child.Xml.Element;
using ObvoNo.ConnectUs.Core.Interface.ValueObject.GeneralObjects.Child.Xml.Layout;
using ObvoNo.ConnectUs.Core.Interface.ValueObject.GeneralObjects.SmartDbInput.Layout;
using ObvoNo.ConnectUs.Core.Interface.ValueObject.GeneralObjects.SmartDbInput.Others;
using ObvoNo.ConnectUs.Core.Interface.ValueObject.GeneralObjects.SmartDbOutput.Element;
using ObvoNo.ConnectUs.Core.Interface.ValueObject.Rule.Parent;

namespace ObvoNo.ConnectUs.Core.Interface.ValueObject.GeneralObjects.Parent
{
    /// <summary>
    /// VO de elementos.
    /// </summary>
    [XmlInclude(typeof(ChoiceElementVO))]
    [XmlInclude(typeof(GroupWithoutOrderElementVO))]
    [XmlInclude(typeof(SequenceElementVO))]
    [XmlInclude(typeof(AttributeElementVO))]
    [XmlInclude(typeof(GroupTagElementVO))]
    [XmlInclude(typeof(TagElementVO))]
    [XmlInclude(typeof(LineElementVO))]
    [XmlInclude(typeof(FieldElementVO))]
    [XmlInclude(typeof(CharacterIgnoreGroupElementVO))]
    [XmlInclude(typeof(LinkMappingItemVO))]
    [XmlInclude(typeof(CommandExecutionVO))]
    [XmlInclude(typeof(QueryElementVO))]
    [XmlInclude(typeof(ColumnElementVO))]
    [XmlInclude(typeof(JsonObjectElementVO))]
    [XmlInclude(typeof(JsonValueElementVO))]
    [XmlInclude(typeof(CommandItemElementVO))]
    [XmlInclude(typeof(CommandListElementVO))]
    [XmlInclude(typeof(RepeaterGroupElementVO))]
    [XmlInclude(typeof(GrouperElementVO))]
    public abstract class ElementVO : ICloneable
    {
        /// <summary>
        /// Unique identifier.
        /// </summary>
        [XmlElement("ElementGuid")]
        public String ElementGuid;

        /// <summary>
        /// Name of element that is identified in layout creation.
        /// </summary>
        [XmlElement("Name")]
        public String Name;

        /// <summary>
        /// Description of the element.
        /// </summary>
        [XmlElement("Description")]
        public String Description;

        /// <summary>
        /// Identify if is a optional or required element.
        /// </summary>
        [XmlElement("IsRequired")]
        public Boolean IsRequired;

        ///<summary>
        /// Type of element (see constants in the "ElementTypeEnum" enum).
        ///</summary>
        private readonly ElementTypeEnum _elementType;

        /// <summary>
        /// Sequence of the element in the layout.
        /// </summary>
        [XmlElement("Sequence")]
        public Int32 Sequence;

        /// <summary>
        /// Xpath completed of the original layout based in the first element of this hierarchical tree.
        /// </summary>
        [XmlElement("FullXPath")]
        public String FullXPath;

        /// <summary>
        /// Parent element of this element.
        /// </summary>
        [XmlElement("ParentElement")]
        public String ParentElement;

        /// <summary>
        /// Caminho xpath do elemento corrente.
        /// </summary>
        [XmlIgnore]
        public string CurrentXPath;

        /// <summary>
        /// The parent element that contains children.
        /// </summary>
        [XmlIgnore]
        public ElementVO ParentWithChildrenElement;

        /// <summary>
        /// Last Index Mapping.
        /// </summary>
        [XmlIgnore]
        public int LastIndexMapping;

        /// <summary>
        /// Xml Node.
        /// </summary>
        [XmlIgnore]
        public HashSet<Node> Nodes;

        /// <summary>
        /// The Link Mapping.
        /// </summary>
        [XmlIgnore]
        private LinkMappingItemVO _linkMappingItem;

        /// <summary>
        /// The Rule.
        /// </summary>
        [XmlIgnore]
        private RuleVO _rule;

        /// <summary>
        /// The type is fixed when the object is built. The Type property has no setter, so the XML
        /// value is only written out and is never read back.
        /// </summary>
        public ElementVO(ElementTypeEnum elementType)
        {
            _elementType = elementType;
        }

        /// <summary>
        /// Type of element (see constants in the "ElementTypeEnum" enum).
        /// </summary>
        [XmlElement("ElementType")]
        public ElementTypeEnum Type
        {
            get
            {
                return _elementType;
            }
        }

        /// <summary>
        /// Identify if is a element value.
        /// </summary>
        /// <returns>Return true, if is a value element.</returns>
        public virtual bool IsValue()
        {
            // Value elements are recognised by the IValues marker, not by their element type.
            return this is IValues;
        }

        /// <summary>
        /// Gets the element by Guid.
        /// </summary>
        /// <param name="guid">The element Guid.</param>
        /// <returns>The element with the Guid.</returns>
        public virtual ElementVO GetElementByGuid(String guid)
        {
            // Throws NullReferenceException when ElementGuid is null. The comparison is ordinal,
            // so it is case-sensitive.
            return ElementGuid.Equals(guid, StringComparison.Ordinal) ? this : null;
        }

        /// <summary>
        /// Gets the element by full xpath.
        /// </summary>
        /// <param name="fullPath">Xpath of element.</param>
        /// <returns>The element with the Xpath.</returns>
        public virtual ElementVO GetElementByFullXPath(String fullPath)
        {
            // Throws NullReferenceException when FullXPath is null. The match is exact and
            // ordinal.
            return FullXPath.Equals(fullPath, StringComparison.Ordinal) ? this : null;
        }

        /// <summary>
        /// Busca o elemento alvo do mapeamento.
        /// </summary>
        /// <param name="linkMappingItens">A lista dos itens de mapeamento.</param>
        /// <returns>Elemento alvo do mapeamento.</returns>
        public LinkMappingItemVO TargetLinkMapping(List<LinkMappingItemVO> linkMappingItens)
        {
            // The first result is cached. A null result is not cached, so the search runs again on
            // the next call. Later calls with a different list still return the cached link until
            // Clear or DataCopy.
            return _linkMappingItem ?? (_linkMappingItem = GetTargetCurrentLinkMapping(linkMappingItens));
        }

        /// <summary>
        /// Verifica se o pai é a origem do mapeamento.
        /// </summary>
        /// <param name="parent">Elemento pai.</param>
        /// <returns>Se o pai é a origem do mapeamento.</returns>
        public bool EqualsLinkParent(ElementVO parent)
        {
            // Only the nearest ancestor with a cached link decides the answer. Ancestors whose
            // TargetLinkMapping has not been called are skipped.
            for (ElementVO parentWithChild = ParentWithChildrenElement; parentWithChild != null; parentWithChild = parentWithChild.ParentWithChildrenElement)
            {
                if (parentWithChild._linkMappingItem != null)
                    return parentWithChild._linkMappingItem.SourceElementGuid.Equals(parent.ElementGuid, StringComparison.Ordinal);
            }

            return false;
        }

        /// <summary>
        /// Busca as regras do elemento alvo.
        /// </summary>
        /// <param name="rules">As regras do layout.</param>
        /// <returns>Regra do elemento.</returns>
        public RuleVO Rule(List<RuleVO> rules)
        {
            // Found once and cached. A null list, or no match, leaves the cache empty so the next
            // call searches again.
            if (_rule == null && rules != null)
            {
                int length = rules.Count;
                for (int i = 0; i < length; i++)
                {
                    RuleVO rule = rules[i];
                    // The first rule whose target matches wins. Later duplicates are never seen.
                    if (string.Equals(rule.TargetElementGuid, ElementGuid, StringComparison.Ordinal))
                    {
                        _rule = rule;
                        break;
                    }
                }
            }

            return _rule;
        }

        /// <summary>
        /// Busca o link de mapeamento alvo do elemento.
        /// </summary>
        /// <param name="linkMappingItens">São os Links de mapeamento do Layout.</param>
        /// <returns>Link de mapeameto.</returns>
        private LinkMappingItemVO GetTargetCurrentLinkMapping(List<LinkMappingItemVO> linkMappingItens)
        {
            LinkMappingItemVO linkMapping = null;
            // Throws NullReferenceException on a null list. An empty list gives null.
            int count = linkMappingItens.Count;
            for (int i = 0; i < count; i++)
            {
                LinkMappingItemVO lmi = linkMappingItens[i];
                if (string.Equals(lmi.TargetElementGuid, ElementGuid, StringComparison.Ordinal))
                {
                    linkMapping = lmi;
                    break;
                }
            }

            return linkMapping;
        }

        /// <summary>
        /// Clone.
        /// </summary>
        /// <returns>Returns the clone.</returns>
        public object Clone()
        {
            // Shallow copy: lists, parameters and the cached link and rule are shared with the
            // original.
            return MemberwiseClone();
        }

        /// <summary>
        /// Copia os dados dos objetos.
        /// </summary>
        /// <returns>Os dados copiados do objeto.</returns>
        public virtual ElementVO DataCopy()
        {
            // Also shallow, but the cached lookups, the parent link and the node set are reset, so
            // the copy looks its links up again in its new place.
            ElementVO elemento = (ElementVO)MemberwiseClone();
            elemento._rule = null;
            elemento._linkMappingItem = null;
            elemento.ParentWithChildrenElement = null;
            elemento.Nodes = null;
            return elemento;
        }

        /// <summary>
        /// Identifica se possui de ocorrencia.
        /// </summary>
        /// <returns>Se é ocorrencia.</returns>
        public virtual bool WithOccurrence()
        {
            return false;
        }

        /// <summary>
        /// Identifica se é para mostrar o caminho do elemento.
        /// </summary>
        /// <returns>Se é para mostrar o caminho do elemento.</returns>
        public virtual bool ShowPath()
        {
            return true;
        }

        /// <summary>
        /// Limpa as referencias de objetos desnecessários.
        /// </summary>
        public virtual void Clear()
        {
            // Only the caches and nodes are dropped. Serialized data stays, so the element can be
            // used again after the lookups are redone.
            _linkMappingItem = null;
            _rule = null;
            Nodes = null;
        }

        /// <summary>
        /// Obtém o valor do elemento.
        /// </summary>
        /// <param name="value">Valor do objeto.</param>
        /// <param name="decimalSeparator">O separador de decimal.</param>
        /// <returns>O valor do objeto.</returns>
        public virtual object GetValue(object value, string decimalSeparator)
        {
            // The base element passes the value through unchanged. The separator is used only by
            // overrides.
            return value;
        }
    }
}
