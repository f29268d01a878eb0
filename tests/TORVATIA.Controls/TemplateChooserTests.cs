/*
 * The template chooser: the default template shown, a template set by name, and one chosen in
 * TemplateSelectForm.
 */
using System.Collections;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using TORVATIA;
using TORVATIA.Controls;
using Xunit;

namespace Tests.TORVATIA.Controls
{
	public class TemplateChooserTests
	{
		[Fact]
		public void ShowsSetsAndChoosesTemplates()
		{
			// thumbnails live in the templates folder beside the program
			string folder = Path.Combine(Application.StartupPath, "templates");
			Directory.CreateDirectory(folder);
			// The thumbnails are 8 and 9 pixels wide, so picture.Image.Width tells which one is
			// shown.
			new Bitmap(8, 8).Save(Path.Combine(folder, "basic-test.png"));
			new Bitmap(9, 9).Save(Path.Combine(folder, "wide-test.png"));
			// SortedList keeps the keys in order, Basic then Wide.
			SortedList templates = new SortedList();
			templates["Basic"] = new Template("Basic", "", "basic-test.png", "basic.swf", "p.swf", "", "", false);
			templates["Wide"] = new Template("Wide", "", "wide-test.png", "wide.swf", "p.swf", "", "", true);
			try
			{
				using (Form host = new Form())
				{
					TemplateChooser chooser = new TemplateChooser(templates);
					host.Controls.Add(chooser);
					host.Show();
					PictureBox picture = Ui.Get<PictureBox>(chooser, "pictureBox1");
					// The chooser starts on Wide, the only template built with true as its last
					// argument.
					Assert.Equal("Wide", chooser.Template);
					Assert.Equal(9, picture.Image.Width);
					int changes = 0;
					// Changes are counted from here on: Basic, then Wide, then the unknown Old
					// falling back to Basic make three.
					chooser.TemplateChanged += (s, e) => changes++;

					chooser.Template = "Basic";
					Assert.Same(templates["Basic"], chooser.TemplateObject);
					Assert.Equal(8, picture.Image.Width);
					chooser.Template = "Wide";
					chooser.Template = "Old";	// unknown: the first template
					Assert.Equal("Basic", chooser.Template);
					Assert.Equal(3, changes);

					// The answer runs when the select form opens after the picture click. It sees
					// Basic as the current choice, selects Wide and closes the form with OK.
					Ui.Answer((form, dialog) =>
					{
						Assert.Equal("Basic", ((TemplateSelectForm)form).Choice);
						ListView list = Ui.Get<ListView>(form, "m_lvTemplates");
						Assert.Equal(2, list.Items.Count);
						list.Items["Wide"].Selected = true;
						form.DialogResult = DialogResult.OK;
					});
					Ui.Call(picture, "OnClick", System.EventArgs.Empty);
					Assert.Equal("Wide", chooser.Template);
					Assert.Equal(9, picture.Image.Width);
					Assert.Equal(4, changes);

					// nothing to choose from: no template, and an unknown name is ignored
					Assert.Null(new TemplateChooser().TemplateObject);
					// An empty list has no first template, so an unknown name leaves the template
					// as "".
					TemplateChooser empty = new TemplateChooser(new SortedList());
					empty.Template = "Old";
					Assert.Equal("", empty.Template);
				}
			}
			finally
			{
				// The thumbnails are removed even when an assertion fails. The templates folder
				// itself stays.
				File.Delete(Path.Combine(folder, "basic-test.png"));
				File.Delete(Path.Combine(folder, "wide-test.png"));
			}
		}
	}
}
