/*
 * Display names and Portuguese messages for the text parser, which handles delimited and
 * positional text layouts.
 */
namespace ObvoNo.ConnectUs.Core.Interface.Constant.Parser
{
    public static class TextParserConstants
    {
        /// <summary>
        /// Display names for the generic text kind and for its delimited and positional variants.
        /// </summary>
        public const string LayoutTypeName = "Texto";

        public const string LayoutTextDelimitedTypeName = "Texto Delimitado";

        public const string LayoutTextPositionalTypeName = "Texto Posicional";

        public const string LayoutIsNotTextType = "O layout não é do tipo Texto e não será processado";

        public const string ErrorInProcess = "Ocorreu uma falha durante o processamento do parser TXT. Mensagem: '{0}'";

        public const string InvalidTextType = "O tipo do layout texto informado é inválido, um layout do tipo do Texto pode ser apenas Delimitado ou Posicional";

        /// <summary>
        /// {0} receives the undefined content.
        /// </summary>
        public const string IndefinedContent = "Documento com conteúdo não definido: {0}";

        public const string ChoiceChildElementType = "O elemento do tipo Escolha, só pode conter elementos do tipo Grupo Sem Ordem e Linha";

        public const string GroupWithOrderChildElementType = "O elemento do tipo Grupo sem Ordem, só pode conter elementos do tipo Campo e Linha";

        /// <summary>
        /// {0} is the line and {1} the expected initializer value; InvalidFinisherLine and
        /// NotFoundInitialValue take the same pair.
        /// </summary>
        public const string InvalidInitializerLine = "Valor do inicializador de linha, da linha: '{0}' inválido. Valor esperado: '{1}'";

        public const string InvalidFinisherLine = "Valor do finalizador de linha, da linha: '{0}' inválido. Valor esperado: '{1}'";

        public const string NotFoundInitialValue = "Valor inicial da linha: '{0}' não encontrado. Valor esperado: '{1}'";

        public const string FieldIsRequired = "O campo: '{0}' não foi informado e é requerido";

        /// <summary>
        /// {0} is the field name, {1} its actual length and {2} the bound; a 3-character field with
        /// a minimum of 5 formats as é de: '3' e é menor do que o requerido: '5'.
        /// </summary>
        public const string FieldLenghtLesser = "O comprimento do campo: '{0}', é de: '{1}' e é menor do que o requerido: '{2}'";

        public const string FieldLenghtLarger = "O comprimento do campo: '{0}', é de: '{1}' e é maior do que o configurado: '{2}'";

        /// <summary>
        /// {0} receives the line and {1} its content.
        /// </summary>
        public const string ErrorLinesFirstMessage = "Linha: '{0}'. Conteúdo: '{1}'";
    }
}
