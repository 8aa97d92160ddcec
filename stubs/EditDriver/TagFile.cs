// Stand-in for the host editor's driver SDK: the tag file (a tag set with its user data types and
// address records), its keeping, copy/paste, export and import flows, and the tag-data helper a
// driver hands the host. Plain behaviour only; each flow calls the driver's overrides where the
// host would.
using System;
using System.Collections;
using System.IO;
using System.Text;
using System.Xml;
using BradeVel.BaseClasses.EditDriver.TagData.Control;

namespace BradeVel.BaseClasses.EditDriver.TagData
{
	public class TagFile
	{
		public enum OverWriteMode
		{
			/// <summary>Existing data is replaced without asking.</summary>
			YesToAll = 0,
			Confirm = 1,
			NoToAll = 2,
		}

		public const int MaxNameLength = 32;
		private const uint Magic = 0x54374654;
		protected bool _UseUnicode;

		public ushort Model;
		public ArrayList AddressInfo = new ArrayList();
		public TagDataList DataTypes;
		public TagDataList ScopeInfos;
		public TagDataList Tag8BitType;
		public TagDataList Tag16BitType;
		public TagDataList Tag32BitType;
		public TagDataList Tag64BitType;
		public TagDataList TagUdefType;
		/// <summary>The bytes last saved or loaded.</summary>
		public byte[] Buffer;
		/// <summary>Largest size in bytes the saved tag set may take.</summary>
		public uint MaxSize = 1024 * 1024;
		public IDriverAPIs DriverAPIs;
		public DateTime Timestamp;

		public TagFile(bool UseUnicode)
		{
			_UseUnicode = UseUnicode;
			DataTypes = new TagDataList(UseUnicode);
			ScopeInfos = new TagDataList(UseUnicode);
			Tag8BitType = new TagDataList(UseUnicode);
			Tag16BitType = new TagDataList(UseUnicode);
			Tag32BitType = new TagDataList(UseUnicode);
			Tag64BitType = new TagDataList(UseUnicode);
			TagUdefType = new TagDataList(UseUnicode);
		}

		public bool IsUseUnicodeString => _UseUnicode;

		public virtual bool IsSuportScopeInfo => true;

		/// <summary>Every tag, in list order.</summary>
		public ArrayList Tags
		{
			get
			{
				ArrayList all = new ArrayList();
				foreach (TagDataList list in TagLists)
					all.AddRange(list);
				return all;
			}
		}

		private TagDataList[] TagLists => new[] { Tag8BitType, Tag16BitType, Tag32BitType, Tag64BitType, TagUdefType };

		#region helpers a driver overrides
		public virtual byte GetAddressInfoSize() { return 0; }
		public virtual uint GetAddressInfoSize(TagDataType DataType) { return 0; }
		public virtual int SaveAddressInfo(object Info, ref byte[] Buffer, int StartPos) { return 0; }
		public virtual int LoadAddressInfo(byte InfoSize, ref byte[] Buffer, int StartPos, uint Size) { return InfoSize; }
		public virtual TagInfo NewTagInfoHelper() { return new TagInfo(_UseUnicode); }
		public virtual TagDataType NewTagDataTypeHelper() { return new TagDataType(_UseUnicode); }
		public virtual object GetAddressInfo(TagInfo tag) { return null; }
		protected virtual object GetAddressInfo(TagInfo tag, ArrayList AddrInfoList) { return null; }
		protected virtual ArrayList GetAddressInfoList(TagDataType DataType, ArrayList AddrInfoList) { return new ArrayList(); }
		protected virtual uint AddAddressInfoHelper(TagInfo Info, object AddressInfo) { return 0; }
		protected virtual uint AddAddressInfoHelper(TagDataType DataType, ArrayList AddrList) { return 0; }
		protected virtual void RemoveAddressInfo(TagInfo Info) { }
		protected virtual bool CompareTagInfoInfo1(TagInfo SourceTagInfo, ArrayList AddrInfoList, TagInfo TargetTagInfo, bool UseTagFileAddressList) { return false; }
		public virtual uint GetAddressInfoListForCopy(Hashtable tagList, ArrayList dataTypeList, ArrayList addrInfoList) { return 0; }
		public virtual byte[] GetAddressInfoBufferForCopy(ArrayList addrInfoList) { return null; }
		public virtual int GetAddressInfoListForPaste(ref byte[] Buffer, int Pos, ArrayList addrInfoList, byte addrInfoSize, ushort Count) { return 0; }
		protected virtual void AnalyzeAddressInfoToList(TagInfo tagInfo, object addressInfo, ArrayList AddrInfoList) { tagInfo.Info1 = (uint)AddrInfoList.Add(addressInfo); }
		protected virtual void AnalyzeAddressInfoToList(TagDataType AnalyzedDataType, ArrayList AnalyzedAddrInfoList, ArrayList AddrInfoList) { }
		protected virtual ArrayList GetImportAddressList(ArrayList DataTypeList, ArrayList TagList, ArrayList ScopeList, ArrayList AddrInfoList) { return AddrInfoList; }
		protected virtual object GetExportAddressInfo(TagInfo tagInfo) { return null; }
		protected virtual ArrayList GetExportAddressList(TagDataType dataType) { return AddressInfo; }
		protected virtual TagDataType GetExportTagDataType(TagDataType type) { return type; }
		protected virtual void ExportTagFileInfo(XmlTagDataWriter xmlWriter) { }
		protected virtual uint ValidAddressInfo(TagDataType data, ArrayList addrInfoList) { return 0; }
		protected virtual bool ValidAddressInfo(TagInfo taginfo, object addressInfo) { return addressInfo != null; }
		protected virtual uint IsValidDataTypeAddressInfo(TagDataType DataType, ArrayList addrList, bool OverWrite) { return 0; }
		public virtual uint IsValidAddressInfo(TagInfo info, object addrInfo, bool OverWrite) { return addrInfo == null ? 10u : 0u; }
		#endregion

