/*
 * Base class for the slide editor controls that RCSlideCtrlFactory builds. Subclasses override
 * Save, Template and HasChanged and raise the virtual events. By default Save does nothing,
 * HasChanged reports false, and the Template getter throws.
 */
using System;
using System.Collections;
using System.Windows.Forms;

namespace TORVATIA.Controls
{
	/// <summary>
	/// Summary description for RCSlideBaseCtrl.
	/// </summary>
	public class RCSlideBaseCtrl : System.Windows.Forms.UserControl, Changeable
	{
		public RCSlideBaseCtrl()
		{
		}
		/// <summary>
		/// The templates list is not kept by this class.
		/// </summary>
		public RCSlideBaseCtrl(SortedList templates)
		{
		}

		public virtual void Save()
		{
		}

		public virtual string Template
		{
			get { throw (new Exception("Do not call this method.  Override.")); }
			set { }
		}
		public virtual bool HasChanged
		{
			get { return false; }
			set { }
		}
		public delegate void TemplateChanged(TORVATIA.Template t);

		public virtual event ShowImageLibraryEventHandler ShowImageLibrary;
		public virtual event TORVATIA.Objects.ImageAddEventHandler ImageAdded;
		public virtual event TORVATIA.Objects.AudioAddEventHandler AudioAdded;
		public virtual event ShowAudioLibraryEventHandler ShowAudioLibrary;
		public virtual event ImageChangedEventHandler ImageChanged;
	}
}
