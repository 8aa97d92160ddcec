/*
 * Tests how S7_TagFile stores and exchanges tags: saving to bytes and loading back, duplicating,
 * copying and pasting tags with their user types, and exporting to XML then importing through the
 * driver's import form. TagSet.Sample builds a set whose rows are SampleRows, and files are
 * compared by their Rows or their saved bytes. Import confirmations are answered from a queue, so
 * the tests also fix the order in which types and tags are asked about.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using BradeVel.BaseClasses.EditDriver.TagData;
using BradeVel.BaseClasses.EditDriver.TagData.Form;
using BradeVel.Drivers.SIES7TCP.TagData;
using BradeVel.Drivers.SIES7TCP.TagData.Form;
using Xunit;

namespace BradeVel.Drivers.SIES7TCP.Tests
{
	public class TagFileTests : IDisposable
	{
		/// <summary>
		/// The sample set's rows in name order, each as "name type address".
		/// </summary>
		private static readonly string[] SampleRows =
		{
			"Label STRING_20 DB2.DBB0", "Motor1 Motor DB3.DBX0.0", "Run BOOL DB1.DBX0.1", "Speed INT MW10", "Temp REAL MD20",
		};
		/// <summary>
		/// Each test has its own XML path, which Dispose removes.
		/// </summary>
		private readonly string _Xml = Path.Combine(Path.GetTempPath(), "sies7tcp-" + Guid.NewGuid().ToString("N") + ".xml");

		public void Dispose()
		{
			File.Delete(_Xml);
		}

		private void Export(S7_TagFile file)
		{
			using (StreamWriter writer = new StreamWriter(_Xml))
				file.Export(writer);
		}

		/// <summary>Imports the XML file through the driver's import dialog; each confirmation gets the next answer.</summary>
		private string Import(S7_TagFile file, params string[] answers)
		{
			// Answers are used in order. An unexpected extra confirmation makes Dequeue throw on
			// the empty queue, and Assert.Empty checks that every answer was used.
			Queue queue = new Queue(answers);
			using (S7_TagImportForm form = new S7_TagImportForm(S7Series.Instance))
			{
				form.Initialize(file);
				form.FilePath.Text = _Xml;
				form.Show();
				Dialogs.Answer(() => form.OKButton.PerformClick(), dialog =>
				{
					// The confirmation button is found by the name "Button" plus the answer, such
					// as ButtonYesToAll; any other dialog, such as a result message, is closed.
					if (dialog is TagDataConfirmForm)
						dialog.Controls.Find("Button" + queue.Dequeue(), false).OfType<Button>().Single().PerformClick();
					else
						dialog.Close();
				});
				Assert.Empty(queue);
				return form.Log.ToString();
			}
		}

		[Fact]
		public void TagSetSavesLoadsAndDuplicatesUnchanged()
		{
			S7_TagFile file = TagSet.Sample();
			byte[] saved = TagSet.Bytes(file);
			S7_TagFile loaded = TagSet.New(0);
			// A file created with model 0 takes model 0x12 from the loaded bytes.
			Assert.Equal(0u, loaded.Load(ref saved, (uint)saved.Length));
			Assert.Equal(0x12, loaded.Model);
			Assert.Equal(SampleRows, TagSet.Rows(loaded));
			// Saving the loaded file again gives the same bytes.
			Assert.Equal(saved, TagSet.Bytes(loaded));
			S7_TagFile copy = loaded.Duplicate();
			Assert.Equal(saved, TagSet.Bytes(copy));
			// The duplicate has lists of its own.
			copy.RemoveTagInfoIncludeLinkageDataType(copy.GetTagInfo("Motor1"));
			Assert.Equal(SampleRows, TagSet.Rows(loaded));
			Assert.Single(copy.DataTypes);
		}

		[Fact]
		public void CopiedTagsPasteWithTheirAddressesAndTypes()
		{
			S7_TagFile file = TagSet.Sample();
			// The clipboard bytes carry both tags and the Motor type that Motor1 uses.
			byte[] clipboard = file.Copy(new ArrayList { file.GetTagInfo("Motor1"), file.GetTagInfo("Speed") });
			S7_TagFile other = TagSet.New(0x22);
			TagSet.AddTag(other, "Level", "INT", "MW0");
			Assert.Equal(0u, other.Paste(clipboard, false));
			Assert.Equal(new[] { "Level INT MW0", "Motor1 Motor DB3.DBX0.0", "Speed INT MW10" }, TagSet.Rows(other));
			Assert.Equal(new[] { "Motor" }, other.DataTypes.Cast<TagDataType>().Select(t => t.Name));
			// MemberList[1] is the Rpm member, whose address follows Motor1 into DB3 as DB3.DBW2.
			TagInfo rpm = (TagInfo)other.GetUserDefinedDataType("Motor").MemberList[1];
			other.TAGAddressInfoToString(other.Model, (byte[])other.GetAddressInfo(rpm), out string address, false);
			Assert.Equal("DB3.DBW2", address);
			// A second paste finds the names taken.
			Assert.NotEqual(0u, other.Paste(clipboard, false));
		}

		[Fact]
		public void ExportWritesFileInformationAndAddressesAndImportsBack()
		{
			Export(TagSet.Sample());
			string xml = File.ReadAllText(_Xml);
			// The file information gives the PLC type and the device name language of the sample's
			// model.
			Assert.Contains("<PLCType>S7-300/400</PLCType>", xml);
			Assert.Contains("<DeviceNames>English</DeviceNames>", xml);
			// Tag addresses are written as attributes, member addresses as elements, and sizes are
			// included.
			Assert.Contains("Address=\"MD20\"", xml);
			Assert.Contains("<Address>DB3.DBW2</Address>", xml);
			Assert.Contains("Size=\"", xml);

			S7_TagFile file = TagSet.New(0x22);
			// Importing into a file of model 0x22 gives back the same rows.
			string log = Import(file);
			Assert.Equal(SampleRows, TagSet.Rows(file));
			Assert.Contains("TAG: 5 succeeded, 0 failed", log);
		}

		[Fact]
		public void ImportAsksAboutNamesThatExist()
		{
			Export(TagSet.Sample());
			S7_TagFile file = TagSet.New(0x22);
			Import(file);
			// Speed is moved to MW30, Temp2 is new, and Temp is moved to MD50, so three names
			// clash with the XML.
			file.RemoveTagInfo("SPEED");
			TagSet.AddTag(file, "Speed", "INT", "MW30");
			TagSet.AddTag(file, "Temp2", "REAL", "MD40");
			file.RemoveTagInfo("TEMP");
			TagSet.AddTag(file, "Temp", "REAL", "MD50");

			// Types first (Motor, STRING_20), then the tags: Run, Speed, Temp, Label, Motor1.
			Import(file, "Yes", "No", "No", "No", "Yes", "NoToAll");
			// The answers run Motor Yes and STRING_20 No, then Run No, Speed No and Temp Yes;
			// NoToAll at Label also covers Motor1. Temp therefore returns to MD20 while Speed
			// stays at MW30.
			Assert.Contains("Temp REAL MD20", TagSet.Rows(file));
			Assert.Contains("Speed INT MW30", TagSet.Rows(file));
			// YesToAll overwrites every clash, so Speed returns to MW10; Temp2 is not in the XML
			// and stays.
			Import(file, "YesToAll");
			Assert.Contains("Speed INT MW10", TagSet.Rows(file));
			Assert.Contains("Temp2 REAL MD40", TagSet.Rows(file));
		}

		[Fact]
		public void ImportSkipsTagsWithABadNameOrAddress()
		{
			Export(TagSet.Sample());
			// Three tags are broken: Speed gets a name starting with a digit, Temp gets address
			// MX20, and the BOOL Run gets the word address MW4.
			File.WriteAllText(_Xml, File.ReadAllText(_Xml)
				.Replace("Name=\"Speed\"", "Name=\"1Speed\"")
				.Replace("Address=\"MD20\"", "Address=\"MX20\"")
				.Replace("Address=\"DB1.DBX0.1\"", "Address=\"MW4\""));
			S7_TagFile file = TagSet.New(0x22);
			string log = Import(file);
			Assert.Equal(new[] { "Label STRING_20 DB2.DBB0", "Motor1 Motor DB3.DBX0.0" }, TagSet.Rows(file));
			Assert.Contains("TAG: 2 succeeded, 3 failed", log);
		}

		[Fact]
		public void ImportSkipsAreasTheSeriesLacks()
		{
			// A set of model 0x14 with V addresses is imported into model 0x22, where only the MW4
			// tag is taken.
			S7_TagFile s200 = TagSet.New(0x14);
			TagSet.AddTag(s200, "Bit", "BOOL", "V0.1");
			TagSet.AddTag(s200, "Word", "INT", "VW10");
			TagSet.AddTag(s200, "Marker", "INT", "MW4");
			Export(s200);
			S7_TagFile file = TagSet.New(0x22);
			string log = Import(file);
			Assert.Equal(new[] { "Marker INT MW4" }, TagSet.Rows(file));
			Assert.Contains("TAG: 1 succeeded, 2 failed", log);
		}

		[Fact]
		public void SizeCheckChangesNothing()
		{
			Export(TagSet.Sample());
			S7_TagFile source = TagSet.New(0x22);
			// ReadXml fills the type, tag and address lists without adding anything to source.
			source.ReadXml(_Xml, new ImportLog(), out ArrayList types, out ArrayList tags, out ArrayList addresses);
			// Each tag's Info1 is kept so the next step can show that Calculate does not change
			// the tag records.
			uint[] info1 = tags.Cast<TagInfo>().Select(t => t.Info1).ToArray();
			S7_TagFile file = TagSet.New(0x22);
			TagSet.AddTag(file, "Level", "INT", "MW0");
			byte[] before = TagSet.Bytes(file);
			using (Form owner = new Form())
			{
				// Calculate counts 5 successes but leaves the file's bytes and every Info1
				// unchanged, so the same lists can then be imported.
				ImportLog log = file.ImportViaTagImportDlg(S7_TagFile.ImportKind.Calculate, owner, types, tags, new ArrayList(), addresses, TagFile.OverWriteMode.Confirm);
				Assert.Equal(5, log[ImportLog.DataKind.TAG].SuccessCount);
				Assert.Equal(before, TagSet.Bytes(file));
				Assert.Equal(info1, tags.Cast<TagInfo>().Select(t => t.Info1));
				file.ImportViaTagImportDlg(S7_TagFile.ImportKind.Import, owner, types, tags, new ArrayList(), addresses, TagFile.OverWriteMode.Confirm);
			}
			// After the real import the file holds Level plus the sample rows, in name order.
			Assert.Equal(new[] { "Level INT MW0" }.Concat(SampleRows).OrderBy(r => r), TagSet.Rows(file));
		}
	}
}
