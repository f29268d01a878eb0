/*
 * Marks a slide class with its slide type name and the classes that go with it: the XML saver,
 * the copier, the PowerPoint importer, the editing control, the side panel and, for slides shown
 * under another slide, the parent's control.
 */
using System;

namespace TORVATIA
{
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
	public class SlideTypeAttribute : Attribute
	{
		public string Name;
		public Type Saver;
		public Type Copier;
		public Type PPT;
		public Type Control;
		public Type Panel;
		public Type ParentControl;

		public SlideTypeAttribute(string name)
		{
			Name = name;
		}
	}
}
