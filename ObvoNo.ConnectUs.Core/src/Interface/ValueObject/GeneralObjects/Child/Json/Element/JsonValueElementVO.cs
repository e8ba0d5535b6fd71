/*
 * A JSON value element takes its content from one of three sources: a running sequence number, a
 * fixed static value, or a data type looked up by guid. The setters keep these mostly exclusive.
 * Turning on the sequence clears the static value, and a non-empty static value turns the sequence
 * off and resets its start and step to 1. A data type guid is dropped while either of the others
 * is active, and otherwise clears both. SequentialValue hands out the next number each time it is
 * read.
 */
using System;
using System.Linq;
using System.Xml.Serialization;
using ObvoNo.ConnectUs.Core.Interface.ValueObject.GeneralObjects.Child.Global;
using ObvoNo.ConnectUs.Core.Interface.ValueObject.GeneralObjects.Parent;

namespace ObvoNo.ConnectUs.Core.Interface.ValueObject.GeneralObjects.Child.Json.Element
{
    public class JsonValueElementVO : JsonElementVO, ITypedValue, IValues
    {
        private bool _isSequential;
        [XmlElement("IsSequential")]
        public bool IsSequential
        {
            get { return _isSequential; }
            set
            {
                _isSequential = value;
                if (_isSequential)
                {
                    _staticValue = string.Empty;
                }
            }
        }

        private int _sequentialStart;
        [XmlElement("SequentialIncrement")]
        public int SequentialIncrement { get; set; }

        [XmlElement("SequentialStart")]
        public int SequentialStart
        {
            get { return _sequentialStart; }
            set
            {
                _sequentialStart = value;
                // Setting the start also restarts the counter, so the next SequentialValue read
                // returns this value.
                _sequentialValue = _sequentialStart;
            }
        }

        private string _staticValue;
        [XmlElement("StaticValue")]
        public string StaticValue
        {
            get { return _staticValue; }
            set
            {
                _staticValue = value;
                if (IsStaticValue)
                {
                    IsSequential = false;
                    SequentialStart = 1;
                    SequentialIncrement = 1;
                }
            }
        }

        [XmlElement("IsCaseSensitiveStaticValue")]
        public bool IsCaseSensitiveStaticValue;

        private string _dataTypeGuid;
        [XmlElement("DataTypeGuid")]
        public string DataTypeGuid
        {
            get { return _dataTypeGuid; }
            set
            {
                // While a sequence or a static value is active the guid is discarded: with
                // IsSequential true, setting any guid leaves null.
                _dataTypeGuid = (IsSequential || IsStaticValue) ? null : value;
                if (!string.IsNullOrEmpty(_dataTypeGuid))
                {
                    IsSequential = false;
                    _staticValue = null;
                }
            }
        }

        public void SetDataType(string dataType)
        {
            if (string.IsNullOrEmpty(dataType))
            {
                DataTypeGuid = null;
                return;
            }
            // Clearing both sources first lets the DataTypeGuid setter keep the new guid instead
            // of discarding it.
            IsSequential = false;
            _staticValue = null;
            DataTypeGuid = dataType;
        }

        [XmlIgnore]
        public bool IsStaticValue => !string.IsNullOrEmpty(StaticValue);

        private int _sequentialValue;

        [XmlIgnore]
        public int SequentialValue
        {
            get
            {
                int r = _sequentialValue;
                // Each read advances the counter: with start 5 and increment 2, reads give 5, 7
                // and 9.
                _sequentialValue += SequentialIncrement;
                return r;
            }
        }

        private DataTypeVO _dataType;
        /// <summary>
        /// The result is cached until DataTypeGuid changes, so a different types array passed later
        /// is ignored. When nothing matches, null is not cached and the lookup runs again next time.
        /// </summary>
        public DataTypeVO DataType(DataTypeVO[] types)
        {
            if (_dataType != null && string.Equals(_dataType.DataTypeGuid, DataTypeGuid, StringComparison.Ordinal))
            {
                return _dataType;
            }

            _dataType = types.FirstOrDefault(x => x.DataTypeGuid.Equals(DataTypeGuid, StringComparison.Ordinal));

            return _dataType;
        }

        public override bool WithOccurrence()
        {
            // This is the same test GetProperties uses to emit an array. For example, bounds 0 and
            // 1 give false, while 0 and 3 give true.
            return MaximumOccurrence > 1 || MinimalOccurrence > 1;
        }

        public override ElementVO DataCopy()
        {
            JsonValueElementVO jvo = (JsonValueElementVO)base.DataCopy();

            // The copy starts with an empty data type cache and counter, like the other copies.
            jvo._dataType = null;
            jvo._sequentialValue = 0;

            return jvo;
        }

        public JsonValueElementVO() : base(ElementTypeEnum.JsonValue)
        {

        }
    }
}