		#region names and types
		/// <summary>A tag set name is not empty and not longer than MaxNameLength.</summary>
		public virtual bool IsValidName(string TagFileName)
		{
			return !string.IsNullOrEmpty(TagFileName) && TagFileName.Length <= MaxNameLength;
		}

		/// <summary>A string's leaf count is its character count.</summary>
		public virtual bool CalcLeafCount(TagDataType DataType)
		{
			DataType.LeafCount = DataType.Type == (uint)TagDataType.TypeID.TYPE_STRING ? DataType.DataSize / 8 : 1;
			return true;
		}

		/// <summary>A structure's size is the sum of its members' sizes in bits.</summary>
		public virtual bool CalcDataSize(TagDataType DataType)
		{
			if (DataType.MemberList != null)
			{
				uint size = 0;
				foreach (TagInfo member in DataType.MemberList)
					size += GetDataSize(member.Type);
				DataType.DataSize = size;
			}
			return DataType.DataSize != 0;
		}

		private uint GetDataSize(uint type)
		{
			if (IsUserDefinedDataType(type))
				return GetUserDataType(type)?.DataSize ?? 0;
			return TagDataType.GetBaseDataSize((TagDataType.TypeID)type);
		}

		public bool IsBaseDataType(string TypeName)
		{
			return TagDataType.GetBaseDataTypeID(TypeName, true) != TagDataType.TypeID.UNINITIALIZED;
		}

		public bool IsBaseDataType(uint Type)
		{
			return Type >= 1 && Type <= (uint)TagDataType.TypeID.DATE_AND_TIME;
		}

		public bool IsUserDefinedDataType(uint Type)
		{
			return Type >= TagDataType.USER_TYPE_START;
		}

		private TagDataType GetUserDataType(uint Type)
		{
			int index = (int)(Type - TagDataType.USER_TYPE_START);
			return IsUserDefinedDataType(Type) && index < DataTypes.Count ? (TagDataType)DataTypes[index] : null;
		}

		public TagDataType GetUserDefinedDataType(string TypeName)
		{
			return DataTypes[TypeName] as TagDataType;
		}

		public TagDataType GetDataType(string TypeName)
		{
			return GetUserDefinedDataType(TypeName);
		}

		public bool ContainsDataType(string TypeName)
		{
			return DataTypes.Contains(TypeName);
		}

		/// <summary>The type number of a name: a basic type's own, a user type's from 41, else 0.</summary>
		public virtual uint GetDataTypeNo(string DataTypeName)
		{
			uint id = (uint)TagDataType.GetBaseDataTypeID(DataTypeName, true);
			if (id != 0)
				return id;
			int index = DataTypes.IndexOfName(DataTypeName);
			return index < 0 ? 0 : (uint)index + TagDataType.USER_TYPE_START;
		}

