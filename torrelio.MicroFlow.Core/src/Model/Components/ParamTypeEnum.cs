using System.Xml.Serialization;

namespace torrelio.MicroFlow.Model.Components
{
    /// <summary>
    /// Tipos de regra de parametro; o nome de cada membro e o nome da classe que resolve a
    /// regra em torrelio.MicroFlow.Operations.Parameter.
    /// </summary>
    public enum ParamTypeEnum
    {
        [XmlEnum("XPATH")]
        XPath,
        [XmlEnum("XPATH2")]
        XPath2,
        [XmlEnum("VALUETXT")]
        ValueTxt,
        [XmlEnum("SUBSTRING")]
        Substring,
        [XmlEnum("ORIGINALDOCUMENT")]
        OriginalDocument,
        [XmlEnum("STATIC")]
        Static,
        [XmlEnum("BAGPARAMETER")]
        BagParameter,
        [XmlEnum("INPUTPROCESS")]
        InputProcess
    }
}
