using System;

namespace BradeVel.Drivers.SIES7TCP.TagData
{
	/// <summary>A STEP7 symbol that cannot be analysed; Source names the object for the log.</summary>
	public class AnalizeExeption : Exception
	{
		public AnalizeExeption(string message, string source) : base(message)
		{
			Source = source;
		}
	}
}
