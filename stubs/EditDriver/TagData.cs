// Stand-in for the host editor's driver SDK: the tag data model (types, tags, structures,
// arrays, lists), the import log, the progress counter and the definitions. Plain behaviour only.
using System;
using System.Collections;
using System.Xml;
using System.IO;
using BradeVel.BaseClasses.EditDriver.Def;

namespace BradeVel.BaseClasses.EditDriver.Def
{
	/// <summary>Type number and size of a tag type.</summary>
	public class TAGINFO
	{
		public uint TypeID;
		public uint Size;
	}

	/// <summary>The XML elements read for one item.</summary>
	public class ElementList : ArrayList
	{
	}
}

namespace BradeVel.BaseClasses.EditDriver.TagData
{
	public class BaseTagData
	{
		/// <summary>Copies Data into Buffer at StartPos, growing Buffer as needed; returns the bytes written.</summary>
		public static int SetBuffer(ref byte[] Buffer, int StartPos, byte[] Data)
		{
			if (Buffer == null || Buffer.Length < StartPos + Data.Length)
				Array.Resize(ref Buffer, StartPos + Data.Length);
			Data.CopyTo(Buffer, StartPos);
			return Data.Length;
		}
	}

	public class BaseNameTagData : BaseTagData
	{
		public string Name = string.Empty;
		public string TypeName = string.Empty;

		/// <summary>Names are found without regard to case.</summary>
		public string HashKey => Name.ToUpperInvariant();
	}

	public class TagInfo : BaseNameTagData
	{
		public uint Type;
		public uint Info1;
		public string Comment = string.Empty;
		public bool HasComment;
		protected bool IsUseUnicodeString;

		public TagInfo(bool UseUnicode)
		{
			IsUseUnicodeString = UseUnicode;
		}

		public void SetCommentFlag()
		{
			HasComment = !string.IsNullOrEmpty(Comment);
		}
	}

	public class BaseSubDataType
	{
		public string BaseTypeName = string.Empty;
		public uint BaseType;
		protected bool IsUseUnicodeString;

		public BaseSubDataType(bool UseUnicode)
		{
			IsUseUnicodeString = UseUnicode;
		}
	}

	public class ArrayInfo : BaseSubDataType
	{
		public uint Count;

		public ArrayInfo(bool UseUnicode) : base(UseUnicode)
		{
		}
	}

	public class StructureInfo : BaseSubDataType
	{
		public ArrayList MemberList = new ArrayList();

		public StructureInfo(bool UseUnicode) : base(UseUnicode)
		{
		}

		public TagInfo NewMember()
		{
			return NewTagInfoHelper();
		}

		protected virtual TagInfo NewTagInfoHelper()
		{
			return new TagInfo(IsUseUnicodeString);
		}

		/// <summary>Keeps a member's imported address in the list; Info1 finds it again.</summary>
		protected virtual bool ImportAddressInfoToList(TagInfo tagInfo, object addressInfo, ArrayList addrInfoList)
		{
			tagInfo.Info1 = (uint)addrInfoList.Add(addressInfo);
			return true;
		}

		/// <summary>True when the XML elements read fit the members: a name and a type each.</summary>
		protected virtual bool ValidateMemberCount(ElementList Elements)
		{
			return MemberList.Count > 0 && Elements.Count == MemberList.Count * 2;
		}

		protected virtual object GetExportAdditionalMemInfo(TagInfo tagInfo, ArrayList addrInfoList)
		{
			return null;
		}

		/// <summary>Writes each member as its name, its type and, where the driver gives one, its address.</summary>
		public void Export(XmlTagDataWriter xmlWriter, ArrayList addrInfoList)
		{
			xmlWriter.WriteStartElement("Members");
			foreach (TagInfo member in MemberList)
			{
				xmlWriter.WriteElementString("Name", member.Name);
				xmlWriter.WriteElementString("Type", member.TypeName);
				object address = GetExportAdditionalMemInfo(member, addrInfoList);
				if (address != null)
					xmlWriter.WriteElementString("Address", address.ToString());
			}
			xmlWriter.WriteEndElement();
		}

		/// <summary>Reads the member elements in order; an address goes to the list through the driver.</summary>
		public bool Import(ElementList Elements, ArrayList addrInfoList)
		{
			MemberList.Clear();
			TagInfo member = null;
			foreach (XmlElement element in Elements)
			{
				if (element.Name == "Name")
				{
					member = NewTagInfoHelper();
					member.Name = element.InnerText;
					MemberList.Add(member);
				}
				else if (member == null)
					return false;
				else if (element.Name == "Type")
					member.TypeName = element.InnerText;
				else if (!ImportAddressInfoToList(member, element.InnerText, addrInfoList))
					return false;
			}
			return ValidateMemberCount(Elements);
		}
	}

