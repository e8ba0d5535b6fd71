/*
 * Display names and Portuguese messages for the text parser. They cover the text, delimited and
 * positional layout names, a wrong layout type or text subtype, undefined content, the child
 * element kinds allowed under Choice and groups, bad line initializers and finishers, missing or
 * short fields, and per-line error entries.
 */
namespace ObvoNo.Map4Connect.Interface.Constant.Parser
{
    public static class TextParserConstants
    {
        /// <summary>
        /// Names shown to users for text layouts and their two subtypes.
        /// </summary>
        public const string LayoutTypeName = "Texto";
        public const string LayoutTextDelimitedTypeName = "Texto Delimitado";
        public const string LayoutTextPositionalTypeName = "Texto Posicional";
        public const string LayoutIsNotTextType = "O layout não é do tipo Texto e não será processado";
        public const string ErrorInProcess = "Ocorreu um erro durante o processamento do parser txt. Mensagem: '{0}'";
        public const string InvalidTextType = "O tipo do layout texto informado é inválido, um layout do tipo do Texto pode ser apenas Delimitado ou Posicional";
        public const string IndefinedContent = "Documento com conteúdo não definido: '{0}'";
        public const string ChoiceChildElementType = "O elemento do tipo Escolha, só pode conter elementos do tipo Grupo Sem Ordem e Linha";
        public const string GroupWithOrderChildElementType = "O elemento do tipo Grupo sem Ordem, só pode conter elementos do tipo Campo e Linha";
        public const string InvalidInitializerLine = "Valor do inicializador de linha, da linha: '{0}' inválido. Valor esperado: '{1}'";
        public const string InvalidFinisherLine = "Valor do finalizador de linha, da linha: '{0}' inválido. Valor esperado: '{1}'";
        /// <summary>
        /// '{2}' holds the received value, unlike the initializer and finisher messages, which show
        /// only the expected one.
        /// </summary>
        public const string InvalidInitialValue = "Valor inicial da linha: '{0}' inválido. Valor esperado: '{1}', valor recebido: '{2}'";
        public const string NotFoundInitialValue = "Valor inicial da linha: '{0}' não encontrado. Valor esperado: '{1}'";
        public const string FieldIsRequired = "O campo: '{0}' não foi informado e é requerido";
        public const string FieldLenghtLesser = "O comprimento do campo: '{0}', é de: '{1}' e é menor do que o requerido: '{2}'";
        public const string ErrorLinesFirstMessage = "Linha: '{0}'. Conteúdo: '{1}'";
        /// <summary>
        /// The extra leading '{0}' lets the text built so far, such as an earlier line entry, come
        /// before the next line's entry.
        /// </summary>
        public const string ErrorLinesSecondMessage = "{0}Linha: '{1}'. Conteúdo: '{2}'";
    }
}
