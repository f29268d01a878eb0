/*
 * Creates a slide from its type name by looking up its System.Type in a SlideTypes table and
 * constructing it with its public parameterless constructor; an unknown name throws.
 */
using System;
using System.Windows.Forms;

namespace TORVATIA.Objects
{
	/// <summary>
	/// Summary description for RCSlideFactory.
	/// </summary>
	public class RCSlideFactory
	{
		private RCSlideFactory()
		{
		}
		public static RCSlideBase Create(SlideTypes slideTypes, string slideType)
		{

			if (slideTypes[slideType] != null)
			
			{
				System.Type	oType = slideTypes[slideType] as System.Type;
				return Activator.CreateInstance(oType) as RCSlideBase;

			}
			else
			{
				throw new Exception ("Invalid Slide Type");
			}

		}
	}
}
