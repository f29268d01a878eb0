/*
 * What the control tests share: answering the next modal dialog, pumping the message loop until
 * something happens, and reading a control's private parts.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace Tests.TORVATIA.Controls
{
	public static class Ui
	{
		/// <summary>
		/// When the next modal form opens, runs act on it (the form and, for a common dialog, the
		/// dialog object); act sets a DialogResult or clicks a button to close it.
		/// </summary>
		public static void Answer(Action<Form, object> act)
		{
			Timer timer = new Timer { Interval = 100 };
			Form seen = null;
			timer.Tick += (s, e) =>
			{
				Form modal = null;
				foreach (Form f in Application.OpenForms)
					if (f.Modal && f.Visible)
						modal = f;
				// acts on the second look, once the form has settled
				if (modal == null || modal != seen)
				{
					seen = modal;
					return;
				}
				timer.Stop();
				timer.Dispose();
				FieldInfo owner = modal.GetType().GetField("owner", BindingFlags.NonPublic | BindingFlags.Instance);
				act(modal, owner == null ? null : owner.GetValue(modal));
			};
			timer.Start();
		}

		/// <summary>
		/// Answers the next modal forms, one after another, with the results given.
		/// </summary>
		public static void Answer(params DialogResult[] results)
		{
			if (results.Length > 0)
				Answer((form, dialog) =>
				{
					Answer(results.Skip(1).ToArray());
					form.DialogResult = results[0];
				});
		}

		/// <summary>
		/// Answers the next file dialog by typing path and pressing its Open or Save button, or the
		/// next folder dialog by choosing path.
		/// </summary>
		public static void AnswerFile(string path)
		{
			Answer((form, dialog) =>
			{
				if (dialog is FolderBrowserDialog)
				{
					((FolderBrowserDialog)dialog).SelectedPath = path;
					form.DialogResult = DialogResult.OK;
					return;
				}
				Get<ComboBox>(dialog, "fileNameComboBox").Text = path;
				Get<Button>(dialog, "openSaveButton").PerformClick();
			});
		}

		/// <summary>
		/// Pumps the message loop until done is true or the seconds pass.
		/// </summary>
		public static bool Until(Func<bool> done, double seconds = 10)
		{
			DateTime end = DateTime.Now.AddSeconds(seconds);
			while (!done() && DateTime.Now < end)
			{
				Application.DoEvents();
				System.Threading.Thread.Sleep(10);
			}
			return done();
		}

		public static T Get<T>(object owner, string field)
		{
			for (Type t = owner.GetType(); t != null; t = t.BaseType)
			{
				FieldInfo f = t.GetField(field, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance);
				if (f != null)
					return (T)f.GetValue(owner);
			}
			throw new MissingFieldException(owner.GetType().Name, field);
		}

		public static object Call(object owner, string method, params object[] args)
		{
			return owner.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).Invoke(owner, args);
		}
	}
}
