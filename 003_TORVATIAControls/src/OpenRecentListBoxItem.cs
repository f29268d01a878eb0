/*
 * Recent-file entry for a list box, which displays Text through ToString while Value keeps the
 * full path.
 */
namespace TORVATIA.Controls
{
	public class OpenRecentListBoxItem
	{
		/// <summary>
		/// Filename
		/// </summary>
		public string Text;
		/// <summary>
		/// Full path with file
		/// </summary>
		public string Value;

		/// <summary>
		/// Override string behavior to display the text instead of just the object name
		/// </summary>
		/// <returns>Text value</returns>
		public override string ToString()
		{
			return Text;
		}
	}
}
