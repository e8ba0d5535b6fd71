using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using ObvoNo.ConnectUs.Core.Interface.ValueObject.GeneralObjects.Child.Global;
using ObvoNo.ConnectUs.Core.Interface.ValueObject.GeneralObjects.Parent;

namespace ObvoNo.ConnectUs.Core.Interface.ValueObject.GeneralObjects.Child.Text.Element
{
    /// <summary>
    /// o elemento com occorrencia, que não tem nome, na pratica é uma pasta que pode ter elementos dentro
    /// </summary>
    public class LineElementVO : ParentOccurrenceVO, IValues
    {
        #region PUBLIC FIELDS

        /// <summary>
        /// Valor inicial do texto da linha
        /// </summary>
        [XmlElement("InitialValue")]
        public string InitialValue;

        /// <summary>
        /// Se não houver a propriedade "IsToValidateLengthCharacters" ativa vai validar se o tamanho dos caracteres da linha e 
        /// se for menor retorna um Valor de erro
        /// </summary>
        [XmlElement("IsToValidateLengthCharacters")]
        public bool IsToValidateLengthCharacters;

        /// <summary>
        /// Se não houver a propriedade "ValidateFieldLesserLength" ativa vai validar se campos e se for menor retorna um Valor de erro
        /// </summary>
        [XmlElement("IsToValidateFieldLesserLength")]
        public bool IsToValidateFieldLesserLength;

        /// <summary>
        /// Identifica se esse group é repetido posicionalmente no Grouper
        /// </summary>
        [XmlElement("IsPositionalGroupRepetition")]
        public bool IsPositionalGroupRepetition;

        /// <summary>
        /// Identifica se os filhos com valor inicial devem ser comparados para definir se a linha sera buscada
        /// </summary>
        [XmlElement("CompareInitialValueOfChildLines")]
        public bool IsCompareInitialValueOfChildLines;

        /// <summary>
        /// Indica se deve verificar se as linhas obrigatórias filha foram todas encontradas antes de retornar que esta linha
        /// se adequa ao padrão de parser
        /// </summary>
        [XmlElement("IsVerifyChildRequiredLineNumbers")]
        public bool IsVerifyChildRequiredLineNumbers;

        /// <summary>
        /// Quantidade de linhas filhas obrigatórias no LineElementVO
        /// </summary>
        [XmlIgnore]
        public int NumberOfRequiredChildsLine;



        /// <summary>
        /// Informa que não deve realizar o parse do layout no texto gerado
        /// </summary>
        [XmlElement("NotRealizeParser")]
        public bool NotRealizeParser;

        /// <summary>
        /// Valores atuais encontrados no parser
        /// </summary>
        [XmlIgnore]
        public Dictionary<string, object> CurrentValues;

        /// <summary>
        /// Quantidade de campos no linha, 
        /// </summary>
        /// <remarks>
        /// Não é serializado
        /// 
        /// poder pode ser utilizado para otimização de performance em Text Line quando quer validar o tamanho 
        /// minimo da linha, e que o element processado pelo parser(renderização) já  possua esta informação e
        /// possa ser utilizado por ele
        /// </remarks>
        [XmlIgnore]
        public int NumberOfFields;

        /// <summary>
        /// Informa se deve marcar o NextCurrentNode como true se o flagStopImmeditely estiver true 
        /// na chamada do método FindNextNodeMethod
        /// </summary>
        [XmlIgnore]
        public bool NotSetNotNextCurrentNodeNumber;

        /// <summary>
        /// Informa se deve criar o LineVO ao parsear o texto
        /// </summary>
        [XmlIgnore]
        public bool CreateOnlyChildren;

        #endregion

        #region Constructors

        /// <summary>
        /// construtor que incializa a TagVO
        /// </summary>
        public LineElementVO() : base(ElementTypeEnum.Line)
        {
            // Both length checks are on unless the layout turns them off.
            IsToValidateLengthCharacters = true;
            IsToValidateFieldLesserLength = true;
            IsPositionalGroupRepetition = false;
            NotRealizeParser = false;
            CurrentValues = new Dictionary<string, object>();
            // -1 means not counted yet. Clear sets the real count.
            NumberOfFields = -1;
            NotSetNotNextCurrentNodeNumber = false;
        }

        #endregion

        #region METHODS

        /// <summary>
        /// Limpa os valores da busca
        /// </summary>
        public override void Clear()
        {
            // Counted before base.Clear, and it counts every ValuedElementVO child, not only
            // Field. With 3 fields and 1 grouper child that is not valued, the count is 3.
            NumberOfFields = Elements.Count(x => x is ValuedElementVO);
            base.Clear();
            // Emptied in place, as in GroupTag. The dictionary reference is kept.
            CurrentValues.Clear();
        }

        /// <summary>
        /// Realiza uma copia profunda do DataElement
        /// </summary>
        /// <returns></returns>
        public override ElementVO DataCopy()
        {
            // Gives the copy a fresh dictionary so the parsed values of the source are not shared.
            var val = ((LineElementVO)base.DataCopy());
            val.CurrentValues = new Dictionary<string, object>();
            return val;
        }

        #endregion

        #region IChildValues


        /// <summary>
        /// In a line the fields come first. With 4 fields, a grouper asked at index 0 goes to 4,
        /// and a field asked at index 9 goes to 4.
        /// </summary>
        public override int InsertChild(ElementVO element, int index)
        {
            var countFields = Elements.Count(x => x.Type == ElementTypeEnum.Field);
            if (element.Type == ElementTypeEnum.Field)
                index = index > countFields ? countFields : index;
            else
                index = index < countFields ? countFields : index;

            element.Insert(index, this);

            return index;
        }

        public Dictionary<string, object> GetCurrentValues() => CurrentValues;

        public void SetCurrentValues(Dictionary<string, object> values) => CurrentValues = values;

        public override bool WithOccurrence() => true;
        #endregion
    }
}
