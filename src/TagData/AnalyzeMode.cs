/*
 * Holds an analysis mode flag that starts as ALL_OK and is exposed through a read-only virtual
 * Mode property.
 */
namespace BradeVel.Drivers.SIES7TCP.TagData
{
	/// <summary>
	/// アナライズモードを扱うクラス
	/// </summary>
	public class AnalyzeMode
	{
		//アナライズモード
		public enum MODE : uint
		{
			ALL_OK			= 0x0000,
			STRING_ODD_ERROR= 0x0001
		}

		#region -- プロパティ定義 --
		protected MODE _Mode;

		public virtual MODE Mode
		{
			get { return _Mode; }
		}
		#endregion

		public AnalyzeMode()
		{
			_Mode = MODE.ALL_OK;
		}
	}
}
