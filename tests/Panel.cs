using System.Windows.Forms;
using BradeVel.BaseClasses.EditDriver;

namespace BradeVel.Drivers.SIES7TCP.Tests
{
	/// <summary>Opens panels as the host does and reaches their fields by name.</summary>
	static class Panel
	{
		public static DriverControl Open(DriverProperty property, string group)
		{
			DriverControl panel = (DriverControl)property.NewGUI(1, group);
			panel.DoDataExchange(false);
			return panel;
		}

		public static T Get<T>(Control panel, string name) where T : Control
		{
			return (T)panel.Controls.Find(name, true)[0];
		}

		public static void Click(Control panel, string name)
		{
			Get<Button>(panel, name).PerformClick();
		}
	}
}