		public string GetDataTypeName(uint Type)
		{
			return IsUserDefinedDataType(Type) ? GetUserDataType(Type)?.Name : TagDataType.GetTypeName((TagDataType.TypeID)Type);
		}

		/// <summary>True when a tag, a structure member or an array uses the type.</summary>
		public bool IsUsingDataType(string TypeName)
		{
			foreach (TagInfo tag in Tags)
			{
				if (string.Equals(tag.TypeName, TypeName, StringComparison.OrdinalIgnoreCase))
					return true;
			}
			foreach (TagDataType type in DataTypes)
			{
				if (type.SubInfo is ArrayInfo array && string.Equals(array.BaseTypeName, TypeName, StringComparison.OrdinalIgnoreCase))
					return true;
				foreach (TagInfo member in type.MemberList ?? new ArrayList())
				{
					if (string.Equals(member.TypeName, TypeName, StringComparison.OrdinalIgnoreCase))
						return true;
				}
			}
			return false;
		}

		/// <summary>Sets an array's base type number from its base type name.</summary>
		public bool SetBaseTypeID(TagDataType DataType)
		{
			if (DataType.SubInfo is ArrayInfo array)
			{
				array.BaseType = GetDataTypeNo(array.BaseTypeName);
				return array.BaseType != 0;
			}
			return true;
		}

		/// <summary>Sets each structure member's type number from its type name.</summary>
		public bool SetMemberTypeID(TagDataType DataType)
		{
			foreach (TagInfo member in DataType.MemberList ?? new ArrayList())
			{
				member.Type = GetDataTypeNo(member.TypeName);
				if (member.Type == 0)
					return false;
			}
			return true;
		}

		public object Clone(BaseNameTagData data)
		{
			if (data is TagDataType type)
			{
				TagDataType copy = NewTagDataTypeHelper();
				CopyDataType(type, copy);
				return copy;
			}
			if (data is TagInfo tag)
			{
				TagInfo copy = NewTagInfoHelper();
				CopyTag(tag, copy);
				return copy;
			}
			return new ScopeInfo { Name = data.Name };
		}

		private static void CopyTag(TagInfo from, TagInfo to)
		{
			to.Name = from.Name;
			to.Type = from.Type;
			to.TypeName = from.TypeName;
			to.Info1 = from.Info1;
			to.Comment = from.Comment;
			to.HasComment = from.HasComment;
		}

		private void CopyDataType(TagDataType from, TagDataType to)
		{
			to.Name = from.Name;
			to.Type = from.Type;
			to.DataSize = from.DataSize;
			to.LeafCount = from.LeafCount;
			if (from.SubInfo is ArrayInfo array)
				to.SubInfo = new ArrayInfo(_UseUnicode) { BaseTypeName = array.BaseTypeName, BaseType = array.BaseType, Count = array.Count };
			else if (from.SubInfo is StructureInfo structure)
			{
				StructureInfo copy = (StructureInfo)to.NewStructureInfo();
				foreach (TagInfo member in structure.MemberList)
				{
					TagInfo newMember = copy.NewMember();
					CopyTag(member, newMember);
					copy.MemberList.Add(newMember);
				}
				to.SubInfo = copy;
			}
		}
		#endregion

		#region data types
		public uint AddTagDataType(TagDataType DataType, bool OverWrite)
		{
			if (!NewTagDataTypeHelper().IsValidName(DataType.Name.TrimStart('#'), MaxNameLength))
				return (uint)TAGEDIT_ERROR.TAGEDIT_INVALID_NAME;
			if (!CalcDataSize(DataType) || !CalcLeafCount(DataType))
				return (uint)TAGEDIT_ERROR.TAGEDIT_INVALID_SIZE;
			int index = DataTypes.IndexOfName(DataType.Name);
			if (index >= 0)
			{
				if (!OverWrite)
					return (uint)TAGEDIT_ERROR.TAGEDIT_EXIST;
				DataTypes[index] = DataType;
			}
			else
				DataTypes.Add(DataType);
			return 0;
		}

		/// <summary>Adds a type with its members' address records.</summary>
		public uint AddTagDataType(TagDataType DataType, ArrayList AddrList, bool OverWrite)
		{
			uint result = IsValidDataTypeAddressInfo(DataType, AddrList, OverWrite);
			if (result == 0)
				result = AddTagDataType(DataType, OverWrite);
			if (result == 0)
				result = AddAddressInfoHelper(DataType, AddrList);
			return result;
		}

