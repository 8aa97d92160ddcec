/*
 * Drives the tag editor control through its real forms: tags are added and edited in the edit
 * dialog, then filtered, copied, pasted and deleted, and the list view and user type list are read
 * back. Every test gets a new window holding an editor on a fresh tag file of model 0x12. Edit
 * fills the dialog by control name and reports which field the dialog marked as wrong. String tags
 * create STRING_n user types, and the tests check that such a type lasts exactly as long as some
 * tag uses it.
 */
using System;
using System.Collections;
using System.Linq;
using System.Windows.Forms;
using BradeVel.BaseClasses.EditDriver;
using BradeVel.BaseClasses.EditDriver.TagData;
using BradeVel.BaseClasses.EditDriver.TagData.Control;
using BradeVel.BaseClasses.EditDriver.TagData.Form;
using Xunit;

namespace BradeVel.Drivers.SIES7TCP.Tests
{
	public class TagEditorTests : IDisposable
	{
		private readonly Form _Window = new Form();
		private readonly DriverTagData _Helper = new DriverProperty().NewDriverTagDataHelper();
		private readonly TagFile _File;
		private readonly TagMainInfoControl _Editor;

		public TagEditorTests()
		{
			// The editor gets the file and its DriverAPIs before it is placed in the shown window.
			_File = _Helper.CreateTagFile(0x12);
			_Editor = _Helper.CreateTagMainInfoControl();
			_Editor.Initialize(_File, _File.DriverAPIs);
			_Window.Controls.Add(_Editor);
			_Window.Show();
		}

		public void Dispose()
		{
			_Window.Dispose();
		}

		/// <summary>Fills the edit dialog the action opens and presses OK; returns the control that stayed wrong, if any.</summary>
		private string Edit(Action action, string name, string type, string area, string db, string address, string length = null)
		{
			// Stays null when the dialog accepts the tag.
			string faulty = null;
			Dialogs.Answer(action, form =>
			{
				EditTagForm edit = (EditTagForm)form;
				Control control = edit.EditControl;
				// A null argument leaves the field as the dialog opened it, which lets an edit
				// keep the tag's name and type.
				if (name != null)
					Panel.Get<TextBox>(control, "_TagNameTxt").Text = name;
				if (type != null)
					Panel.Get<ComboBox>(control, "_DataTypeList").SelectedItem = type;
				if (length != null)
					Panel.Get<NumericUpDown>(control, "_StringLength").Value = int.Parse(length);
				// Area, DB number and address are always written; areas outside DB get an empty DB
				// number.
				Panel.Get<ComboBox>(control, "_DevNameList").Text = area;
				Panel.Get<TextBox>(control, "_DBNo").Text = db;
				Panel.Get<TextBox>(control, "_AddressTxt").Text = address;
				// A refusal is told in a message box, which is closed.
				Dialogs.Answer(() => edit.OKButton.PerformClick());
				// On a refusal the dialog selects the whole text of the field at fault, and that
				// box is reported. First throws if no box is marked, which fails the test. The
				// refused dialog is then closed here.
				if (edit.DialogResult != DialogResult.OK)
				{
					faulty = new[] { "_TagNameTxt", "_DBNo", "_AddressTxt" }.First(field =>
					{
						TextBox box = Panel.Get<TextBox>(control, field);
						return box.SelectionLength > 0 && box.SelectionLength == box.Text.Length;
					});
					edit.Close();
				}
			});
			return faulty;
		}

		private void Click(string button)
		{
			Panel.Click(_Editor, button);
		}

		private string[] Rows(TagMainInfoControl editor = null)
		{
			// Takes the first three columns of each row: name, data type and address.
			return (editor ?? _Editor).TagListView.ListView.Items.Cast<ListViewItem>()
				.Select(item => string.Join(" ", item.SubItems.Cast<ListViewItem.ListViewSubItem>().Take(3).Select(sub => sub.Text))).ToArray();
		}

		private void Select(string name)
		{
			// Setting Selected on every item leaves only the named tag selected.
			foreach (ListViewItem item in _Editor.TagListView.ListView.Items)
				item.Selected = item.Text == name;
		}

