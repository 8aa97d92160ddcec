using BradeVel.BaseClasses.EditDriver.TagData;

namespace BradeVel.Drivers.SIES7TCP.TagData
{
	/// <summary>
	/// A tag of this driver. BackupInfo keeps what a trial import (the size check) changes on a tag
	/// and puts it back afterwards.
	/// </summary>
	public class S7_TagInfo : TagInfo
	{
		private uint _BackupInfo1;
		private uint _BackupType;

		public S7_TagInfo(bool UseUnicode) : base(UseUnicode)
		{
		}

		public void BackupInfo(bool restore)
		{
			if (restore)
			{
				Info1 = _BackupInfo1;
				Type = _BackupType;
			}
			else
			{
				_BackupInfo1 = Info1;
				_BackupType = Type;
			}
		}
	}
}
