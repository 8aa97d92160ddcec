/*
 * Builds S7 structure members: it creates S7 tag infos, records each member's address object in a
 * shared list by index, and reads that address back as a string on export.
 */
using System;
using System.Collections;
using BradeVel.BaseClasses.EditDriver.Def;
using BradeVel.BaseClasses.EditDriver.TagData;

namespace BradeVel.Drivers.SIES7TCP.TagData
{
	public class S7_StructureInfo:StructureInfo
	{
		public S7_StructureInfo(bool UseUnicode):base(UseUnicode)
		{
		}


		protected override TagInfo NewTagInfoHelper()
		{
			return new S7_TagInfo(IsUseUnicodeString);
		}

		protected override bool ImportAddressInfoToList(TagInfo tagInfo, object addressInfo, ArrayList addrInfoList)
		{
			if (tagInfo == null || addressInfo == null)
				return false;

			// Info1 keeps the list index, so the third address added is read back later from index
			// 2.
			tagInfo.Info1 = (uint)addrInfoList.Add(addressInfo);
			return true;
		}
		protected override bool ValidateMemberCount(ElementList Elements)
		{
			// Each member takes three elements, so four members need exactly twelve.
			if (this.MemberList.Count == 0 || Elements.Count !=  (this.MemberList.Count)*3)
				return false;
			return true;
		}

		protected override object GetExportAdditionalMemInfo(TagInfo tagInfo, ArrayList addrInfoList)
		{
			// An index out of range gives null rather than throwing.
			if (addrInfoList.Count <= 0 || addrInfoList.Count <= tagInfo.Info1)
				return null;
            object addr = addrInfoList[(int)tagInfo.Info1];
            return addr as string;

        }
	}
}
