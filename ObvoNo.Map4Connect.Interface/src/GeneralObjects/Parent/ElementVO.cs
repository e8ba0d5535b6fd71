/*
 * Abstract base for every layout and mapping element that XmlSerializer reads and writes. Public
 * fields marked XmlElement are persisted; those marked XmlIgnore are runtime state for a mapping
 * pass. The base GetElementByGuid and GetElementByFullXPath return this element on an exact
 * ordinal match and null otherwise. Rule and TargetLinkMapping search a caller's list by
 * ElementGuid and cache the first match; Clear, DataCopy and Dispose drop those caches so that the
 * next lookup searches again.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using ObvoNo.Map4Connect.Interface.ValueObject.GeneralObjects.Child.Global;
using ObvoNo.Map4Connect.Interface.ValueObject.GeneralObjects.Child.Text.Element;
using ObvoNo.Map4Connect.Interface.ValueObject.GeneralObjects.Child.Xml.Element;
using ObvoNo.Map4Connect.Interface.ValueObject.GeneralObjects.Child.Xml.Layout;
using ObvoNo.Map4Connect.Interface.ValueObject.Rule.Parent;

namespace ObvoNo.Map4Connect.Interface.ValueObject.GeneralObjects.Parent
{
    /// <summary>
    /// XmlSerializer needs each concrete subclass listed here to write and read a
    /// List&lt;ElementVO&gt; with the right type for each item; a new subclass that goes into such
    /// a list needs its own XmlInclude.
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
    public abstract class ElementVO : ICloneable, IDisposable
    {
        #region Propri.
        [XmlElement("ElementGuid")]
        public string ElementGuid;

        [XmlElement("Name")]
        public string Name;

        [XmlElement("Description")]
        public string Description;

        [XmlElement("IsRequired")]
        public bool IsRequired;

        /// <summary>
        /// Has no setter, so the value always comes from the ElementTypeEnum that the subclass
        /// constructor passes in.
        /// </summary>
        [XmlElement("ElementType")]
        public ElementTypeEnum ElementType { get { return _elementType; } }
        private ElementTypeEnum _elementType;

        [XmlElement("Sequence")]
        public int Sequence;

        [XmlElement("FullXPath")]
        public string FullXPath;

        [XmlElement("ParentElement")]
        public string ParentElement;

        [XmlIgnore]
        public string CurrentXPath;

        [XmlIgnore]
        public ElementVO ParentWithChildrenElement;

        [XmlIgnore]
        public ElementVO ParentWithChildrenElementEmptyElements;

        [XmlIgnore]
        public bool WrittedAnyValuedElement;

        [XmlIgnore]
        public bool IsNotToValidateInParser;

        [XmlIgnore]
        public int LastIndexElement;

        [XmlIgnore]
        public int LastIndexMapping;

        /// <summary>
        /// The public constructor allocates this list, but Clone and DataCopy copy only the
        /// reference, so a copy and its source share the same list.
        /// </summary>
        [XmlIgnore]
        public List<ElementXPathValueVO> CurrentValues;

        [XmlIgnore]
        private LinkMappingItemVO _linkMappingItem;

        [XmlIgnore]
        private RuleVO _rule;
        #endregion

        #region Métodos Privados
        /// <summary>
        /// Private, so every subclass constructor must chain to the overload that takes an
        /// ElementTypeEnum.
        /// </summary>
        private ElementVO() { }
        #endregion

        #region Métodos Públicos

        public ElementVO(ElementTypeEnum elementType)
        {
            _elementType = elementType;
            CurrentValues = new List<ElementXPathValueVO>();
        }

        /// <summary>
        /// ElementGuid must be non-null, because Equals is called on it; the comparison is ordinal
        /// and case-sensitive.
        /// </summary>
        public virtual ElementVO GetElementByGuid(string guid)
        {
            if (!ElementGuid.Equals(guid, StringComparison.Ordinal))
                return null;
            return this;
        }

        /// <summary>
        /// FullXPath must be non-null for the same reason; "a/b" and "a/B" do not match.
        /// </summary>
        public virtual ElementVO GetElementByFullXPath(string fullPath)
        {
            if (!FullXPath.Equals(fullPath, StringComparison.Ordinal))
                return null;
            return this;
        }

        /// <summary>
        /// After this call the next Rule or TargetLinkMapping call searches its list again instead
        /// of returning the cached item.
        /// </summary>
        public virtual void Clear()
        {
            _linkMappingItem = null;
            _rule = null;
        }

        /// <summary>
        /// Once an item is cached, later calls return it and ignore the list argument; a non-null
        /// flag is still written onto the cached item. A miss is not cached, so each call repeats
        /// the search until one succeeds.
        /// </summary>
        public LinkMappingItemVO TargetLinkMapping(List<LinkMappingItemVO> linkMappingItens, bool? isNotAlreadyCreatedFirstOccurrence = null)
        {
            if (_linkMappingItem == null)
                _linkMappingItem = GetTargetCurrentLinkMapping(linkMappingItens, isNotAlreadyCreatedFirstOccurrence);
            else if (isNotAlreadyCreatedFirstOccurrence != null)
                _linkMappingItem.IsNotAlreadyCreatedFirstOccurrence = isNotAlreadyCreatedFirstOccurrence.Value;
            return _linkMappingItem;
        }

        /// <summary>
        /// A null list returns the cached rule, which may itself be null. Otherwise the first rule
        /// whose TargetElementGuid equals ElementGuid is cached, and a miss leaves the cache empty.
        /// </summary>
        public RuleVO Rule(List<RuleVO> rules)
        {
            if (_rule == null && rules != null)
            {
                for (int i = rules.Count, j = 0; j < i; j++)
                {
                    var item = rules[j];
                    if (string.Equals(item.TargetElementGuid, this.ElementGuid, StringComparison.Ordinal))
                    {
                        _rule = item;
                        break;
                    }
                }
            }
            return _rule;
        }

        /// <summary>
        /// The list must be non-null. Items missing either guid are skipped, and the first match
        /// wins. The flag is written onto the item inside the caller's list, so every holder of
        /// that item sees the change.
        /// </summary>
        private LinkMappingItemVO GetTargetCurrentLinkMapping(List<LinkMappingItemVO> linkMappingItens, bool? isNotAlreadyCreatedFirstOccurrence)
        {
            LinkMappingItemVO retorno = null;
            for (int i = linkMappingItens.Count, j = 0; j < i; j++)
            {
                var item = linkMappingItens[j];
                if (!string.IsNullOrEmpty(item.SourceElementGuid) && !string.IsNullOrEmpty(item.TargetElementGuid) &&
                    string.Equals(item.TargetElementGuid, ElementGuid, StringComparison.Ordinal))
                {
                    retorno = item;
                    if (isNotAlreadyCreatedFirstOccurrence == null)
                        break;
                    retorno.IsNotAlreadyCreatedFirstOccurrence = isNotAlreadyCreatedFirstOccurrence.Value;
                    break;
                }
            }
            return retorno;
        }

        /// <summary>
        /// Shallow copy: the caches, the parent links and CurrentValues all stay shared with the
        /// source.
        /// </summary>
        public object Clone()
        {
            return MemberwiseClone();
        }

        /// <summary>
        /// Shallow copy with the caches and parent links cleared, so the copy resolves its rule and
        /// link mapping against whatever lists it is given later; CurrentValues and other
        /// references stay shared.
        /// </summary>
        public virtual ElementVO DataCopy()
        {
            ElementVO retorno = (ElementVO)MemberwiseClone();
            retorno._rule = null;
            retorno._linkMappingItem = null;
            retorno.ParentWithChildrenElement = null;
            retorno.ParentWithChildrenElementEmptyElements = null;
            return retorno;
        }

        /// <summary>
        /// Only releases references; CurrentValues is neither cleared nor released.
        /// </summary>
        public virtual void Dispose()
        {
            ParentWithChildrenElement = null;
            ParentWithChildrenElementEmptyElements = null;
            _rule = null;
            _linkMappingItem = null;
        }
        #endregion
    }
}