	public class ScopeInfo : BaseNameTagData
	{
	}

	/// <summary>A list of named tag data, also found by name.</summary>
	public class TagDataList : ArrayList
	{
		protected bool IsUseUnicodeString;

		public TagDataList(bool UseUnicode)
		{
			IsUseUnicodeString = UseUnicode;
		}

		public object this[string Name]
		{
			get
			{
				int i = IndexOfName(Name);
				return i < 0 ? null : this[i];
			}
		}

		public int IndexOfName(string Name)
		{
			for (int i = 0; i < Count; i++)
			{
				if (this[i] is BaseNameTagData item && string.Equals(item.Name, Name, StringComparison.OrdinalIgnoreCase))
					return i;
			}
			return -1;
		}

		/// <summary>A string is taken as a name or hash key.</summary>
		public override bool Contains(object item)
		{
			return item is string name ? IndexOfName(name) >= 0 : base.Contains(item);
		}
	}

	public class TagDataType : BaseNameTagData
	{
		public enum TypeID : uint
		{
			UNINITIALIZED = 0,
			TYPE_BIT = 1,
			BYTE = 2,
			SINT = 3,
			USINT = 4,
			WORD = 5,
			INT = 6,
			UINT = 7,
			DWORD = 8,
			DINT = 9,
			UDINT = 10,
			LWORD = 11,
			INT64 = 12,
			REAL = 13,
			LREAL = 14,
			TIME = 15,
			DATE = 16,
			TIME_OF_DAY = 17,
			S5TIME = 18,
			CHAR = 19,
			DATE_AND_TIME = 20,
			BIT_FIELD = 26,
			TYPE_STRING = 27,
			TYPE_ALIAS = 33,
			TYPE_SUBRANGE = 34,
			TYPE_ENUM = 35,
			TYPE_POINTER = 36,
			TYPE_ARRAY = 37,
			TYPE_STRUCT = 38,
			TYPE_UNION = 39,
		}

		public enum TypeGroup
		{
			BIT = 0,
			BYTE = 1,
			WORD = 2,
			DWORD = 3,
			LWORD = 4,
			DFLOAT = 5,
			String = 6,
			OTHER = 7,
		}

		/// <summary>Type numbers from here on are user types, in the order of the tag file's list.</summary>
		public const uint USER_TYPE_START = 41;
		private static readonly string[] Names =
		{
			"", "BOOL", "BYTE", "SINT", "USINT", "WORD", "INT", "UINT", "DWORD", "DINT", "UDINT", "LWORD",
			"INT64", "REAL", "LREAL", "TIME", "DATE", "TIME_OF_DAY", "S5TIME", "CHAR", "DATE_AND_TIME",
			"", "", "", "", "", "BIT_FIELD", "STRING", "", "", "", "", "", "ALIAS", "SUBRANGE", "ENUM",
			"POINTER", "ARRAY", "STRUCT", "UNION",
		};

		public uint Type;
		public uint DataSize;
		public uint LeafCount;
		public BaseSubDataType SubInfo;
		protected bool IsUseUnicodeString;

		public TagDataType(bool UseUnicode)
		{
			IsUseUnicodeString = UseUnicode;
		}

		public ArrayList MemberList => (SubInfo as StructureInfo)?.MemberList;

		public static string GetTypeName(TypeID id)
		{
			return (uint)id < Names.Length ? Names[(int)id] : string.Empty;
		}

		public string GetTypeName()
		{
			return GetTypeName((TypeID)Type);
		}

		/// <summary>The basic type of a name (BOOL to DATE_AND_TIME), or UNINITIALIZED.</summary>
		public static TypeID GetBaseDataTypeID(string Name, bool IsCaseSensitive)
		{
			if (Name == null)
				return TypeID.UNINITIALIZED;
			for (int i = 1; i <= (int)TypeID.DATE_AND_TIME; i++)
			{
				if (string.Equals(Names[i], Name, IsCaseSensitive ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase))
					return (TypeID)i;
			}
			return TypeID.UNINITIALIZED;
		}

		public static TypeGroup GetDataTypeGroup(TypeID id)
		{
			switch (id)
			{
			case TypeID.TYPE_BIT:
				return TypeGroup.BIT;
			case TypeID.BYTE:
			case TypeID.SINT:
			case TypeID.USINT:
			case TypeID.CHAR:
			case TypeID.DATE_AND_TIME:
				return TypeGroup.BYTE;
			case TypeID.WORD:
			case TypeID.INT:
			case TypeID.UINT:
			case TypeID.DATE:
			case TypeID.S5TIME:
				return TypeGroup.WORD;
			case TypeID.DWORD:
			case TypeID.DINT:
			case TypeID.UDINT:
			case TypeID.TIME:
			case TypeID.TIME_OF_DAY:
			case TypeID.REAL:
				return TypeGroup.DWORD;
			case TypeID.LREAL:
				return TypeGroup.DFLOAT;
			case TypeID.LWORD:
			case TypeID.INT64:
				return TypeGroup.LWORD;
			case TypeID.TYPE_STRING:
				return TypeGroup.String;
			default:
				return TypeGroup.OTHER;
			}
		}

