using System.Collections;

namespace TORVATIA.Objects
{
	/// <summary>
	/// Provide a consistent interface to differentiate properties
	/// for the object that are side specific from templates
	/// and others like transitions and branching
	/// </summary>
	public interface GUIParameterizable
	{
		/// <summary>
		/// Gets the template collection for THIS object
		/// (i.e. for a Widget in Slide1, this is Templates Collection for Slide1)
		/// </summary>
		SortedList Templates {get;}

		/// <summary>
		/// Gets the slide collection for THIS object
		/// (i.e. for a Bullet in Slide1, this is Slide Collection for Slide1)
		/// </summary>
		RCSlideBaseCollection SlideColl{get;}


		/// <summary>
		/// Get the templateChangeable so we know where to come back to set focus
		/// </summary>
		TemplateChangable Panel{get;}
	}
}
