/*
 * Climbs a path up a given number of parent directories.
 */
using System.IO;
using lorlaTra.Client.Core.Controller.Logger;

namespace lorlaTra.Client.Core.Util
{
	public class DirectoryHelper
	{
		#region// PUBLIC

		public static string GetFolderDownLevels(string path, int levelQuantity)
		{
			for (int i = 0; i < levelQuantity; i++)
			{
				path = Directory.GetParent(path).FullName;
			}

			return path;
		}

		public static string GetFileFolderDownLevels(string path, int levelQuantity)
		{
			// One extra step first leaves the file, so 1 on C:\a\b\f.txt gives C:\a.
			levelQuantity++;

			for (int i = 0; i < levelQuantity; i++)
			{
				path = Directory.GetParent(path).FullName;
			}

			return path;
		}

		#endregion
	}
}
