/*
 * Links a source element to a target element by GUID and holds options for how the value is
 * carried over: truncation, whitespace removal, empty values and a default. InputElement finds the
 * source element in an input element tree and caches it until Clear or Dispose drops the cache.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using ObvoNo.Map4Connect.Interface.ValueObject.GeneralObjects.Child.Global;
using ObvoNo.Map4Connect.Interface.ValueObject.GeneralObjects.Child.Text.Element;
using ObvoNo.Map4Connect.Interface.ValueObject.GeneralObjects.Child.Xml.Element;
using ObvoNo.Map4Connect.Interface.ValueObject.GeneralObjects.Parent;

namespace ObvoNo.Map4Connect.Interface.ValueObject.GeneralObjects.Child.Xml.Layout
{
	public class LinkMappingItemVO : ElementVO
	{
		/// <summary>
		/// The XML names differ from the field names (InputLayoutGuid, TargetLayoutGuid and
		/// NotCreateGroupTagOnlyChilds below); changing them changes the stored format.
		/// </summary>
		[XmlElement("InputLayoutGuid")]
		public string SourceElementGuid;

		[XmlElement("TargetLayoutGuid")]
		public string TargetElementGuid;

		[XmlElement("IsToTruncateValue")]
		public bool IsToTruncateValue;

		[XmlElement("RemoveWhiteSpaceType")]
		public RemoveWhiteSpaceTypeEnum RemoveWhiteSpaceType;

		[XmlElement("AllowEmpty")]
		public bool AllowEmpty;

		[XmlElement("DefaultValue")]
		public string DefaultValue;

		[XmlElement("IsToUseDecimalMapper")]
		public bool IsToUseDecimalMapper;

		[XmlElement("CreateValuesDirectBySourceElement")]
		public bool CreateValuesDirectBySourceElement;

		[XmlElement("UniqueOccurrence")]
		public bool UniqueOccurrence;

		[XmlIgnore]
		public bool IsNotAlreadyCreatedFirstOccurrence;

		[XmlIgnore]
		private ElementVO _sourceElement;

		[XmlElement("NotCreateGroupTagOnlyChilds")]
		public bool CreateOnlyChildren;
		public LinkMappingItemVO()
			: base(ElementTypeEnum.LinkMapping)
		{
			IsToTruncateValue = false;
			DefaultValue = string.Empty;
			IsToUseDecimalMapper = false;
		}

		public override void Clear()
		{
			_sourceElement = null;
			base.Clear();
		}

		/// <summary>
		/// Only a found element is cached; a null result is not stored, so a missing source is
		/// searched for again on every call.
		/// </summary>
		public ElementVO InputElement(List<ElementVO> inputElements)
		{
			return _sourceElement ?? (_sourceElement = GetInputElement(inputElements));
		}

		/// <summary>
		/// Preorder depth-first search: each element's GUID is compared before its children are
		/// searched, so the first match in document order is returned and null means none was
		/// found.
		/// </summary>
		private ElementVO GetInputElement(List<ElementVO> inputElements)
		{

			foreach (ElementVO x in inputElements)
			{
				if (x.ElementGuid == SourceElementGuid)
					return x;
				if (x is WithChildrenElementVO)
				{
					WithChildrenElementVO y = (x as WithChildrenElementVO);
					ElementVO r = GetInputElement(y.Elements);
					if (r != null)
						return r;
				}
				else if (x is TagElementVO)
				{
					TagElementVO y = (x as TagElementVO);
					ElementVO r = GetInputElement(y.Elements);
					if (r != null)
						return r;
				}
				else if (x is CharacterIgnoreGroupElementVO)
				{
					// CharacterIgnoreGroupElementVO is not a WithChildrenElementVO, so its
					// children are reached only through this branch.
					CharacterIgnoreGroupElementVO y = (x as CharacterIgnoreGroupElementVO);
					ElementVO r = GetInputElement(y.Elements);
					if (r != null)
						return r;
				}
			}
			return null;
		}

        #region IDisposable Support

        public override void Dispose()
        {
            _sourceElement = null;
            base.Dispose();
        }
        #endregion
    }
}
