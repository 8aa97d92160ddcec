using System;
using System.Collections;
using BradeVel.BaseClasses.EditDriver.Def;
using BradeVel.BaseClasses.EditDriver.TagData;

namespace BradeVel.Drivers.SIES7TCP.TagData
{
	public class S7_TagDataType:TagDataType
	{
		public S7_TagDataType(bool UseUnicode):base(UseUnicode)
		{
		}

		public static readonly string STRUCTARRAY_PREFIX = "#";
		public static readonly string DATA_SIZE_ATTRIBUTE = "Size";
		public static string RemoveStructArrayPrefix(string name)
		{
			while (true)
			{
				// Strips every "#" anywhere in the name, not just a leading one, so "#A#B" becomes
				// "AB".
				int i = name.IndexOf(STRUCTARRAY_PREFIX);
				if (i < 0)
					break;
				name = name.Remove(i, STRUCTARRAY_PREFIX.Length);
			}
			return name;
		}


		#region General Function
		public override bool IsValidName(string strName, int MaxNameLength)
		{
			if (strName == null || 
				strName.Length <= 0 ||
				strName.Length > MaxNameLength)
				return false;

			char[] ch = strName.ToCharArray();

			//숫자로 시작하지 않는다.
			if (Char.IsDigit(ch[0]))
				return false;
			//'_'로 끝나지 않는다.
			if (ch[ch.Length -1] == '_')
				return false;

			bool bCheckNameStartChar = true;
			foreach (char c in ch)
			{
				if (bCheckNameStartChar)
				{//첫번째 글자 점검
					bCheckNameStartChar = false;

					//#로 시작하는 경우는 배열을 의미하는 명칭이므로 패스한다.
					if (!Char.IsLetterOrDigit(c) && c == STRUCTARRAY_PREFIX[0])
						continue;
				}
				// The first character has already passed the digit check, so a leading "#" is
				// skipped here while any "#" later still fails as not letter, digit or underscore.
				if (!IsUseUnicodeString && c > 127 ||
					!Char.IsLetterOrDigit(c) && c != '_')
					return false;
			}
			return true;
		}

		protected override BaseSubDataType NewStructureInfoHelper()
		{
			return new S7_StructureInfo(IsUseUnicodeString);
		}
		protected override TagDataType NewTagDataTypeHelper()
		{
			return new S7_TagDataType(IsUseUnicodeString);
		}

		public override TAGINFO GetTypeInfo(uint BaseType)
		{
			TAGINFO tagInfo = base.GetTypeInfo(BaseType);
			// For strings the size reported is this type's LeafCount, not the size from the
			// base type information.
			if (tagInfo.TypeID == (uint)TypeID.TYPE_STRING)
				tagInfo.Size = this.LeafCount;
			return tagInfo;
		}

		protected override bool IsSupportBasicDataType(string typename)
		{
			bool bRes = true;
			switch(typename)
			{
				case "BOOL":
				case "BYTE":
				case "SINT":
				case "WORD":
				case "UINT":
				case "DINT":
				case "DATE":
				case "REAL":			
				case "TIME":
				case "USINT":
				case "DWORD":
				case "UDINT":
				case "INT":
				case "TIME_OF_DAY":
				case "DATE_AND_TIME":
					bRes = true;
					break;
				default:
					bRes = false;
					break;
			}
			return bRes;
		}

		protected override bool IsSupportUserDefinedBasementDataType(string typename)
		{
			bool bRes = true;
			switch(typename)
			{
				case "STRING":
				case "STRUCT":
				case "ARRAY":
					bRes = true;
					break;
				case "ALIAS":
				case "SUBRANGE":
				case "ENUM":
				case "POINTER":
					bRes = false;
					break;
				default:
					bRes = false;
					break;
			}
			return bRes;
		}

		protected override void ExportAdditionalAttribute(XmlTagDataWriter xmlWriter)
		{//Struct Array와 일반 Array가 구별되지 않아 Struct Array 확인용 구분자로 처리.
			// Only structures get the Size attribute, since saved files give no other way to tell a
			// struct array from a plain array.
			if(this.Type == (uint)TypeID.TYPE_STRUCT)
			{
				xmlWriter.WriteAttributeString(DATA_SIZE_ATTRIBUTE, this.DataSize.ToString()); 
			}
		}
		protected override bool ImportAdditionalAttribute(Hashtable attributes)
		{//Struct Array와 일반 Array가 구별되지 않아 Struct Array 확인용 구분자로 처리.
			if(this.Type == (uint)TypeID.TYPE_STRUCT)
			{
				// Reset first so a missing or unparsable Size attribute loads as zero rather than
				// keeping an earlier value.
				this.DataSize = 0;
				// The key is looked up in upper case, so the attribute table is expected to hold
				// upper-cased names.
				if( attributes.ContainsKey(DATA_SIZE_ATTRIBUTE.ToUpper()) )
				{
					try
					{
						this.DataSize = uint.Parse(attributes[DATA_SIZE_ATTRIBUTE.ToUpper()].ToString());
					}
					catch
					{
						//do Nothing.
					}
				}
			}
			// Always reports success, even when Size could not be read.
			return true;
		}
		#endregion
	}
}
