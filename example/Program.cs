/*
 * Starts the example: `Example course.xml` edits a course, `Example --preview manifest.xml`
 * previews a course manifest.
 */
using System;
using System.Windows.Forms;

namespace Example
{
	public static class Program
	{
		[STAThread]
		public static int Main(string[] args)
		{
			if (args.Length == 2 && args[0] == "--preview")
				Application.Run(new PreviewForm(args[1]));
			else if (args.Length == 1)
				Application.Run(new CourseForm(args[0]));
			else
			{
				Console.Error.WriteLine("usage: Example course.xml | Example --preview manifest.xml");
				return 1;
			}
			return 0;
		}
	}
}
