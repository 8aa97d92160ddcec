/*
 * Lists the given program names with OK and Cancel, and after the dialog closes reports the entry
 * that was highlighted.
 */
using System.Drawing;
using System.Windows.Forms;

namespace BradeVel.Drivers.SIES7TCP.TagData.Form
{
	/// <summary>Lets the user pick one program of a STEP7 project.</summary>
	public class S7_SelectProgramForm : System.Windows.Forms.Form
	{
		private ListBox _ProgramList;

		public S7_SelectProgramForm(string[] programs)
		{
			Text = "Program";
			ClientSize = new Size(280, 200);
			FormBorderStyle = FormBorderStyle.FixedDialog;
			_ProgramList = new ListBox { Name = "_ProgramList", Left = 12, Top = 12, Width = 256, Height = 140 };
			_ProgramList.Items.AddRange(programs);
			// With the first entry preselected, Enter accepts at once.
			if (programs.Length > 0)
				_ProgramList.SelectedIndex = 0;
			Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Left = 102, Top = 162, Width = 80 };
			Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Left = 188, Top = 162, Width = 80 };
			Controls.AddRange(new Control[] { _ProgramList, ok, cancel });
			AcceptButton = ok;
			CancelButton = cancel;
		}

		/// <summary>
		/// This is null when nothing is selected, as with an empty list.
		/// </summary>
		public string SelectedProgram => _ProgramList.SelectedItem as string;
	}
}
