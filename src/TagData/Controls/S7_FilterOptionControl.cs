/*
 * Provides the S7 filter options control. Its designer code applies resources to controls it
 * inherits from FilterOptionControl, and AddUserDataTypeInfo groups user-defined string, struct
 * and union types under their type name for the filter.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using BradeVel.BaseClasses.EditDriver.TagData;
using BradeVel.BaseClasses.EditDriver.TagData.Control;

namespace BradeVel.Drivers.SIES7TCP.TagData.Controls 
{
	/// <summary>
	/// 變數過濾選項控制項類別。
	/// </summary>
	/// <remarks>
	/// 此類別具有繼承能力，為共用類別。
	/// </remarks>
	public class S7_FilterOptionControl : FilterOptionControl
	{
		/// <summary>
		/// 必要的設計工具變數。
		/// </summary>
        private System.ComponentModel.Container components = null;
		
		/// <summary>
		/// 建構一個 S7_FilterOptionControl 類別的實例。
		/// </summary>
		public S7_FilterOptionControl()
		{
			// Windows Form 設計工具支援的必要項
			InitializeComponent();
		}

		/// <summary>
		/// 清除任何正在使用的資源。
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// 此為設計工具所必須的方法 - 請勿使用
		/// 程式碼編輯器來修改此方法的內容。
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(S7_FilterOptionControl));
            this._FilterScopeGroup.SuspendLayout();
            this._FilterDataTypeGroup.SuspendLayout();
            this.SuspendLayout();
            // 
            // _LoadPatternFilePathTitle
            // 
            resources.ApplyResources(this._LoadPatternFilePathTitle, "_LoadPatternFilePathTitle");
            // 
            // _SelectAllButton
            // 
            resources.ApplyResources(this._SelectAllButton, "_SelectAllButton");
            // 
            // _UnselectAllButton
            // 
            resources.ApplyResources(this._UnselectAllButton, "_UnselectAllButton");
            // 
            // _FilterDataTypeView
            // 
            this._FilterDataTypeView.LineColor = System.Drawing.Color.Black;
            resources.ApplyResources(this._FilterDataTypeView, "_FilterDataTypeView");
            // 
            // _UseFilterScope
            // 
            resources.ApplyResources(this._UseFilterScope, "_UseFilterScope");
            // 
            // _FilterScopeGroup
            // 
            resources.ApplyResources(this._FilterScopeGroup, "_FilterScopeGroup");
            // 
            // _FilterScopeView
            // 
            resources.ApplyResources(this._FilterScopeView, "_FilterScopeView");
            // 
            // _UseFilterDataType
            // 
            resources.ApplyResources(this._UseFilterDataType, "_UseFilterDataType");
            // 
            // _FilterDataTypeGroup
            // 
            resources.ApplyResources(this._FilterDataTypeGroup, "_FilterDataTypeGroup");
            // 
            // _HideFilterDataTypeView
            // 
            this._HideFilterDataTypeView.LineColor = System.Drawing.Color.Black;
            resources.ApplyResources(this._HideFilterDataTypeView, "_HideFilterDataTypeView");
            // 
            // S7_FilterOptionControl
            // 
            this.Name = "S7_FilterOptionControl";
            this._FilterScopeGroup.ResumeLayout(false);
            this._FilterDataTypeGroup.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
		}

		#region FilterOptionControl 類別衍生實作成員

		/// <summary>
		/// 加入自訂型別資訊。
		/// </summary>
		/// <param name="Info">變數型別。</param>
		/// <param name="sortUserDataTypes">使用者自訂變數型別DB。</param>
		/// <returns>回傳值為0表成功，其他為失敗。</returns>
		protected override int AddUserDataTypeInfo(TagDataType Info, SortedList sortUserDataTypes)
		{
			//沒有型別資訊
			if( Info == null )
			{
				// A null type returns -1 and adds nothing.
				return -1;
			}

			//宣告
			string typeName = null;
			ArrayList alstUserDataTypesInfo = null;

			//分析型態
			switch( Info.Type )
			{
				//是字串型態就取出型態名稱
				case (uint)TagDataType.TypeID.TYPE_STRING:
				//不是陣列的結構和聯集型態
				case (uint)TagDataType.TypeID.TYPE_STRUCT:
				// Only string, struct and union types are grouped; any other type returns -1 and
				// nothing is added.
				case (uint)TagDataType.TypeID.TYPE_UNION:
					typeName = Info.GetTypeName();
					break;

				//其他型態（含陣列的結構和聯集型態）跳過
				default:
					return -1;
			}

			//使用者自訂變數型別DB有該型態就讀取ArrayList，否則建立一個
			if( sortUserDataTypes.ContainsKey( typeName ) )
			{
				// All types with the same type name share one list, which is created the first
				// time that name appears. Each type is stored under its name with
				// RemoveStructArrayPrefix applied.
				alstUserDataTypesInfo = (ArrayList)sortUserDataTypes[ typeName ];
			}
			else
			{
				alstUserDataTypesInfo = new ArrayList();
				sortUserDataTypes.Add( typeName, alstUserDataTypesInfo );
			}

			//跳過陣列(在顯示型態時)
			string TemporaryName = S7_TagDataType.RemoveStructArrayPrefix( Info.Name);

			//把現在所存到這個變數的備存變數，存到這個型態底下
			alstUserDataTypesInfo.Add( TemporaryName );

			return 0;
		}

		#endregion FilterOptionControl 類別衍生實作成員
	}
}
