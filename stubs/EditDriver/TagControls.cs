// Stand-in for the host editor's driver SDK: the tag-data controls (tag editor, tag list, tag
// edit fields, filter panel, tag-set selector, tag address panel). Plain behaviour only; each
// calls the driver's overrides where the host would.
using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using BradeVel.BaseClasses.EditDriver.TagData.Form;

namespace BradeVel.BaseClasses.EditDriver.TagData.Control
{
	public class TAGEDIT_ERROR
	{
		public const uint
			TAGEDIT_NO_ERROR = 0,
			TAGEDIT_INVALID_NAME = 1,
			TAGEDIT_EXIST = 2,
			TAGEDIT_INVALID_TYPE = 3,
			TAGEDIT_INVALID_SIZE = 4,
			TAGEDIT_INVALID_ADDRESS = 10;
	}

	public class TAGLISTVIEW_PAGE_INFO
	{
		public enum KIND
		{
			USER,
			SYSTEM,
		}
	}

	/// <summary>Orders tag list rows by one column.</summary>
	public interface ITreeListViewItemComparer : IComparer
	{
		int Column { get; set; }
	}

	/// <summary>Tells which tags the list shows.</summary>
	public interface ITreeListViewItemFilter
	{
		bool IsVisible(TagInfo tag);
	}

	/// <summary>The tag list: name, data type, address and comment of each tag.</summary>
	public class TagListViewControl : UserControl
	{
		public ListView ListView = new ListView { Dock = DockStyle.Fill, View = View.Details, FullRowSelect = true, HideSelection = false };
		public IComparer Sorter;
		public ITreeListViewItemFilter[] Filters = new ITreeListViewItemFilter[0];
		public Func<TagInfo, string> AddressText = tag => string.Empty;
		private ArrayList _Tags = new ArrayList();

		public TagListViewControl()
		{
			foreach (string title in new[] { "Name", "Data type", "Address", "Comment" })
				ListView.Columns.Add(title, 110);
			Controls.Add(ListView);
		}

		public TAGLISTVIEW_PAGE_INFO.KIND GetCurrentPage()
		{
			return TAGLISTVIEW_PAGE_INFO.KIND.USER;
		}

		public void SetTags(ArrayList tags)
		{
			_Tags = tags;
			UpdateTagView();
		}

		/// <summary>Rebuilds the rows, filtered and sorted.</summary>
		public void UpdateTagView()
		{
			ArrayList shown = new ArrayList();
			foreach (TagInfo tag in _Tags)
			{
				if (Array.TrueForAll(Filters, filter => filter == null || filter.IsVisible(tag)))
					shown.Add(tag);
			}
			if (Sorter != null)
				shown.Sort(Sorter);
			ListView.BeginUpdate();
			ListView.Items.Clear();
			foreach (TagInfo tag in shown)
				ListView.Items.Add(new ListViewItem(new[] { tag.Name, tag.TypeName, AddressText(tag), tag.Comment }) { Tag = tag });
			ListView.EndUpdate();
		}

		public void RemoveTagInfo(TagInfo tagInfo)
		{
			_Tags.Remove(tagInfo);
			foreach (ListViewItem item in ListView.Items)
			{
				if (item.Tag == tagInfo)
				{
					ListView.Items.Remove(item);
					break;
				}
			}
		}

		public ArrayList SelectedTags
		{
			get
			{
				ArrayList tags = new ArrayList();
				foreach (ListViewItem item in ListView.Items)
				{
					if (item.Selected)
						tags.Add(item.Tag);
				}
				return tags;
			}
		}
	}

