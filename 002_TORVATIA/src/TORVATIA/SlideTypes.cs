/*
 * The registry of slide types: each slide type name maps to the System.Type of its slide class,
 * whose SlideTypeAttribute names the classes that save, copy, import, edit and show it. The host
 * program fills it; the factories look types up in it by name.
 */
using System.Collections;

namespace TORVATIA
{
	public class SlideTypes : Hashtable
	{
		public SlideTypes()
		{
		}
	}
}
