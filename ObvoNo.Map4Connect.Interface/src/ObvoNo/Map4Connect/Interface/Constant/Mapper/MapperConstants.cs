/*
 * Portuguese messages for the mapping step. They cover a mapping skipped after input parsing
 * fails, input that is not valid XML, success, missing input or output layouts, exceptions during
 * mapping or XPath mapping, empty link values that are not allowed, and an empty transformed
 * result. The templates with '{0}' or '{1}' are filled by string.Format.
 */
namespace ObvoNo.Map4Connect.Interface.Constant.Mapper
{
    public static class MapperConstants
    {
        public const string ErrorInParserInputNotExecuteMapper = "Devido ao documento de entrada não passar no parseamento do documento de entrada, o mapeamento não será executado";
        public const string InvalidDocument = "O arquivo enviado para mapeamento não é um xml válido";
        public const string MappingWithSuccess = "Mapeamento realizado com sucesso";
        public const string InvalidMapper = "Mapeamento Inválido, é necessário possuir um layout de entrada e saída";
        public const string InvalidXPathMapper = "Mapeamento Inválido, é nescessário possuir um layout de saída";
        public const string ErrorInMapper = "Ocorreu um erro durante o processamento do mapeamento. Mensagem: '{0}'";
        public const string ErrorInXPathMapper = "Ocorreu um erro durante o processamento do mapeamento via XPath. Mensagem: '{0}'";
        /// <summary>
        /// {0} takes the element and {1} the occurrence whose linked value was empty; the XPath
        /// variant below uses the same slots.
        /// </summary>
        public const string EmptyValueInLinkMappingNotAllow = "O link de mapeamento vinculado ao elemento: '{0}', na ocorrência: '{1}' está vazio e foi configurado para não aceitar valores vazio, documento inválido";
        public const string EmptyValueInXPathLinkMappingNotAllow = "O link via XPath de mapeamento vinculado ao elemento: '{0}', na ocorrência: '{1}' está vazio e foi configurado para não aceitar valores vazio, documento inválido";
        public const string ResultTransformationEmptyValue = "O resultado do documento transformado é vazio";
    }
}
