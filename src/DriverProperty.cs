/*
 * Supplies the editing GUI and descriptive text for an S7 TCP driver. NewGUI picks a control for a
 * property group, taking the tag-based variant when the driver supports tag import or the PLC
 * model is a tag type, then hands the control the tag manager, driver APIs and group.
 * GetPropertySummary reuses NewGUI to build a control just to read its summary, and the name and
 * maker name come from the assembly's String resources.
 */
using System.Reflection;
using System.Resources;
using BradeVel.BaseClasses.EditDriver;
using BradeVel.BaseClasses.EditDriver.GUIs;
using BradeVel.BaseClasses.EditDriver.TagData;
using BradeVel.Drivers.SIES7TCP.TagData;
using BradeVel.Drivers.SIES7TCP.TagData.Controls.VirtualMode;

namespace BradeVel.Drivers.SIES7TCP;

public class DriverProperty : BradeVel.BaseClasses.EditDriver.DriverProperty
{
	public override IDriverControl NewGUI(uint DriverID, string Group)
	{
		IDriverControl driverControl = null;
		switch (Group)
		{
		case "guiportlan":
			driverControl = new PortLANControl();
			break;
		case "guimachinelan":
			// When SupportTagImport holds for this driver, the tag-aware machine control is built
			// with this property object and its PLC code.
			driverControl = !this.SupportTagImport(DriverID) ? new MachineLANControl() : new MachineLAN_TAGControl(this, this.MyPlcCode);
			break;
		case "guibitdevice":
		case "guiworddevice":
		case "guidsystemdevice":
		{
			// The "dev,model" entry is read as a short and cast to ushort for the tag-type check.
			short model = System.Convert.ToInt16(this.DriverAPIs(DriverID)["dev,model"]);
			driverControl = this.TagManager.IsTagPLCType(this.GetPlcCode(DriverID), (ushort)model) ? new S7_TagAddressControl(DriverID) : new DeviceControl();
			break;
		}
		case "guistructuredevice":
			driverControl = new S7_TagAddressControl(DriverID);
			break;
		}
		// An unknown group leaves the control null, so setup is skipped.
		if (driverControl == null)
		{
			return null;
		}
		((DriverControl)driverControl).TagManager = base.TagManager;
		((DriverControl)driverControl).DriverAPIs = this.DriverAPIs(DriverID);
		((DriverControl)driverControl).Group = Group;
		return driverControl;
	}

	public override uint InQuiry(uint DriverID, string Key)
	{
		return base.InQuiry(DriverID, Key);
	}

	public override object GetPropertySummary(uint DriverID, string strKey)
	{
		DriverControl driverControl = null;
		// Any key other than these two gets null.
		if (strKey == "[node,summary]")
		{
			driverControl = this.NewGUI(DriverID, "guimachinelan") as DriverControl;
		}
		else if (strKey == "[lan,summary]")
		{
			driverControl = this.NewGUI(DriverID, "guiportlan") as DriverControl;
		}
		if (driverControl == null)
		{
			return null;
		}
		return driverControl.GetSummary();
	}

	public override object GetPropertyName(uint DriverID)
	{
		return new ResourceManager(GetType().Namespace + ".String", Assembly.GetExecutingAssembly()).GetString("Name");
	}

	public override object GetPropertyMakerName(uint DriverID)
	{
		return new ResourceManager(GetType().Namespace + ".String", Assembly.GetExecutingAssembly()).GetString("MakerName");
	}

	public override DriverTagData NewDriverTagDataHelper()
	{
		return new S7_DriverTagData(this.MyPlcCode, true, this, S7Series.Instance);
	}
}