	/// <summary>
	/// The tag editor: the tag list with Add, Edit, Delete, Update, Import and Export, the user
	/// data type list and a data type filter.
	/// </summary>
	public class TagMainInfoControl : UserControl
	{
		protected Panel _TagDataNamePanel = new Panel { Dock = DockStyle.Top, Height = 32 };
		protected Panel _ButtonSetPanel = new Panel { Dock = DockStyle.Bottom, Height = 36 };
		protected GroupBox _MainListGroup = new GroupBox { Dock = DockStyle.Fill, Text = "Tags" };
		protected CheckBox _FilterUsage = new CheckBox { Name = "_FilterUsage", Text = "Filter", Left = 8, Top = 6, Width = 70 };
		protected ComboBox _FilterDataType = new ComboBox { Name = "_FilterDataType", Left = 80, Top = 5, Width = 160, DropDownStyle = ComboBoxStyle.DropDownList };
		protected Button _AddButton = new Button { Name = "_AddButton", Text = "Add" };
		protected Button _EditButton = new Button { Name = "_EditButton", Text = "Edit" };
		protected Button _DeleteButton = new Button { Name = "_DeleteButton", Text = "Delete" };
		protected Button _UpdateButton = new Button { Name = "_UpdateButton", Text = "Update" };
		protected Button _ImportButton = new Button { Name = "_ImportButton", Text = "Import" };
		protected Button _ExportButton = new Button { Name = "_ExportButton", Text = "Export" };
		private readonly Button _CopyButton = new Button { Name = "_CopyButton", Text = "Copy" };
		private readonly Button _PasteButton = new Button { Name = "_PasteButton", Text = "Paste" };
		/// <summary>Tags copied in any tag editor, with their types and addresses, for as long as the program runs.</summary>
		private static byte[] _Clipboard;
		protected Button _FilterButton = new Button { Name = "_FilterButton", Text = "Filter...", Left = 246, Top = 4, Width = 78 };
		/// <summary>The type names the filter shows; empty shows every tag.</summary>
		private ArrayList _FilterTypes = new ArrayList();
		protected TagListViewControl _TagListView;
		protected TagFile _TagFile;
		protected IDriverAPIs _DrvAPIs;
		/// <summary>Names of the user data types, as the filter offers them.</summary>
		protected ArrayList _UserDataTypelist = new ArrayList();
		private readonly ITreeListViewItemComparer[] _Comparers = { new ColumnComparer(), new ColumnComparer { Column = 1 } };

		public bool ViewMode { get; set; }

		/// <summary>Makes the driver's filter panel; the tag-data helper sets it.</summary>
		public Func<FilterOptionControl> NewFilterOptionControl;

		public TagMainInfoControl()
		{
			Size = new Size(520, 360);
			_TagDataNamePanel.Controls.Add(_FilterUsage);
			_TagDataNamePanel.Controls.Add(_FilterDataType);
			_TagDataNamePanel.Controls.Add(_FilterButton);
			Button[] buttons = { _AddButton, _EditButton, _DeleteButton, _CopyButton, _PasteButton, _UpdateButton, _ImportButton, _ExportButton };
			for (int i = 0; i < buttons.Length; i++)
			{
				buttons[i].SetBounds(8 + 63 * i, 6, 58, 24);
				_ButtonSetPanel.Controls.Add(buttons[i]);
			}
			Controls.Add(_MainListGroup);
			Controls.Add(_TagDataNamePanel);
			Controls.Add(_ButtonSetPanel);
			_AddButton.Click += (s, e) => AddTag();
			_EditButton.Click += (s, e) => EditTag();
			_DeleteButton.Click += (s, e) => DeleteTag();
			_UpdateButton.Click += (s, e) => UpdateTagList();
			_ImportButton.Click += (s, e) => ImportTags();
			_ExportButton.Click += (s, e) => ExportTags();
			_CopyButton.Click += (s, e) =>
			{
				_Clipboard = _TagFile.Copy(_TagListView.SelectedTags);
				UpdateButtonEnabled();
			};
			_PasteButton.Click += (s, e) => PasteTags();
			_FilterUsage.CheckedChanged += (s, e) => _TagListView?.UpdateTagView();
			_FilterDataType.SelectedIndexChanged += (s, e) => SetFilter(new ArrayList { _FilterDataType.Text });
			_FilterButton.Click += (s, e) => ShowFilterOptions();
		}

		/// <summary>Shows a tag file for editing.</summary>
		public void Initialize(TagFile tagFile, IDriverAPIs DrvAPIs)
		{
			_TagFile = tagFile;
			_DrvAPIs = DrvAPIs;
			if (_TagListView == null)
			{
				_TagListView = NewTagListViewControl();
				_TagListView.Dock = DockStyle.Fill;
				_TagListView.AddressText = tag => AddressInfoToTagView(tag, _TagFile.GetAddressInfo(tag)) as string ?? string.Empty;
				_TagListView.Filters = GetTagViewFilters();
				_TagListView.ListView.ColumnClick += (s, e) => SortTagList(e, _Comparers);
				_TagListView.ListView.SelectedIndexChanged += (s, e) => UpdateButtonEnabled();
				_MainListGroup.Controls.Add(_TagListView);
			}
			UpdateDataTypeList();
			UpdateTagList();
		}

		public TagListViewControl TagListView => _TagListView;

		private void UpdateTagList()
		{
			_TagListView.SetTags(_TagFile.Tags);
			UpdateButtonEnabled();
		}

