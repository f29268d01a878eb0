/*
 * Declares an empty public class with only a parameterless constructor.
 */
using System.Windows.Forms;

namespace PreviewerLibrary
{
	public class PreviewerPlaceholder
	{
		public PreviewerPlaceholder ()
		{
		}
}
}
