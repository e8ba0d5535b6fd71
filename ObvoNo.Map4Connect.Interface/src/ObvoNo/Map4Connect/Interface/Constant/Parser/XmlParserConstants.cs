/*
 * Markup delimiters, names and Portuguese messages for the XML parser. They cover the layout type
 * name, a wrong layout type, processing errors, declaration rules, required attributes and tags,
 * closing tags, allowed Choice children, group tag occurrence bounds and invalid content.
 */
namespace ObvoNo.Map4Connect.Interface.Constant.Parser
{
    public static class XmlParserConstants
    {
        public const string LayoutTypeName = "Xml";
        public const string LayoutIsNotXmlType = "O layout não é do tipo Xml e não será processado";
        public const string ErrorInProcess = "Ocorreu um erro durante o processamento do parser xml. Mensagem: '{0}'";
        /// <summary>
        /// Start and end markers of CDATA sections and comments as they appear in XML text.
        /// </summary>
        public const string InitalCData = "<![CDATA[";
        public const string EndCData = "]]>";
        public const string InitialComment = "<!--";
        public const string EndComment = "-->";
        public const string InvalidDeclarationType = "O tipo de declaração informado não é válido";
        /// <summary>
        /// Opening and closing markers of the XML declaration, followed by a declaration written
        /// with no attributes.
        /// </summary>
        public const string InitialDeclarationXml = "<?xml";
        public const string EndDeclarationXml = "?>";
        public const string DeclationXmlWithoutAttributes = "<?xml?>";
        /// <summary>
        /// Holds '&gt;', the character that ends a start tag.
        /// </summary>
        public const string OpenTag = ">";
        public const string LayoutWithDeclarationXml = "O layout está configurado para possuir declaração Xml";
        public const string LayoutWithoutDeclationXml = "O layout está configurado para não possuir declaração Xml";
        public const string ClosingAttributeIsRequired = "Fechamento do atributo: '{0}' requerido";
        public const string AttributeIsRequerid = "O atributo: '{0}' não foi informado e é requerido";
        public const string ChoiceChildElementType = "O elemento do tipo Choice, só pode conter elementos do tipo Tag, Atributo, Tag Grupo e Grupo Sem Ordem";
        public const string GroupTagLesserMinimumOccurrence = "O elemento Tag Grupo: '{0}', teve '{1}' ocorrência(s), e foi menor que a ocorrência mínima requerida: '{2}'";
        public const string GroupTagGreatherMaximumOccurrence = "O elemento tagGrupo: '{0}', teve '{1}' ocorrência(s), e foi maior que a ocorrência máxima requerida: '{2}'";
        public const string ClosingTagIsRequerid = "Fechamento da tag: '{0}' requerido";
        public const string TagIsRequerid = "A tag: '{0}' não foi encontrada e é requerida";
        public const string InvalidContent = "Conteúdo inválido: '{0}'";
        public const string GroupTagNameWithError = "A tag Grupo: '{0}', possui conteúdo inválido";
        /// <summary>
        /// Namespace-related names: the xmlns attribute and the xsi prefix, with and without its
        /// colon.
        /// </summary>
        public const string Xmlns = "xmlns";
        public const string Xsi = "xsi";
        public const string XsiTwoPoints = "xsi:";
    }
}
