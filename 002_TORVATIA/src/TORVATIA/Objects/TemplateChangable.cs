/*
 * Announces template changes as an event rather than a direct call.
 */
namespace TORVATIA.Objects
{
	/// <summary>
	/// Summary description for TemplateChangable.
	/// </summary>
	public interface TemplateChangable
	{
		event TemplateChangedEventHandler TemplateChanged;
	}
}
