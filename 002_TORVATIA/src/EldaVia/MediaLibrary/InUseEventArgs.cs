/*
 * Counts the handlers that declare an item in use; setting InUse to false changes nothing.
 */
namespace EldaVia.MediaLibrary
{
	/// <summary>
	/// Summary description for InUseEventArgs.
	/// </summary>
	public class InUseEventArgs
	{
		private int count = 0;
		public InUseEventArgs()
		{
		}
		public int ReferenceCount
		{
			get
			{
				return count;
			}
		}
		public bool InUse
		{
			set
			{
				if (value == true)
					count++;
			}
		}
	}
}
