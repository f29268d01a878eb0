/*
 * Builds the per-slide importer for a named slide type: the name is looked up in slideTypes, and
 * the type's SlideTypeAttribute gives the importer class to construct. Unknown names throw.
 */
using System;

namespace TORVATIA
{
	/// <summary>
	/// Summary description for PPTImportFactory.
	/// </summary>
	public class PPTImportFactory
	{
		private PPTImportFactory()
		{
			// private ctor to prevent instantiation of class
		}

		/// <summary>
		/// Create a new PPTBaseImport object given its slidetype and a PowerPoint slide
		/// </summary>
		/// <param name="slidetype">the slidetype</param>
		/// <param name="pptslide">the PowerPoint Slide</param>
		/// <returns>the appropriate PPTBaseImport</returns>
		public static PPTBaseImport Create(SlideTypes slideTypes, string slideType, PowerPoint.Slide pptslide, PPTImportOptions opts)
		{
			if (slideTypes[slideType] != null)
			{
				Type t = slideTypes[slideType] as Type;
				object[] attrs = t.GetCustomAttributes(typeof(SlideTypeAttribute), false);
				SlideTypeAttribute attr =  attrs[0] as SlideTypeAttribute;
				object[] args = new object[]{pptslide, opts};
				// The importer class needs a public constructor taking the slide and the options
				// in this order, or creation fails.
				return Activator.CreateInstance(attr.PPT, args) as PPTBaseImport;
			}
			else
			{
				throw new Exception("Invalid Slide Type");
			}
		}
	}
}
