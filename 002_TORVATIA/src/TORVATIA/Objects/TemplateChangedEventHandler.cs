using System;

namespace TORVATIA.Objects
{
	/// <summary>
	/// TemplateChangedEventHanlder Delegate
	/// </summary>
	public delegate void TemplateChangedEventHandler(object sender, 
		TemplateChangedEventArgs e);
}