		/// <summary>Size in bits of a basic type.</summary>
		public static uint GetBaseDataSize(TypeID id)
		{
			switch (GetDataTypeGroup(id))
			{
			case TypeGroup.BIT: return 1;
			case TypeGroup.BYTE: return id == TypeID.DATE_AND_TIME ? 64u : 8u;
			case TypeGroup.WORD: return 16;
			case TypeGroup.DWORD: return 32;
			default: return 64;
			}
		}

		/// <summary>Largest string size in bits: 254 characters and the two header bytes.</summary>
		public uint GetMaxDataSize4String()
		{
			return 2048;
		}

		/// <summary>A name starts with a letter and holds letters, digits and underscores.</summary>
		public virtual bool IsValidName(string strName, int MaxNameLength)
		{
			if (string.IsNullOrEmpty(strName) || strName.Length > MaxNameLength || !char.IsLetter(strName[0]))
				return false;
			foreach (char c in strName)
			{
				if (!char.IsLetterOrDigit(c) && c != '_')
					return false;
			}
			return true;
		}

		public BaseSubDataType NewStructureInfo()
		{
			return NewStructureInfoHelper();
		}

		protected virtual BaseSubDataType NewStructureInfoHelper()
		{
			return new StructureInfo(IsUseUnicodeString);
		}

		protected virtual TagDataType NewTagDataTypeHelper()
		{
			return new TagDataType(IsUseUnicodeString);
		}

		public virtual TAGINFO GetTypeInfo(uint BaseType)
		{
			return new TAGINFO { TypeID = BaseType, Size = GetBaseDataSize((TypeID)BaseType) };
		}

		public bool IsSupportBasicType(string typename)
		{
			return IsSupportBasicDataType(typename);
		}

		protected virtual bool IsSupportBasicDataType(string typename)
		{
			return GetBaseDataTypeID(typename, true) != TypeID.UNINITIALIZED;
		}

		protected virtual bool IsSupportUserDefinedBasementDataType(string typename)
		{
			return true;
		}

		/// <summary>Writes the type and its driver attributes as one element.</summary>
		public void Export(XmlTagDataWriter xmlWriter, ArrayList addrInfoList)
		{
			xmlWriter.WriteStartElement("DataType");
			xmlWriter.WriteAttributeString("Name", Name);
			xmlWriter.WriteAttributeString("Kind", GetTypeName());
			xmlWriter.WriteAttributeString("DataSize", DataSize.ToString());
			ExportAdditionalAttribute(xmlWriter);
			if (SubInfo is ArrayInfo array)
			{
				xmlWriter.WriteAttributeString("BaseType", array.BaseTypeName);
				xmlWriter.WriteAttributeString("Count", array.Count.ToString());
			}
			(SubInfo as StructureInfo)?.Export(xmlWriter, addrInfoList);
			xmlWriter.WriteEndElement();
		}

		/// <summary>Reads a type element; attribute names are handed on in upper case.</summary>
		public bool Import(XmlElement element, ArrayList addrInfoList)
		{
			Hashtable attributes = new Hashtable();
			foreach (XmlAttribute attribute in element.Attributes)
				attributes[attribute.Name.ToUpperInvariant()] = attribute.Value;
			Name = element.GetAttribute("Name");
			string kind = element.GetAttribute("Kind");
			if (!IsSupportUserDefinedBasementDataType(kind))
				return false;
			Type = kind == "STRING" ? (uint)TypeID.TYPE_STRING : kind == "ARRAY" ? (uint)TypeID.TYPE_ARRAY : (uint)TypeID.TYPE_STRUCT;
			uint.TryParse(element.GetAttribute("DataSize"), out DataSize);
			if (Type == (uint)TypeID.TYPE_ARRAY)
			{
				ArrayInfo array = new ArrayInfo(IsUseUnicodeString) { BaseTypeName = element.GetAttribute("BaseType") };
				uint.TryParse(element.GetAttribute("Count"), out array.Count);
				SubInfo = array;
			}
			else if (Type == (uint)TypeID.TYPE_STRUCT)
			{
				StructureInfo structure = (StructureInfo)NewStructureInfoHelper();
				SubInfo = structure;
				ElementList members = new ElementList();
				XmlElement list = element["Members"];
				foreach (XmlNode member in list != null ? list.ChildNodes : element.ChildNodes)
				{
					if (member is XmlElement)
						members.Add(member);
				}
				if (!structure.Import(members, addrInfoList))
					return false;
			}
			return ImportAdditionalAttribute(attributes);
		}

