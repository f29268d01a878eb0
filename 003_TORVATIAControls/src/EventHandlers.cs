/*
 * The delegates of the controls' events, each over its argument type.
 */
namespace TORVATIA.Controls
{
	/// <summary>
	/// A handler answers through its argument: the ShowImageLibrary and ShowAudioLibrary handlers
	/// in CourseForm set e.Item to the library item the user chose in the library dialog, or to
	/// null when the dialog is cancelled.
	/// </summary>
	public delegate void ShowImageLibraryEventHandler(object sender, ShowImageLibraryEventArgs e);
	public delegate void ShowAudioLibraryEventHandler(object sender, ShowAudioLibraryEventArgs e);
	public delegate void ImageChangedEventHandler(object sender, ImageChangedEventArgs e);
	public delegate void ImageSettingsChangedEventHandler(object sender, ImageSettingsChangedEventArgs e);
	public delegate void AudioTypeChangedEventHandler(object sender, AudioTypeChangedEventArgs e);
	public delegate void SlideChangedEventHandler(object sender, SlideChangedEventArgs e);
	public delegate void FileOpenEventHandler(object sender, FileOpenEventArgs e);
}
