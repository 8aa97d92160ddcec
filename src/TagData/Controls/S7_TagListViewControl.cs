using BradeVel.BaseClasses.EditDriver.TagData.Control;

namespace BradeVel.Drivers.SIES7TCP.TagData.Controls
{
	/// <summary>The tag list of this driver's tag editor.</summary>
	public class S7_TagListViewControl : TagListViewControl
	{
	}
}
