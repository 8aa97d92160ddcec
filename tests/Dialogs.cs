using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace BradeVel.Drivers.SIES7TCP.Tests
{
	/// <summary>Answers the modal windows an action opens, as a user would.</summary>
	static class Dialogs
	{
		/// <summary>Runs the action; each window that opens meanwhile is handed to answer (default: closed). Returns their titles.</summary>
		public static List<string> Answer(Action action, Action<Form> answer = null)
		{
			List<string> titles = new List<string>();
			HashSet<Form> before = new HashSet<Form>(Application.OpenForms.Cast<Form>());
			Timer timer = new Timer { Interval = 100 };
			timer.Tick += (s, e) =>
			{
				foreach (Form form in Application.OpenForms.Cast<Form>().ToArray())
				{
					if (before.Contains(form) || !form.Visible)
						continue;
					before.Add(form);
					titles.Add(form.Text);
					(answer ?? (f => f.Close()))(form);
				}
			};
			timer.Start();
			try
			{
				action();
			}
			finally
			{
				timer.Dispose();
			}
			return titles;
		}
	}
}
