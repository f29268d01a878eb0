/*
 * Carries the name of a template a slide asks for, and a Template slot that a handler fills in for
 * the raiser to read back.
 */
using System;
using TORVATIA;

namespace TORVATIA.Objects
{
	public class TemplateNeededEventArgs : EventArgs
	{
		public TemplateNeededEventArgs(string templateName)
		{
			m_sTemplate = templateName;
		}

		public string TemplateName
		{
			get{return m_sTemplate;}
		}

		public Template Template
		{
			get{return m_Template;}
			set{m_Template = value;}
		}

		public string m_sTemplate;
		private Template m_Template;
	}
}
