/*
 * Builds an output file name from a pattern by substituting placeholder tokens with the source
 * file's name or extension, the current date and time, a new GUID, or XPath values read from the
 * document, then removing path separators and other reserved characters.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using lorlaTra.Client.Interface.Model.XmlConfiguration;

namespace lorlaTra.Client.Core.Util
{
	public static class FileNamePatternHelper
	{
		#region // PUBLIC

		public static string GetNameFilePattern(FileInfo file,
												string namePattern,
												string content = null)
		{
			// An empty or null pattern returns the file name unchanged, extension included.
			if (string.IsNullOrEmpty(namePattern)) return file.Name;

			var outputFileNamePattern = new OutputFileNamePattern();
			// The whole pattern is lower-cased, so literal text ends lower-case while substituted
			// values keep their case: "Out_{OriginalName}" for Nota.xml gives "out_Nota".
			var selectedPattern = namePattern.ToLower();

			foreach (var pattern in outputFileNamePattern.PatternsList)
			{				
				if (selectedPattern.ToLower().IndexOf(pattern.ToLower()) != -1)
				{
					if (pattern.ToLower() == "{originalname}" && file != null) selectedPattern = Regex.Replace(selectedPattern, pattern, Path.GetFileNameWithoutExtension(file.Name), RegexOptions.IgnoreCase);
					// ToShortDateString follows the current culture; separators such as "/" are
					// removed by the final stripping step.
					if (pattern.ToLower() == "{date}")   selectedPattern = Regex.Replace(selectedPattern, pattern, DateTime.Now.ToShortDateString(), RegexOptions.IgnoreCase);
					if (pattern.ToLower() == "{year}")  selectedPattern = Regex.Replace(selectedPattern, pattern, DateTime.Now.ToString("yyyy"), RegexOptions.IgnoreCase);
					if (pattern.ToLower() == "{month}")  selectedPattern = Regex.Replace(selectedPattern, pattern, DateTime.Now.ToString("MM"), RegexOptions.IgnoreCase);
					if (pattern.ToLower() == "{day}")  selectedPattern = Regex.Replace(selectedPattern, pattern, DateTime.Now.ToString("dd"), RegexOptions.IgnoreCase);
					if (pattern.ToLower() == "{time}")   selectedPattern = Regex.Replace(selectedPattern, pattern, DateTime.Now.ToString("HHmmssfff"), RegexOptions.IgnoreCase);
					if (pattern.ToLower() == "{guid}") selectedPattern = Regex.Replace(selectedPattern, pattern, Guid.NewGuid().ToString(), RegexOptions.IgnoreCase);
					// With a null file GetExtension returns null, so the token becomes empty;
					// otherwise the leading dot is kept.
					if (pattern.ToLower() == "{extension}") selectedPattern = Regex.Replace(selectedPattern, pattern, Path.GetExtension(file?.Name) ?? string.Empty, RegexOptions.IgnoreCase);
					// XPath tokens have the form {xpath|expr|}, so only the opening part is
					// matched here.
					if (pattern.ToLower() == "{xpath") selectedPattern = XPathPatternNameReplace(selectedPattern, pattern, namePattern, file, content);
				}
			}

			selectedPattern = RemovingSpecialCharacters(selectedPattern);

			return selectedPattern;
		}

		#endregion

		#region // PRIVADOS

		/// <summary>
		/// Loops while the lower-cased name still holds an xpath token. The expression comes from
		/// namePatternAux, the original-case pattern, since XPath is case-sensitive; each token is
		/// then cut from that copy so the next pass reads the next expression, and its lower-cased
		/// form is replaced in selectedPattern. E.g. "{xpath|/a/B|}" yields /a/B.
		/// </summary>
		private static string XPathPatternNameReplace(string selectedPattern, string patternName, string namePattern, FileInfo file, string content = null)
		{
			var namePatternAux = namePattern;
			var patternXPath = string.Empty;

			while (selectedPattern.Contains(patternName))
			{
				// Disk is read only when no content was passed, and only once.
				content = content ?? File.ReadAllText(file?.FullName);
				var xPath = namePatternAux.Split('|')[1];
				patternXPath = patternName + "|" + xPath + "|}";

				namePatternAux = Regex.Replace(namePatternAux, Regex.Escape(patternXPath), "", RegexOptions.IgnoreCase);
				selectedPattern = selectedPattern.Replace(patternXPath.ToLower(), TransformerHelper.Instance.GetValueByXPathComplete(content, xPath, true));
			}

			return selectedPattern;
		}

		private static string RemovingSpecialCharacters(string selectedPattern)
		{
			selectedPattern = selectedPattern.Replace("\\", string.Empty);
			selectedPattern = selectedPattern.Replace("/", string.Empty);
			selectedPattern = selectedPattern.Replace(":", string.Empty);
			selectedPattern = selectedPattern.Replace("*", string.Empty);
			selectedPattern = selectedPattern.Replace("<", string.Empty);
			selectedPattern = selectedPattern.Replace(">", string.Empty);
			selectedPattern = selectedPattern.Replace("|", string.Empty);
			selectedPattern = selectedPattern.Replace("\"", string.Empty);

			return selectedPattern;
		}

		#endregion
	}
}