		/// <summary>Removes a user type; later type numbers move down by one.</summary>
		public virtual uint RemoveDataType(string DataTypeName)
		{
			int index = DataTypes.IndexOfName(DataTypeName);
			if (index < 0)
				return 1;
			uint number = (uint)index + TagDataType.USER_TYPE_START;
			DataTypes.RemoveAt(index);
			ArrayList users = Tags;
			foreach (TagDataType type in DataTypes)
			{
				users.AddRange(type.MemberList ?? new ArrayList());
				if (type.SubInfo is ArrayInfo array && array.BaseType > number)
					array.BaseType--;
			}
			foreach (TagInfo tag in users)
			{
				if (tag.Type > number)
					tag.Type--;
			}
			return 0;
		}
		#endregion

		#region tags
		private TagDataList ListOf(TagInfo tag)
		{
			if (IsUserDefinedDataType(tag.Type) || !IsBaseDataType(tag.Type))
				return TagUdefType;
			switch (TagDataType.GetDataTypeGroup((TagDataType.TypeID)tag.Type))
			{
			case TagDataType.TypeGroup.BIT:
			case TagDataType.TypeGroup.BYTE:
				return Tag8BitType;
			case TagDataType.TypeGroup.WORD:
				return Tag16BitType;
			case TagDataType.TypeGroup.DWORD:
				return Tag32BitType;
			default:
				return Tag64BitType;
			}
		}

		public TagInfo GetTagInfo(string Name)
		{
			foreach (TagDataList list in TagLists)
			{
				if (list[Name] is TagInfo tag)
					return tag;
			}
			return null;
		}

		/// <summary>Sets a tag's type number from its type name.</summary>
		protected virtual uint SetTagInfoInformation(TagInfo tag)
		{
			tag.Type = GetDataTypeNo(tag.TypeName);
			return tag.Type == 0 ? (uint)TAGEDIT_ERROR.TAGEDIT_INVALID_TYPE : 0u;
		}

		/// <summary>Adds a tag with its address record; an existing name is replaced only with OverWrite.</summary>
		public uint AddTagInfo(TagInfo Tag, object AddressInfo, bool OverWrite)
		{
			if (!NewTagDataTypeHelper().IsValidName(Tag.Name, MaxNameLength))
				return (uint)TAGEDIT_ERROR.TAGEDIT_INVALID_NAME;
			uint result = SetTagInfoInformation(Tag);
			if (result != 0)
				return result;
			result = IsValidAddressInfo(Tag, AddressInfo, OverWrite);
			if (result != 0)
				return result;
			if (GetTagInfo(Tag.Name) != null)
			{
				if (!OverWrite)
					return (uint)TAGEDIT_ERROR.TAGEDIT_EXIST;
				RemoveTagInfo(Tag.HashKey);
			}
			result = AddAddressInfoHelper(Tag, AddressInfo);
			if (result == 0)
				ListOf(Tag).Add(Tag);
			return result;
		}

		/// <summary>Removes a tag and its address record.</summary>
		public bool RemoveTagInfo(string HashKey)
		{
			foreach (TagDataList list in TagLists)
			{
				if (list[HashKey] is TagInfo tag)
				{
					list.Remove(tag);
					RemoveAddressInfo(tag);
					return true;
				}
			}
			return false;
		}
		#endregion

		#region keeping
		/// <summary>Writes the tag set into Buffer and returns 0.</summary>
		public uint Save(ref byte[] Buffer)
		{
			MemoryStream stream = new MemoryStream();
			BinaryWriter writer = new BinaryWriter(stream, Encoding.UTF8);
			writer.Write(Magic);
			writer.Write(Model);
			writer.Write(DataTypes.Count);
			foreach (TagDataType type in DataTypes)
			{
				writer.Write(type.Name);
				writer.Write(type.Type);
				writer.Write(type.DataSize);
				writer.Write(type.LeafCount);
				ArrayInfo array = type.SubInfo as ArrayInfo;
				writer.Write(array?.BaseTypeName ?? string.Empty);
				writer.Write(array?.BaseType ?? 0);
				writer.Write(array?.Count ?? 0);
				WriteTags(writer, type.MemberList);
			}
			WriteTags(writer, Tags);
			byte size = GetAddressInfoSize();
			writer.Write(size);
			writer.Write(AddressInfo.Count);
			writer.Flush();
			byte[] bytes = stream.ToArray();
			int pos = bytes.Length;
			foreach (object info in AddressInfo)
				pos += SaveAddressInfo(info, ref bytes, pos);
			Array.Resize(ref bytes, pos);
			this.Buffer = bytes;
			Buffer = (byte[])bytes.Clone();
			return 0;
		}

