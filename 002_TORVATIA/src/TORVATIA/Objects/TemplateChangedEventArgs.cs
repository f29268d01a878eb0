/*
 * Carries the changed template to TemplateChangedEventHandler subscribers; it is set once in the
 * constructor and only read afterward, and it does not derive from EventArgs.
 */
namespace TORVATIA.Objects
{
	/// <summary>
	/// Represents an event has occurred when changing a template
	/// </summary>
	public class TemplateChangedEventArgs
	{
		/// <summary>
		/// Template being changed
		/// </summary>
		private Template m_Template;

		/// <summary>
		/// Constructor for TemplateChangedEventArgs
		/// </summary>
		/// <param name="t">template</param>
		public TemplateChangedEventArgs(Template t) 
		{
			m_Template = t;
		}

		/// <summary>Get the template</summary>
		public Template Template
		{
			get { return m_Template; }
		}
	}
}
