/*
 * Handles the S7 tag file's per-tag device addresses and its tag import flow. Each tag or
 * structure member keeps in Info1 an index into AddressInfo, a list of 8-byte device items. Copy,
 * paste, import, export and removal rebuild that list and renumber Info1 to match. Address strings
 * and device items are converted through the driver APIs with 0x8000 ORed into the model. A GUI
 * import sets m_ImportViaGUI so GetDataTypeNo pulls missing data types from the import list on
 * demand, and a size-check run backs up the file's lists and restores them afterwards.
 */
using BradeVel.BaseClasses.EditDriver;
using BradeVel.BaseClasses.EditDriver.TagData;
using BradeVel.BaseClasses.EditDriver.TagData.Control;
using BradeVel.BaseClasses.EditDriver.TagData.Form;
using System;
using System.Collections;
using System.Drawing;
using System.Reflection;
using System.Resources;

namespace BradeVel.Drivers.SIES7TCP.TagData
{
	/// <summary>
	/// Keeps AddressInfo aligned with the Info1 of every tag and structure member. Any step that
	/// adds, removes or copies device items must renumber Info1 in the same pass, or lookups
	/// through GetAddressInfo return the wrong item or null.
	/// </summary>
	public class S7_TagFile : TagFile
	{
		/// <summary>
		/// Selects whether ImportViaTagImportDlg commits the import, or only runs it as a size
		/// check that is rolled back in its finally block.
		/// </summary>
		public enum ImportKind : int
		{
			Calculate = 0,
			Import = 1,
		}

		/// <summary>
		/// Comparer for ArrayList.BinarySearch in ImportDataTypeHelper, where x is the list element
		/// and y the searched name. The import list must therefore be sorted by Name under the same
		/// string.Compare ordering, or the search can miss.
		/// </summary>
		private class DataTypeSearch : IComparer
		{
			public int Compare(
				object x,
				object y)
			{
				TagDataType dataType = (TagDataType)x;
				string name = (string)y;
				return string.Compare(dataType.Name, name);
			}
		}

		/// <summary>
		/// Sorts tags by Info1 from highest to lowest, with non-TagInfo entries last; e.g. Info1
		/// values 2, 7, 5 sort as 7, 5, 2. RemoveAddressInfo relies on this so each RemoveAt runs
		/// at a higher index than the ones still to come and does not shift them.
		/// </summary>
		public class ComparerForTagInfoDescendingInfo1 : IComparer
		{
			public int Compare(
				object x,
				object y)
			{
				TagInfo xTagInfo = x as TagInfo;
				TagInfo yTagInfo = y as TagInfo;
				if (null == xTagInfo && null == yTagInfo)
				{
					return 0;
				}
				if (null == xTagInfo)
				{
					return 1;
				}
				if (null == yTagInfo)
				{
					return -1;
				}
				if (xTagInfo.Info1 == yTagInfo.Info1)
				{
					return 0;
				}
				if (xTagInfo.Info1 < yTagInfo.Info1)
				{
					return 1;
				}
				return -1;
			}
		}
		/// <summary>
		/// Filled by GetDriverAPIs on first use and reused after that.
		/// </summary>
		private IDriverAPIs _DrvAPIs;
		/// <summary>
		/// Ties a progress counter to the import progress form; SetTagInfoInformation advances it
		/// once per tag during a GUI import.
		/// </summary>
		public class ImportCounter : ICounterOwner
		{
			private Counter m_Counter;
			public Counter Counter => m_Counter;

			public ImportCounter(
				int max,
				TagDataProgressForm progDlg)
			{
				m_Counter = new Counter();
				progDlg.SetCounterOwner(this);
				// The counter's range is 0 to max, which ImportViaTagImportDlg sets to the number
				// of tags to import.
				m_Counter.Initialize(0, max);
			}
		}

		/// <summary>
		/// Element names and values written by ExportTagFileInfo inside TagFileInformation.
		/// </summary>
		public const string TAGFILEINFO_SERIES_ELEMENT = "PLCType";
		public const string TAGFILEINFO_DEVICENAMES_ELEMENT = "DeviceNames";
		public const string TAGFILEINFO_NAMES_ENG_VALUE = "English";
		public const string TAGFILEINFO_NAMES_GER_VALUE = "German";
		/// <summary>
		/// Highest device address a string tag may end at; IsValidTagAddressRange checks start plus
		/// leaf count minus one against it.
		/// </summary>
		public const uint MAX_ADDRESS_RANGE = 65535u;
		/// <summary>
		/// Supplies the model at construction and the series name on export, and also answers
		/// CannotImportS7PFile.
		/// </summary>
		private ISeriesInformation m_iS7Series;
		/// <summary>
		/// True only while ImportViaTagImportDlg runs; it switches GetDataTypeNo,
		/// IsValidAddressInfo and SetTagInfoInformation to their import behaviour.
		/// </summary>
		private bool m_ImportViaGUI;
		/// <summary>
		/// Copy of this file made by Duplicate before a size-check import, whose lists BackupLists
		/// puts back afterwards.
		/// </summary>
		private S7_TagFile m_BackupListFile;
		private ImportCounter m_ImportCounter;
		/// <summary>
		/// Import-time state shared between ImportViaTagImportDlg and ImportDataTypeHelper: the
		/// incoming data types, their address list, the names already handled and the current
		/// overwrite mode, which a confirm dialog can change.
		/// </summary>
		private ArrayList m_DataTypeList;
		private ArrayList m_AddrInfoList;
		private Hashtable m_FinishedList;
		private TagFile.OverWriteMode m_OverWrite;
		/// <summary>
		/// Log for the current GUI import, which receives the data type entries from
		/// ImportDataTypeHelper.
		/// </summary>
		private ImportLog m_Log;
		public bool CannotImportS7PFile => m_iS7Series.ImportUnsupported(Model);

		public S7_TagFile(
			bool UseUnicode,
			ISeriesInformation iS7Series)
			: base(UseUnicode)
		{
			m_iS7Series = iS7Series;
			// The model feeds every driver API conversion and picks the device-name language on
			// export.
			Model = iS7Series.GetModel();
		}

		/// <summary>
		/// Scope information carries no address data in this file.
		/// </summary>
		public override bool IsSuportScopeInfo => false;

		/// <summary>
		/// Every device item takes this many bytes in saved buffers and in copy buffers.
		/// </summary>
		public override byte GetAddressInfoSize()
		{
			return 8;
		}

		/// <summary>
		/// Only structures carry address data in a data type, one item per member; e.g. a structure
		/// of 3 members needs 24 bytes, while any other type needs 0.
		/// </summary>
		public override uint GetAddressInfoSize(
			TagDataType DataType)
		{
			uint size = 0u;
			if (DataType.Type == (uint)TagDataType.TypeID.TYPE_STRUCT)
			{
				size = (uint)((DataType.SubInfo as StructureInfo).MemberList.Count * GetAddressInfoSize());
			}
			return size;
		}

