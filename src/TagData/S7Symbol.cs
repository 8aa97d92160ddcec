using System;
using System.Text.RegularExpressions;
using BradeVel.BaseClasses.EditDriver.TagData;

namespace BradeVel.Drivers.SIES7TCP.TagData
{
	/// <summary>
	/// Turns one STEP7 symbol record into tags and types of the analysis list: a symbol-table entry
	/// into a tag, a DB member into a member of the DB's structure type.
	/// </summary>
	public class S7Symbol
	{
		/// <summary>The structure type of the DB being analysed; reset for each DB.</summary>
		private static TagDataType _CurrentDBType;

		private AGL_APIs.DATA_DBSYM40 _Buff;
		private AnalyzeList _AnalyzeList;
		private S7_TagFile _TagFile;
		private ImportLog _Log;
		private AnalyzeMode _AnalyzeMode;

		public S7Symbol(AGL_APIs.DATA_DBSYM40 Buff, AnalyzeList List, S7_TagFile File, ImportLog Log, AnalyzeMode Mode)
		{
			_Buff = Buff;
			_AnalyzeList = List;
			_TagFile = File;
			_Log = Log;
			_AnalyzeMode = Mode;
		}

		public AnalyzeList AnalyzeList
		{
			get { return _AnalyzeList; }
		}

		public static void ResetDataTypeStateManager()
		{
			_CurrentDBType = null;
		}

		/// <summary>The name a DB's log entries carry.</summary>
		public static string GetDBLogName(string symbol)
		{
			return string.IsNullOrEmpty(symbol) ? "DB" : symbol;
		}

		/// <summary>
		/// A symbol-table entry such as "M 10.0", "MW 20", "I 1.2" or "T 5" gives a tag of the area,
		/// size and type; blocks are skipped and what cannot be taken is logged.
		/// </summary>
		public void AnalyzeSymbolTable()
		{
			AGL_APIs.DATA_DBSYM40 data = _Buff;
			string address = (data.Address ?? string.Empty).Replace(" ", "").ToUpperInvariant();
			Match match = Regex.Match(address, @"^(PI|PQ|PE|PA|[A-Z]+?)([BWD]?)(\d+)(\.\d)?$");
			if (!match.Success || IsBlock(match.Groups[1].Value + match.Groups[2].Value))
				return;
			string typeName;
			bool isBit = match.Groups[4].Success;
			if (isBit)
				typeName = "BOOL";
			else if (match.Groups[2].Value == "B")
				typeName = "BYTE";
			else if (match.Groups[2].Value == "D")
				typeName = "DWORD";
			else
				typeName = "WORD";
			TagInfo tag = NewTag(data.Symbol, typeName, data.Comment);
			if (tag == null)
				return;
			if (_TagFile.TagStringToAddressInfo(_TagFile.Model, address, out byte[] item, isBit) != 0)
			{
				_Log.AddLogWithResource(ImportLog.DataKind.TAG, LogList.LogKind.WARN, data.Symbol, "MSG_ERROR_INVALID_ADDRESS");
				_Log[ImportLog.DataKind.TAG].ErrorCount++;
				return;
			}
			tag.Info1 = (uint)_AnalyzeList.AddAddrInfo(item);
			_AnalyzeList.AddTag(tag);
			_Log.AddLogWithResource(ImportLog.DataKind.TAG, LogList.LogKind.SUCCESS, tag.Name, "XML_INFO_ANALYZE_SUCCESS");
			_Log[ImportLog.DataKind.TAG].SuccessCount++;
		}

		private static bool IsBlock(string area)
		{
			return Array.IndexOf(new[] { "OB", "FB", "FC", "SFB", "SFC", "DB", "UDT", "VAT" }, area) >= 0;
		}

		private TagInfo NewTag(string name, string typeName, string comment)
		{
			TagInfo tag = _TagFile.NewTagInfoHelper();
			tag.Name = name ?? string.Empty;
			tag.TypeName = typeName;
			tag.Type = _TagFile.GetDataTypeNo(typeName);
			tag.Comment = comment ?? string.Empty;
			tag.SetCommentFlag();
			if (_TagFile.NewTagDataTypeHelper().IsValidName(tag.Name, TagFile.MaxNameLength))
				return tag;
			_Log.AddLogWithResource(ImportLog.DataKind.TAG, LogList.LogKind.WARN, tag.Name, "MSG_ERROR_INVALID_NAME");
			_Log[ImportLog.DataKind.TAG].ErrorCount++;
			return null;
		}

