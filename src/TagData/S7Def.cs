using System.Reflection;
using System.Resources;

namespace BradeVel.Drivers.SIES7TCP.TagData
{
	/// <summary>Texts of the tag data, from the TagDataString resource.</summary>
	public class S7Def
	{
		private static readonly ResourceManager Resources = new ResourceManager("BradeVel.Drivers.SIES7TCP.TagData.TagDataString", Assembly.GetExecutingAssembly());

		public static string GetString(string key)
		{
			return Resources.GetString(key);
		}
	}
}
