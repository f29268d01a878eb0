/*
 * Creates the side panel for a slide type from the Panel type named in its SlideTypeAttribute,
 * passing guiParams to its constructor.
 */
using System;
using System.Reflection;
using System.Windows.Forms;

namespace TORVATIA.Controls
{
	public class RCSlidePanelFactory
	{
		private RCSlidePanelFactory()
		{
		}

		public static RCSlidePanelCtrl Create( SlideTypes slideTypes, TORVATIA.Objects.GUIParameterizable guiParams, string slideType )
		{
			if( slideTypes[slideType] != null )
			{
				Type t = slideTypes[slideType] as Type;
				object[] attrs = t.GetCustomAttributes(typeof(TORVATIA.SlideTypeAttribute),false);
				TORVATIA.SlideTypeAttribute att = attrs[0] as TORVATIA.SlideTypeAttribute;
				// A slide type without a panel yields null, not an exception, so callers must
				// check the result.
				if(att.Panel == null )
					return null;
				object[] args = new object[] { guiParams };
				return Activator.CreateInstance(att.Panel, args ) as RCSlidePanelCtrl;
			}
			throw ( new Exception( "Invalid Slide Type" ) );
		}
	}
}