		protected virtual TagListViewControl NewTagListViewControl() { return new TagListViewControl(); }
		protected virtual EditTagForm NewEditTagForm() { return new EditTagForm(); }
		protected virtual TagImportForm NewTagImportForm() { return new TagImportForm(); }

		protected virtual void UpdateButtonEnabled()
		{
			bool selected = _TagListView != null && _TagListView.SelectedTags.Count > 0;
			_AddButton.Enabled = !ViewMode;
			_EditButton.Enabled = !ViewMode && selected;
			_DeleteButton.Enabled = !ViewMode && selected;
			_CopyButton.Enabled = selected;
			_PasteButton.Enabled = !ViewMode && _Clipboard != null;
			_UpdateButton.Enabled = !ViewMode;
			_ImportButton.Enabled = !ViewMode;
		}

		protected virtual object AddressInfoToTagView(TagInfo tagInfo, object addressInfo)
		{
			return addressInfo?.ToString();
		}

		protected virtual void SortTagList(ColumnClickEventArgs e, ITreeListViewItemComparer[] comp)
		{
			ChangeSortOrder(0, e.Column, comp);
			_TagListView.UpdateTagView();
		}

		/// <summary>Makes the column the sort key at the given level.</summary>
		protected void ChangeSortOrder(int Level, int Column, ITreeListViewItemComparer[] comp)
		{
			comp[Level].Column = Column;
			_TagListView.Sorter = comp[Level];
		}

		protected virtual ITreeListViewItemFilter[] GetTagViewFilters()
		{
			return new[] { GetTagViewFilter() };
		}

		/// <summary>With the filter on, only tags of the chosen data type show.</summary>
		protected ITreeListViewItemFilter GetTagViewFilter()
		{
			return new TypeFilter(this);
		}

		private class TypeFilter : ITreeListViewItemFilter
		{
			private readonly TagMainInfoControl _Owner;

			public TypeFilter(TagMainInfoControl owner)
			{
				_Owner = owner;
			}

			public bool IsVisible(TagInfo tag)
			{
				return !_Owner._FilterUsage.Checked || _Owner._FilterTypes.Count == 0 || _Owner._FilterTypes.Contains(tag.TypeName.Replace("#", ""));
			}
		}

		private void SetFilter(ArrayList typeNames)
		{
			_FilterTypes = typeNames;
			_TagListView?.UpdateTagView();
		}

		/// <summary>Shows the driver's filter panel; OK filters the list by the types checked there.</summary>
		public bool ShowFilterOptions()
		{
			FilterOptionControl options = NewFilterOptionControl?.Invoke();
			if (options == null)
				return false;
			options.Initialize(_TagFile);
			foreach (System.Windows.Forms.Control control in options.Controls)
				options.Size = new Size(Math.Max(options.Width, control.Right + 8), Math.Max(options.Height, control.Bottom + 8));
			using (System.Windows.Forms.Form form = new System.Windows.Forms.Form { Text = "Filter", ClientSize = new Size(Math.Max(options.Width, 200), options.Height + 40) })
			{
				Button ok = new Button { Text = "OK", Name = "OKButton", DialogResult = DialogResult.OK, Left = form.ClientSize.Width - 90, Top = options.Height + 8, Width = 80 };
				form.Controls.Add(options);
				form.Controls.Add(ok);
				form.AcceptButton = ok;
				if (form.ShowDialog(FindForm()) != DialogResult.OK)
					return false;
			}
			_FilterUsage.Checked = options.FilterByDataType;
			SetFilter(options.CheckedTypeNames);
			return true;
		}

		private class ColumnComparer : ITreeListViewItemComparer
		{
			public int Column { get; set; }

			public int Compare(object x, object y)
			{
				TagInfo a = (TagInfo)x, b = (TagInfo)y;
				return Column == 0 ? string.Compare(a.Name, b.Name) : string.Compare(a.TypeName, b.TypeName);
			}
		}

		private bool ShowEditForm(TagInfo tag)
		{
			using (EditTagForm form = NewEditTagForm())
			{
				form.Initialize(_TagFile, tag, _DrvAPIs, tag != null);
				return form.ShowDialog(FindForm()) == DialogResult.OK;
			}
		}

		protected virtual bool AddTag()
		{
			bool added = ShowEditForm(null);
			if (added)
				UpdateTagList();
			return added;
		}

		protected virtual bool EditTag()
		{
			ArrayList selected = _TagListView.SelectedTags;
			bool edited = selected.Count > 0 && ShowEditForm((TagInfo)selected[0]);
			if (edited)
				UpdateTagList();
			return edited;
		}

