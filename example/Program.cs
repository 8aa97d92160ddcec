// The start: plays the host editor's part for the driver, nothing more. It creates the driver's
// DriverProperty, hands it a property store read from a key=value settings file (driver ID 1) and
// a tag manager over a folder of tag sets, and opens what the editor would open.
using System;
using System.Drawing;
using System.Windows.Forms;
using BradeVel.BaseClasses.EditDriver;
using BradeVel.BaseClasses.EditDriver.TagData;
using BradeVel.BaseClasses.EditDriver.TagData.Control;

/// <summary>
/// Dispatches on the first argument and returns 0 on success, 1 when no panel exists or a dialog is
/// cancelled, and 2 for a bad command line. For summary and panel, the settings file is loaded into
/// the driver's API store before the tag manager is built, so both are ready when the driver reads
/// them. The panel action writes the store back to that same file only after OK. The tags action
/// needs no settings file and works on the tag folder alone. Dialog wraps the control for both GUI
/// actions.
/// </summary>
static class Program
{
	const uint DriverID = 1;

	[STAThread]
	static int Main(string[] args)
	{
		// This check comes first, so an empty command line never builds the driver object.
		if (args.Length < 1)
			return Usage();
		Application.EnableVisualStyles();
		BradeVel.Drivers.SIES7TCP.DriverProperty property = new BradeVel.Drivers.SIES7TCP.DriverProperty();
		DriverAPIs api = property.DriverAPIs(DriverID);
		switch (args[0])
		{
		case "name":
			Console.WriteLine(property.GetPropertyName(DriverID));
			Console.WriteLine(property.GetPropertyMakerName(DriverID));
			return 0;
		// When a guard fails, control falls through to default, so summary or panel without a
		// settings path prints usage and returns 2.
		case "summary" when args.Length >= 3:
			api.Load(args[2]);
			SetTagManager(property, args.Length > 3 ? args[3] : null);
			// Any word other than lan selects the node summary.
			Console.Write(property.GetPropertySummary(DriverID, args[1] == "lan" ? "[lan,summary]" : "[node,summary]"));
			return 0;
		case "panel" when args.Length >= 3:
			api.Load(args[2]);
			SetTagManager(property, args.Length > 3 ? args[3] : null);
			return Panel(property, api, args[1], args[2]);
		case "tags" when args.Length == 3:
			SetTagManager(property, args[1]);
			// A 0x prefix parses the rest as base 16, so 0x1A and 26 both give model 26.
			return Tags(property, Convert.ToUInt16(args[2], args[2].StartsWith("0x") ? 16 : 10));
		default:
			return Usage();
		}
	}

	static int Usage()
	{
		Console.Error.WriteLine("usage: Example name | panel GROUP SETTINGS [TAGDIR] | summary node|lan SETTINGS [TAGDIR] | tags TAGDIR MODEL");
		return 2;
	}

	static void SetTagManager(BradeVel.Drivers.SIES7TCP.DriverProperty property, string folder)
	{
		// Tags loads and saves under this PlcCode, and the Helper set on the next line makes its
		// tag files and editor.
		property.TagManager = new TagManager(folder) { PlcCode = property.MyPlcCode };
		property.TagManager.Helper = property.NewDriverTagDataHelper();
	}

	/// <summary>A dialog around a control, with OK and Cancel; OK asks accept() first.</summary>
	static Form Dialog(string title, Control control, Func<bool> accept)
	{
		Form form = new Form { Text = title, FormBorderStyle = FormBorderStyle.FixedDialog, StartPosition = FormStartPosition.CenterScreen };
		control.Location = new Point(0, 0);
		// OK sits 176 from the right edge and Cancel 88 after it, so a 300-wide control puts them
		// at 124 and 212.
		Button ok = new Button { Text = "OK", Name = "OK", Width = 80, Top = control.Height + 8, Left = Math.Max(control.Width, 200) - 176 };
		Button cancel = new Button { Text = "Cancel", Name = "Cancel", Width = 80, Top = ok.Top, Left = ok.Left + 88, DialogResult = DialogResult.Cancel };
		// OK carries no DialogResult, so the form stays open while accept() returns false.
		ok.Click += (s, e) =>
		{
			if (accept())
				form.DialogResult = DialogResult.OK;
		};
		form.Controls.AddRange(new Control[] { control, ok, cancel });
		form.CancelButton = cancel;
		form.ClientSize = new Size(Math.Max(control.Width, 200), ok.Bottom + 8);
		return form;
	}

	static int Panel(BradeVel.Drivers.SIES7TCP.DriverProperty property, DriverAPIs api, string group, string settings)
	{
		DriverControl panel = property.NewGUI(DriverID, group) as DriverControl;
		if (panel == null)
		{
			Console.Error.WriteLine("no panel for " + group);
			return 1;
		}
		panel.DoDataExchange(false);
		using (Form form = Dialog(group, panel, () => panel.DoDataExchange(true) == 0))
		{
			// A panel that closes itself (Enter on the address keypad) has saved already.
			panel.Closed += (s, e) =>
			{
				// The Visible check keeps a result from being set after the dialog has already
				// closed.
				if (form.Visible)
					form.DialogResult = DialogResult.OK;
			};
			if (form.ShowDialog() != DialogResult.OK)
				return 1;
		}
		// This line is reached only after OK, and it writes back to the file that was loaded.
		api.Save(settings);
		if (group == "guimachinelan")
			Console.Write(property.GetPropertySummary(DriverID, "[node,summary]"));
		else if (group == "guiportlan")
			Console.Write(property.GetPropertySummary(DriverID, "[lan,summary]"));
		else
			Console.WriteLine("dev,address=" + api["dev,address"]);
		return 0;
	}

	static int Tags(BradeVel.Drivers.SIES7TCP.DriverProperty property, ushort model)
	{
		TagManager manager = property.TagManager;
		TagFile file = manager.Helper.CreateTagFile(model);
		manager.Load(manager.PlcCode, file);
		TagMainInfoControl editor = manager.Helper.CreateTagMainInfoControl();
		editor.Initialize(file, file.DriverAPIs);
		// Here accept() always returns true, so OK always closes the dialog and the tag set is
		// saved.
		using (Form form = Dialog("Tags 0x" + model.ToString("X2"), editor, () => true))
		{
			if (form.ShowDialog() != DialogResult.OK)
				return 1;
		}
		manager.Save(manager.PlcCode, file);
		foreach (TagInfo tag in file.Tags)
			Console.WriteLine("{0}\t{1}\t{2}", tag.Name, tag.TypeName, editor.TagListView.AddressText(tag));
		return 0;
	}
}
