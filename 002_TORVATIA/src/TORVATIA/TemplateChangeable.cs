/*
 * Lets an object be called directly with a changed template.
 */
using TORVATIA.Objects;

namespace TORVATIA
{
	/// <summary>
	/// Summary description for TemplateChangable.
	/// </summary>
	public interface TemplateChangeable
	{
		void TemplateChanged(Template t);
	}
}