		[Fact]
		public void TagsAreAddedEditedAndDeletedWithTheirAddresses()
		{
			// BOOL in DB1 at 0.1 shows as DB1.DBX0.1, INT in MW needs no DB number, and STRING
			// with length 20 becomes type STRING_20 at DB2.DBB0.
			Assert.Null(Edit(() => Click("_AddButton"), "Run", "BOOL", "DB", "1", "0.1"));
			Assert.Null(Edit(() => Click("_AddButton"), "Speed", "INT", "MW", "", "10"));
			Assert.Null(Edit(() => Click("_AddButton"), "Label", "STRING", "DB", "2", "0", "20"));
			Assert.Equal(new[] { "Run BOOL DB1.DBX0.1", "Speed INT MW10", "Label STRING_20 DB2.DBB0" }, Rows());
			Assert.Equal(new[] { "STRING_20" }, _Editor.UserDataTypeList.Cast<string>());

			// The filter panel lists the string types; checking one shows only its tags.
			Dialogs.Answer(() => Click("_FilterButton"), form =>
			{
				Panel.Get<CheckBox>(form, "_UseFilterDataType").Checked = true;
				TreeView types = Panel.Get<TreeView>(form, "_FilterDataTypeView");
				// The filter tree groups types by their base: the STRING node's only child is
				// STRING_20.
				Assert.Equal("STRING", types.Nodes[0].Text);
				types.Nodes[0].Nodes[0].Checked = true;
				Panel.Click(form, "OKButton");
			});
			Assert.Equal(new[] { "Label STRING_20 DB2.DBB0" }, Rows());
			// Clearing the filter check brings all three tags back.
			Panel.Get<CheckBox>(_Editor, "_FilterUsage").Checked = false;

			Select("Speed");
			// The name and type stay; only the address moves from MW10 to MW12.
			Assert.Null(Edit(() => Click("_EditButton"), null, null, "MW", "", "12"));
			Assert.Contains("Speed INT MW12", Rows());

			// Deleting the first tag moves the later address records down; the string type goes with its last tag.
			Select("Run");
			Click("_DeleteButton");
			// OrderBy on whether a row starts with 'L' sorts false first, so the expected order is
			// Speed, then Label.
			Assert.Equal(new[] { "Speed INT MW12", "Label STRING_20 DB2.DBB0" }, Rows().OrderBy(r => r[0] == 'L'));
			Select("Label");
			// Label is the last tag using STRING_20, so the type leaves both the file and the
			// editor's list.
			Click("_DeleteButton");
			Assert.Empty(_File.DataTypes);
			Assert.Empty(_Editor.UserDataTypeList);
			Assert.Equal(new[] { "Speed INT MW12" }, Rows());
		}

		/// <summary>
		/// Each case has exactly one bad field: a name starting with a digit, DB number 0, a bit
		/// address with no bit part, or byte offset 99999 in M.
		/// </summary>
		[Theory]
		[InlineData("1Run", "DB", "1", "0.1", "_TagNameTxt")]
		[InlineData("Run", "DB", "0", "0.1", "_DBNo")]
		[InlineData("Run", "DB", "1", "0", "_AddressTxt")]
		[InlineData("Run", "M", "", "99999.1", "_AddressTxt")]
		public void EditChecksSelectTheFieldAtFault(string name, string area, string db, string address, string faulty)
		{
			Assert.Equal(faulty, Edit(() => Click("_AddButton"), name, "BOOL", area, db, address));
			// A refused tag adds nothing to the file.
			Assert.Empty(_File.Tags);
		}

		[Fact]
		public void StringTypesFollowTheirTags()
		{
			Assert.Null(Edit(() => Click("_AddButton"), "A", "STRING", "DB", "2", "0", "20"));
			// B selects the existing STRING_20 type directly, so no length is given.
			Assert.Null(Edit(() => Click("_AddButton"), "B", "STRING_20", "DB", "2", "30"));
			Assert.Null(Edit(() => Click("_AddButton"), "C", "STRING", "MB", "", "0", "10"));
			// Types are listed in the order they were created, and C adds STRING_10.
			Assert.Equal(new[] { "STRING_20", "STRING_10" }, _Editor.UserDataTypeList.Cast<string>());
			Select("A");
			Click("_DeleteButton");
			// B still uses STRING_20, so deleting A keeps both types.
			Assert.Equal(2, _File.DataTypes.Count);
			// Changing C to INT drops STRING_10, which nothing else uses.
			Select("C");
			Assert.Null(Edit(() => Click("_EditButton"), null, "INT", "MW", "", "0"));
			Assert.Equal(new[] { "STRING_20" }, _Editor.UserDataTypeList.Cast<string>());
			Assert.Equal(new[] { "B STRING_20 DB2.DBB30", "C INT MW0" }, Rows().OrderBy(r => r));
		}

		[Fact]
		public void RefusedStringTagKeepsTheTypeItsNamesakeUses()
		{
			Assert.Null(Edit(() => Click("_AddButton"), "Str1", "STRING", "DB", "2", "0", "20"));
			// The duplicate name is refused, and the first Str1 keeps STRING_20 in the file.
			Assert.Equal("_TagNameTxt", Edit(() => Click("_AddButton"), "Str1", "STRING", "DB", "2", "30", "20"));
			Assert.Equal(new[] { "STRING_20" }, _File.DataTypes.Cast<TagDataType>().Select(type => type.Name));
		}