		private static void WriteTags(BinaryWriter writer, ArrayList tags)
		{
			writer.Write(tags == null ? -1 : tags.Count);
			foreach (TagInfo tag in tags ?? new ArrayList())
			{
				writer.Write(tag.Name);
				writer.Write(tag.Type);
				writer.Write(tag.TypeName);
				writer.Write(tag.Info1);
				writer.Write(tag.Comment);
			}
		}

		/// <summary>Reads a tag set written by Save; returns 0, or 1 for data it cannot read.</summary>
		public uint Load(ref byte[] Buffer, uint Size)
		{
			try
			{
				BinaryReader reader = new BinaryReader(new MemoryStream(Buffer, 0, (int)Size), Encoding.UTF8);
				if (reader.ReadUInt32() != Magic)
					return 1;
				Model = reader.ReadUInt16();
				DataTypes = new TagDataList(_UseUnicode);
				int typeCount = reader.ReadInt32();
				for (int i = 0; i < typeCount; i++)
				{
					TagDataType type = NewTagDataTypeHelper();
					type.Name = reader.ReadString();
					type.Type = reader.ReadUInt32();
					type.DataSize = reader.ReadUInt32();
					type.LeafCount = reader.ReadUInt32();
					ArrayInfo array = new ArrayInfo(_UseUnicode) { BaseTypeName = reader.ReadString(), BaseType = reader.ReadUInt32(), Count = reader.ReadUInt32() };
					ArrayList members = ReadTags(reader);
					if (type.Type == (uint)TagDataType.TypeID.TYPE_ARRAY)
						type.SubInfo = array;
					else if (members != null)
					{
						StructureInfo structure = (StructureInfo)type.NewStructureInfo();
						structure.MemberList.AddRange(members);
						type.SubInfo = structure;
					}
					DataTypes.Add(type);
				}
				foreach (TagDataList list in TagLists)
					list.Clear();
				foreach (TagInfo tag in ReadTags(reader))
					ListOf(tag).Add(tag);
				byte size = reader.ReadByte();
				int count = reader.ReadInt32();
				int pos = (int)reader.BaseStream.Position;
				AddressInfo = new ArrayList();
				for (int i = 0; i < count; i++)
					pos += LoadAddressInfo(size, ref Buffer, pos, Size);
				this.Buffer = (byte[])Buffer.Clone();
				return 0;
			}
			catch (EndOfStreamException)
			{
				return 1;
			}
		}

		private ArrayList ReadTags(BinaryReader reader)
		{
			int count = reader.ReadInt32();
			if (count < 0)
				return null;
			ArrayList tags = new ArrayList();
			for (int i = 0; i < count; i++)
			{
				TagInfo tag = NewTagInfoHelper();
				tag.Name = reader.ReadString();
				tag.Type = reader.ReadUInt32();
				tag.TypeName = reader.ReadString();
				tag.Info1 = reader.ReadUInt32();
				tag.Comment = reader.ReadString();
				tag.SetCommentFlag();
				tags.Add(tag);
			}
			return tags;
		}

		public void UpdateTimestamp()
		{
			Timestamp = DateTime.Now;
		}
		#endregion

		#region copy and paste
		/// <summary>
		/// Copies tags, with the user types they use, into a clipboard buffer: the tags and types as
		/// a saved tag set, then the address records the driver packs.
		/// </summary>
		public byte[] Copy(ArrayList tags)
		{
			Hashtable tagList = new Hashtable();
			TagFile copy = new TagFile(_UseUnicode) { Model = Model };
			foreach (TagInfo tag in tags)
			{
				TagInfo tagCopy = (TagInfo)Clone(tag);
				tagList[tag.HashKey] = tagCopy;
				copy.Tag8BitType.Add(tagCopy);
			}
			ArrayList dataTypeList = new ArrayList();
			foreach (TagDataType type in DataTypes)
			{
				if (IsUsedBy(type.Name, tags, dataTypeList))
					dataTypeList.Add(Clone(type));
			}
			copy.DataTypes.AddRange(dataTypeList);
			ArrayList addrInfoList = new ArrayList();
			GetAddressInfoListForCopy(tagList, dataTypeList, addrInfoList);
			byte[] tagBytes = null;
			copy.Save(ref tagBytes);
			byte[] addrBytes = GetAddressInfoBufferForCopy(addrInfoList) ?? new byte[0];
			MemoryStream stream = new MemoryStream();
			BinaryWriter writer = new BinaryWriter(stream);
			writer.Write(tagBytes.Length);
			writer.Write(tagBytes);
			writer.Write(GetAddressInfoSize());
			writer.Write((ushort)addrInfoList.Count);
			writer.Write(addrBytes);
			return stream.ToArray();
		}

