/*
 * Implements AvalonEdit's IIndentationStrategy. IndentLine reads the run of whitespace at the
 * start of the previous line and writes it over the run of whitespace at the start of the given
 * line. Both members are virtual, so a derived strategy can replace either one.
 */
using System;
using ICSharpCode.AvalonEdit.Document;
using ICSharpCode.AvalonEdit.Indentation;

namespace ObvoNo.Map4Connect.Rule.Editor.Controls.CodeEditor.Indentation
{
    /// <summary>
    /// Copies indentation from the previous line.
    /// </summary>
    public class DefaultIndentationStrategy : IIndentationStrategy
    {
        /// <summary>
        /// 
        /// </summary>
        /// <param name="document"></param>
        /// <param name="line"></param>
        public virtual void IndentLine(TextDocument document, DocumentLine line)
        {
            if (document == null)
            {
                throw new ArgumentNullException("document");
            }
            if (line == null)
            {
                throw new ArgumentNullException("line");
            }

            // The first line of the document has no previous line, so it is left as it is.
            var previousLine = line.PreviousLine;
            if (previousLine != null)
            {
                // GetWhitespaceAfter returns the segment of spaces and tabs that starts at the
                // given offset, so this segment is the previous line's indent.
                var whitespace = TextUtilities.GetWhitespaceAfter(document, previousLine.Offset);
                var indentation = document.GetText(whitespace);

                whitespace = TextUtilities.GetWhitespaceAfter(document, line.Offset);
                // The current line's own leading whitespace is replaced rather than inserted
                // before, so a line that already has an indent does not end up with two.
                document.Replace(whitespace, indentation);
            }
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="document"></param>
        /// <param name="beginLine"></param>
        /// <param name="endLine"></param>
        public virtual void IndentLines(TextDocument document, int beginLine, int endLine)
        {
        }
    }
}
