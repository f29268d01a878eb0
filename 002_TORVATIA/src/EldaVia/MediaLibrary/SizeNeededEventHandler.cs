using System;

namespace EldaVia.MediaLibrary 
{
	/// <summary>
	/// Delegate for the item needing size information.
	/// </summary>
	public delegate void SizeNeededEventHandler(object sender, SizeNeededEventArgs e);
}
