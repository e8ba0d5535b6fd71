/*
 * Helpers for listing a directory's files by search pattern or by excluded extension, for
 * appending coloured text to a RichTextBox, and for comparing objects by reference identity.
 */
namespace ObvoNo.ConnectUs.Core.Interface.Extensions
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.IO;
    using System.Linq;
    using System.Windows.Forms;

    public static class GeneralExtensions
    {
        public static List<FileInfo> GetFilesByExtensions(this DirectoryInfo directoryInfo, SearchOption searchOption, params string[] extensions)
        {
            var files = new List<FileInfo>();

            foreach (var extension in extensions)
            {
                // Each pattern is searched separately, so a file matched by two patterns is added
                // twice.
                files.AddRange(directoryInfo.GetFiles(extension, searchOption));
            }

            return files;
        }

        public static List<FileInfo> GetFilesByDifferentExtensions(this DirectoryInfo directoryInfo, params string[] extensions)
        {
            // Lists the top directory only. FileInfo.Extension includes the dot and the match is
            // exact, so ".txt" does not exclude "a.TXT".
            return directoryInfo.EnumerateFiles().Where(f => !extensions.Contains(f.Extension)).ToList();
        }

        public static void AppendText(this RichTextBox box, string text, Color color)
        {
            // Collapsing the selection at the end makes the colour apply only to the appended
            // text, and the last line restores it for later input.
            box.SelectionStart = box.TextLength;
            box.SelectionLength = 0;
            box.SelectionColor = color;
            box.AppendText(text);
            box.SelectionColor = box.ForeColor;
        }
    }

    /// <summary>
    /// Compares objects by reference.
    /// </summary>
    public class ReferenceEqualityComparer : EqualityComparer<Object>
    {
        public override bool Equals(object x, object y)
        {
            return x == y;
        }

        public override int GetHashCode(object obj)
        {
            if (obj == null) return 0;
            // The identity hash ignores any GetHashCode override, which keeps it consistent with
            // Equals, where == on object operands compares references.
            return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(obj);
        }
    }
}
