/*
 * Base for elements that take a value from one of three sources: a static value, a sequential
 * counter, or a data type chosen by GUID. Setting one source through its setter or SetDataType
 * clears the competing ones, so the order of assignments matters. Runtime state is kept out of XML
 * and reset by Clear and DataCopy; this includes the counter, the current values and the cached
 * data type.
 */
using ObvoNo.ConnectUs.Core.Interface.ValueObject.Flags_and_Enums;
using ObvoNo.ConnectUs.Core.Interface.ValueObject.GeneralObjects.Parent;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Serialization;

namespace ObvoNo.ConnectUs.Core.Interface.ValueObject.GeneralObjects.Child.Global
{
    public abstract class ValuedElementVO : ElementVO, ITypedValue, IValues
    {
        /// <summary>
        /// Raised by Block for about 2 ms; while it is raised, StaticValue's setter stores null.
        /// </summary>
        protected bool _staticBlock;

        protected string _staticValue;

        [XmlElement("IsCaseSensitiveValue")]
        public bool IsCaseSensitiveValue;

        bool _isSequential;
        [XmlElement("StartValue")]
        public int StartValue;

        [XmlElement("IncrementValue")]
        public int IncrementValue;

        [XmlElement("RemoveWhiteSpaceType")]
        public RemoveWhiteSpaceTypeEnum RemoveWhiteSpaceType;

        [XmlElement("LengthField")]
        public int LengthField;

        [XmlElement("AlignmentType")]
        public AlignmentTypeEnum AlignmentType;

        string _dataTypeGuid;
        [XmlIgnore]
        public int CurrentSequencialNumber;
        [XmlIgnore]
        public bool IsAlreadyStartedSequential;
        [XmlIgnore]
        public Dictionary<string, object> CurrentValues;
        [XmlIgnore]
        DataTypeVO _dataType;

        public ValuedElementVO(ElementTypeEnum elementTypeEnum)
            : base(elementTypeEnum)
        {
            CurrentValues = new Dictionary<string, object>();
            AlignmentType = AlignmentTypeEnum.Left;
        }

        /// <summary>
        /// A call made while the flag is already raised returns early. Otherwise the flag is
        /// lowered again on a background task after 2 ms, so a StaticValue assignment made right
        /// after IsStaticValue = false is dropped.
        /// </summary>
        void Block()
        {
            if (_staticBlock)
                return;

            _staticBlock = true;

            Task.Factory.StartNew(() =>
            {
                Thread.Sleep(2);                
                _staticBlock = false;
            });
        }

        [XmlElement("IsStaticValue")]
        public bool IsStaticValue
        {
            // Global and Tag count an empty string as static, so for them only null means none.
            // Other types need a non-empty string: "" is static on a Tag but not elsewhere.
            get => Type is ElementTypeEnum.Global || Type is ElementTypeEnum.Tag ? _staticValue != null : !string.IsNullOrEmpty(_staticValue);
            set
            {
                if (IsSequential || !value)
                {
                    Block();
                    _staticValue = null;
                    return;
                }

                // Turning the flag on seeds a placeholder only when no value exists yet: an empty
                // string for Global and Tag, and a space for other types, which ignore empty
                // strings.
                if (Type is ElementTypeEnum.Global || Type is ElementTypeEnum.Tag) 
                {
                    if (_staticValue == null)
                        StaticValue = string.Empty;
                }
                else
                {
                    if (string.IsNullOrEmpty(_staticValue))
                        StaticValue = " ";
                }
            }
        }

        [XmlElement("StaticValue")]
        public virtual string StaticValue
        {
            get => _staticValue;
            set
            {
                // While the element is blocked or sequential, null is stored, so a sequential
                // element cannot gain a static value.
                _staticValue = _staticBlock || IsSequential ? null : value;

                // Setting IsSequential to false here also resets StartValue and IncrementValue to
                // 1.
                if (IsStaticValue)
                {
                    IsSequential = false;
                    _dataTypeGuid = null;
                }
            }
        }

        [XmlElement("IsSequential")]
        public bool IsSequential
        {
            get => _isSequential;
            set
            {
                _isSequential = value;

                if (_isSequential)
                    _dataTypeGuid = _staticValue = null;
                else
                {
                    // Any assignment of false resets the counter settings, including one made
                    // through StaticValue, DataTypeGuid or SetDataType.
                    StartValue = 1;
                    IncrementValue = 1;
                }
            }
        }

        [XmlElement("DataTypeGuid")]
        public string DataTypeGuid
        {
            get => _dataTypeGuid;
            set
            {
                // The GUID is ignored while the element is sequential or static.
                _dataTypeGuid = IsSequential || IsStaticValue ? null : value;

                if (!string.IsNullOrEmpty(_dataTypeGuid))
                {
                    IsSequential = false;
                    _staticValue = null;
                }
            }
        }

        /// <summary>
        /// Unlike the DataTypeGuid setter, this clears sequential and static state before storing
        /// the GUID; a null or empty argument only clears the GUID.
        /// </summary>
        public void SetDataType(string dataType)
        {
            if (string.IsNullOrEmpty(dataType))
                _dataTypeGuid = null;
            else
            {
                IsSequential = false;
                _staticValue = null;
                _dataTypeGuid = dataType;
            }
        }

        /// <summary>
        /// The first call after Clear returns StartValue, and each later call adds IncrementValue:
        /// start 5 and increment 2 give 5, 7, 9.
        /// </summary>
        public int GetSequentialValue()
        {
            if (IsAlreadyStartedSequential)
                CurrentSequencialNumber += IncrementValue;
            else
            {
                CurrentSequencialNumber = StartValue;
                IsAlreadyStartedSequential = true;
            }

            return CurrentSequencialNumber;
        }

        /// <summary>
        /// The cached object is reused while its GUID still matches ordinally. Otherwise the array
        /// is scanned, and if nothing matches, the earlier cached object is returned unchanged.
        /// </summary>
        public DataTypeVO DataType(DataTypeVO[] dataTypes)
        {
            if (!string.Equals(_dataType?.DataTypeGuid, DataTypeGuid, StringComparison.Ordinal))
                foreach (var dataType in dataTypes)
                {
                    if (!string.Equals(dataType.DataTypeGuid, DataTypeGuid, StringComparison.Ordinal))
                        continue;

                    _dataType = dataType;
                    break;
                }

            return _dataType;
        }

        /// <summary>
        /// Restarts the sequence, so the next GetSequentialValue returns StartValue again.
        /// </summary>
        public override void Clear()
        {
            CurrentValues.Clear();
            IsAlreadyStartedSequential = false;
            base.Clear();
        }

        /// <summary>
        /// The copy gets its own empty value dictionary and no cached data type, so it shares
        /// neither with the original.
        /// </summary>
        public override ElementVO DataCopy()
        {
            var vo = (ValuedElementVO)base.DataCopy();
            vo.CurrentValues = new Dictionary<string, object>();
            vo._dataType = null;

            return vo;
        }

        public Dictionary<string, object> GetCurrentValues() =>
            CurrentValues;

        /// <summary>
        /// Keeps the caller's dictionary itself rather than a copy.
        /// </summary>
        public void SetCurrentValues(Dictionary<string, object> values) =>
            CurrentValues = values;
    }
}
