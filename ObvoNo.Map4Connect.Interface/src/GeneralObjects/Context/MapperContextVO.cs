using System;
using System.Collections.Generic;
using ObvoNo.Map4Connect.Interface.ValueObject.GeneralObjects.Child.Global;
using ObvoNo.Map4Connect.Interface.ValueObject.GeneralObjects.Child.Text.Element;

namespace ObvoNo.Map4Connect.Interface.ValueObject.GeneralObjects.Context
{
    /// <summary>
    /// Adds parser state for the input and target sides to the shared context.
    /// </summary>
    public class MapperContextVO : GlobalContextVO, IDisposable
    {
        public Dictionary<string, string> AdjustExtratedValues;

        /// <summary>
        /// Informa se ok O ParserSenderOf estpa dentro de um grupo de texto que contenha a propriedade IgnoreGroup = true para não extrair somente um caracter e sim os caracteres informados
        /// pelo promeiro caracter e os caracteres informados pelo IgnoreGroup.
        /// </summary>
        public bool StayInsideCharacterIgnoreGroup;

        public string CurrentCharacterMapping;
        /// <summary>
        /// Número de caracteres para somente extrair
        /// </summary>
        public int CurrentNumberCharactersOfIgnore;

        public bool IsValidateWithCompleteXPath;
        /// <summary>
        /// Not created by the constructor, so it stays null until the caller assigns it.
        /// </summary>
        public Dictionary<string, List<ElementXPathValueVO>> TargetElements;
        public ParserContextVO InputParserContext;
        public ParserContextVO TargetParserContext;
        public WithChildrenElementVO CurrentWithChildrenElement;
        /// <summary>
        /// Utilizado na componente ParserMapperAdjustDefault para fazer a anélise se será para repetir ou não
        /// o The last extraction value
        /// </summary>
        public LineElementVO PreviousLineElement;

        public MapperContextVO()
        {
            InputParserContext = new ParserContextVO();
            TargetParserContext = new ParserContextVO();
            AdjustExtratedValues = new Dictionary<string, string>();
            IsValidateWithCompleteXPath = true;
        }

        /// <summary>
        /// Hides the base Dispose instead of overriding it, so a call through a GlobalContextVO
        /// reference clears only the base fields. This version does not clear the base fields.
        /// </summary>
        public new void Dispose()
        {
            InputParserContext = null;
            TargetParserContext = null;
            CurrentWithChildrenElement = null;
            PreviousLineElement = null;
            AdjustExtratedValues?.Clear();
            AdjustExtratedValues = null;
            TargetElements?.Clear();
            TargetElements = null;
        }
    }
}
