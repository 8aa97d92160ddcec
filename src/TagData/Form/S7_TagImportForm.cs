using System;
using System.Collections;
using System.IO;
using System.Windows.Forms;
using BradeVel.BaseClasses.EditDriver.TagData;
using BradeVel.BaseClasses.EditDriver.TagData.Form;

namespace BradeVel.Drivers.SIES7TCP.TagData.Form
{
	/// <summary>
	/// The tag import dialog: XML through the host's dialog, and a STEP7 project where the tag set's
	/// series takes one.
	/// </summary>
	public class S7_TagImportForm : TagImportForm
	{
		public S7_TagImportForm(ISeriesInformation iS7Series)
		{
		}

		private S7_TagFile S7TagFile => (S7_TagFile)_TagFile;

		protected override string FileFilter => S7TagFile.CannotImportS7PFile ? base.FileFilter : base.FileFilter + "|STEP7 project (*.s7p)|*.s7p";

		protected override ImportLog Import(string path)
		{
			if (!string.Equals(Path.GetExtension(path), ".s7p", StringComparison.OrdinalIgnoreCase) || S7TagFile.CannotImportS7PFile)
				return base.Import(path);
			return ImportS7Project(path);
		}

		/// <summary>
		/// Analyses the project's chosen program and imports its types and tags: a size check first,
		/// then the import, which alone asks about names that exist. A project that does not open
		/// imports nothing.
		/// </summary>
		public ImportLog ImportS7Project(string path)
		{
			ImportLog log = new S7_ImportLog();
			ArrayList dataTypeList, tagList, addrInfoList;
			using (TagDataProgressForm progress = new TagDataProgressForm(Text, path) { Owner = this })
			{
				S7Project project = new S7Project(progress, S7TagFile, log);
				if (project.Open(path) != 0)
				{
					MessageBox.Show(this, S7Def.GetString("MSG_ERROR_OPEN_PROJECT"), Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
					return null;
				}
				int result = project.Analyze();
				project.Close();
				if (result != 0)
					return null;
				project.AnalyzeList.GetAnalyzeData(out dataTypeList, out tagList, out addrInfoList);
			}
			// ImportViaTagImportDlg finds types by binary search, so they are sorted by name first.
			dataTypeList.Sort(new DataTypeNameComparer());
			// The size check asks nothing: it takes every name as replaced; the import asks.
			S7TagFile.ImportViaTagImportDlg(S7_TagFile.ImportKind.Calculate, this, dataTypeList, tagList, new ArrayList(), addrInfoList, TagFile.OverWriteMode.YesToAll);
			log.Merge(S7TagFile.ImportViaTagImportDlg(S7_TagFile.ImportKind.Import, this, dataTypeList, tagList, new ArrayList(), addrInfoList, TagFile.OverWriteMode.Confirm));
			return log;
		}

		private class DataTypeNameComparer : IComparer
		{
			public int Compare(object x, object y)
			{
				return string.Compare(((TagDataType)x).Name, ((TagDataType)y).Name);
			}
		}
	}
}
