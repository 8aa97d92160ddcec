using BradeVel.BaseClasses.EditDriver.TagData;

namespace BradeVel.Drivers.SIES7TCP.TagData
{
	/// <summary>The import log, with this driver's texts for its log keys.</summary>
	public class S7_ImportLog : ImportLog
	{
		protected override string GetResourceString(string Key)
		{
			return S7Def.GetString(Key) ?? base.GetResourceString(Key);
		}
	}
}
