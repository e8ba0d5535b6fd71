using System;
using System.Collections.Generic;
using System.Text;

namespace ObvoNo.Map4Connect.Interface.ValueObject.Rule.Child
{
    /// <summary>
    /// Define conditional operator enumerator
    /// </summary>
    public enum RuleConditionalOperatorEnum
    {
        /// <summary>
        /// Numbered by position; these values differ from If, ElseIf and Else in RuleItemKindEnum.
        /// </summary>
        If,
        Else,
        ElseIf
    }

    /// <summary>
    /// Enumerator define which type the object does refers. e.g. value of inputElement, value of TargetElement, value of library function, stringValue...
    /// </summary>
    public enum RuleItemKindEnum
    {
        /// <summary>
        /// Explicit values; None is -1 so the default zero is LocalVariable. Trailing comments show
        /// the token each kind stands for in rule text.
        /// </summary>
        None = -1,
        LocalVariable = 0, //Variable Name
        GlobalVariable = 1, //Variable Name
        InputElement = 2,
        TargetElement = 3,
        StringValue = 4, //"+value+"
        NumericValue = 5, //+value+
        Function = 6, //Name of Library Function
        And = 7, //&
        Or = 8, //|
        ElementInicializer = 9, //{
        /// <summary>
        /// These values (10 to 12) are not interchangeable with RuleConditionalOperatorEnum, where
        /// If is 0.
        /// </summary>
        If = 10,
        ElseIf = 11,
        Else = 12,
        Equal = 13,
        NotEqual = 14,
        Greater = 15,
        Lesser = 16,
        GreaterOrEqual = 17,
        LesserOrEqual = 18,
        Begin = 19,
        End = 20,
        // Kinds that callers use and that have no member above.
        RemoveInstance,
        // Older names of the members above (same values), for callers written against them.
        ReceiverElement = LocalVariable,
        XpathElement = GlobalVariable,
        ExtendsElement = InputElement,
        TranslationElement = TargetElement,
        IsOnlyText = StringValue,
        IsOnlyNumeric = NumericValue,
        AndOperator = And,
        OrOperator = Or,
        EqualOperator = Equal,
        NotEqualOperator = NotEqual,
        GreaterThanOperator = Greater,
        LessThanOperator = Lesser,
        GreaterThanOrEqualOperator = GreaterOrEqual,
        LessThanOrEqualOperator = LesserOrEqual
    }

    /// <summary>
    /// Define the type of content which is defined on port script, used to convert type to return an object
    /// </summary>
    public enum TypeEnum
    {
        /// <summary>
        /// Numbered by position; Null is last, so the default zero value means String.
        /// </summary>
        String,
        Object,
        Boolean,
        Char,
        ByteArray,
        Int16,
        UInt16,
        Int32,
        UInt32,
        Int64,
        UInt64,
        Double,
        Decimal,
        DateTime,
        Dictionary,
        StringBuilder,
        List,
        Message,
        Guid,
        Null,
        // Older names of the members above (same values), for callers written against them.
        STRING = String,
        trtString = String,
        StringToConvert = String,
        Any = Object,
        CapturedValue = Object,
        BOOLEAN = Boolean,
        Bool = Boolean,
        trtBool = Boolean,
        CHARACTER = Char,
        INTEGER = Int32,
        Int = Int32,
        Numeric = Decimal,
        Date = DateTime,
        DATE = DateTime,
        Time = DateTime,
        StringBuilderReference = StringBuilder,
        Array = List,
        ObjectList = List,
        StringList = List,
        DocumentMessageError = Message,
        Void = Null
    }
}
