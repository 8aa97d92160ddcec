/*
 * Test helpers that create S7_TagFile instances through the driver's tag data helper and register
 * types and tags, asserting that each step returns 0. They also read a file back as saved bytes or
 * as text rows. Sample builds the shared fixture: a STRING_20 type, then a Motor structure whose
 * members index into an address list, then tags that use both.
 */
using System.Collections;
using BradeVel.BaseClasses.EditDriver.TagData;
using BradeVel.Drivers.SIES7TCP.TagData;
using Xunit;

namespace BradeVel.Drivers.SIES7TCP.Tests
{
	/// <summary>Builds S7-300/400 tag sets through S7_TagFile as the driver's helper makes it.</summary>
	static class TagSet
	{
		public static S7_TagFile New(ushort model = 0x12)
		{
			return (S7_TagFile)new DriverProperty().NewDriverTagDataHelper().CreateTagFile(model);
		}

		public static byte[] Item(S7_TagFile file, string address, bool isBit)
		{
			// Any nonzero result fails the test at once, so callers always get a parsed address.
			Assert.Equal(0u, file.TagStringToAddressInfo(file.Model, address, out byte[] item, isBit));
			return item;
		}

		public static void AddTag(S7_TagFile file, string name, string type, string address)
		{
			TagInfo tag = file.NewTagInfoHelper();
			tag.Name = name;
			tag.TypeName = type;
			// The address is parsed as a bit address only when the type's base type ID is 1.
			Assert.Equal(0u, file.AddTagInfo(tag, Item(file, address, file.GetBaseTypeID(type, file.DataTypes) == 1), false));
		}

		/// <summary>BOOL, INT, REAL and STRING_20 tags, and a tag of the structure type Motor (BOOL On, INT Rpm in DB3).</summary>
		public static S7_TagFile Sample()
		{
			S7_TagFile file = New();
			TagDataType text = file.NewTagDataTypeHelper();
			text.Name = "STRING_20";
			text.Type = (uint)TagDataType.TypeID.TYPE_STRING;
			// Evaluates to 176.
			text.DataSize = 20 * 8 + 16;
			Assert.Equal(0u, file.AddTagDataType(text, false));
			TagDataType motor = file.NewTagDataTypeHelper();
			motor.Name = "Motor";
			motor.Type = (uint)TagDataType.TypeID.TYPE_STRUCT;
			motor.SubInfo = motor.NewStructureInfo();
			ArrayList addresses = new ArrayList();
			foreach (string[] member in new[] { new[] { "On", "BOOL", "DB3.DBX0.0" }, new[] { "Rpm", "INT", "DB3.DBW2" } })
			{
				TagInfo info = ((StructureInfo)motor.SubInfo).NewMember();
				info.Name = member[0];
				info.TypeName = member[1];
				info.Type = file.GetDataTypeNo(member[1]);
				// ArrayList.Add returns the new index, so On gets Info1 0 and Rpm gets 1, tying
				// each member to its entry in addresses.
				info.Info1 = (uint)addresses.Add(Item(file, member[2], member[1] == "BOOL"));
				motor.MemberList.Add(info);
			}
			// The address list must be complete here, after every member has been added.
			Assert.Equal(0u, file.AddTagDataType(motor, addresses, false));
			AddTag(file, "Run", "BOOL", "DB1.DBX0.1");
			AddTag(file, "Speed", "INT", "MW10");
			AddTag(file, "Temp", "REAL", "MD20");
			AddTag(file, "Label", "STRING_20", "DB2.DBB0");
			AddTag(file, "Motor1", "Motor", "DB3.DBX0.0");
			return file;
		}

		public static byte[] Bytes(TagFile file)
		{
			byte[] bytes = null;
			// Save fills the null array passed by reference.
			file.Save(ref bytes);
			return bytes;
		}

		/// <summary>"name type address" of every tag, sorted.</summary>
		public static string[] Rows(S7_TagFile file)
		{
			ArrayList rows = new ArrayList();
			foreach (TagInfo tag in file.Tags)
			{
				// Unlike Item, the conversion result is not checked here.
				file.TAGAddressInfoToString(file.Model, (byte[])file.GetAddressInfo(tag), out string address, false);
				rows.Add(tag.Name + " " + tag.TypeName + " " + address);
			}
			// Sorting makes the rows independent of the order in which Tags enumerates.
			rows.Sort();
			return (string[])rows.ToArray(typeof(string));
		}
	}
}
