/*
 * Appends colored log entries to a RichTextBox, running each write through Control.Invoke so it
 * happens on the control's thread. Info lines are black and errors red, both with a timestamp
 * prefix; success lines are green with no prefix. Every entry is followed by a teal dashed
 * separator, and the box then scrolls to the end.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace torrelio.ReInf.Settings.Utility
{
    public class LogInRichTextFactory
    {
        private delegate void DelegateMethod();
        private readonly RichTextBox _richTextBox;

        public LogInRichTextFactory(RichTextBox richText)
        {
            _richTextBox = richText;
        }

        public void LoggingInfo(string message)
        {
            // TimeSpan format g omits trailing zero fractions, so 14:05:09.1230000 prints as
            // 14:05:09.123.
            var infoMessage = $"[INFO][{DateTime.Now.TimeOfDay.ToString("g")}] - {message}";

            // Invoke blocks the calling thread until the write finishes on the control's thread.
            _richTextBox.Invoke(new DelegateMethod(() => WriteLog(infoMessage, Color.Black)));
        }

        public void LoggingError(string message)
        {
            var errorMessage = $"[ERRO][{DateTime.Now.TimeOfDay.ToString("g")}] - {message}";

            _richTextBox.Invoke(new DelegateMethod(() => WriteLog(errorMessage, Color.Red)));
        }

        public void LoggingSuccess(string message)
        {
            _richTextBox.Invoke(new DelegateMethod(() => WriteLog(message, Color.Green)));
        }

        private void WriteLog(string message, Color color)
        {
            _richTextBox.AppendText($"{message} \n", color);
            CreateLine();
            _richTextBox.AppendText("\n");
            _richTextBox.SelectionStart = _richTextBox.Text.Length;
            _richTextBox.ScrollToCaret();
        }

        private void CreateLine()
        {
            var line = "- ";
            // 160 pieces of "- " make a 320-character separator, and the box is redrawn after each
            // piece.
            for (int i = 0; i < 160; i++)
            {
                _richTextBox.AppendText(line, Color.Teal);
                _richTextBox.Refresh();
            };
        }
    }

    public static class RichTextBoxExtension
    {
        /// <summary>
        /// Moves the caret to the end with an empty selection so the appended text takes the color,
        /// then restores ForeColor for text added later.
        /// </summary>
        public static void AppendText(this RichTextBox box, string text, Color color)
        {
            box.SelectionStart = box.TextLength;
            box.SelectionLength = 0;
            box.SelectionColor = color;
            box.AppendText(text);
            box.SelectionColor = box.ForeColor;
        }
    }
}
