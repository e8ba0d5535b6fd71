/*
 * Registry that maps each SnippetEnum value to the snippet object implementing it. Lookups return
 * the shared instance that this SnippetInfo built in its constructor.
 */
using System.Windows;
using ObvoNo.Map4Connect.Rule.Editor.Controls.CodeEditor.Indentation;
using ICSharpCode.AvalonEdit;
using ICSharpCode.AvalonEdit.Document;
using ICSharpCode.AvalonEdit.Snippets;
using System.Collections.Generic;
using System.ComponentModel;

namespace ObvoNo.Map4Connect.Rule.Editor.Controls.CodeEditor.CodeSnippets
{

	public class SnippetInfo{
        /// <summary>
        /// All six SnippetEnum members have an entry, so every defined enum value resolves.
        /// </summary>
        private IDictionary<SnippetEnum, ICustomSnippet> SnippetInformation { get; set; }

        public SnippetInfo() {
            SnippetInformation = new Dictionary<SnippetEnum, ICustomSnippet>{
                    {SnippetEnum.GlobalVariable, new GlobalVariable()},
                    {SnippetEnum.LocalVariable, new LocalVariable()},
                    {SnippetEnum.If, new IfCommand()},
                    {SnippetEnum.IfElse, new IfElseCommand()},
                    {SnippetEnum.Else, new ElseCommand()},
                    {SnippetEnum.New, new OperatorInitializer()}
            };
		}

        /// <summary>
        /// Uses the dictionary indexer, so a value outside the six mapped members, such as an
        /// integer cast to SnippetEnum, throws KeyNotFoundException instead of returning null.
        /// </summary>
        public ICustomSnippet GetSnippetInfo(SnippetEnum snippetEnum) {
            return SnippetInformation[snippetEnum];
        }
	}
}
