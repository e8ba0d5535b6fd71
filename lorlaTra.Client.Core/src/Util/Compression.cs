using System;
using System.IO;
using System.Text;
using ICSharpCode.SharpZipLib.BZip2;

namespace lorlaTra.Client.Core.Util
{
	/// <summary>
	/// Text compressed as Base64 of BZip2 ("Qlpo..."), as the mapper function CompressionHelper writes it:
	/// UTF-16 bytes, or UTF-8 when the text starts with "{0}". Other text is returned unchanged.
	/// </summary>
	public static class Compression
	{
		public static string DeCompress(string text)
		{
			if (string.IsNullOrEmpty(text))
				return string.Empty;

			Encoding encoding = Encoding.Unicode;
			if (text.StartsWith("{0}"))
			{
				text = text.Replace("{0}", "");
				encoding = Encoding.UTF8;
			}
			if (!text.StartsWith("Qlpo"))
				return text;

			using (var input = new BZip2InputStream(new MemoryStream(Convert.FromBase64String(text.Trim()))))
			using (var output = new MemoryStream())
			{
				input.CopyTo(output);
				return encoding.GetString(output.ToArray());
			}
		}
	}
}
