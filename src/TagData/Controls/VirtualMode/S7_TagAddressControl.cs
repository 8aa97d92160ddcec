using System;
using System.ComponentModel;
using System.Windows.Forms;
using BradeVel.BaseClasses.EditDriver.TagData;
using BradeVel.BaseClasses.EditDriver.TagData.Control;
using BradeVel.BaseClasses.EditDriver.TagData.Control.VirtualMode;

namespace BradeVel.Drivers.SIES7TCP.TagData.Controls.VirtualMode
{
	/// <summary>
	/// Summary description for S7_TagAddressControl.
	/// </summary>
	public class S7_TagAddressControl : TagAddressControl
	{
		private System.ComponentModel.IContainer components = null;

		// コンストラクタ
		public S7_TagAddressControl(uint DriverID) : base(DriverID)
		{
			//
			// Windows フォーム デザイナ サポートに必要です。
			//
			InitializeComponent();
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if( components != null )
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
			this.components = new System.ComponentModel.Container();
		}
		#endregion

		/// <summary>
		/// 表示フィルタ用ユーザ定義区分を設定する関数
		/// </summary>
		protected override void SetShowFilterUserDefItem()
		{

            // Without a loaded tag file the combo box is left as it is.
            if(TagFileObj == null)
                return;

            // Sized for every type; unnamed and struct-array types are skipped, and the unused
            // trailing slots are cut off before sorting.
            string[] Items = new string[TagFileObj.DataTypes.Count];
            int index = 0;
            for(int i = 0; i < TagFileObj.DataTypes.Count; i++)
            {
                TagDataType Type = (TagDataType)TagFileObj.DataTypes[i];
				if ((Type.Name.Length != 0) && (Type.Name.IndexOf(S7_TagDataType.STRUCTARRAY_PREFIX) == -1) )
                    Items[index++] = Type.Name;
            }

			Array.Resize(ref Items, index);
			Array.Sort(Items);
			SetCmbBoxItem(cmbShowFilter, Items);
		}

		/// <summary>
		/// ツリーリストビューにアドレスを表示するか取得する関数
		/// </summary>
		/// <returns></returns>
		protected override bool GetTreeListViewAddressDisp()
		{
			return true;
		}

		/// <summary>
		/// 型名称文字列を取得する。
		/// </summary>
		/// <returns></returns>
		protected override string GetTagTypeString(uint TagType)
		{
			// Strips the struct-array prefix from the name so those types show under their plain
			// name.
			return base.GetTagTypeString(TagType).Replace(S7_TagDataType.STRUCTARRAY_PREFIX, "");
		}

		/// <summary>
		/// ユーザ定義区分情報からアドレス（文字列）を取得する
		/// </summary>
		/// <param name="StartTagInfo"></param>
		/// <param name="MyTagInfo"></param>
		/// <param name="AddressOffset"></param>
		/// <param name="State"></param>
		/// <returns></returns>
		protected override string GetAddressString(TagInfo StartTagInfo, TagInfo MyTagInfo, uint AddressOffset, uint State)
		{
			string sAddressString = "";

			S7_TagFile TagFile = (S7_TagFile)TagFileObj;
			// An Info1 index beyond the address table, or a state that already has the AddressInfo
			// flag, gives an empty address.
			if((TagFile.AddressInfo.Count <= MyTagInfo.Info1) || ((State & TAGVIEW_PROC_STATE_CHECK.AddressInfo) == TAGVIEW_PROC_STATE_CHECK.AddressInfo))
				return sAddressString;


			// アドレス情報取得
			Byte[] AddressInfo = (Byte[])TagFile.GetAddressInfo(MyTagInfo);
			if(AddressInfo == null)
				return sAddressString;


			// アドレス文字列変換
			uint TypeBase = TagFile.GetBaseTypeForStructArray(MyTagInfo.Type);
			bool IsBit = false;
			if(TypeBase == (uint)TagDataType.TypeID.TYPE_BIT)
				IsBit = true;
			// The result code is ignored; on failure the out string from the conversion is
			// returned as it is.
			TagFile.TAGAddressInfoToString(this.Model, AddressInfo, out sAddressString, IsBit);
			return sAddressString;			
		}
	}
}
