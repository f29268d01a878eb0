/*
 * Immutable description of a slide template as read from the template file. Thumbnail, Swf and
 * Player join the stored file names to the templates folder under the application's startup
 * directory, while FileName and PlayerFileName return the bare names. Height and Width stay as the
 * strings read, and are empty when the template had no Image element.
 */
using System.Windows.Forms;

namespace TORVATIA
{
	public class Template
	{
		public Template(string name, string desc, string thumb, string swf, string player, string height, string width, bool def)
		{
			m_sName = name;
			m_sDesc	= desc;
			m_sThumb = thumb;
			m_sSwf = swf;
			m_sPlayer = player;
			m_sHeight = height;
			m_sWidth = width;
			m_bDefault = def;
		}
		public string Name
		{
			get {return m_sName;}
		}

		public string Desc
		{
			get {return m_sDesc;}
		}

		public string Thumbnail
		{
			get {return Application.StartupPath + "/templates/" + m_sThumb;}
		}
		public string Swf
		{
			get {return Application.StartupPath + "/templates/" + m_sSwf;}
		}
		public string FileName
		{
			get {return m_sSwf;}
		}
		public bool Default
		{
			get {return m_bDefault;}
		}
		public string Player
		{
			get {return Application.StartupPath + "/templates/" + m_sPlayer;}
		}
		public string PlayerFileName
		{
			get {return m_sPlayer;}
		}

		public string Height
		{
			get {return m_sHeight;}
		}
		public string Width
		{
			get {return m_sWidth;}
		}
		private string m_sName;
		private string m_sDesc;
		private string m_sThumb;
		private string m_sSwf;
		private string m_sPlayer;
		private string m_sHeight;
		private string m_sWidth;
		private bool m_bDefault;

	}
}
