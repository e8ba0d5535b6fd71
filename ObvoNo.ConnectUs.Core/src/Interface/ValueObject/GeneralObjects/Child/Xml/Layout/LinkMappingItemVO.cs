/*
 * Describes one link in a layout mapping, tying a source element guid to a target element guid and
 * carrying per-link options for truncation, whitespace removal, a default value, direct value
 * creation and creating only children. The matching input element is looked up on demand by
 * scanning the input elements passed to InputElement, and the first match is cached in a private
 * field. Clear drops that cache, so a later InputElement call searches again, possibly in a
 * different input set.
 */
using ObvoNo.ConnectUs.Core.Interface.ValueObject.GeneralObjects.Child.Global;
using ObvoNo.ConnectUs.Core.Interface.ValueObject.GeneralObjects.Parent;
using System.Xml.Serialization;

namespace ObvoNo.ConnectUs.Core.Interface.ValueObject.GeneralObjects.Child.Xml.Layout
{
    public class LinkMappingItemVO : ElementVO
    {
        /// <summary>
        /// Serialized under the XML name InputLayoutGuid, although the field holds the guid of the
        /// source element.
        /// </summary>
        [XmlElement("InputLayoutGuid")]
        public string SourceElementGuid;

        [XmlElement("TargetLayoutGuid")]
        public string TargetElementGuid;

        [XmlElement("IsToTruncateValue")]
        public bool IsToTruncateValue;

        [XmlElement("RemoveWhiteSpaceType")]
        public RemoveWhiteSpaceTypeEnum RemoveWhiteSpaceType;

        [XmlElement("DefaultValue")]
        public string DefaultValue;

        [XmlElement("CreateValuesDirectBySourceElement")]
        public bool CreateValuesDirectBySourceElement;

        /// <summary>
        /// The XML name states the opposite sense, "not create group tag", while the field is named
        /// for creating only the children.
        /// </summary>
        [XmlElement("NotCreateGroupTagOnlyChilds")]
        public bool CreateOnlyChildren;

        [XmlIgnore]
        private ElementVO _inputElement;

        [XmlIgnore]
        public int LastIndexFound;

        public LinkMappingItemVO()
            : base(ElementTypeEnum.LinkMapping)
        {
            this.IsToTruncateValue = false;
            this.DefaultValue = string.Empty;
        }

        public override void Clear()
        {
            this._inputElement = null;
        }

        public ElementVO InputElement(ElementVO[] inputElements)
        {
            // A null result is not kept, so each call searches again until an element is found,
            // and a found element is returned even for a different array until Clear runs.
            return _inputElement ?? (_inputElement = GetCurrentInputElement(inputElements));
        }

        private ElementVO GetCurrentInputElement(ElementVO[] inputElements)
        {
            // Input elements are tried in array order and the first non-null hit wins, so if two
            // inputs hold the same guid the earlier one is used; an empty array yields null.
            for (int i = 0; i < inputElements.Length; i++)
            {
                var elementInput = inputElements[i].GetElementByGuid(this.SourceElementGuid);
                if (elementInput != null)
                    return elementInput;
            }

            return null;
        }
    }
}
