/*
 * Unpacks a zip archive held in memory into a dictionary that maps each file's entry name to its
 * bytes.
 */
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace lorlaTra.Client.Core.Util
{
	public static class CompressFileHelper
	{
		/// <summary>The files of a zip archive, by entry name (folders left out).</summary>
		public static IDictionary<string, byte[]> Decompress(byte[] zip)
		{
			var files = new Dictionary<string, byte[]>();
			using (var archive = new ZipArchive(new MemoryStream(zip), ZipArchiveMode.Read))
			{
				foreach (var entry in archive.Entries)
				{
					// Folder entries have an empty Name.
					if (string.IsNullOrEmpty(entry.Name))
						continue;
					using (var stream = entry.Open())
					using (var content = new MemoryStream())
					{
						stream.CopyTo(content);
						// Name drops the folder path, so when same-named files sit in different
						// folders the last one wins.
						files[entry.Name] = content.ToArray();
					}
				}
			}
			return files;
		}
	}
}
