 using System;

using ObvoNo.Map4Connect.Interface.ValueObject.GeneralObjects.WebService;

namespace ObvoNo.Map4Connect.Interface.ValueObject.GeneralObjects.Parent
{
    /// <summary>
    /// Explicit values are part of the contract; None is -1 so the default zero value means Insert,
    /// not "no change".
    /// </summary>
    public enum TypeChangeEnum
    {
        None = -1, 
        Insert = 0,
        Update = 1,
        Delete = 2
    }


    /// <summary>
    /// No explicit values, so members are numbered by position; inserting or reordering shifts
    /// every stored number.
    /// </summary>
    public enum TypeValueEnum
    {
        String,
        Integer,
        DateTime,
        Boolean,
        Regex,
        Enumeration,
        Decimal,
        // Older names of the members above (same values), for callers written against them.
        Numeric = Integer,
        Bool = Boolean
    }

    /// <summary>
    /// Define if is a parent layout or collection of inner element inside parent(port, rule, element perfil)
    /// </summary>
    public enum ElementTypeEnum
    {
        /// <summary>
        /// Attribute applies only to XPath layouts. Members are numbered by position, so append new
        /// kinds before None.
        /// </summary>
        Attribute, //Xpath only
        Choice,
        Query,
        Column,
        CommandExecution,
        GroupTag,
        GroupWithoutOrder,
        Tag,
        Line,
        Field,
        Sequence,
        CharacterIgnoreGroup,
        LinkMapping,
        Rule,
        XPathLinkMapping,
        StaticValueMapping,
        RepeaterGroup,
        // Kinds that callers use and that had no member.
        Group,
        UnboundedGroup,
        OptionalUnboundedGroup,
        Container,
        Node,
        NodeExpression,
        None,
        // Older names of the members above (same values), for callers written against them.
        Atributo = Attribute,
        Escolha = Choice,
        ChoiceElement = Choice,
        Grupo = GroupTag,
        GrupoSemOrdem = GroupWithoutOrder,
        GroupWithoutOrderElement = GroupWithoutOrder,
        Sequencia = Sequence,
        LineElement = Line,
        Text = Line,
        FieldElement = Field,
        Value = Field,
        CharacterIgnoreGroupElement = CharacterIgnoreGroup,
        RepeaterGroupElement = RepeaterGroup
    }

    /// <summary>
    /// Define kind of file to process by middleware
    /// </summary>
    public enum LayoutTypeEnum
    {
        /// <summary>
        /// Numbered by position from Xml at zero; reordering changes any persisted layout type
        /// value.
        /// </summary>
        Xml,
        TextDelimited,
        TextPositional,
        SmartDbOutput,
        SmartDbInput,
        Json,
        // Older names of the members above (same values), for callers written against them.
        XMLSchema = Xml,
        Delimited = TextDelimited,
        DelimitedText = TextDelimited,
        Txt = TextDelimited,
        Fixed = TextDelimited,
        Positional = TextPositional,
        PositionalText = TextPositional,
        Sequential = TextPositional
    }
}
