/*
 * Base class for the optional side panel of a slide type, built by RCSlidePanelFactory. Save does
 * nothing, HasChanged is always false, and the Template getter throws unless a subclass overrides
 * it. The events are virtual so that subclasses can raise them.
 */
using System;
using System.Windows.Forms;

namespace TORVATIA.Controls
{
	/// <summary>
	/// Summary description for RCSlidePanelCtrl.
	/// </summary>
	public class RCSlidePanelCtrl : System.Windows.Forms.UserControl, Changeable, TORVATIA.Objects.TemplateChangable
	{
		public RCSlidePanelCtrl(TORVATIA.Objects.GUIParameterizable guiParams)
		{
		}
		public RCSlidePanelCtrl()
		{
		}

		public virtual string Template
		{
			get { throw (new Exception("Do not call this method.  Override.")); }
			set { }
		}

		public virtual void Save()
		{
		}
		public virtual bool HasChanged
		{
			get { return false; }
			set { }
		}
		#region TemplateChangable Members

		public virtual event TORVATIA.Objects.TemplateChangedEventHandler TemplateChanged;

		#endregion

		public virtual event SlideChangedEventHandler SlideChanged;
	
	}
}
