using BradeVel.BaseClasses.EditDriver.TagData.Control;

namespace BradeVel.Drivers.SIES7TCP
{
	/// <summary>The host's tag-set selector, as the PLC node panel places it.</summary>
	public class S7_SelectTagControl : SelectTagControl
	{
	}
}