		/// <summary>True when a tag, or a member of a type already taken, uses the type.</summary>
		private static bool IsUsedBy(string TypeName, ArrayList tags, ArrayList types)
		{
			ArrayList users = new ArrayList(tags);
			foreach (TagDataType type in types)
				users.AddRange(type.MemberList ?? new ArrayList());
			foreach (TagInfo user in users)
			{
				if (string.Equals(user.TypeName, TypeName, StringComparison.OrdinalIgnoreCase))
					return true;
			}
			return false;
		}

		/// <summary>Pastes a clipboard buffer; names that exist are replaced only with OverWrite.</summary>
		public uint Paste(byte[] Data, bool OverWrite)
		{
			BinaryReader reader = new BinaryReader(new MemoryStream(Data));
			byte[] tagBytes = reader.ReadBytes(reader.ReadInt32());
			byte size = reader.ReadByte();
			ushort count = reader.ReadUInt16();
			int pos = (int)reader.BaseStream.Position;
			ArrayList addrInfoList = new ArrayList();
			GetAddressInfoListForPaste(ref Data, pos, addrInfoList, size, count);
			TagFile copy = new TagFile(_UseUnicode);
			copy.Load(ref tagBytes, (uint)tagBytes.Length);
			ArrayList addrInfoImpList = null;
			if (!CreateDataTypeImportList(copy.DataTypes, addrInfoList, out ArrayList typeList, ref addrInfoImpList)
				|| !CreateTagInfoImportList(copy.Tags, addrInfoList, out ArrayList tagList, ref addrInfoImpList))
				return 1;
			foreach (TagDataType type in typeList)
			{
				if (!ContainsDataType(type.Name) && SetBaseTypeID(type) && SetMemberTypeID(type))
					AddTagDataType(type, GetAddressInfoList(type, addrInfoImpList), false);
			}
			uint result = 0;
			foreach (TagInfo tag in tagList)
			{
				uint added = AddTagInfo(tag, GetAddressInfo(tag, addrInfoImpList), OverWrite);
				if (added != 0)
					result = added;
			}
			return result;
		}

		/// <summary>The pasted types, as types of this file.</summary>
		protected virtual bool CreateDataTypeImportList(ArrayList dataTypeList, ArrayList addrInfoList, out ArrayList dataTypeImpList, ref ArrayList addrInfoImpList)
		{
			dataTypeImpList = new ArrayList();
			foreach (TagDataType type in dataTypeList)
				dataTypeImpList.Add(Clone(type));
			return true;
		}

		/// <summary>The pasted tags, as tags of this file.</summary>
		protected virtual bool CreateTagInfoImportList(ArrayList tagList, ArrayList addrInfoList, out ArrayList tagImpList, ref ArrayList addrInfoImpList)
		{
			tagImpList = new ArrayList();
			foreach (TagInfo tag in tagList)
				tagImpList.Add(Clone(tag));
			return true;
		}
		#endregion

		#region export and import
		/// <summary>Writes the tag set as XML: the driver's file information, the types and the tags with their addresses.</summary>
		public void Export(TextWriter writer)
		{
			using (XmlTagDataWriter xml = new XmlTagDataWriter(writer))
			{
				xml.WriteStartDocument();
				xml.WriteStartElement("TagFile");
				ExportTagFileInfo(xml);
				foreach (TagDataType type in DataTypes)
				{
					TagDataType export = GetExportTagDataType(type);
					export.Export(xml, GetExportAddressList(export));
				}
				foreach (TagInfo tag in Tags)
				{
					xml.WriteStartElement("Tag");
					xml.WriteAttributeString("Name", tag.Name);
					xml.WriteAttributeString("Type", tag.TypeName);
					xml.WriteAttributeString("Comment", tag.Comment);
					object address = GetExportAddressInfo(tag);
					if (address != null)
						xml.WriteAttributeString("Address", address.ToString());
					xml.WriteEndElement();
				}
				xml.WriteEndElement();
				xml.WriteEndDocument();
			}
		}

