/*
 * Adapts the shared tag main-info screen to the S7 driver. Factory overrides supply the S7 list
 * view, edit form and import form, and the series information given to the constructor is passed
 * on to the edit and import forms. Adding, editing and deleting tags go through the base class and
 * refresh the data type list when they succeed. Editing is allowed only on the user page, and user
 * data type names are listed without their struct-array prefix. The data type and scope add, edit
 * and delete overrides all return false.
 */
using System;
using System.Windows.Forms;

using BradeVel.BaseClasses.EditDriver.TagData;
using BradeVel.BaseClasses.EditDriver.TagData.Control;
using BradeVel.BaseClasses.EditDriver.TagData.Control.VirtualMode;
using BradeVel.BaseClasses.EditDriver.TagData.Form;
using BradeVel.Drivers.SIES7TCP.TagData.Form;

namespace BradeVel.Drivers.SIES7TCP.TagData.Controls
{
	/// <summary>
	/// S7_TagMainInfoControl の概要の説明です。
	/// </summary>
	public class S7_TagMainInfoControl : TagMainInfoControl
	{
		/// <summary>
		/// 必要なデザイナ変数です。
		/// </summary>
		private System.ComponentModel.Container components = null;
              private ISeriesInformation m_iS7Series = null;

		// コンストラクタ
		public S7_TagMainInfoControl(ISeriesInformation iS7Series)
		{
			InitializeComponent();
			// Kept for NewEditTagForm and NewTagImportForm, which give it to each form they
			// create.
			m_iS7Series = iS7Series;
		}

		// リソースの後始末をします。
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region コンポーネント デザイナ生成コード
		/// <summary>
		/// デザイナ サポートに必要なメソッドです。このメソッドの内容を
		/// コード エディタで変更しないでください。
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(S7_TagMainInfoControl));
			this._TagDataNamePanel.SuspendLayout();
			this._ButtonSetPanel.SuspendLayout();
			this._MainListGroup.SuspendLayout();
			this.SuspendLayout();
			// 
			// _FilterUsage
			// 
			resources.ApplyResources(this._FilterUsage, "_FilterUsage");
			// 
			// _FilterDataType
			// 
			resources.ApplyResources(this._FilterDataType, "_FilterDataType");
			// 
			// S7_TagMainInfoControl
			// 
			this.Name = "S7_TagMainInfoControl";
			this._TagDataNamePanel.ResumeLayout(false);
			this._TagDataNamePanel.PerformLayout();
			this._ButtonSetPanel.ResumeLayout(false);
			this._MainListGroup.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// TagListViewControlを取得する関数
		/// </summary>
		/// <returns></returns>
		protected override TagListViewControl NewTagListViewControl()
		{
			return new S7_TagListViewControl();
		}

		/// <summary>
		/// EditTagFormを取得する関数
		/// </summary>
		/// <returns></returns>
		protected override EditTagForm NewEditTagForm()
		{
			return new S7_EditTagForm(m_iS7Series); 
		}

		/// <summary>
		/// TagImportFormを取得する関数
		/// </summary>
		/// <returns></returns>
		protected override TagImportForm NewTagImportForm()
		{
			return new S7_TagImportForm(m_iS7Series); 
		}

        /// <summary>
        /// ボタンの有効無効更新
        /// </summary>
		protected override void UpdateButtonEnabled()
		{
			base.UpdateButtonEnabled();
			// The base class sets the default button states first. On the user page, Add is turned
			// on only outside view mode and the other buttons keep their base state. On any other
			// page, all four editing buttons are forced off.
			if (_TagListView.GetCurrentPage() == TAGLISTVIEW_PAGE_INFO.KIND.USER)
			{
				if (ViewMode == false)
				{
					_AddButton.Enabled = true;
				}
			}
			else
			{
				_AddButton.Enabled = false;
				_EditButton.Enabled = false;
				_DeleteButton.Enabled =false;
				_UpdateButton.Enabled = false;
			}
		}
		
		/// <summary>
		/// アドレス情報をビューの形式に変換する関数
		/// </summary>
		/// <param name="tagInfo"></param>
		/// <param name="addressInfo"></param>
		/// <returns></returns>
		protected override object AddressInfoToTagView(TagInfo tagInfo, object addressInfo)
		{
			// Both casts expect a byte array and an S7_TagFile; any other type throws
			// InvalidCastException.
			Byte[]		AddressInfo = (Byte[])addressInfo;
			S7_TagFile	TagFile = (S7_TagFile)_TagFile;
			// Bit tags take a bit address, so the base type is resolved through arrays and
			// structures before the bytes are converted.
			bool IsBit = (TagFile.GetBaseTypeForStructArray(tagInfo.Type) == (uint)TagDataType.TypeID.TYPE_BIT);
			string AddressString = String.Empty;
			uint res = TagFile.TAGAddressInfoToString(_TagFile.Model, AddressInfo, out AddressString, IsBit);
			// Any error code from the conversion gives null instead of a partial string, so no
			// address is shown for that tag.
			if (TAGEDIT_ERROR.TAGEDIT_NO_ERROR != res)
				return null;
			else
				return AddressString;
		}

