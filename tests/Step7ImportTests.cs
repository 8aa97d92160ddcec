/*
 * Runs the STEP7 project import against a small text project written to a temp file. One test
 * drives the analysis directly through AGL_APIs and S7Program. The other takes the user path
 * through S7Project and the import form. The project holds two programs and only Line2 is
 * selected, so symbols of Line1 never appear.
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
	/// <summary>The STEP7 import. The licence check always refuses, so the analysis is tried behind it.</summary>
	public class Step7ImportTests : IDisposable
	{
		/// <summary>
		/// The GUID keeps each test's file apart, and Dispose deletes it.
		/// </summary>
		private readonly string _Project = Path.Combine(Path.GetTempPath(), "sies7tcp-" + Guid.NewGuid().ToString("N") + ".s7p");

		public Step7ImportTests()
		{
			// Each line gives a program, a symbol or a data block with its members. The FB symbol,
			// the name that starts with a digit, the unnamed DB 6 and the UDT member of DB 7 are
			// the cases the assertions check.
			File.WriteAllText(_Project, string.Join("\n",
				"PROGRAM Line1",
				"SYMBOL M 0.0|Other||0",
				"PROGRAM Line2",
				"SYMBOL M 10.0|Start|Start button|0",
				"SYMBOL MW 20|Count||0",
				"SYMBOL IW 4|Level||0",
				"SYMBOL T 5|Delay||0",
				"SYMBOL FB 1|Control||0",
				"SYMBOL MW 30|1Bad||0",
				"DB 5|Motor|Drive",
				"MEMBER On|BOOL|0|0|1||0",
				"MEMBER Rpm|INT|2|0|2||0",
				"MEMBER Temp|REAL|4|0|4||0",
				"MEMBER Name|STRING[10]|8|0|12||0",
				"DB 6||",
				"MEMBER Value|INT|0|0|2||0",
				"DB 7|Broken|",
				"MEMBER Ok|BOOL|0|0|1||0",
				"MEMBER Odd|UDT 3|2|0|4||0",
				""));
		}

		public void Dispose()
		{
			File.Delete(_Project);
		}

		/// <summary>
		/// Opens the project, expects two programs, selects Line2, runs the analysis into the given
		/// tag file and log, then closes the project; every AGL call returns 0 on success.
		/// </summary>
		private S7Program Analyze(S7_TagFile file, ImportLog log)
		{
			IntPtr handle = IntPtr.Zero;
			Assert.Equal(0, AGL_APIs.OpenProject(_Project, ref handle));
			int count = 0;
			Assert.Equal(0, AGL_APIs.GetProgramCount(handle, ref count));
			Assert.Equal(2, count);
			Assert.Equal(0, AGL_APIs.SelectProgram(handle, "Line2"));
			S7Program program = new S7Program(handle, file, log);
			Assert.Equal(0, program.Analyze());
			Assert.Equal(0, AGL_APIs.CloseProject(handle));
			return program;
		}

		/// <summary>
		/// Formats each member of a user type as "name type address", converting its stored address
		/// bytes through the file's model.
		/// </summary>
		private static string MemberRows(S7_TagFile file, string type)
		{
			return string.Join(", ", file.GetUserDefinedDataType(type).MemberList.Cast<TagInfo>().Select(member =>
			{
				file.TAGAddressInfoToString(file.Model, (byte[])file.GetAddressInfo(member), out string address, false);
				return member.Name + " " + member.TypeName + " " + address;
			}));
		}

		[Fact]
		public void ProgramAnalysisImportsSymbolsAndDataBlocks()
		{
			S7_TagFile file = TagSet.New();
			ImportLog log = new S7_ImportLog();
			S7Program program = Analyze(file, log);
			// The types are sorted by name so the import sees them in a fixed order.
			program.AnalyzeList.GetAnalyzeData(out ArrayList types, out ArrayList tags, out ArrayList addresses);
			types.Sort(new NameComparer());
			using (Form owner = new Form())
				file.ImportViaTagImportDlg(S7_TagFile.ImportKind.Import, owner, types, tags, new ArrayList(), addresses, TagFile.OverWriteMode.Confirm);
			// The FB symbol and the Broken block with its UDT member are not imported. The unnamed
			// DB 6 takes DB6 as its name and DB6_TYPE as its type.
			Assert.Equal(new[]
			{
				"Count WORD MW20", "DB6 DB6_TYPE DB6.DBW0", "Delay WORD T5", "Level WORD IW4", "Motor DB5_TYPE DB5.DBX0.0", "Start BOOL M10.0",
			}, TagSet.Rows(file));
			Assert.Equal("On BOOL DB5.DBX0.0, Rpm INT DB5.DBW2, Temp REAL DB5.DBD4, Name STRING_10 DB5.DBB8", MemberRows(file, "DB5_TYPE"));
			// STRING[10] becomes the user type STRING_10 with a size of 10 × 8 + 16 = 96.
			Assert.Equal(10u * 8 + 16, file.GetUserDefinedDataType("STRING_10").DataSize);
			// There is one TAG error for 1Bad and one CHECK warning for the Odd member.
			Assert.Equal(1, log[ImportLog.DataKind.TAG].ErrorCount);
			Assert.Equal(1, log[ImportLog.DataKind.CHECK].ErrorCount);
			Assert.Contains("CHECK\tWarning\tOdd", log.ToString());
			Assert.Contains("1Bad", log.ToString());
		}

		private class NameComparer : IComparer
		{
			public int Compare(object x, object y)
			{
				return string.Compare(((BaseNameTagData)x).Name, ((BaseNameTagData)y).Name);
			}
		}

		[Fact]
		public void LicenceRefusesAndTheImportDialogImportsNothing()
		{
			S7_TagFile file = TagSet.New();
			using (TagDataProgressForm progress = new TagDataProgressForm("", ""))
				Assert.NotEqual(0, new S7Project(progress, file, new S7_ImportLog()).Open(_Project));
			using (S7_TagImportForm form = new S7_TagImportForm(S7Series.Instance))
			{
				form.Initialize(file);
				form.FilePath.Text = _Project;
				form.Show();
				// Pressing OK shows exactly one message and writes no log, and the form stays
				// open.
				Assert.Single(Dialogs.Answer(() => form.OKButton.PerformClick()));
				Assert.Null(form.Log);
				Assert.True(form.Visible);
			}
			Assert.Empty(file.Tags);
		}
	}
}