		protected virtual void ExportAdditionalAttribute(XmlTagDataWriter xmlWriter)
		{
		}

		protected virtual bool ImportAdditionalAttribute(Hashtable attributes)
		{
			return true;
		}
	}

	/// <summary>The XML writer tag export uses.</summary>
	public class XmlTagDataWriter : XmlTextWriter
	{
		public XmlTagDataWriter(TextWriter writer) : base(writer)
		{
			Formatting = Formatting.Indented;
		}
	}

	/// <summary>Reads the fields of an 8-byte S7 device item.</summary>
	public class TagDeviceItem
	{
		private readonly byte[] _Item;

		public TagDeviceItem(byte[] item)
		{
			_Item = item ?? new byte[8];
		}

		public uint AddressNo => (uint)(_Item[4] | (_Item[5] << 8));
	}

	public class LogList
	{
		public enum LogKind
		{
			Information,
			SUCCESS = Information,
			Warning,
			WARN = Warning,
			Error,
		}

		public int SuccessCount;
		public int ErrorCount;
		public ArrayList Lines = new ArrayList();
	}

	/// <summary>The log of an import, one list per kind of data.</summary>
	public class ImportLog
	{
		public enum DataKind
		{
			DataType,
			TAG,
			CHECK,
			Scope,
		}

		private readonly Hashtable _Lists = new Hashtable();

		public LogList this[DataKind kind]
		{
			get
			{
				if (!(_Lists[kind] is LogList list))
				{
					list = new LogList();
					_Lists[kind] = list;
				}
				return list;
			}
		}

		public void AddLog(DataKind kind, LogList.LogKind logKind, string ObjectName, string Message)
		{
			this[kind].Lines.Add(string.Format("{0}\t{1}\t{2}", logKind, ObjectName, Message));
		}

		public void AddLog(DataKind kind, LogList.LogKind logKind, string ObjectName, uint ErrorCode)
		{
			AddLog(kind, logKind, ObjectName, string.Format(TagDef.GetString("MSG_ERROR_CODE"), ErrorCode));
		}

		public void AddLogWithResource(DataKind kind, LogList.LogKind logKind, string ObjectName, string Key)
		{
			AddLog(kind, logKind, ObjectName, GetResourceString(Key));
		}

		/// <summary>Adds another log's lines and counts to this one.</summary>
		public void Merge(ImportLog other)
		{
			foreach (DictionaryEntry entry in other._Lists)
			{
				LogList from = (LogList)entry.Value, to = this[(DataKind)entry.Key];
				to.Lines.AddRange(from.Lines);
				to.SuccessCount += from.SuccessCount;
				to.ErrorCount += from.ErrorCount;
			}
		}

		/// <summary>The text of a log key; a driver adds its own.</summary>
		protected virtual string GetResourceString(string Key)
		{
			return TagDef.GetString(Key);
		}

		public override string ToString()
		{
			System.Text.StringBuilder text = new System.Text.StringBuilder();
			foreach (DataKind kind in Enum.GetValues(typeof(DataKind)))
			{
				if (_Lists[kind] is LogList list)
				{
					foreach (string line in list.Lines)
						text.AppendLine(kind + "\t" + line);
					text.AppendFormat("{0}: {1} succeeded, {2} failed", kind, list.SuccessCount, list.ErrorCount).AppendLine();
				}
			}
			return text.ToString();
		}
	}

	public class Counter
	{
		public int Min { get; private set; }
		public int Max { get; private set; }
		public int Value { get; private set; }

		public void Initialize(int min, int max)
		{
			Min = min;
			Max = max;
			Value = min;
		}

		public void Increment()
		{
			if (Value < Max)
				Value++;
		}
	}

	public interface ICounterOwner
	{
		Counter Counter { get; }
	}

	/// <summary>The host's own texts for tag data.</summary>
	public static class TagDef
	{
		private static readonly Hashtable Texts = new Hashtable
		{
			{ "MSG_ERROR_REPLACE_EXISTED_DATA", "{0} already exists as a {1}. Replace it?" },
			{ "CONFLICT_TYPE_NAME_DATATYPE", "data type" },
			{ "CONFLICT_TYPE_NAME_TAG", "tag" },
			{ "DIALOG_TITLE_TAG_IMPORT", "Tag import" },
			{ "MSG_ERROR_CODE", "Error {0}" },
			{ "XML_INFO_SKIP_EXIST", "Skipped: it exists already." },
			{ "XML_INFO_IMPORT_SUCCESS", "Imported." },
			{ "XML_ERROR_INVALID_DATA", "Skipped: the name, the type or the address is not valid." },
		};

		public static string GetString(string Key)
		{
			return Texts[Key] as string ?? Key;
		}
	}
}
