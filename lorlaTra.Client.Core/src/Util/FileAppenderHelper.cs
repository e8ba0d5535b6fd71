/*
 * Adds a text as one line to a file, creating the file when missing; line breaks inside the text
 * become spaces.
 */
using System.IO;
using System.Text;

namespace lorlaTra.Client.Core.Util
{
	public class FileAppenderHelper
	{
		#region // PÚBLICOS

		public static void GenerateDocument(string directory, string fileName, string contentToAppend, Encoding encoding)
		{
			// Replacing the full newline first turns "\r\n" into one space rather than two.
			contentToAppend = contentToAppend.Replace(System.Environment.NewLine, " ");
			contentToAppend = contentToAppend.Replace("\r", " ");
			contentToAppend = contentToAppend.Replace("\n", " ");

			string pathToSave = Path.Combine(directory, fileName);

			if (!File.Exists(pathToSave))
			{
				AuthenticationHelper.WriteAllText(null, pathToSave, contentToAppend + System.Environment.NewLine, encoding, false);
			}
			else
			{
				File.AppendAllLines(pathToSave, new[] { contentToAppend }, encoding);
			}
		}

		#endregion
	}
}
