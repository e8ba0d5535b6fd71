/*
 * Format choices, TXT or XML, each carrying a Description label.
 */
using System.ComponentModel;

namespace torrelio.ReInf.Settings.Utility
{
    public enum FormatType
    {
        [Description("TXT")]
        Txt,

        [Description("XML")]
        Xml
    }
}