		public override int SaveAddressInfo(
			object Info,
			ref byte[] Buffer,
			int StartPos)
		{
			// Writes the device item at StartPos and passes on SetBuffer's result.
			return BaseTagData.SetBuffer(ref Buffer, StartPos, (byte[])Info);
		}

		/// <summary>
		/// Reads one device item of InfoSize bytes into a fresh 8-byte array, appends it to
		/// AddressInfo and returns InfoSize as the bytes consumed. A shorter InfoSize leaves the
		/// trailing bytes zero. Items are appended in buffer order.
		/// </summary>
		public override int LoadAddressInfo(
			byte InfoSize,
			ref byte[] Buffer,
			int StartPos,
			uint Size)
		{
			byte[] deviceItem = new byte[GetAddressInfoSize()];
			Array.Copy(Buffer, StartPos, deviceItem, 0, InfoSize);
			AddressInfo.Add(deviceItem);
			return InfoSize;
		}

		/// <summary>
		/// Gathers the device items of the copied tags, then of every structure member in
		/// dataTypeList, into addrInfoList and rewrites each Info1 to its new position there. The
		/// copied objects therefore no longer index this file's AddressInfo. Returns the byte size
		/// of the whole list; e.g. 5 items give 40.
		/// </summary>
		public override uint GetAddressInfoListForCopy(
			Hashtable tagList,
			ArrayList dataTypeList,
			ArrayList addrInfoList)
		{
			IDictionaryEnumerator enumerator = tagList.GetEnumerator();
			while (enumerator.MoveNext())
			{
				TagInfo tagInfo = (TagInfo)enumerator.Value;
				byte[] deviceItem = (byte[])AddressInfo[(int)tagInfo.Info1];
				tagInfo.Info1 = (uint)addrInfoList.Add(deviceItem);
			}
			foreach (TagDataType item in dataTypeList)
			{
				if (item.Type != (uint)TagDataType.TypeID.TYPE_STRUCT)
				{
					continue;
				}
				foreach (TagInfo member in item.MemberList)
				{
					byte[] deviceItem = (byte[])AddressInfo[(int)member.Info1];
					member.Info1 = (uint)addrInfoList.Add(deviceItem);
				}
			}
			return (uint)(addrInfoList.Count * GetAddressInfoSize());
		}

		/// <summary>
		/// Packs the list into one buffer of 8 bytes per item in list order; e.g. 3 items give 24
		/// bytes, with item i at offset 8*i. An empty list gives null rather than an empty array.
		/// </summary>
		public override byte[] GetAddressInfoBufferForCopy(
			ArrayList addrInfoList)
		{
			if (addrInfoList.Count == 0)
			{
				return null;
			}
			byte[] buffer = new byte[addrInfoList.Count * GetAddressInfoSize()];
			int pos = 0;
			for (int i = 0;i < addrInfoList.Count;i++)
			{
				((byte[])addrInfoList[i]).CopyTo(buffer, pos);
				pos += GetAddressInfoSize();
			}
			return buffer;
		}

