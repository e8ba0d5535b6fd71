/*
 * Holds a data type's validation and formatting settings as XML-serializable public fields, and
 * builds a cached number formatter for decimal types from those fields. The formatter is created
 * on first read and then kept. CopyValues therefore clears the target's cached formatter, so the
 * next read rebuilds it from the copied settings.
 */
using System;
using System.Globalization;
using System.Xml.Serialization;

namespace ObvoNo.ConnectUs.Core.Interface.ValueObject.GeneralObjects.Parent
{
    /// <summary>
    /// Tipo de dado.
    /// </summary>
    public class DataTypeVO
    {
        /// <summary>
        /// Id.
        /// </summary>
        [XmlElement("Id")]
        public Int32 Id;

        /// <summary>
        /// DataTypeGuid.
        /// </summary>
        [XmlElement("DataTypeGuid")]
        public String DataTypeGuid;

        /// <summary>
        /// Name.
        /// </summary>
        [XmlElement("Name")]
        public String Name;

        /// <summary>
        /// Description.
        /// </summary>
        [XmlElement("Description")]
        public String Description;

        /// <summary>
        /// TypeValue.
        /// </summary>
        [XmlElement("TypeValue")]
        public TypeValueEnum TypeValue;

        /// <summary>
        /// MinimumValue.
        /// </summary>
        [XmlElement("MinimumValue")]
        public Int64? MinimumValue;

        /// <summary>
        /// MaximumValue.
        /// </summary>
        [XmlElement("MaximumValue")]
        public Int64? MaximumValue;

        /// <summary>
        /// RegexValidate.
        /// </summary>
        [XmlElement("RegexValidate")]
        public String RegexValidate;

        /// <summary>
        /// MinimumLength.
        /// </summary>
        [XmlElement("MinimumLength")]
        public Int32? MinimumLength;

        /// <summary>
        /// MaximumLength.
        /// </summary>
        [XmlElement("MaximumLength")]
        public Int32? MaximumLength;

        /// <summary>
        /// Delimiter.
        /// </summary>
        [XmlElement("Delimiter")]
        public Char Delimiter; 

        /// <summary>
        /// DelimitedValue.
        /// </summary>
        [XmlElement("DelimitedValue")]
        public String DelimitedValue; 

        /// <summary>
        /// IsCaseSensitiveValue.
        /// </summary>
        [XmlElement("IsCaseSensitiveValue")]
        public Boolean IsCaseSensitiveValue; 

        /// <summary>
        /// BooleanResultTypeEnum.
        /// </summary>
        [XmlElement("BooleanResultTypeEnum")]
        public BooleanResultTypeEnum BooleanResultType;

        /// <summary>
        /// NumericCharacter.
        /// </summary>
        [XmlElement("NumericCharacter")]
        public Char NumericCharacter;

        /// <summary>
        /// DecimalFirstCount.
        /// </summary>
        [XmlElement("DecimalFirstCount")]
        public Int32? DecimalFirstCount;

        /// <summary>
        /// DecimalSecondCount.
        /// </summary>
        [XmlElement("DecimalSecondCount")]
        public Int32? DecimalSecondCount; 

        /// <summary>
        /// DateTimeFormat.
        /// </summary>
        [XmlElement("DateTimeFormat")]
        public String DateTimeFormat;

        /// <summary>
        /// LastUpdateDate.
        /// </summary>
        [XmlElement("LastUpdateDate")]
        public DateTime LastUpdateDate;

        /// <summary>
        /// _numberFormatInfo.
        /// </summary>
        [XmlIgnore]
        private NumberFormatInfo _numberFormatInfo;

        /// <summary>
        /// Inicia uma nova instância da classe <see cref="DataTypeVO" />.
        /// </summary>
        public DataTypeVO()
        {
            // Without this, BooleanResultType would hold the enum's zero value. XmlSerializer runs
            // this constructor first, so a document without a BooleanResultTypeEnum element also
            // ends up with Both.
            BooleanResultType = BooleanResultTypeEnum.Both;
        }

        /// <summary>
        /// Formatador de número.
        /// </summary>
        [XmlIgnore]
        public NumberFormatInfo NumberFormatInfo
        {
            get
            {
                // Only decimal types get a formatter; for any other TypeValue the getter returns
                // null. Once built, the formatter is not rebuilt when NumericCharacter or
                // DecimalSecondCount change later, only after the cache is cleared as CopyValues
                // does.
                if (_numberFormatInfo == null && TypeValue == TypeValueEnum.Decimal)
                {
                    // The separator comes from NumericCharacter, grouping is switched off, and
                    // DecimalSecondCount (or 0 when null) sets the default digit count. With ','
                    // and 2, a format such as N renders 1234.5 as 1234,50.
                    _numberFormatInfo = new NumberFormatInfo
                    {
                        NumberDecimalSeparator = NumericCharacter.ToString(),
                        NumberGroupSeparator = string.Empty,
                        NumberDecimalDigits = DecimalSecondCount ?? 0
                    };
                }

                return _numberFormatInfo;
            }
        }

        /// <summary>
        /// Copia os valores da fonte para o alvo.
        /// </summary>
        /// <param name="source">Fonte.</param>
        /// <param name="target">Alvo.</param>
        public static void CopyValues(DataTypeVO source, DataTypeVO target)
        {
            // Each serialized field is copied onto the existing target instead of replacing the
            // reference, so code already holding target sees the new settings. Both arguments must
            // be non-null, or the first field access throws.
            target.BooleanResultType = source.BooleanResultType;
            target.DataTypeGuid = source.DataTypeGuid;
            target.DateTimeFormat = source.DateTimeFormat;
            target.DecimalFirstCount = source.DecimalFirstCount;
            target.DecimalSecondCount = source.DecimalSecondCount;
            target.DelimitedValue = source.DelimitedValue;
            target.Delimiter = source.Delimiter;
            target.Description = source.Description;
            target.Id = source.Id;
            target.IsCaseSensitiveValue = source.IsCaseSensitiveValue;
            target.LastUpdateDate = source.LastUpdateDate;
            target.MaximumLength = source.MaximumLength;
            target.MaximumValue = source.MaximumValue;
            target.MinimumLength = source.MinimumLength;
            target.MinimumValue = source.MinimumValue;
            target.Name = source.Name;
            target.NumericCharacter = source.NumericCharacter;
            target.RegexValidate = source.RegexValidate;
            target.TypeValue = source.TypeValue;
            // The target's cached formatter may still reflect its old TypeValue, NumericCharacter
            // or DecimalSecondCount. It is dropped so that the next NumberFormatInfo read rebuilds
            // it lazily.
            target._numberFormatInfo = null;
        }
    }
}
