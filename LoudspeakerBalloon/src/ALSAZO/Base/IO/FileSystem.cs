/*
 * Thin wrapper returning a file's name without directory or extension.
 */
using System.IO;

namespace ALSAZO.Base.IO
{
	static class FileSystem
	{
		public static string GetFileNameWithoutExtension(string sFile)
		{
			return Path.GetFileNameWithoutExtension(sFile);
		}
	}
}
