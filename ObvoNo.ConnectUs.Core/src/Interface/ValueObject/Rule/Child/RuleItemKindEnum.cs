/*
 * Kinds of item in a rule, numbered 0 to 24 with -1 meaning none: variables, elements, literal
 * values, functions, logical and comparison operators, conditional and loop keywords, block begin
 * and end markers, and Null.
 */
namespace ObvoNo.ConnectUs.Core.Interface.ValueObject.Rule.Child
{
    public enum RuleItemKindEnum
    {
        None = -1,

        LocalVariable = 0,

        GlobalVariable = 1,

        InputElement = 2,

        TargetElement = 3,

        StringValue = 4,

        NumericValue = 5,

        Function = 6,

        And = 7,

        Or = 8,

        ElementInicializer = 9,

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

        For = 21,

        Foreach = 22,
        
        While = 23,

        Null = 24
    }
}
