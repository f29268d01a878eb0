using System;

namespace EldaVia.MediaLibrary 
{
	/// <summary>
	/// Delegate for the item needing inuse information.
	/// </summary>
	public delegate void InUseEventHandler(object sender, InUseEventArgs e);
}