		[Fact]
		public void TagsCopiedInOneEditorPasteIntoAnother()
		{
			Assert.Null(Edit(() => Click("_AddButton"), "Label", "STRING", "DB", "2", "0", "20"));
			Select("Label");
			// The copy goes through the editor's copy button, and the paste is made in a second
			// editor on a file of model 0x22 in the same window.
			Click("_CopyButton");
			TagFile other = _Helper.CreateTagFile(0x22);
			TagMainInfoControl editor = _Helper.CreateTagMainInfoControl();
			editor.Initialize(other, other.DriverAPIs);
			_Window.Controls.Add(editor);
			Panel.Click(editor, "_PasteButton");
			Assert.Equal(new[] { "Label STRING_20 DB2.DBB0" }, Rows(editor));
			// The pasted tag brings its STRING_20 type into the other file.
			Assert.Equal(new[] { "STRING_20" }, editor.UserDataTypeList.Cast<string>());
			// A name that exists is refused.
			Panel.Click(editor, "_PasteButton");
			Assert.Single(other.Tags);
		}

		[Fact]
		public void GermanTagSetOffersGermanAreas()
		{
			TagFile file = _Helper.CreateTagFile(0x13);
			string[] areas = null;
			Dialogs.Answer(() =>
			{
				using (EditTagForm form = new TagData.Form.S7_EditTagForm(S7Series.Instance))
				{
					// The German names are asserted while the shared series holds model 0 and the
					// file is 0x13.
					S7Series.Instance.SetModel((ushort)0);
					form.Initialize(file, null, file.DriverAPIs, false);
					form.EditControl.DataTypeList.SelectedItem = "BOOL";
					areas = Panel.Get<ComboBox>(form.EditControl, "_DevNameList").Items.Cast<string>().ToArray();
				}
			});
			Assert.Equal(new[] { "DB", "E", "A", "M" }, areas);
		}

		[Fact]
		public void TagAddressPanelListsTagsAndStoresTheChosenOne()
		{
			string folder = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "sies7tcp-" + Guid.NewGuid().ToString("N"));
			try
			{
				Assert.Null(Edit(() => Click("_AddButton"), "Run", "BOOL", "DB", "1", "0.1"));
				Assert.Null(Edit(() => Click("_AddButton"), "Label", "STRING", "DB", "2", "0", "20"));
				// A struct-array type is left out of the filter.
				TagDataType skipped = _File.NewTagDataTypeHelper();
				skipped.Name = "#Pair";
				skipped.Type = (uint)TagDataType.TypeID.TYPE_STRING;
				// The name starts with '#', and the size is 2 × 8 + 16 = 32; AddTagDataType
				// returns 0 when the type is accepted.
				skipped.DataSize = 2 * 8 + 16;
				Assert.Equal(0u, _File.AddTagDataType(skipped, false));
				DriverProperty property = new DriverProperty();
				// The TagManager keeps tag sets in the temp folder under the driver's PLC code,
				// and Save stores _File there for the panel to load.
				property.TagManager = new TagManager(folder) { PlcCode = property.MyPlcCode, Helper = _Helper };
				property.TagManager.Save(property.MyPlcCode, _File);
				// "18" is 0x12, the model of _File, and dev,address names the tag the panel should
				// preselect.
				property.DriverAPIs(1)["dev,model"] = "18";
				property.DriverAPIs(1)["dev,address"] = "Label";
				DriverControl panel = Panel.Open(property, "guibitdevice");
				TreeView tree = Panel.Get<TreeView>(panel, "tvTags");
				// Each node reads "name  (type)  address", and the preselected node is Label.
				Assert.Equal(new[] { "Run  (BOOL)  DB1.DBX0.1", "Label  (STRING_20)  DB2.DBB0" }, tree.Nodes.Cast<TreeNode>().Select(n => n.Text));
				Assert.Equal("Label", ((TagInfo)tree.SelectedNode.Tag).Name);
				// The filter offers (all) and STRING_20 only; #Pair is not listed.
				Assert.Equal(new[] { "(all)", "STRING_20" }, Panel.Get<ComboBox>(panel, "cmbShowFilter").Items.Cast<string>());
				tree.SelectedNode = tree.Nodes[0];
				// DoDataExchange(true) writes the chosen node's name back into dev,address.
				Assert.Equal(0u, panel.DoDataExchange(true));
				Assert.Equal("Run", property.DriverAPIs(1)["dev,address"]);
			}
			finally
			{
				// The folder may not exist if the test stopped before Save.
				if (System.IO.Directory.Exists(folder))
					System.IO.Directory.Delete(folder, true);
			}
		}
	}
}
