/*
 * Builds the editor control for a slide type. It looks up the registered Type, reads its
 * SlideTypeAttribute, and constructs the attribute's Control type through reflection.
 */
using System;
using System.Reflection;
using System.Windows.Forms;

namespace TORVATIA.Controls
{
	public class RCSlideCtrlFactory
	{
		private RCSlideCtrlFactory()
		{
		}
		public static RCSlideBaseCtrl Create( SlideTypes slideTypes, TORVATIA.Objects.GUIParameterizable guiParams, string slideType, int subNode )
		{
			if( slideTypes[slideType] != null )
			{
				Type t = slideTypes[slideType] as Type;
				object[] attrs = t.GetCustomAttributes(typeof(TORVATIA.SlideTypeAttribute),false);
				// The mapped type must carry a SlideTypeAttribute; only the first one is used.
				TORVATIA.SlideTypeAttribute att = attrs[0] as TORVATIA.SlideTypeAttribute;
				// A sub-node index other than -1 is passed on only when the attribute names a
				// parent control; the Control type then needs a (guiParams, int) constructor.
				if(subNode!=-1 && att.ParentControl!=null)
				{
					object[] args = new object[] { guiParams, subNode };
					return Activator.CreateInstance(att.Control, args) as RCSlideBaseCtrl;
				}
				else
				{
					object[] args = new object[] { guiParams };
					return Activator.CreateInstance(att.Control, args ) as RCSlideBaseCtrl;
				}
			}
			throw ( new Exception( "Invalid Slide Type" ) );
		}
	}
}