		/// <summary>
		/// Reads an XML export into lists: types sorted by name, tags, and the address texts that
		/// Info1 points at. Entries that cannot be read are logged and left out.
		/// </summary>
		public void ReadXml(string path, ImportLog log, out ArrayList DataTypeList, out ArrayList TagList, out ArrayList AddrInfoList)
		{
			XmlDocument document = new XmlDocument();
			document.Load(path);
			DataTypeList = new ArrayList();
			TagList = new ArrayList();
			ArrayList texts = new ArrayList();
			foreach (XmlElement element in document.GetElementsByTagName("DataType"))
			{
				TagDataType type = NewTagDataTypeHelper();
				ArrayList memberTexts = new ArrayList();
				if (!type.Import(element, memberTexts) || !type.IsValidName(type.Name.TrimStart('#'), MaxNameLength) || ValidAddressInfo(type, memberTexts) != 0)
				{
					log.AddLogWithResource(ImportLog.DataKind.DataType, LogList.LogKind.Error, element.GetAttribute("Name"), "XML_ERROR_INVALID_DATA");
					log[ImportLog.DataKind.DataType].ErrorCount++;
					continue;
				}
				AnalyzeAddressInfoToList(type, memberTexts, texts);
				DataTypeList.Add(type);
			}
			foreach (XmlElement element in document.GetElementsByTagName("Tag"))
			{
				TagInfo tag = NewTagInfoHelper();
				tag.Name = element.GetAttribute("Name");
				tag.TypeName = element.GetAttribute("Type");
				tag.Comment = element.GetAttribute("Comment");
				string address = element.GetAttribute("Address");
				if (!NewTagDataTypeHelper().IsValidName(tag.Name, MaxNameLength) || !ValidAddressInfo(tag, address))
				{
					log.AddLogWithResource(ImportLog.DataKind.TAG, LogList.LogKind.Error, tag.Name, "XML_ERROR_INVALID_DATA");
					log[ImportLog.DataKind.TAG].ErrorCount++;
					continue;
				}
				AnalyzeAddressInfoToList(tag, address, texts);
				TagList.Add(tag);
			}
			DataTypeList.Sort(new NameComparer());
			AddrInfoList = GetImportAddressList(DataTypeList, TagList, new ArrayList(), texts);
		}

		private class NameComparer : IComparer
		{
			public int Compare(object x, object y)
			{
				return string.Compare(((BaseNameTagData)x).Name, ((BaseNameTagData)y).Name);
			}
		}

		/// <summary>Imports the lists: the types first, then the tags with their address records.</summary>
		public virtual ImportLog Import(ArrayList DataTypeList, ArrayList TagList, ArrayList ScopeList, ArrayList AddrInfoList, OverWriteMode OverWrite)
		{
			ImportLog log = new ImportLog();
			// A type goes in once the types its members and elements use are there.
			ArrayList pending = new ArrayList(DataTypeList);
			for (bool progress = true; progress && pending.Count > 0;)
			{
				progress = false;
				foreach (TagDataType type in pending.ToArray())
				{
					if (!SetBaseTypeID(type) || !SetMemberTypeID(type))
						continue;
					pending.Remove(type);
					progress = true;
					if (!ContainsDataType(type.Name) || Replace(log, ImportLog.DataKind.DataType, type.Name, "CONFLICT_TYPE_NAME_DATATYPE", ref OverWrite))
						CountResult(log, ImportLog.DataKind.DataType, type.Name, AddTagDataType(type, GetAddressInfoList(type, AddrInfoList), true));
				}
			}
			foreach (TagDataType type in pending)
				CountResult(log, ImportLog.DataKind.DataType, type.Name, TAGEDIT_ERROR.TAGEDIT_INVALID_TYPE);
			ImportScopeInfo(log, ScopeList, ref OverWrite);
			ImportTagData(log, TagList, AddrInfoList, ref OverWrite);
			return log;
		}

