/*
 * Token strings of a rule text language. They mark literals, local and global variables, and input
 * or target elements, and they supply control keywords, comparison and logical operators,
 * terminators and rule-content markers.
 */
namespace ObvoNo.ConnectUs.Core.Interface.Constant.Rule
{
    public class RuleConstants
    {
        /// <summary>
        /// A char rather than a string, unlike every other member here.
        /// </summary>
        public const char StringValue = '\'';
        public const string NumericValue = "";
        public const string LocalVariable = "#.";
        public const string GlobalVariable = "$.";

        public const string InputElement = "I.";
        public const string TargetElement = "T.";

        public const string If = "if(";
        public const string For = "for(";
        public const string Break = "break;";
        public const string Continue = "continue;";
        public const string Foreach = "foreach(";
        public const string While = "while(";
        public const string Else = "else";
        /// <summary>
        /// Evaluates to "else if(". Else alone is also a prefix of this text, just as "=" is of
        /// "==" and "&gt;" is of "&gt;=".
        /// </summary>
        public const string ElseIf = "else" + " " + "if(";
        public const string Equal = "==";
        public const string NotEqual = "!=";
        public const string Greater = ">";
        public const string Lesser = "<";
        public const string GreaterOrEqual = ">=";
        public const string LesserOrEqual = "<=";
        public const string ReceiveValue = "=";
        public const string EndLineCaracter = ";";
        public const string EndParenthesesCaracter = ")";
        public const string And = "&&";
        public const string Or = "||";

        public const string Begin = "begin";
        public const string End = "end";
        public const string InitialRuleContent = "%beginRuleContent;";
        /// <summary>
        /// Starts with a newline, unlike InitialRuleContent.
        /// </summary>
        public const string EndRuleContent = "\n%endRuleContent;";
        public const string ElementInicializer = "&new&";
        public const string Comment = "//";
        public const string Null = "null";
    }
}
