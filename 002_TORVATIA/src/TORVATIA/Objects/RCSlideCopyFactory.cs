/*
 * Looks up a slide type by name and builds the copier named by that type's SlideTypeAttribute; the
 * factory has only a private constructor, so Create is its only entry point.
 */
using System;

namespace TORVATIA.Objects
{
	public class RCSlideBaseCopy
	{
		public RCSlideBaseCopy()
		{
			
		}
	}


	/// <summary>
	/// used to create a Copier that is associated with the type of slide
	/// </summary>
	public class RCSlideCopyFactory
	{
        
		private RCSlideCopyFactory()
		{
		}
		public static RCSlideBase.Exporter Create(SlideTypes slideTypes,string slideType)
		{
			if (slideTypes [slideType] != null)
			{
				Type type = slideTypes[slideType] as Type;
                object [] attrs = type.GetCustomAttributes(typeof(SlideTypeAttribute), false);
                // Only the first SlideTypeAttribute is read, so a registered type must carry one
                // and its Copier must have a public parameterless constructor.
                SlideTypeAttribute typeAttr = attrs[0] as SlideTypeAttribute;
                return Activator.CreateInstance(typeAttr.Copier) as RCSlideBase.Exporter;
			}

			
			// Reached only when slideTypes has no entry for the given name.
			throw new Exception("Invalid Slide Type");

		}
	}
}
