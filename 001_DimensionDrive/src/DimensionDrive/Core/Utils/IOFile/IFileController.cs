/*
 * Load, save and delete operations on files named by string, with text as the data.
 */
namespace DimensionDrive.Core.Utils.IOFile
{
	public interface IFileController
	{
		string 	LoadFile(string fileName);
		void 	SaveFile (string fileName, string dataStr);
		void 	DeleteFile (string fileName);
	}
}
