/*
 * Portuguese validation messages shared by the layout parsers, written as composite format strings
 * wherever they contain numbered placeholders.
 */
namespace ObvoNo.ConnectUs.Core.Interface.Constant.Parser
{
    public static class GlobalParserConstants
    {
        public const string InputDocumentIsEmpty = "O documento enviado para processamento está vazio e não será processado";

        public const string ElementTypeNotExists = "O tipo de elemento informado não existe";

        /// <summary>
        /// {0} is the document's character count and {1} the configured limit; {2} to {4} identify
        /// the layout, the last two being its guid and name.
        /// </summary>
        public const string DocumentExcededLimitOfCaracters = "O documento possui: '{0}' caracteres e é maior que: '{1}', configurado para o Layout '{2}' com guid: '{3}' e nome '{4}'";

        /// <summary>
        /// {0} names the choice element, {1} how many of its options were given, and {2} the
        /// options of which only one is allowed.
        /// </summary>
        public const string ChoiceMoreElements = "No elemento Escolha: '{0}', foram informados '{1}' elementos. Deve ser informado apenas um destes: '{2}'";

        public const string ChoiceNothingElement = "O elemento Escolha: '{0}' é requerido, deve ser informado algum destes elementos: '{1}'";

        public const string GroupWithoutOrderNothingElement = "O elemento Grupo sem Ordem: '{0}' é requerido, com isso, pelo menos algum campo deve ser informado";

        /// <summary>
        /// The occurrence messages from here down share one shape: {0} is the element name, {1} the
        /// actual count and {2} the bound. For example, Item seen 0 times with a minimum of 1
        /// yields teve '0' ocorrência(s) ... requerida: '1'.
        /// </summary>
        public const string TagLesserMinimumOccurrences = "O elemento Tag: '{0}', teve '{1}' ocorrência(s), e foi menor que a ocorrência mínima requerida: '{2}'";

        public const string TagGreatherMaxiumOcurrences = "O elemento Tag: '{0}', teve '{1}' ocorrência(s), e foi maior que a ocorrência máxima requerida: '{2}'";

        public const string LineLesserMinimumOccurrences = "O elemento Linha: '{0}', teve '{1}' ocorrência(s), e foi menor que a ocorrência mínima requerida: '{2}'";

        public const string LineGreatherMaximumOccurrences = "O elemento Linha: '{0}', teve '{1}' ocorrência(s), e foi maior que a ocorrência máxima requerida: '{2}'";

        public const string RepeaterGroupLesserMinimumOccurrences = "O elemento Grupo Repetidor: '{0}', teve '{1}' ocorrência(s), e foi menor que a ocorrência mínima requerida: '{2}'";

        public const string RepeaterGroupGreatherMaximumOccurrences = "O elemento Grupo Repetidor: '{0}', teve '{1}' ocorrência(s), e foi maior que a ocorrência máxima requerida: '{2}'";
    }
}
