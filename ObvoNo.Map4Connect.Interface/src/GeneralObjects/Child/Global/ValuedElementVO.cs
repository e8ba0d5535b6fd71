/*
 * Base for elements that carry a value, with serialized settings for static values, sequential
 * numbering, whitespace removal, fixed length, alignment and a data type referenced by GUID. The
 * data type is resolved from a list the caller supplies and then cached. Runtime sequence state is
 * excluded from serialization.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using ObvoNo.Map4Connect.Interface.ValueObject.GeneralObjects.Parent;

namespace ObvoNo.Map4Connect.Interface.ValueObject.GeneralObjects.Child.Global
{
	public abstract class ValuedElementVO : ElementVO
	{
		[XmlElement("IsStaticValue")]
		public bool IsStaticValue;
		[XmlElement("StaticValue")]
		public string StaticValue;
		[XmlElement("IsCaseSensitiveValue")]
		public bool IsCaseSensitiveValue;

		[XmlElement("IsSequential")]
		public bool IsSequential;
		[XmlElement("StartValue")]
		public int StartValue;
		[XmlElement("IncrementValue")]
		public int IncrementValue;

		[XmlIgnore]
		public int CurrentSequencialNumber;
		[XmlIgnore]
		public bool IsAlreadyStartedSequential;

		[XmlElement("RemoveWhiteSpaceType")]
		public RemoveWhiteSpaceTypeEnum RemoveWhiteSpaceType;

		[XmlElement("LengthField")]
		public int LengthField;
		[XmlElement("AlignmentType")]
		public AlignmentTypeEnum AlignmentType;

		[XmlElement("DataTypeGuid")]
		public string DataTypeGuid;

		[XmlIgnore]
		private DataTypeVO _dataType;

		public ValuedElementVO(ElementTypeEnum elementTypeEnum)
			: base(elementTypeEnum)
		{
			// Alignment defaults to Left; the other settings keep their type defaults (false, 0,
			// null).
			AlignmentType = AlignmentTypeEnum.Left;
		}

		/// <summary>
		/// Rescans only when the cached type's GUID differs ordinally from DataTypeGuid, and takes
		/// the first match; if nothing matches, the previously cached value is returned, which is
		/// null on a new instance or a copy.
		/// </summary>
		public DataTypeVO DataType(List<DataTypeVO> dataTypes)
		{
			if (!String.Equals(_dataType?.DataTypeGuid, DataTypeGuid, StringComparison.Ordinal))
			{
				foreach (DataTypeVO dataTypeVO in dataTypes)
				{
					if (!String.Equals(dataTypeVO.DataTypeGuid, DataTypeGuid, StringComparison.Ordinal))
						continue;
					_dataType = dataTypeVO;
					break;
				}
			}
			return _dataType;
		}
		/// <summary>
		/// The copy gets its own empty CurrentValues list and a cleared cache, so it looks up its
		/// data type again on first use.
		/// </summary>
		public override ElementVO DataCopy()
		{
			ValuedElementVO clone = (ValuedElementVO)(base.DataCopy());
			clone.CurrentValues = new List<ElementXPathValueVO>();
			clone._dataType = null;
			return clone;
		}
	}
}