		/// <summary>Deletes the selected tags.</summary>
		protected virtual bool DeleteTag()
		{
			bool deleted = false;
			foreach (TagInfo tag in _TagListView.SelectedTags)
				deleted |= DeleteTagInfo(tag);
			UpdateButtonEnabled();
			return deleted;
		}

		protected virtual bool DeleteTagInfo(TagInfo tagInfo)
		{
			_TagListView.RemoveTagInfo(tagInfo);
			return _TagFile.RemoveTagInfo(tagInfo.HashKey);
		}

		/// <summary>Pastes the copied tags; names that exist are refused.</summary>
		private void PasteTags()
		{
			_TagFile.Paste(_Clipboard, false);
			UpdateDataTypeList();
			UpdateTagList();
		}

		public bool ImportTags()
		{
			using (TagImportForm form = NewTagImportForm())
			{
				form.Initialize(_TagFile);
				bool imported = form.ShowDialog(FindForm()) == DialogResult.OK;
				if (imported)
				{
					UpdateDataTypeList();
					UpdateTagList();
				}
				return imported;
			}
		}

		public void ExportTags()
		{
			using (SaveFileDialog dialog = new SaveFileDialog { Filter = "XML (*.xml)|*.xml" })
			{
				if (dialog.ShowDialog(FindForm()) == DialogResult.OK)
				{
					using (StreamWriter writer = new StreamWriter(dialog.FileName))
						_TagFile.Export(writer);
				}
			}
		}

		/// <summary>Refreshes the user data type list and the filter's choices.</summary>
		protected void UpdateDataTypeList()
		{
			UpdateUserDataTypeItem();
			_FilterDataType.Items.Clear();
			_FilterDataType.Items.AddRange(_UserDataTypelist.ToArray());
		}

		public ArrayList UserDataTypeList => _UserDataTypelist;

		protected virtual void UpdateUserDataTypeItem()
		{
			_UserDataTypelist.Clear();
			foreach (TagDataType type in _TagFile.DataTypes)
				_UserDataTypelist.Add(type.Name);
		}

		protected virtual bool AddDataType() { return false; }
		protected virtual bool AddScope() { return false; }
		protected virtual bool EditDataType() { return false; }
		protected virtual bool EditScope() { return false; }
		protected virtual bool DeleteDataType() { return false; }
		protected virtual bool DeleteScope() { return false; }
	}

	/// <summary>The fields of one tag: name, data type and scope; a driver adds its address fields.</summary>
	public class EditTagControl : UserControl
	{
		protected Label _TagNameTitle = new Label { Name = "_TagNameTitle", Text = "Name" };
		protected Label _DataTypeTitle = new Label { Name = "_DataTypeTitle", Text = "Data type" };
		protected TextBox _TagNameTxt = new TextBox { Name = "_TagNameTxt" };
		protected ComboBox _DataTypeList = new ComboBox { Name = "_DataTypeList", DropDownStyle = ComboBoxStyle.DropDownList };
		protected Label _ScopeNameTitle = new Label { Name = "_ScopeNameTitle", Text = "Scope" };
		protected ComboBox _ScopeList = new ComboBox { Name = "_ScopeList", DropDownStyle = ComboBoxStyle.DropDownList };
		protected TagFile _TagFile;
		protected TagInfo _OldTagInfo;
		protected bool _EditMode;
		protected IDriverAPIs _DrvAPIs;

		public EditTagControl()
		{
			Controls.AddRange(new System.Windows.Forms.Control[] { _TagNameTitle, _DataTypeTitle, _TagNameTxt, _DataTypeList, _ScopeNameTitle, _ScopeList });
		}

		/// <summary>Fills the type list and shows the tag being edited, or an empty one.</summary>
		public virtual void Initialize(TagFile tagFile, TagInfo tagInfo, IDriverAPIs DrvAPIs, bool EditMode)
		{
			_TagFile = tagFile;
			_OldTagInfo = tagInfo;
			_DrvAPIs = DrvAPIs;
			_EditMode = EditMode;
			_ScopeList.Enabled = tagFile.IsSuportScopeInfo;
			_DataTypeList.Items.Clear();
			TagDataType helper = tagFile.NewTagDataTypeHelper();
			for (uint id = 1; id <= (uint)TagDataType.TypeID.DATE_AND_TIME; id++)
			{
				string name = TagDataType.GetTypeName((TagDataType.TypeID)id);
				if (name.Length > 0 && helper.IsSupportBasicType(name))
					_DataTypeList.Items.Add(name);
			}
			UpdateDataTypeList4UserDefined();
			if (EditMode && tagInfo != null)
			{
				_TagNameTxt.Text = tagInfo.Name;
				_DataTypeList.SelectedItem = tagInfo.TypeName;
				UpdateAdditionalInfo();
			}
			else if (_DataTypeList.Items.Count > 0)
				_DataTypeList.SelectedIndex = 0;
		}

