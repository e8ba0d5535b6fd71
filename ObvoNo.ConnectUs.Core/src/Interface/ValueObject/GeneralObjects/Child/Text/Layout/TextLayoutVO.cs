using System.Xml.Serialization;
using ObvoNo.ConnectUs.Core.Interface.ValueObject.GeneralObjects.Parent;

namespace ObvoNo.ConnectUs.Core.Interface.ValueObject.GeneralObjects.Child.Text.Layout
{
    /// <summary>
    /// Layout de Text que tem a obrigação de criar uma especialização de ElementVO que descreva o texto e sua especificação Sendo as
    /// mais utilizadas são a LineElementVO e a GRouperElementVO
    /// </summary>
    public class TextLayoutVO : LayoutVO
    {
        /// <summary>
        /// Contem o delimitador dos campos
        /// </summary>
        [XmlElement("Delimiter")]
        public char Delimiter;

        /// <summary>
        /// Caracter de escape
        /// </summary>
        [XmlElement("Escape")]
        public char? Escape;

        /// <summary>
        /// Linha que deve haver em cima do layout
        /// </summary>
        [XmlElement("InitializerLine")]
        public string InitializerLine;

        /// <summary>
        /// Linha que deve haver em baixo do layout
        /// </summary>
        [XmlElement("FinisherLine")]
        public string FinisherLine;

        /// <summary>
        /// informa se o texto tem quebras de linha
        /// </summary>
        [XmlElement("WithBreakLines")]
        public bool WithBreakLines;

        /// <summary>
        /// Construtor
        /// </summary>
        public TextLayoutVO()
        {
            // Lines are separated by line breaks unless the layout turns this off. The initializer
            // and finisher lines default to empty text rather than null.
            WithBreakLines = true;
            InitializerLine = string.Empty;
            FinisherLine = string.Empty;
        }
    }
}