		private static void CountResult(ImportLog log, ImportLog.DataKind kind, string name, uint result)
		{
			if (result == 0)
			{
				log.AddLogWithResource(kind, LogList.LogKind.Information, name, "XML_INFO_IMPORT_SUCCESS");
				log[kind].SuccessCount++;
			}
			else
			{
				log.AddLog(kind, LogList.LogKind.Error, name, result);
				log[kind].ErrorCount++;
			}
		}

		/// <summary>
		/// Whether data of a name that exists is replaced: Confirm asks (Yes, No, Yes to all, No to
		/// all), the other modes answer for every name. A skip is logged.
		/// </summary>
		private static bool Replace(ImportLog log, ImportLog.DataKind kind, string name, string conflict, ref OverWriteMode OverWrite)
		{
			bool replace = OverWrite == OverWriteMode.YesToAll;
			if (OverWrite == OverWriteMode.Confirm)
			{
				string message = string.Format(TagDef.GetString("MSG_ERROR_REPLACE_EXISTED_DATA"), name, TagDef.GetString(conflict));
				using (Form.TagDataConfirmForm confirm = new Form.TagDataConfirmForm(TagDef.GetString("DIALOG_TITLE_TAG_IMPORT"), message, System.Drawing.SystemIcons.Exclamation))
				{
					confirm.ShowDialog();
					Form.TagDataConfirmForm.TagDataDialogResult answer = confirm.DlgResult;
					replace = answer == Form.TagDataConfirmForm.TagDataDialogResult.Yes || answer == Form.TagDataConfirmForm.TagDataDialogResult.YesToAll;
					if (answer == Form.TagDataConfirmForm.TagDataDialogResult.YesToAll)
						OverWrite = OverWriteMode.YesToAll;
					else if (answer == Form.TagDataConfirmForm.TagDataDialogResult.NoToAll)
						OverWrite = OverWriteMode.NoToAll;
				}
			}
			if (!replace)
				log.AddLogWithResource(kind, LogList.LogKind.Information, name, "XML_INFO_SKIP_EXIST");
			return replace;
		}

		protected void ImportScopeInfo(ImportLog log, ArrayList ScopeList, ref OverWriteMode OverWrite)
		{
			foreach (ScopeInfo scope in ScopeList ?? new ArrayList())
			{
				if (!ScopeInfos.Contains(scope.Name))
					ScopeInfos.Add(scope);
			}
		}

		/// <summary>Imports tags; a name that exists is replaced as Replace decides.</summary>
		protected void ImportTagData(ImportLog log, ArrayList TagList, ArrayList AddrInfoList, ref OverWriteMode OverWrite)
		{
			foreach (TagInfo tag in TagList)
			{
				if (GetTagInfo(tag.Name) != null && !Replace(log, ImportLog.DataKind.TAG, tag.Name, "CONFLICT_TYPE_NAME_TAG", ref OverWrite))
					continue;
				CountResult(log, ImportLog.DataKind.TAG, tag.Name, AddTagInfo(tag, GetAddressInfo(tag, AddrInfoList), true));
			}
		}
		#endregion
	}

	/// <summary>
	/// The factory the host asks for a driver's tag classes: its tag file, its tag editor and its
	/// filter panel.
	/// </summary>
	public class DriverTagData
	{
		public uint PlcCode { get; }
		public bool UseUnicode { get; }
		public IDriverProperty DriverProperty { get; }

		public DriverTagData(uint plcCode, bool useUnicode, IDriverProperty driverProperty)
		{
			PlcCode = plcCode;
			UseUnicode = useUnicode;
			DriverProperty = driverProperty;
		}

		public virtual TagFile NewTagFile()
		{
			return new TagFile(UseUnicode);
		}

		public virtual TagMainInfoControl NewTagMainInfoControl()
		{
			return new TagMainInfoControl();
		}

		public virtual FilterOptionControl NewFilterOptionControl()
		{
			return new FilterOptionControl();
		}

		/// <summary>The driver's tag editor, with its filter panel.</summary>
		public TagMainInfoControl CreateTagMainInfoControl()
		{
			TagMainInfoControl editor = NewTagMainInfoControl();
			editor.NewFilterOptionControl = NewFilterOptionControl;
			return editor;
		}

		/// <summary>A new tag file of the model, with the host's address conversion.</summary>
		public TagFile CreateTagFile(ushort model)
		{
			TagFile file = NewTagFile();
			file.Model = model;
			file.DriverAPIs = new DriverAPIs();
			byte[] buffer = null;
			file.Save(ref buffer);
			return file;
		}
	}
}
