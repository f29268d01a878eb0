/*
 * Read-only settings for an import: PPTImport opens Filename and hands the whole object to every
 * slide importer.
 */
using TORVATIA.Objects;

namespace TORVATIA
{
	/// <summary>
	/// Summary description for IPPTImportOptions.
	/// </summary>
	public interface PPTImportOptions
	{
		string Filename{get;}
		Template Template{get;}
		bool IsScreenshot{get;}
		bool IsSlideBullet{get;}
		bool LoadImages{get;}
		bool CompressImages{get;}
		bool IgnoreSpeakerNotes{get;}
	}
}
