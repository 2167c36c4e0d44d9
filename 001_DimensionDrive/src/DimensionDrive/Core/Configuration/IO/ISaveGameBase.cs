/*
 * Internal contract that loads a named file's text and saves text with a boolean result.
 */
namespace DimensionDrive.Core.Configuration.IO
{
	internal interface ISaveGameBase
	{
		string	LoadFile(string fileName);
		bool	SaveFile(string fileName, string data);
	}
}
