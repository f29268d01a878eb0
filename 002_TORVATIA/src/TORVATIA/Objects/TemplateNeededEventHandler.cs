namespace TORVATIA.Objects
{
	/// <summary>
	/// Summary description for TemplateNeededEventHandler.
	/// </summary>
	public delegate void TemplateNeededEventHandler(object sender, TemplateNeededEventArgs e);

}
