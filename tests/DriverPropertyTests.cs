/*
 * Checks that DriverProperty takes its name and maker strings from node 1, and that NewGUI maps
 * each group name to a panel type. The "SupportTagImport" setting chooses between the two machine
 * LAN panels, and an unknown group gives null.
 */
using System;
using BradeVel.BaseClasses.EditDriver;
using BradeVel.BaseClasses.EditDriver.GUIs;
using BradeVel.Drivers.SIES7TCP;
using BradeVel.Drivers.SIES7TCP.TagData.Controls.VirtualMode;
using Xunit;

namespace BradeVel.Drivers.SIES7TCP.Tests
{
	public class DriverPropertyTests
	{
		[Fact]
		public void NameAndMakerComeFromTheStringResource()
		{
			DriverProperty property = new DriverProperty();
			Assert.Equal("SIEMENS S7 TCP/IP", property.GetPropertyName(1));
			Assert.Equal("Siemens", property.GetPropertyMakerName(1));
		}

		[Theory]
		[InlineData("guiportlan", "0", "000", typeof(PortLANControl))]
		[InlineData("guimachinelan", "0", "000", typeof(MachineLANControl))]
		[InlineData("guimachinelan", "1", "000", typeof(MachineLAN_TAGControl))]
		[InlineData("guibitdevice", "0", "4", typeof(DeviceControl))]
		[InlineData("guiworddevice", "0", "21", typeof(S7_TagAddressControl))]
		[InlineData("guistructuredevice", "0", "2", typeof(S7_TagAddressControl))]
		[InlineData("guiunknown", "0", "2", null)]
		public void EachGroupGetsItsPanel(string group, string tagImport, string model, Type panelType)
		{
			// Both settings are stored before NewGUI is called, since they can decide which panel
			// it builds.
			DriverProperty property = new DriverProperty();
			property.DriverAPIs(1)["SupportTagImport"] = tagImport;
			property.DriverAPIs(1)["dev,model"] = model;
			IDriverControl panel = property.NewGUI(1, group);
			// The ?. turns a null panel into a null type, so the unknown-group row compares null
			// with null.
			Assert.Equal(panelType, panel?.GetType());
			if (panel != null)
				Assert.Equal(group, panel.Group);
		}
	}
}
