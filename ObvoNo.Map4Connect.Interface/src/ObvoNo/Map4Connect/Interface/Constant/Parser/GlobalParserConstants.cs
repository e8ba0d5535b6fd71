/*
 * Portuguese parser messages shared across layout types: empty input, unknown element type, a
 * document over its character limit, Choice and unordered-group violations, and tag or line
 * occurrence counts outside their bounds.
 */
namespace ObvoNo.Map4Connect.Interface.Constant.Parser
{
    public static class GlobalParserConstants
    {
        public const string InputDocumentIsEmpty = "O documento enviado para processamento está vazio e não será processado";
        public const string ElementTypeNotExists = "O tipo de elemento informado não existe";
        /// <summary>
        /// Five slots: the document's character count, the configured limit, then three details
        /// identifying the layout, ending with its guid and name.
        /// </summary>
        public const string DocumentExcededLimitOfCaracters = "O documento possui: '{0}' caracters e é maior que: '{1}', configurado para o Layout '{2}' com guid: '{3}' e nome '{4}'";
        public const string ChoiceMoreElements = "No elemento Choice: '{0}', foram informados '{1}' elementos. Deve ser informado apenas um destes: '{2}'";
        public const string ChoiceNothingElement = "O elemento Choice: '{0}' é requerido, deve ser informado algum destes elementos: '{1}'";
        public const string GroupWithoutOrderNothingElement = "O elemento Grupo sem Ordem: '{0}' é requerido, com isso pelo menos algum campo deve ser informado";

        /// <summary>
        /// Occurrence templates take the element name, the counted occurrences and the bound that
        /// was broken, so a tag seen 0 times with a minimum of 1 puts 0 in '{1}' and 1 in '{2}'.
        /// </summary>
        public const string TagLesserMinimumOccurrences = "O elemento Tag: '{0}', teve '{1}' ocorrência(s), e foi menor que a ocorrência mínima requerida: '{2}'";
        public const string TagGreatherMaxiumOcurrences = "O elemento Tag: '{0}', teve '{1}' ocorrência(s), e foi maior que a ocorrência máxima requerida: '{2}'";
        public const string LineLesserMinimumOccurrences = "O elemento Linha: '{0}', teve '{1}' ocorrência(s), e foi menor que a ocorrência mínima requerida: '{2}'";
        public const string LineGreatherMaximumOccurrences = "O elemento Linha: '{0}', teve '{1}' ocorrência(s), e foi maior que a ocorrência máxima requerida: '{2}'";
    }
}
