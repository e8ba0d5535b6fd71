namespace ObvoNo.Map4Connect.Interface.ValueObject.GeneralObjects.Parent
{
    using System;
    using System.Xml.Serialization;

    /// <summary>
    /// The data type vo.
    /// </summary>
    public class DataTypeVO
    {
        #region Public Fields

        /// <summary>
        /// The Id.
        /// </summary>
        [XmlElement("Id")]
        public int Id;

        /// <summary>
        /// The DataTypeGuid.
        /// </summary>
        [XmlElement("DataTypeGuid")]
        public string DataTypeGuid;

        /// <summary>
        /// The Name.
        /// </summary>
        [XmlElement("Name")]
        public string Name;

        /// <summary>
        /// The Description.
        /// </summary>
        [XmlElement("Description")]
        public string Description;

        /// <summary>
        /// The TypeValue.
        /// </summary>
        [XmlElement("TypeValue")]
        public TypeValueEnum TypeValue;

        /// <summary>
        /// The MinimumValue.
        /// </summary>
        [XmlElement("MinimumValue")]
        public long? MinimumValue;

        /// <summary>
        /// The MaximumValue.
        /// </summary>
        [XmlElement("MaximumValue")]
        public long? MaximumValue;

        /// <summary>
        /// The RegexValidate.
        /// </summary>
        [XmlElement("RegexValidate")]
        public string RegexValidate;

        /// <summary>
        /// The MinimumLength.
        /// </summary>
        [XmlElement("MinimumLength")]
        public int? MinimumLength;

        /// <summary>
        /// The MaximumLength.
        /// </summary>
        [XmlElement("MaximumLength")]
        public int? MaximumLength;
        
        /// <summary>
        /// The Delimiter
        /// </summary>
        [XmlElement("Delimiter")]
        public char Delimiter;

        /// <summary>
        /// The DelimitedValue.
        /// </summary>
        [XmlElement("DelimitedValue")]
        public string DelimitedValue;

        /// <summary>
        /// The IsCaseSensitiveValue.
        /// </summary>
        [XmlElement("IsCaseSensitiveValue")]
        public bool IsCaseSensitiveValue;

        /// <summary>
        /// The BooleanResultType.
        /// </summary>
        [XmlElement("BooleanResultTypeEnum")]
        public BooleanResultTypeEnum BooleanResultType;

        /// <summary>
        /// The NumericCharacter.
        /// </summary>
        [XmlElement("NumericCharacter")]
        public char NumericCharacter;

        /// <summary>
        /// The DecimalFirstCount.
        /// </summary>
        [XmlElement("DecimalFirstCount")]
        public int? DecimalFirstCount;

        /// <summary>
        /// The DecimalSecondCount.
        /// </summary>
        [XmlElement("DecimalSecondCount")]
        public int? DecimalSecondCount;

        /// <summary>
        /// The IsToUseDecimalCharacterInMapping.
        /// </summary>
        [XmlElement("IsToUseDecimalCharacterInMapping")]
        public bool IsToUseDecimalCharacterInMapping;

        /// <summary>
        /// The DateTimeFormat.
        /// 
        /// </summary>
        [XmlElement("DateTimeFormat")]
        public string DateTimeFormat;

        /// <summary>
        /// The LastUpdateDate.
        /// 
        /// </summary>
        [XmlElement("LastUpdateDate")]
        public DateTime LastUpdateDate;

        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="DataTypeVO"/> class.
        /// </summary>
        public DataTypeVO()
        {
            // Without these settings, a new data type would get the enum's zero value and false.
            // Both flags are set explicitly so that new types start with these chosen defaults.
            this.BooleanResultType = BooleanResultTypeEnum.Both;
            this.IsToUseDecimalCharacterInMapping = true;
        }

        #endregion
    }
}