		public ComboBox DataTypeList => _DataTypeList;

		/// <summary>Checks the fields and adds the tag (replacing the edited one); 0 on success.</summary>
		public uint Apply()
		{
			if (!_TagFile.NewTagDataTypeHelper().IsValidName(_TagNameTxt.Text, TagFile.MaxNameLength))
			{
				_TagNameTxt.SelectAll();
				_TagNameTxt.Focus();
				return TAGEDIT_ERROR.TAGEDIT_INVALID_NAME;
			}
			TagInfo tag = _TagFile.NewTagInfoHelper();
			tag.Name = _TagNameTxt.Text;
			tag.TypeName = _DataTypeList.Text;
			tag.Type = _TagFile.GetDataTypeNo(tag.TypeName);
			object addressInfo = GetAddressInfo(tag);
			uint result = IsValidateAdditionalItem(tag, addressInfo);
			if (result != 0)
				return result;
			if (!SetAdditionalInfo(tag))
				return TAGEDIT_ERROR.TAGEDIT_INVALID_TYPE;
			result = AddTag(tag, addressInfo);
			if (result == TAGEDIT_ERROR.TAGEDIT_EXIST || result == TAGEDIT_ERROR.TAGEDIT_INVALID_NAME)
			{
				_TagNameTxt.SelectAll();
				_TagNameTxt.Focus();
			}
			return result;
		}

		protected virtual uint IsValidateAdditionalItem(TagInfo tagInfo, object addressInfo) { return 0; }
		protected virtual bool SetAdditionalInfo(TagInfo Info) { return true; }
		public virtual object GetAddressInfo(TagInfo Info) { return null; }
		protected virtual void UpdateAdditionalInfo() { }

		protected virtual void UpdateDataTypeList4UserDefined()
		{
			foreach (TagDataType type in _TagFile.DataTypes)
				_DataTypeList.Items.Add(type.Name);
		}

		/// <summary>Adds the tag; in edit mode the old tag goes first and comes back if the add fails.</summary>
		protected virtual uint AddTag(TagInfo tagInfo, object addressInfo)
		{
			object oldAddress = null;
			if (_EditMode && _OldTagInfo != null)
			{
				oldAddress = _TagFile.GetAddressInfo(_OldTagInfo);
				_TagFile.RemoveTagInfo(_OldTagInfo.HashKey);
			}
			uint result = _TagFile.AddTagInfo(tagInfo, addressInfo, false);
			if (result != 0 && _EditMode && _OldTagInfo != null)
				_TagFile.AddTagInfo(_OldTagInfo, oldAddress, true);
			return result;
		}
	}

	/// <summary>The filter panel: the user data types by kind, and the scopes.</summary>
	public class FilterOptionControl : UserControl
	{
		protected GroupBox _FilterScopeGroup = new GroupBox { Name = "_FilterScopeGroup", Text = "Scope" };
		protected GroupBox _FilterDataTypeGroup = new GroupBox { Name = "_FilterDataTypeGroup", Text = "Data type" };
		protected Label _LoadPatternFilePathTitle = new Label { Name = "_LoadPatternFilePathTitle" };
		protected Button _SelectAllButton = new Button { Name = "_SelectAllButton", Text = "Select all" };
		protected Button _UnselectAllButton = new Button { Name = "_UnselectAllButton", Text = "Unselect all" };
		protected TreeView _FilterDataTypeView = new TreeView { Name = "_FilterDataTypeView", CheckBoxes = true };
		protected CheckBox _UseFilterScope = new CheckBox { Name = "_UseFilterScope" };
		protected TreeView _FilterScopeView = new TreeView { Name = "_FilterScopeView", CheckBoxes = true };
		protected CheckBox _UseFilterDataType = new CheckBox { Name = "_UseFilterDataType" };
		protected TreeView _HideFilterDataTypeView = new TreeView { Name = "_HideFilterDataTypeView", Visible = false };