		/// <summary>
		/// タグリストをソートする関数
		/// </summary>
		/// <param name="e"></param>
		/// <param name="comp"></param>
		protected override void SortTagList(ColumnClickEventArgs e, ITreeListViewItemComparer[] comp)
		{
			// ２ソート項目まで対応
			if((e.Column == 0) ||(e.Column == 1))
			{
				// 基準項目を更新
				ChangeSortOrder(0, e.Column, comp);

				// 並び替え実行
				_TagListView.UpdateTagView();
			}
		}

		/// <summary>
		/// フィルタの配列を取得する関数
		/// </summary>
		/// <returns></returns>
		protected override ITreeListViewItemFilter[] GetTagViewFilters()
		{
			// Holds one element, the filter from GetTagViewFilter.
			ITreeListViewItemFilter[] filters = new ITreeListViewItemFilter[1];
			filters[0] = GetTagViewFilter();
			return filters;
		}

		/// <summary>
		/// タグを追加する関数
		/// </summary>
		/// <returns></returns>
		protected override bool AddTag()
		{
			bool ret = base.AddTag();
			if(ret)
			{
				// Refreshed only after a successful add, so the data type list reflects any type
				// the new tag brought in; EditTag and DeleteTag follow the same pattern.
				UpdateDataTypeList();
			}
			return ret;
		}

		/// <summary>
		/// タグを編集する関数
		/// </summary>
		/// <returns></returns>
		protected override bool EditTag()
		{
			bool ret = base.EditTag();
			if(ret)
			{
				UpdateDataTypeList();
			}
			return ret;
		}

		/// <summary>
		/// タグを削除する関数
		/// </summary>
		/// <returns></returns>
		protected override bool DeleteTag()
		{
			bool ret = base.DeleteTag();
			if(ret)
			{
				UpdateDataTypeList();
			}
			return ret;
		}

		/// <summary>
		/// タグ情報を削除する関数
		/// </summary>
		/// <param name="tagInfo"></param>
		/// <returns></returns>
		protected override bool DeleteTagInfo(TagInfo tagInfo)
		{
			bool ret = false;
			S7_TagFile TagFile = _TagFile as S7_TagFile;
			if(TagFile != null)
				ret = TagFile.RemoveTagInfoIncludeLinkageDataType(tagInfo);

			// The tag leaves the list view even when the file is not an S7_TagFile or the removal
			// failed; ret reports only the file-side removal.
			_TagListView.RemoveTagInfo(tagInfo);
			return ret;
		}

		/// <summary>
		/// ユーザ定義区分リスト項目を更新
		/// </summary>
		protected override void UpdateUserDataTypeItem()
		{
			_UserDataTypelist.Clear();
			foreach(TagDataType Type in _TagFile.DataTypes)
			{
				// With the prefix stripped, a struct-array type and the type it wraps give the
				// same name, and the Contains check lists that name only once.
				string TypeName = S7_TagDataType.RemoveStructArrayPrefix(Type.Name);
				if(_UserDataTypelist.Contains(TypeName) == false)
					_UserDataTypelist.Add(TypeName);
			}
		}

		/// <summary>
		/// データ区分を追加する関数
		/// </summary>
		/// <returns></returns>
		protected override bool AddDataType()
		{
			// Returning false reports that nothing was added; these data type and scope operations
			// do nothing in this control.
			return false;
		}

		/// <summary>
		/// 範囲情報を追加する関数
		/// </summary>
		/// <returns></returns>
		protected override bool AddScope()
		{
			return false;
		}

		/// <summary>
		/// データ区分を編集する関数
		/// </summary>
		/// <returns></returns>
		protected override bool EditDataType()
		{
			return false;
		}
	
		/// <summary>
		/// 範囲情報を編集する関数
		/// </summary>
		/// <returns></returns>
		protected override bool EditScope()
		{
			return false;
		}
        
		/// <summary>
		/// データ区分を削除する関数
		/// </summary>
		/// <returns></returns>
		protected override bool DeleteDataType()
		{
			return false;
		}
	
		/// <summary>
		/// 範囲情報を削除する関数
		/// </summary>
		/// <returns></returns>
		protected override bool DeleteScope()
		{
			return false;
		}
	}
}