		/// <summary>
		/// After the base selects the data types to import, copies each structure member's device
		/// item from addrInfoList into addrInfoImpList and points the member's Info1 at its new
		/// position. The list is created if the caller passed null.
		/// </summary>
		protected override bool CreateDataTypeImportList(
			ArrayList dataTypeList,
			ArrayList addrInfoList,
			out ArrayList dataTypeImpList,
			ref ArrayList addrInfoImpList)
		{
			bool result = base.CreateDataTypeImportList(dataTypeList, addrInfoList, out dataTypeImpList, ref addrInfoImpList);
			if (result)
			{
				if (addrInfoImpList == null)
				{
					addrInfoImpList = new ArrayList();
				}
				foreach (TagDataType item in dataTypeImpList)
				{
					if (item.Type != (uint)TagDataType.TypeID.TYPE_STRUCT)
					{
						continue;
					}
					foreach (TagInfo member in item.MemberList)
					{
						byte[] deviceItem = (byte[])addrInfoList[(int)member.Info1];
						member.Info1 = (uint)addrInfoImpList.Add(deviceItem);
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Same renumbering for tags: each selected tag's device item is appended to
		/// addrInfoImpList, and Info1 follows it.
		/// </summary>
		protected override bool CreateTagInfoImportList(
			ArrayList tagList,
			ArrayList addrInfoList,
			out ArrayList tagImpList,
			ref ArrayList addrInfoImpList)
		{
			bool result = base.CreateTagInfoImportList(tagList, addrInfoList, out tagImpList, ref addrInfoImpList);
			if (result)
			{
				if (addrInfoImpList == null)
				{
					addrInfoImpList = new ArrayList();
				}
				for (int i = 0;i < tagImpList.Count;i++)
				{
					TagInfo tagInfo = (TagInfo)tagImpList[i];
					byte[] deviceItem = (byte[])addrInfoList[(int)tagInfo.Info1];
					tagInfo.Info1 = (uint)addrInfoImpList.Add(deviceItem);
				}
			}
			return result;
		}

		/// <summary>
		/// Reads Count consecutive items of addrInfoSize bytes starting at Pos and returns the
		/// bytes consumed; e.g. Count 4 with size 8 reads Pos to Pos+31 and returns 32.
		/// </summary>
		public override int GetAddressInfoListForPaste(
			ref byte[] Buffer,
			int Pos,
			ArrayList addrInfoList,
			byte addrInfoSize,
			ushort Count)
		{
			int pos = Pos;
			for (int i = 0;i < Count;i++)
			{
				byte[] deviceItem = new byte[addrInfoSize];
				Array.Copy(Buffer, pos, deviceItem, 0, deviceItem.Length);
				addrInfoList.Add(deviceItem);
				pos += addrInfoSize;
			}
			return addrInfoSize * Count;
		}

		/// <summary>
		/// Tags created through the base are S7_TagInfo, which BackupInfo casts to.
		/// </summary>
		public override TagInfo NewTagInfoHelper()
		{
			return new S7_TagInfo(_UseUnicode);
		}

		/// <summary>
		/// Looks up the tag's device item by its Info1 index. An index past the end, such as the
		/// uint.MaxValue set for an unconvertible import address, gives null.
		/// </summary>
		public override object GetAddressInfo(
			TagInfo tag)
		{
			if (AddressInfo == null || AddressInfo.Count == 0 || AddressInfo.Count <= tag.Info1)
			{
				return null;
			}
			return (byte[])AddressInfo[(int)tag.Info1];
		}

		/// <summary>
		/// Same lookup in another list. The entry may be a byte array or, in import and export
		/// lists, an address string, so callers test its type.
		/// </summary>
		protected override object GetAddressInfo(
			TagInfo tag,
			ArrayList AddrInfoList)
		{
			if (AddrInfoList == null || AddrInfoList.Count == 0 || AddrInfoList.Count <= tag.Info1)
			{
				return null;
			}
			return AddrInfoList[(int)tag.Info1];
		}

		/// <summary>
		/// Collects a structure's member device items into a new list and renumbers each member's
		/// Info1 to point into it. Members whose entry is not a byte array keep their old Info1,
		/// and non-structures give an empty list.
		/// </summary>
		protected override ArrayList GetAddressInfoList(
			TagDataType DataType,
			ArrayList AddrInfoList)
		{
			ArrayList addressList = new ArrayList();
			if (DataType.Type == (uint)TagDataType.TypeID.TYPE_STRUCT)
			{
				foreach (TagInfo member in (DataType.SubInfo as StructureInfo).MemberList)
				{
					if (GetAddressInfo(member, AddrInfoList) is byte[] deviceItem)
					{
						member.Info1 = (uint)addressList.Add(deviceItem);
					}
				}
			}
			return addressList;
		}

		/// <summary>
		/// Appends the item, stores its index in Info1 and always reports 0.
		/// </summary>
		protected override uint AddAddressInfoHelper(
			TagInfo Info,
			object AddressInfo)
		{
			byte[] deviceItem = (byte[])AddressInfo;
			Info.Info1 = (uint)this.AddressInfo.Add(deviceItem);
			return 0u;
		}

		/// <summary>
		/// Goes through the list overload so the removal and the renumbering of the remaining
		/// indexes happen in one place.
		/// </summary>
		protected override void RemoveAddressInfo(
			TagInfo Info)
		{
			ArrayList delTagInfoList = new ArrayList();
			delTagInfoList.Add(Info);
			RemoveAddressInfo(delTagInfoList);
		}

		/// <summary>
		/// Two tags match only when both device items exist and are equal byte for byte. The target
		/// is looked up in this file's AddressInfo when UseTagFileAddressList is set, otherwise in
		/// AddrInfoList like the source.
		/// </summary>
		protected override bool CompareTagInfoInfo1(
			TagInfo SourceTagInfo,
			ArrayList AddrInfoList,
			TagInfo TargetTagInfo,
			bool UseTagFileAddressList)
		{
			bool result = false;
			byte[] sourceItem = GetAddressInfo(SourceTagInfo, AddrInfoList) as byte[];
			byte[] targetItem = ((!UseTagFileAddressList) ? (GetAddressInfo(TargetTagInfo, AddrInfoList) as byte[]) : (GetAddressInfo(TargetTagInfo) as byte[]));
			if (sourceItem == null || targetItem == null)
			{
				return false;
			}
			if (sourceItem.Length == targetItem.Length)
			{
				result = true;
				for (int i = 0;i < sourceItem.Length;i++)
				{
					if (sourceItem[i] != targetItem[i])
					{
						result = false;
						break;
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Data types created through the base are S7_TagDataType, which BackupInfo casts to.
		/// </summary>
		public override TagDataType NewTagDataTypeHelper()
		{
			return new S7_TagDataType(IsUseUnicodeString);
		}

		/// <summary>
		/// Runs the base import, then deletes the data types that no tag or type uses, adding one
		/// warning to the log if any were removed.
		/// </summary>
		public override ImportLog Import(
			ArrayList DataTypeList,
			ArrayList TagList,
			ArrayList ScopeList,
			ArrayList AddrInfoList,
			TagFile.OverWriteMode OverWrite)
		{
			ImportLog result = base.Import(DataTypeList, TagList, ScopeList, AddrInfoList, OverWrite);
			if (RemoveUnusedTagDataTypes())
			{
				result.AddLog(ImportLog.DataKind.DataType, LogList.LogKind.Warning, S7Def.GetString("OBJECTNAME_WARNNING_REMOVE_UNUSED_DATATYPE"), S7Def.GetString("MSG_WARNNING_REMOVE_UNUSED_DATATYPE"));
			}
			return result;
		}

		/// <summary>
		/// Works on a snapshot array because each removal changes DataTypes; returns true if at
		/// least one type was removed.
		/// </summary>
		protected bool RemoveUnusedTagDataTypes()
		{
			bool removed = false;
			if (DataTypes != null && DataTypes.Count > 0)
			{
				object[] dataTypes = DataTypes.ToArray();
				foreach (TagDataType tagDataType in dataTypes)
				{
					if (tagDataType != null)
					{
						removed |= RemoveTagDataTypeIncludingFollowers(tagDataType.Name);
					}
				}
			}
			return removed;
		}

		/// <summary>
		/// Removes the tag by its hash key. Only if that succeeds does it also remove the data type
		/// the tag named, plus any types that become unused through that removal.
		/// </summary>
		public bool RemoveTagInfoIncludeLinkageDataType(TagInfo tagInfo)
		{
			if (null == tagInfo)
			{
				return false;
			}
			string typeName = tagInfo.TypeName;
			bool removed = RemoveTagInfo(tagInfo.HashKey);
			if (removed)
			{
				RemoveTagDataTypeIncludingFollowers(typeName);
			}
			return removed;
		}

		public override uint RemoveDataType(
			string DataTypeName)
		{
			// The member list is read before the base removal because the type can no longer be
			// found afterwards. On success (0) the members' device items are dropped and the other
			// indexes renumbered.
			ArrayList memberList = GetMemberList(DataTypeName);
			uint result = base.RemoveDataType(DataTypeName);
			if (result == 0)
			{
				RemoveAddressInfo(memberList);
			}
			return result;
		}

		/// <summary>
		/// Export path: appends the tag's address and points Info1 at it.
		/// </summary>
		protected override void AnalyzeAddressInfoToList(
			TagInfo tagInfo,
			object addressInfo,
			ArrayList AddrInfoList)
		{
			tagInfo.Info1 = (uint)AddrInfoList.Add(addressInfo);
		}

		/// <summary>
		/// Copies structure members' address strings from the analysed list into AddrInfoList,
		/// renumbering each member's Info1. Members without a string entry keep their old Info1,
		/// and other types are left alone.
		/// </summary>
		protected override void AnalyzeAddressInfoToList(
			TagDataType AnalyzedDataType,
			ArrayList AnalyzedAddrInfoList,
			ArrayList AddrInfoList)
		{
			if (AnalyzedDataType.Type != (uint)TagDataType.TypeID.TYPE_STRUCT)
			{
				return;
			}
			foreach (TagInfo member in AnalyzedDataType.MemberList)
			{
				if (GetAddressInfo(member, AnalyzedAddrInfoList) is string item)
				{
					member.Info1 = (uint)AddrInfoList.Add(item);
				}
			}
		}

		/// <summary>
		/// Converts the import's address strings into device items, first for the tags and then for
		/// every structure member. Each converted item is appended to a new list and Info1 takes
		/// its index. A missing or unconvertible address sets Info1 to uint.MaxValue, which
		/// GetAddressInfo then treats as no address.
		/// </summary>
		protected override ArrayList GetImportAddressList(
			ArrayList DataTypeList,
			ArrayList TagList,
			ArrayList ScopeList,
			ArrayList AddrInfoList)
		{
			ArrayList addressList = new ArrayList();
			foreach (TagInfo tag in TagList)
			{
				byte[] deviceItem = GetDeviceItem(tag, DataTypeList, AddrInfoList);
				if (deviceItem == null)
				{
					tag.Info1 = uint.MaxValue;
				}
				else
				{
					tag.Info1 = (uint)addressList.Add(deviceItem);
				}
			}
			foreach (TagDataType dataType in DataTypeList)
			{
				if (dataType.Type != (uint)TagDataType.TypeID.TYPE_STRUCT)
				{
					continue;
				}
				foreach (TagInfo member in dataType.MemberList)
				{
					byte[] deviceItem = GetDeviceItem(member, DataTypeList, AddrInfoList);
					if (deviceItem == null)
					{
						member.Info1 = uint.MaxValue;
					}
					else
					{
						member.Info1 = (uint)addressList.Add(deviceItem);
					}
				}
			}
			return addressList;
		}

		protected override object GetExportAddressInfo(
			TagInfo tagInfo)
		{
			if (!(GetAddressInfo(tagInfo) is byte[] deviceItem))
			{
				return null;
			}
			// Bit addresses are formatted differently from word-sized ones.
			bool isBit = (uint)TagDataType.TypeID.TYPE_BIT == GetBaseTypeForStructArray(tagInfo.Type);
			// A non-zero result from the driver means the item could not be formatted, so the tag
			// is exported without an address.
			if (TAGAddressInfoToString(Model, deviceItem, out string DeviceAddr, isBit) != 0)
			{
				return null;
			}
			return DeviceAddr;
		}

		/// <summary>
		/// Non-structure types return the file's whole AddressInfo unchanged. For a structure, each
		/// member's device item is turned into an address string and Info1 is renumbered into the
		/// new list. Any member without an item, or whose item fails to format, makes the whole
		/// result null.
		/// </summary>
		protected override ArrayList GetExportAddressList(
			TagDataType dataType)
		{
			if (dataType.Type != (uint)TagDataType.TypeID.TYPE_STRUCT)
			{
				return AddressInfo;
			}
			ArrayList addressList = new ArrayList();
			foreach (TagInfo member in dataType.MemberList)
			{
				bool isBit = (uint)TagDataType.TypeID.TYPE_BIT == GetBaseTypeForStructArray(member.Type);
				string DeviceAddr = string.Empty;
				if (GetAddressInfo(member) is byte[] deviceItem)
				{
					if (TAGAddressInfoToString(Model, deviceItem, out DeviceAddr, isBit) != 0)
					{
						return null;
					}
					member.Info1 = (uint)addressList.Add(DeviceAddr);
					continue;
				}
				return null;
			}
			return addressList;
		}

		protected override TagDataType GetExportTagDataType(
			TagDataType type)
		{
			return Clone(type) as S7_TagDataType;
		}

		/// <summary>
		/// Writes the series name for the current model and the device-name language chosen by bit
		/// 0 of Model: clear gives English, set gives German.
		/// </summary>
		protected override void ExportTagFileInfo(
			XmlTagDataWriter xmlWriter)
		{
			xmlWriter.WriteStartElement("TagFileInformation");
			// The series object is set to this file's model before its name is read.
			m_iS7Series.SetModel(Model);
			string seriesName = m_iS7Series.ToString();
			xmlWriter.WriteElementString(TAGFILEINFO_SERIES_ELEMENT, seriesName);
			if (0 == (Model & 1))
			{
				xmlWriter.WriteElementString(TAGFILEINFO_DEVICENAMES_ELEMENT, TAGFILEINFO_NAMES_ENG_VALUE);
			}
			else
			{
				xmlWriter.WriteElementString(TAGFILEINFO_DEVICENAMES_ELEMENT, TAGFILEINFO_NAMES_GER_VALUE);
			}
			xmlWriter.WriteEndElement();
		}

		/// <summary>
		/// On top of the base checks, rejects the listed punctuation and any name that starts or
		/// ends with an ASCII space or an ideographic space (U+3000).
		/// </summary>
		public override bool IsValidName(
			string TagFileName)
		{
			if (!base.IsValidName(TagFileName))
			{
				return false;
			}
			char[] invalidChars = new char[]
			{
				'"',
				'&',
				'\\',
				'|',
				':',
				'*',
				'<',
				'>',
				'.',
				'/',
				'?'
			};
			if (TagFileName.IndexOfAny(invalidChars) != -1)
			{
				return false;
			}
			if (TagFileName.StartsWith(" ") || TagFileName.EndsWith(" ") || TagFileName.StartsWith("\u3000") || TagFileName.EndsWith("\u3000"))
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// Strings get their leaf count here; every other type goes to the base.
		/// </summary>
		public override bool CalcLeafCount(
			TagDataType DataType)
		{
			if (DataType.Type == (uint)TagDataType.TypeID.TYPE_STRING)
			{
				decimal leafCount;
				// A string's leaf count is its size in bytes, less 2 when it exceeds 2; e.g.
				// DataSize 64 gives 8 bytes and 6 leaves, DataSize 16 gives 2.
				uint byteSize = DataType.DataSize / 8u;
				if (2u < byteSize)
				{
					leafCount = (byteSize - 2u);
				}
				else
				{
					leafCount = byteSize;
				}
				// A string under 8 bits yields zero leaves and is rejected.
				if (leafCount <= 0m || leafCount > uint.MaxValue)
				{
					return false;
				}
				DataType.LeafCount = (uint)leafCount;
				return true;
			}
			return base.CalcLeafCount(DataType);
		}

		/// <summary>
		/// A tag address is valid only if it is a byte array that the driver can format back to
		/// text and that passes the range check. During a GUI import the bit test resolves the type
		/// against the import's data type list, since the type may not be in DataTypes yet.
		/// </summary>
		public override uint IsValidAddressInfo(
			TagInfo info,
			object addrInfo,
			bool OverWrite)
		{
			uint result = TAGEDIT_ERROR.TAGEDIT_INVALID_ADDRESS;
			if (addrInfo == null)
			{
				return result;
			}
			bool isBit = (uint)TagDataType.TypeID.TYPE_BIT == GetBaseTypeID(info.TypeName, m_ImportViaGUI ? m_DataTypeList : DataTypes);
			string DeviceAddr = string.Empty;
			if (!(addrInfo is byte[] deviceItem) || TAGAddressInfoToString(Model, deviceItem, out DeviceAddr, isBit) != 0)
			{
				return result;
			}
			return IsValidTagAddressRange(info, addrInfo);
		}

		private uint IsValidTagAddressRange(
			TagInfo info,
			object addrInfo)
		{
			// Only the low 16 bits of the device item's address number are checked.
			uint addressNo = new TagDeviceItem(addrInfo as byte[]).AddressNo & 0xFFFF;
			uint result = 0u;
			TagDataType.TypeID dataTypeID = TagDataType.GetBaseDataTypeID(info.TypeName, IsCaseSensitive: true);
			if (dataTypeID != 0)
			{
				switch (dataTypeID)
				{
				// For LREAL, start addresses above 65528 are rejected; e.g. 65528 passes and 65529
				// fails.
				case TagDataType.TypeID.LREAL:
					if (65528u < addressNo)
					{
						return TAGEDIT_ERROR.TAGEDIT_INVALID_ADDRESS;
					}
					break;
				}
			}
			else if (GetDataType(info.TypeName) is TagDataType tagDataType)
			{
				switch (tagDataType.Type)
				{
				// A string must end within MAX_ADDRESS_RANGE; e.g. with a leaf count of 6, a start
				// of 65530 ends at 65535 and passes, while 65531 ends at 65536 and fails.
				case (uint)TagDataType.TypeID.TYPE_STRING:
					if ((long)(addressNo + tagDataType.LeafCount - 1) > MAX_ADDRESS_RANGE)
					{
						return TAGEDIT_ERROR.TAGEDIT_INVALID_ADDRESS;
					}
					break;
				// Structures and arrays get no range check here.
				case (uint)TagDataType.TypeID.TYPE_STRUCT:
				case (uint)TagDataType.TypeID.TYPE_ARRAY:
					break;
				}
			}
			return result;
		}

		/// <summary>
		/// A structure that already has a non-zero DataSize is accepted as it is; all other types
		/// are sized by the base.
		/// </summary>
		public override bool CalcDataSize(
			TagDataType DataType)
		{
			if (DataType.Type == (uint)TagDataType.TypeID.TYPE_STRUCT && DataType.DataSize != 0)
			{
				if (0 >= DataType.DataSize || uint.MaxValue < DataType.DataSize)
				{
					return false;
				}
				return true;
			}
			return base.CalcDataSize(DataType);
		}

		/// <summary>
		/// Deletes the device items of the given tags and renumbers every other tag and member.
		/// Sorting by descending Info1 makes each RemoveAt run above the items still to be removed;
		/// e.g. deleting indexes 2 then 5 in ascending order would remove the old item 6 at the
		/// second step. The deleted tags' Info1 stays unchanged, so the update loops below still
		/// see the original indexes.
		/// </summary>
		private void RemoveAddressInfo(
			ArrayList delTagInfoList)
		{
			if (delTagInfoList == null || delTagInfoList.Count == 0)
			{
				return;
			}
			if (delTagInfoList.Count > 1)
			{
				delTagInfoList.Sort(new ComparerForTagInfoDescendingInfo1());
			}
			foreach (TagInfo delTagInfo in delTagInfoList)
			{
				AddressInfo.RemoveAt((int)delTagInfo.Info1);
			}
			// Every tag list and every data type's member list is renumbered, since any of them
			// may point past a removed slot.
			UpdateAddressInfoAfterDelete(Tag8BitType, delTagInfoList);
			UpdateAddressInfoAfterDelete(Tag16BitType, delTagInfoList);
			UpdateAddressInfoAfterDelete(Tag32BitType, delTagInfoList);
			UpdateAddressInfoAfterDelete(Tag64BitType, delTagInfoList);
			UpdateAddressInfoAfterDelete(TagUdefType, delTagInfoList);
			foreach (TagDataType dataType in DataTypes)
			{
				if (dataType.MemberList != null)
				{
					UpdateAddressInfoAfterDelete(dataType.MemberList, delTagInfoList);
				}
			}
		}

		/// <summary>
		/// Each target index is lowered by the number of deleted indexes below it; e.g. deleted
		/// {5,2}, target 7 counts both and becomes 5, target 3 counts 2 and becomes 2.
		/// </summary>
		private void UpdateAddressInfoAfterDelete(
			ArrayList targetTagInfoList,
			ArrayList delTagInfoList)
		{
			foreach (TagInfo targetTagInfo in targetTagInfoList)
			{
				int deletedBelow = 0;
				foreach (TagInfo delTagInfo in delTagInfoList)
				{
					if (delTagInfo.Info1 < targetTagInfo.Info1)
					{
						deletedBelow++;
					}
				}
				if (deletedBelow > 0)
				{
					targetTagInfo.Info1 -= (uint)deletedBelow;
				}
			}
		}

		/// <summary>
		/// Removes the named type only if it is not a base type and nothing uses it, then recurses
		/// into each user type it referred to. Those types are removed in turn only if they have
		/// become unused. Returns true when the named type itself was removed.
		/// </summary>
		public bool RemoveTagDataTypeIncludingFollowers(
			string typeName)
		{
			bool removed = false;
			if (!IsBaseDataType(typeName) && !IsUsingDataType(typeName))
			{
				// The referenced names are read before removal, because the type cannot be looked
				// up afterwards.
				ArrayList linkageDataTypeName = GetLinkageDataTypeName(typeName);
				if (RemoveDataType(typeName) == 0)
				{
					removed = true;
					foreach (string item in linkageDataTypeName)
					{
						RemoveTagDataTypeIncludingFollowers(item);
					}
				}
			}
			return removed;
		}

		/// <summary>
		/// Returns the user-defined types a type refers to directly: an array's element type, or
		/// each non-base member type of a structure, with duplicates kept. Base and unknown types
		/// give an empty list.
		/// </summary>
		protected ArrayList GetLinkageDataTypeName(
			string TypeName)
		{
			ArrayList names = new ArrayList();
			if (IsBaseDataType(TypeName))
			{
				return names;
			}
			TagDataType userDefinedDataType = GetUserDefinedDataType(TypeName);
			if (userDefinedDataType == null)
			{
				return names;
			}
			switch (userDefinedDataType.Type)
			{
			case (uint)TagDataType.TypeID.TYPE_ARRAY:
			{
				string dataTypeName = GetDataTypeName(userDefinedDataType.SubInfo.BaseType);
				if (!IsBaseDataType(dataTypeName))
				{
					names.Add(dataTypeName);
				}
				break;
			}
			case (uint)TagDataType.TypeID.TYPE_STRUCT:
				if (userDefinedDataType.MemberList != null)
				{
					foreach (TagInfo member in userDefinedDataType.MemberList)
					{
						if (!IsBaseDataType(member.TypeName))
						{
							names.Add(member.TypeName);
						}
					}
				}
				break;
			}
			return names;
		}

		/// <summary>
		/// Copies the structure's members into a new list so RemoveDataType still has them after
		/// the type is gone; other types give an empty list.
		/// </summary>
		private ArrayList GetMemberList(
			string TypeName)
		{
			ArrayList members = new ArrayList();
			if (!(GetUserDefinedDataType(TypeName) is TagDataType tagDataType))
			{
				return members;
			}
			if (tagDataType.Type == (uint)TagDataType.TypeID.TYPE_STRUCT && tagDataType.MemberList != null)
			{
				foreach (TagInfo member in tagDataType.MemberList)
				{
					members.Add(member);
				}
			}
			return members;
		}

		/// <summary>
		/// Reads DriverAPIs once and reuses it on later calls.
		/// </summary>
		private IDriverAPIs GetDriverAPIs()
		{
			if (null == _DrvAPIs)
			{
				_DrvAPIs = DriverAPIs;
			}
			return _DrvAPIs;
		}

		/// <summary>
		/// Follows arrays to their element type and structures to their first member until a
		/// non-user type is reached. For example, an array of a structure whose first member is a
		/// bit resolves to the bit type. Export uses this to decide whether an address is formatted
		/// as a bit address.
		/// </summary>
		public uint GetBaseTypeForStructArray(
			uint TagType)
		{
			if (IsUserDefinedDataType(TagType))
			{
				// User-defined type numbers start at USER_TYPE_START, so the type number less it is
				// the index into DataTypes.
				int index = (int)(TagType - TagDataType.USER_TYPE_START);
				TagDataType tagDataType = (TagDataType)DataTypes[index];
				if (tagDataType.Type == (uint)TagDataType.TypeID.TYPE_ARRAY)
				{
					ArrayInfo arrayInfo = (ArrayInfo)tagDataType.SubInfo;
					return GetBaseTypeForStructArray(arrayInfo.BaseType);
				}
				if (tagDataType.Type == (uint)TagDataType.TypeID.TYPE_STRUCT)
				{
					StructureInfo structureInfo = (StructureInfo)tagDataType.SubInfo;
					TagInfo tagInfo = (TagInfo)structureInfo.MemberList[0];
					return GetBaseTypeForStructArray(tagInfo.Type);
				}
				return tagDataType.Type;
			}
			return TagType;
		}

		/// <summary>
		/// Both converters OR 0x8000 into the model before calling the driver, and callers treat
		/// any non-zero return as failure.
		/// </summary>
		public uint TagStringToAddressInfo(
			ushort Model,
			string DeviceAddr,
			out byte[] DeviceItem,
			bool IsBit)
		{
			return GetDriverAPIs().StringToDeviceItem((ushort)(Model | 0x8000), DeviceAddr, out DeviceItem, IsBit);
		}

		public uint TAGAddressInfoToString(
			ushort Model,
			byte[] DeviceItem,
			out string DeviceAddr,
			bool IsBit)
		{
			return GetDriverAPIs().DeviceItemToString((ushort)(Model | 0x8000), DeviceItem, out DeviceAddr, IsBit);
		}

		/// <summary>
		/// Only structures are checked: every member needs an address string that ValidAddressInfo
		/// accepts, otherwise 30 is returned. Other types return 0.
		/// </summary>
		protected override uint ValidAddressInfo(TagDataType data, ArrayList addrInfoList)
		{
			if (data.Type != (uint)TagDataType.TypeID.TYPE_STRUCT)
			{
				return 0;
			}
			foreach (TagInfo structureMember in data.MemberList)
			{
				if (!(GetAddressInfo(structureMember, addrInfoList) is string addrInfo))
					return 30;
				if (!ValidAddressInfo(structureMember, addrInfo))
					return 30;
			}
			return 0;
		}

		protected override bool ValidAddressInfo(TagInfo taginfo, object addressInfo)
		{
			if (!(addressInfo is string deviceAddr))
			{
				return false;
			}
			byte[] DeviceItem;
			// 16bit以上とbit型ではチェックが異なる
			if (TagStringToAddressInfo(this.Model, deviceAddr, out DeviceItem, IsBit: true) != 0)
			{
				if (TagStringToAddressInfo(this.Model, deviceAddr, out DeviceItem, IsBit: false) != 0)
				{
					return false;
				}
			}
			// The parsed item must also agree with the tag's base type, as checked by
			// IsMatchDeviceName.
			return IsMatchDeviceName(taginfo, DeviceItem);
		}

		/// <summary>
		/// A structure's address list must have exactly one entry per member, or 30 is returned.
		/// Otherwise the members are checked in order and the first non-zero result is returned.
		/// Non-structures pass with 0.
		/// </summary>
		protected override uint IsValidDataTypeAddressInfo(
			TagDataType DataType,
			ArrayList addrList,
			bool OverWrite)
		{
			uint result = 0u;
			if (DataType.Type == (uint)TagDataType.TypeID.TYPE_STRUCT)
			{
				StructureInfo structureInfo = DataType.SubInfo as StructureInfo;
				if (structureInfo.MemberList.Count == addrList.Count)
				{
					foreach (TagInfo member in structureInfo.MemberList)
					{
						object addressInfo = GetAddressInfo(member, addrList);
						result = IsValidAddressInfo(member, addressInfo, OverWrite);
						if (result != 0)
						{
							break;
						}
					}
					return result;
				}
				return 30u;
			}
			return result;
		}

		/// <summary>
		/// Appends each structure member's device item to AddressInfo, setting the member's Info1,
		/// and always returns 0.
		/// </summary>
		protected override uint AddAddressInfoHelper(
			TagDataType DataType,
			ArrayList AddrList)
		{
			if (DataType.Type == (uint)TagDataType.TypeID.TYPE_STRUCT)
			{
				StructureInfo structureInfo = DataType.SubInfo as StructureInfo;
				foreach (TagInfo member in structureInfo.MemberList)
				{
					object addressInfo = GetAddressInfo(member, AddrList);
					AddAddressInfoHelper(member, addressInfo);
				}
			}
			return 0u;
		}

		/// <summary>
		/// For base types, the code from GetReadSize must equal the second byte of the device item;
		/// user types are not checked.
		/// </summary>
		private bool IsMatchDeviceName(
			TagInfo tagInfo,
			byte[] DevItem)
		{
			bool result = true;
			if (IsBaseDataType(tagInfo.TypeName) && GetReadSize(tagInfo) != DevItem[1])
			{
				result = false;
			}
			return result;
		}

		/// <summary>
		/// Maps a base type to the code compared with device item byte 1. INT64 gives 3 and LREAL
		/// gives 2; other types go by type group: bit 1, byte 2, word 3, dword 4, lword 5. Unknown
		/// types and groups fall back to 3.
		/// </summary>
		private byte GetReadSize(
			TagInfo tagInfo)
		{
			TagDataType.TypeID baseDataTypeID = TagDataType.GetBaseDataTypeID(tagInfo.TypeName, IsCaseSensitive: true);
			if (TagDataType.TypeID.UNINITIALIZED == baseDataTypeID)
			{
				return 3;
			}
			byte result = 3;
			switch (baseDataTypeID)
			{
			case TagDataType.TypeID.INT64:
				result = 3;
				break;
			case TagDataType.TypeID.LREAL:
				result = 2;
				break;
			default:
				switch (TagDataType.GetDataTypeGroup(baseDataTypeID))
				{
				case TagDataType.TypeGroup.BIT:
					result = 1;
					break;
				case TagDataType.TypeGroup.BYTE:
					result = 2;
					break;
				case TagDataType.TypeGroup.WORD:
					result = 3;
					break;
				case TagDataType.TypeGroup.DWORD:
					result = 4;
					break;
				case TagDataType.TypeGroup.LWORD:
					result = 5;
					break;
				}
				break;
			}
			return result;
		}

		/// <summary>
		/// Resolves a type name to the base type ID used by the bit checks. A base type returns its
		/// own ID and BIT_FIELD, compared in upper case, returns 27. An array follows its element
		/// type and a structure its first member. A string, an empty structure or an array without
		/// ArrayInfo returns its own Type; an unknown name returns 0.
		/// </summary>
		public uint GetBaseTypeID(
			string TypeName,
			ArrayList DataTypeList)
		{
			uint result = (uint)TagDataType.GetBaseDataTypeID(TypeName, IsCaseSensitive: true);
			if (result != 0)
			{
				return result;
			}
			if (TypeName.ToUpper() == TagDataType.GetTypeName(TagDataType.TypeID.BIT_FIELD))
			{
				result = 27u;
			}
			else
			{
				TagDataType tagDataType = GetTagDataType(TypeName, DataTypeList);
				if (tagDataType == null)
				{
					return result;
				}
				switch (tagDataType.Type)
				{
				case (uint)TagDataType.TypeID.TYPE_ARRAY:
				{
					if (tagDataType.SubInfo is ArrayInfo arrayInfo)
					{
						return GetBaseTypeID(arrayInfo.BaseTypeName, DataTypeList);
					}
					return tagDataType.Type;
				}
				case (uint)TagDataType.TypeID.TYPE_STRUCT:
					if (tagDataType.SubInfo is StructureInfo structureInfo && 0 < structureInfo.MemberList.Count && structureInfo.MemberList[0] is TagInfo memberInfo)
					{
						return GetBaseTypeID(memberInfo.TypeName, DataTypeList);
					}
					return tagDataType.Type;
				case (uint)TagDataType.TypeID.TYPE_STRING:
					return tagDataType.Type;
				}
			}
			return result;
		}

		private TagDataType GetTagDataType(
			TagInfo tagInfo,
			ArrayList DataTypeList)
		{
			return GetTagDataType(tagInfo.TypeName, DataTypeList);
		}

		/// <summary>
		/// A TagDataList is looked up through its name indexer; any other list is scanned for an
		/// exact Name match.
		/// </summary>
		private TagDataType GetTagDataType(
			string BaseTypeName,
			ArrayList DataTypeList)
		{
			if (DataTypeList == null || DataTypeList.Count == 0)
			{
				return null;
			}
			if (DataTypeList is TagDataList)
			{
				return (TagDataType)((TagDataList)DataTypeList)[BaseTypeName];
			}
			foreach (TagDataType dataType in DataTypeList)
			{
				if (dataType.Name == BaseTypeName)
				{
					return dataType;
				}
			}
			return null;
		}

		/// <summary>
		/// Turns a tag's import address string into a device item, parsed as a bit address when the
		/// tag resolves to the bit type. A missing string or a driver error gives null.
		/// </summary>
		private byte[] GetDeviceItem(
			TagInfo tagInfo,
			ArrayList DataTypeList,
			ArrayList AddrInfoList)
		{
			if (!(GetAddressInfo(tagInfo, AddrInfoList) is string DeviceAddr))
			{
				return null;
			}
			bool isBit = (uint)TagDataType.TypeID.TYPE_BIT == GetBaseTypeID(tagInfo.TypeName, DataTypeList);
			if (TagStringToAddressInfo(Model, DeviceAddr, out byte[] DeviceItem, isBit) != 0)
			{
				return null;
			}
			return DeviceItem;
		}

		/// <summary>
		/// Builds a separate copy of this file: a memberwise clone whose address items, data types,
		/// scopes and tag lists are replaced with cloned entries, then loaded from a buffer saved
		/// from this file. Returns null when there is no Buffer yet. Reference fields not replaced
		/// here start out shared with the original.
		/// </summary>
		public S7_TagFile Duplicate()
		{
			if (Buffer == null || Buffer.Length == 0)
			{
				return null;
			}
			// The save buffer is sized to the current Buffer's length.
			byte[] buffer = new byte[Buffer.Length];
			S7_TagFile copy = MemberwiseClone() as S7_TagFile;
			copy.AddressInfo = new ArrayList();
			foreach (byte[] deviceItem in AddressInfo)
			{
				copy.AddressInfo.Add(deviceItem.Clone());
			}
			copy.DataTypes = new TagDataList(_UseUnicode);
			foreach (TagDataType dataType in DataTypes)
			{
				copy.DataTypes.Add(Clone(dataType));
			}
			copy.ScopeInfos = new TagDataList(_UseUnicode);
			foreach (ScopeInfo scopeInfo in ScopeInfos)
			{
				copy.ScopeInfos.Add(Clone(scopeInfo));
			}
			copy.Tag16BitType = new TagDataList(_UseUnicode);
			foreach (TagInfo tagInfo in Tag16BitType)
			{
				copy.Tag16BitType.Add(Clone(tagInfo));
			}
			copy.Tag8BitType = new TagDataList(_UseUnicode);
			foreach (TagInfo tagInfo in Tag8BitType)
			{
				copy.Tag8BitType.Add(Clone(tagInfo));
			}
			copy.Tag32BitType = new TagDataList(_UseUnicode);
			foreach (TagInfo tagInfo in Tag32BitType)
			{
				copy.Tag32BitType.Add(Clone(tagInfo));
			}
			copy.Tag64BitType = new TagDataList(_UseUnicode);
			foreach (TagInfo tagInfo in Tag64BitType)
			{
				copy.Tag64BitType.Add(Clone(tagInfo));
			}
			copy.TagUdefType = new TagDataList(_UseUnicode);
			foreach (TagInfo tagInfo in TagUdefType)
			{
				copy.TagUdefType.Add(Clone(tagInfo));
			}
			Save(ref buffer);
			copy.Load(ref buffer, (uint)buffer.Length);
			return copy;
		}

		/// <summary>
		/// Calls BackupInfo on every structure member and every tag, saving when restore is false
		/// and restoring when it is true. All entries must be S7_TagDataType and S7_TagInfo, or the
		/// casts throw.
		/// </summary>
		private void BackupInfo(
			ArrayList DataTypeList,
			ArrayList TagList,
			bool restore)
		{
			foreach (S7_TagDataType DataType in DataTypeList)
			{
				if (DataType.MemberList != null)
				{
					foreach (S7_TagInfo member in DataType.MemberList)
					{
						member.BackupInfo(restore);
					}
				}
			}
			foreach (S7_TagInfo Tag in TagList)
			{
				Tag.BackupInfo(restore);
			}
		}

		/// <summary>
		/// Saving stores a Duplicate of the file; restoring assigns its tag lists, address list and
		/// data types back to this file.
		/// </summary>
		private void BackupLists(
			bool restore)
		{
			if (restore)
			{
				TagUdefType = m_BackupListFile.TagUdefType;
				Tag64BitType = m_BackupListFile.Tag64BitType;
				Tag32BitType = m_BackupListFile.Tag32BitType;
				Tag8BitType = m_BackupListFile.Tag8BitType;
				Tag16BitType = m_BackupListFile.Tag16BitType;
				AddressInfo = m_BackupListFile.AddressInfo;
				DataTypes = m_BackupListFile.DataTypes;
			}
			else
			{
				m_BackupListFile = Duplicate();
			}
		}

		/// <summary>
		/// Imports scopes and tags behind a progress form, pulling in data types on demand through
		/// GetDataTypeNo while m_ImportViaGUI is set. In Calculate mode the run is a trial: the
		/// size limit is lifted, and info and lists are restored afterwards, so only the returned
		/// log remains. The outer finally clears the GUI flag even if the import throws.
		/// </summary>
		public ImportLog ImportViaTagImportDlg(
			ImportKind importKind,
			System.Windows.Forms.Form guiOwner,
			ArrayList DataTypeList,
			ArrayList TagList,
			ArrayList ScopeList,
			ArrayList AddrInfoList,
			TagFile.OverWriteMode OverWrite)
		{
			ImportLog importLog = new S7_ImportLog();
			try
			{
				m_ImportViaGUI = true;
				ResourceManager resourceManager = new ResourceManager("BradeVel.Drivers.SIES7TCP.TagData.TagDataString", Assembly.GetExecutingAssembly());
				string caption = resourceManager.GetString((importKind == ImportKind.Import) ? "TITLE_IMPORT" : "TITLE_SIZE_CHECK");
				string message = string.Format(resourceManager.GetString((importKind == ImportKind.Import) ? "MESSAGE_IMPORT" : "MESSAGE_SIZE_CHECK"));
				uint maxSize = base.MaxSize;
				try
				{
					if (ImportKind.Calculate == importKind)
					{
						// A size check lifts the size limit and backs up tag and member info and the
						// file's lists so the trial import can be undone in finally.
						base.MaxSize = uint.MaxValue;
						BackupInfo(DataTypeList, TagList, restore: false);
						BackupLists(restore: false);
					}
					using (TagDataProgressForm messageForm = new TagDataProgressForm(caption, message))
					{
						// The counter covers one step per tag, advanced in SetTagInfoInformation.
						m_ImportCounter = new ImportCounter(TagList.Count, messageForm);
						messageForm.Owner = guiOwner;
						messageForm.Show();
						m_DataTypeList = DataTypeList;
						m_Log = importLog;
						m_AddrInfoList = AddrInfoList;
						// A new table for each import, so types handled in an earlier import are
						// looked up again.
						m_FinishedList = new Hashtable();
						// Copied to a field so a YesToAll or NoToAll answer in
						// ImportDataTypeHelper carries over to the rest of this import.
						m_OverWrite = OverWrite;
						ImportScopeInfo(importLog, ScopeList, ref m_OverWrite);
						ImportTagData(importLog, TagList, AddrInfoList, ref m_OverWrite);
						UpdateTimestamp();
						messageForm.Close();
					}
				}
				finally
				{
					// Restores the limit, the backed-up info and the file's lists even when the import
					// throws.
					if (ImportKind.Calculate == importKind)
					{
						base.MaxSize = maxSize;
						BackupInfo(DataTypeList, TagList, restore: true);
						BackupLists(restore: true);
					}
				}
			}
			finally
			{
				m_ImportViaGUI = false;
			}
			return importLog;
		}

		/// <summary>
		/// Imports one data type from the import list by name, at most once per import; names
		/// already handled return true at once. In a non-zero overwrite mode, an existing type is
		/// either skipped, which counts as success, or replaced. In Confirm mode a dialog decides,
		/// and YesToAll or NoToAll also fix the mode for later types. Returns false when the name
		/// is not in the list, the type IDs cannot be set, or adding fails.
		/// </summary>
		private bool ImportDataTypeHelper(
			string typeName)
		{
			if (m_FinishedList.Contains(typeName))
			{
				return true;
			}
			int index = m_DataTypeList.BinarySearch(typeName, new DataTypeSearch());
			if (index < 0)
			{
				return false;
			}
			TagDataType tagDataType = (TagDataType)m_DataTypeList[index];
			if (m_OverWrite != 0 && ContainsDataType(tagDataType.Name))
			{
				bool skip = true;
				if (m_OverWrite == TagFile.OverWriteMode.Confirm)
				{
					TagDataConfirmForm.TagDataDialogResult tagDataDialogResult = default(TagDataConfirmForm.TagDataDialogResult);
					string message = string.Format(TagDef.GetString("MSG_ERROR_REPLACE_EXISTED_DATA"), tagDataType.Name, TagDef.GetString("CONFLICT_TYPE_NAME_DATATYPE"));
					using (TagDataConfirmForm tagDataConfirmForm = new TagDataConfirmForm(TagDef.GetString("DIALOG_TITLE_TAG_IMPORT"), message, SystemIcons.Exclamation))
					{
						tagDataConfirmForm.ShowDialog();
						tagDataDialogResult = tagDataConfirmForm.DlgResult;
					}
					switch (tagDataDialogResult)
					{
					case TagDataConfirmForm.TagDataDialogResult.YesToAll:
						m_OverWrite = TagFile.OverWriteMode.YesToAll;
						skip = false;
						break;
					case TagDataConfirmForm.TagDataDialogResult.NoToAll:
						m_OverWrite = TagFile.OverWriteMode.NoToAll;
						skip = true;
						break;
					case TagDataConfirmForm.TagDataDialogResult.Yes:
						skip = false;
						break;
					}
				}
				if (skip)
				{
					m_FinishedList.Add(typeName, tagDataType);
					m_Log.AddLogWithResource(ImportLog.DataKind.DataType, LogList.LogKind.Information, typeName, "XML_INFO_SKIP_EXIST");
					return true;
				}
			}
			// Once AddTagDataType has run, the name is recorded as finished, so a failed type is
			// not retried and its log entry and error count are written only once.
			if (SetBaseTypeID(tagDataType) && SetMemberTypeID(tagDataType))
			{
				// The type's structure members are renumbered into a list of their own device
				// items before the type is added.
				ArrayList addressInfoList = GetAddressInfoList(tagDataType, m_AddrInfoList);
				uint result = AddTagDataType(tagDataType, addressInfoList, true);
				m_FinishedList.Add(tagDataType.Name, tagDataType);
				if (result == 0)
				{
					m_Log.AddLogWithResource(ImportLog.DataKind.DataType, LogList.LogKind.Information, tagDataType.Name, "XML_INFO_IMPORT_SUCCESS");
					m_Log[ImportLog.DataKind.DataType].SuccessCount++;
					return true;
				}
				m_Log.AddLog(ImportLog.DataKind.DataType, LogList.LogKind.Error, tagDataType.Name, result);
				m_Log[ImportLog.DataKind.DataType].ErrorCount++;
			}
			return false;
		}

		/// <summary>
		/// During a GUI import, a type number of 0 means the type is not in the file yet, so it is
		/// imported from the import list and looked up again. Outside GUI imports the base result
		/// is returned unchanged.
		/// </summary>
		public override uint GetDataTypeNo(
			string DataTypeName)
		{
			uint typeNo = base.GetDataTypeNo(DataTypeName);
			if (m_ImportViaGUI && typeNo == 0 && ImportDataTypeHelper(DataTypeName))
			{
				typeNo = base.GetDataTypeNo(DataTypeName);
			}
			return typeNo;
		}

		/// <summary>
		/// Advances the progress counter once per tag during a GUI import, before the base
		/// processing.
		/// </summary>
		protected override uint SetTagInfoInformation(
			TagInfo tag)
		{
			if (m_ImportViaGUI)
			{
				m_ImportCounter.Counter.Increment();
			}
			return base.SetTagInfoInformation(tag);
		}
	}
}