		public FilterOptionControl()
		{
			_FilterDataTypeGroup.Controls.Add(_FilterDataTypeView);
			_FilterScopeGroup.Controls.Add(_FilterScopeView);
			Controls.AddRange(new System.Windows.Forms.Control[] { _FilterScopeGroup, _FilterDataTypeGroup, _LoadPatternFilePathTitle,
				_SelectAllButton, _UnselectAllButton, _UseFilterScope, _UseFilterDataType, _HideFilterDataTypeView });
			_SelectAllButton.Click += (s, e) => CheckAll(true);
			_UnselectAllButton.Click += (s, e) => CheckAll(false);
		}

		private void CheckAll(bool check)
		{
			foreach (TreeNode kind in _FilterDataTypeView.Nodes)
			{
				kind.Checked = check;
				foreach (TreeNode node in kind.Nodes)
					node.Checked = check;
			}
		}

		public bool FilterByDataType => _UseFilterDataType.Checked;

		/// <summary>The names of the checked types.</summary>
		public ArrayList CheckedTypeNames
		{
			get
			{
				ArrayList names = new ArrayList();
				foreach (TreeNode kind in _FilterDataTypeView.Nodes)
				{
					foreach (TreeNode node in kind.Nodes)
					{
						if (node.Checked)
							names.Add(node.Text);
					}
				}
				return names;
			}
		}

		/// <summary>Lists the tag file's user types under their kind, as the driver sorts them in.</summary>
		public void Initialize(TagFile tagFile)
		{
			SortedList types = new SortedList();
			foreach (TagDataType type in tagFile.DataTypes)
				AddUserDataTypeInfo(type, types);
			_FilterDataTypeView.Nodes.Clear();
			foreach (DictionaryEntry entry in types)
			{
				TreeNode kind = _FilterDataTypeView.Nodes.Add((string)entry.Key);
				foreach (string name in (ArrayList)entry.Value)
					kind.Nodes.Add(name);
			}
		}

		protected virtual int AddUserDataTypeInfo(TagDataType Info, SortedList sortUserDataTypes)
		{
			return -1;
		}
	}

	/// <summary>
	/// The host's tag-set selector on a PLC node panel: "use tag data", the PLC's tag sets, New and
	/// Edit. Tag sets are kept by the host's tag manager.
	/// </summary>
	public class SelectTagControl : UserControl
	{
		public Func<bool> CanEditTagData;
		public EventHandler EditClicked;
		public Func<ushort> GetPlcTypeLangModel;
		public EventHandler NewClicked;
		public EventHandler SelectedTagDataListSelectedIndexChange;
		public EventHandler UseTagDataCheckedChange;

		protected CheckBox _UseTagDataCheck = new CheckBox { Name = "_UseTagDataCheck", Text = "Use tag data", Left = 8, Top = 4, Width = 120 };
		protected ComboBox _TagDataList = new ComboBox { Name = "_TagDataList", Left = 8, Top = 30, Width = 150, DropDownStyle = ComboBoxStyle.DropDownList };
		protected Button _NewButton = new Button { Name = "_NewButton", Text = "New", Left = 164, Top = 29, Width = 60 };
		protected Button _EditButton = new Button { Name = "_EditButton", Text = "Edit", Left = 230, Top = 29, Width = 60 };

		private uint _PlcCode;
		private IDriverProperty _DrvProp;
		private DriverTagData _Helper;
		private readonly ArrayList _Files = new ArrayList();
		private int _ChangeStatus;
		private int _MaxCount;
		private UsingTagInfomation _UsingTagInfo;

		public ushort InitModel { get; set; }
		public ushort NewModel { get; set; }
		public bool ViewMode { get; set; }
		public bool SkipChageStatusInfoInitializeForDefaultButton { get; set; }
		public string TagDataTitleName { get; set; } = "Tag data";

		public SelectTagControl()
		{
			Size = new Size(300, 60);
			Controls.AddRange(new System.Windows.Forms.Control[] { _UseTagDataCheck, _TagDataList, _NewButton, _EditButton });
			_UseTagDataCheck.CheckedChanged += (s, e) =>
			{
				UpdateEnabled();
				UseTagDataCheckedChange?.Invoke(this, e);
			};
			_TagDataList.SelectedIndexChanged += (s, e) =>
			{
				UpdateEnabled();
				SelectedTagDataListSelectedIndexChange?.Invoke(this, e);
			};
			_NewButton.Click += (s, e) => NewTagData();
			_EditButton.Click += (s, e) => EditTagData();
		}

		public bool UseTag
		{
			get { return _UseTagDataCheck.Checked; }
			set { _UseTagDataCheck.Checked = value; }
		}