		/// <summary>
		/// A DB member (DataType, DBNo, Offset, BitNo, Size) becomes a member of the DB's structure
		/// type, with its device item; "STRING[n]" gives a STRING_n type. A member it cannot take
		/// throws AnalizeExeption.
		/// </summary>
		public void AnalyzeDBSymbol()
		{
			AGL_APIs.DATA_DBSYM40 data = _Buff;
			string dataType = (data.DataType ?? string.Empty).Replace(" ", "").ToUpperInvariant();
			string name = data.Symbol ?? string.Empty;
			name = name.Substring(name.LastIndexOf('.') + 1);
			string typeName = dataType;
			string size;
			Match stringMatch = Regex.Match(dataType, @"^STRING\[(\d+)\]$");
			if (stringMatch.Success)
			{
				uint length = uint.Parse(stringMatch.Groups[1].Value);
				if ((_AnalyzeMode.Mode & AnalyzeMode.MODE.STRING_ODD_ERROR) != 0 && length % 2 == 1)
					throw new AnalizeExeption(S7Def.GetString("MSG_ERROR_UNKNOWN_DATATYPE"), GetDBLogName(data.Symbol));
				typeName = AddStringType(length);
				size = "B";
			}
			else
			{
				TagDataType.TypeID id = TagDataType.GetBaseDataTypeID(dataType, true);
				if (id == TagDataType.TypeID.UNINITIALIZED || !_TagFile.NewTagDataTypeHelper().IsSupportBasicType(dataType))
					throw new AnalizeExeption(S7Def.GetString("MSG_ERROR_UNKNOWN_DATATYPE"), GetDBLogName(data.Symbol));
				switch (TagDataType.GetDataTypeGroup(id))
				{
				case TagDataType.TypeGroup.BIT: size = "X"; break;
				case TagDataType.TypeGroup.BYTE: size = "B"; break;
				case TagDataType.TypeGroup.WORD: size = "W"; break;
				default: size = "D"; break;
				}
			}
			string address = string.Format("DB{0}.DB{1}{2}", data.DBNo, size, data.Offset);
			if (size == "X")
				address += "." + data.BitNo;
			if (_TagFile.TagStringToAddressInfo(_TagFile.Model, address, out byte[] item, size == "X") != 0)
				throw new AnalizeExeption(S7Def.GetString("MSG_ERROR_INVALID_ADDRESS"), GetDBLogName(data.Symbol));
			if (_CurrentDBType == null)
			{
				_CurrentDBType = _TagFile.NewTagDataTypeHelper();
				_CurrentDBType.Name = GetDBTypeName(data.DBNo);
				_CurrentDBType.Type = (uint)TagDataType.TypeID.TYPE_STRUCT;
				_CurrentDBType.SubInfo = _CurrentDBType.NewStructureInfo();
				_AnalyzeList.AddDataType(_CurrentDBType);
			}
			TagInfo member = ((StructureInfo)_CurrentDBType.SubInfo).NewMember();
			member.Name = name;
			member.TypeName = typeName;
			member.Comment = data.Comment ?? string.Empty;
			member.Info1 = (uint)_AnalyzeList.AddAddrInfo(item);
			_CurrentDBType.MemberList.Add(member);
			_CurrentDBType.DataSize += data.Size * 8u;
		}

		private static string GetDBTypeName(ushort dbNo)
		{
			return string.Format("DB{0}_TYPE", dbNo);
		}

		/// <summary>Adds the STRING_n type once and returns its name.</summary>
		private string AddStringType(uint length)
		{
			string name = string.Format("{0}_{1}", TagDataType.GetTypeName(TagDataType.TypeID.TYPE_STRING), length);
			if (_AnalyzeList.GetDataTypeByName(name) == null)
			{
				TagDataType type = _TagFile.NewTagDataTypeHelper();
				type.Name = name;
				type.Type = (uint)TagDataType.TypeID.TYPE_STRING;
				type.DataSize = length * 8 + 16;
				_AnalyzeList.AddDataType(type);
			}
			return name;
		}

		/// <summary>The name of the DB the record belongs to, as "DBn".</summary>
		public string GetDBName()
		{
			return string.Format("DB{0}", _Buff.DBNo);
		}

		/// <summary>The DB's tag, named by its symbol, of the DB's structure type.</summary>
		public TagInfo CreateTagInfo4DB()
		{
			return CreateTagInfo4DB(_Buff.Symbol);
		}

		/// <summary>The DB's tag under the given name, of the DB's structure type.</summary>
		public TagInfo CreateTagInfo4DB(string name)
		{
			TagInfo tag = _TagFile.NewTagInfoHelper();
			tag.Name = name;
			tag.TypeName = _CurrentDBType != null ? _CurrentDBType.Name : GetDBTypeName(_Buff.DBNo);
			tag.Comment = _Buff.Comment ?? string.Empty;
			tag.SetCommentFlag();
			return tag;
		}
	}
}