		public bool UseTagData => _UseTagDataCheck.Checked && _TagDataList.SelectedIndex >= 0;

		public string SelectTagName => UseTagData ? _TagDataList.Text : string.Empty;

		private TagFile SelectedFile => _TagDataList.SelectedIndex >= 0 ? (TagFile)_Files[_TagDataList.SelectedIndex] : null;

		private void UpdateEnabled()
		{
			_TagDataList.Enabled = _UseTagDataCheck.Checked && !ViewMode;
			_NewButton.Enabled = _UseTagDataCheck.Checked && !ViewMode && _Files.Count < _MaxCount;
			_EditButton.Enabled = UseTagData && (CanEditTagData == null || CanEditTagData());
		}

		/// <summary>Loads this PLC's tag sets (at most MaxCount) and selects the one of InitModel.</summary>
		public void Initialize(uint PlcCode, ushort MaxCount, IDriverProperty DrvProp)
		{
			_PlcCode = PlcCode;
			_MaxCount = MaxCount;
			_DrvProp = DrvProp;
			_Helper = DrvProp.NewDriverTagDataHelper();
			if (!SkipChageStatusInfoInitializeForDefaultButton)
				_ChangeStatus = 0;
			SkipChageStatusInfoInitializeForDefaultButton = false;
			_Files.Clear();
			_TagDataList.Items.Clear();
			foreach (ushort model in DrvProp.TagManager.GetModels(PlcCode))
			{
				if (_Files.Count >= MaxCount)
					break;
				TagFile file = _Helper.CreateTagFile(model);
				if (DrvProp.TagManager.Load(PlcCode, file))
					AddFile(file);
			}
			int index = IndexOfModel(InitModel);
			UseTag = index >= 0;
			_TagDataList.SelectedIndex = index;
			UpdateEnabled();
		}

		private void AddFile(TagFile file)
		{
			_Files.Add(file);
			_TagDataList.Items.Add(string.Format("TagData{0}", file.Model >> 4));
		}

		/// <summary>The tag set of a model in either language (bit 0).</summary>
		private int IndexOfModel(ushort model)
		{
			for (int i = 0; i < _Files.Count; i++)
			{
				if ((((TagFile)_Files[i]).Model | 1) == (model | 1))
					return i;
			}
			return -1;
		}

		public bool ContainsModel(ushort model)
		{
			return IndexOfModel(model) >= 0;
		}

		public ushort GetSelectedTagModel()
		{
			return SelectedFile?.Model ?? 0;
		}

		/// <summary>Non-zero once a tag set was made or edited since loading.</summary>
		public int GetChangeStatus()
		{
			return _ChangeStatus;
		}

		/// <summary>Makes a tag set of NewModel (the panel sets it in NewClicked) and selects it.</summary>
		public void NewTagData()
		{
			NewClicked?.Invoke(this, EventArgs.Empty);
			TagFile file = _Helper.CreateTagFile(NewModel);
			AddFile(file);
			_ChangeStatus = 1;
			UseTag = true;
			_TagDataList.SelectedIndex = _Files.Count - 1;
		}

		/// <summary>Opens the tag editor the helper makes on the selected tag set; OK keeps the edits.</summary>
		public bool EditTagData()
		{
			EditClicked?.Invoke(this, EventArgs.Empty);
			TagFile file = SelectedFile;
			if (file == null || (CanEditTagData != null && !CanEditTagData()))
				return false;
			byte[] before = null;
			file.Save(ref before);
			using (System.Windows.Forms.Form form = new System.Windows.Forms.Form { Text = _TagDataList.Text, ClientSize = new Size(560, 420) })
			{
				TagMainInfoControl editor = _Helper.CreateTagMainInfoControl();
				editor.Dock = DockStyle.Fill;
				editor.Initialize(file, file.DriverAPIs);
				Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Bottom };
				form.Controls.Add(editor);
				form.Controls.Add(ok);
				form.AcceptButton = ok;
				if (form.ShowDialog(FindForm()) != DialogResult.OK)
				{
					file.Load(ref before, (uint)before.Length);
					return false;
				}
			}
			_ChangeStatus = 1;
			return true;
		}

		/// <summary>Forgets the new tag sets that are not selected; kept ones stay.</summary>
		public void RemoveUnuseTagData()
		{
			TagFile selected = SelectedFile;
			for (int i = _Files.Count - 1; i >= 0; i--)
			{
				if (_Files[i] != selected && !IsSaved((TagFile)_Files[i]))
				{
					_Files.RemoveAt(i);
					_TagDataList.Items.RemoveAt(i);
				}
			}
			_TagDataList.SelectedIndex = _Files.IndexOf(selected);
		}

		private bool IsSaved(TagFile file)
		{
			string path = _DrvProp.TagManager.GetFileName(_PlcCode, file.Model);
			return path != null && File.Exists(path);
		}

		/// <summary>Keeps the tag sets in the tag manager's folder.</summary>
		public void SaveTagFile()
		{
			if (_DrvProp.TagManager.Folder == null)
				return;
			foreach (TagFile file in _Files)
				_DrvProp.TagManager.Save(_PlcCode, file);
		}

		public void SetUsingTagInfo(UsingTagInfomation info)
		{
			_UsingTagInfo = info;
		}

		public UsingTagInfomation UsingTagInfo => _UsingTagInfo;
	}
}

namespace BradeVel.BaseClasses.EditDriver.TagData.Control.VirtualMode
{
	public class TAGVIEW_PROC_STATE_CHECK
	{
		public const uint
			NONE = 0,
			AddressInfo = 1;
	}

	/// <summary>
	/// The host's address panel for tag models: the tags of the model's tag set with their
	/// addresses, a filter by user type; the chosen tag is stored as the address.
	/// </summary>
	public class TagAddressControl : DriverControl
	{
		protected ComboBox cmbShowFilter = new ComboBox { Name = "cmbShowFilter", Left = 8, Top = 8, Width = 200, DropDownStyle = ComboBoxStyle.DropDownList };
		protected TreeView tvTags = new TreeView { Name = "tvTags", Left = 8, Top = 36, Width = 360, Height = 220, HideSelection = false };
		protected uint _DriverID;

		public TagFile TagFileObj { get; protected set; }
		public ushort Model { get; protected set; }

		public TagAddressControl(uint DriverID)
		{
			_DriverID = DriverID;
			Size = new Size(380, 266);
			Controls.Add(cmbShowFilter);
			Controls.Add(tvTags);
			cmbShowFilter.SelectedIndexChanged += (s, e) => FillTree();
		}

		protected virtual void SetShowFilterUserDefItem()
		{
		}

		/// <summary>Offers "(all)" and the given names.</summary>
		protected void SetCmbBoxItem(ComboBox combo, string[] Items)
		{
			combo.Items.Clear();
			combo.Items.Add("(all)");
			combo.Items.AddRange(Items);
			combo.SelectedIndex = 0;
		}

		protected virtual bool GetTreeListViewAddressDisp() { return false; }

		protected virtual string GetTagTypeString(uint TagType)
		{
			return TagFileObj.GetDataTypeName(TagType);
		}

		protected virtual string GetAddressString(TagInfo StartTagInfo, TagInfo MyTagInfo, uint AddressOffset, uint State)
		{
			return string.Empty;
		}

		private void FillTree()
		{
			tvTags.Nodes.Clear();
			if (TagFileObj == null)
				return;
			string filter = cmbShowFilter.SelectedIndex > 0 ? cmbShowFilter.Text : null;
			foreach (TagInfo tag in TagFileObj.Tags)
			{
				string type = GetTagTypeString(tag.Type);
				if (filter != null && type != filter)
					continue;
				string text = tag.Name + "  (" + type + ")";
				if (GetTreeListViewAddressDisp())
					text += "  " + GetAddressString(tag, tag, 0, TAGVIEW_PROC_STATE_CHECK.NONE);
				tvTags.Nodes.Add(new TreeNode(text) { Tag = tag });
			}
		}

		/// <summary>Loads the model's tag set and selects the stored tag; saving stores the chosen tag's name.</summary>
		public override uint DoDataExchange(bool bSave)
		{
			if (bSave)
			{
				if (!(tvTags.SelectedNode?.Tag is TagInfo tag))
					return 1;
				m_api["dev,address"] = tag.Name;
				return 0;
			}
			Model = Convert.ToUInt16(m_api["dev,model"]);
			TagFileObj = null;
			if (TagManager.Helper != null && File.Exists(TagManager.GetFileName(TagManager.PlcCode, Model)))
			{
				TagFileObj = TagManager.Helper.CreateTagFile(Model);
				TagManager.Load(TagManager.PlcCode, TagFileObj);
			}
			SetShowFilterUserDefItem();
			FillTree();
			foreach (TreeNode node in tvTags.Nodes)
			{
				if (((TagInfo)node.Tag).Name == Convert.ToString(m_api["dev,address"]))
					tvTags.SelectedNode = node;
			}
			return 0;
		}
	}
}
