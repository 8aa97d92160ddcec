/*
 * Provides the Windows Forms control that edits one S7 tag: the device area, the DB number, the
 * address, the comment and the string length, added to the tag name, data type and scope fields it
 * inherits from EditTagControl. Choosing a data type rebuilds the area list through the series
 * object and resets the address format. Choosing an area turns the DB number field on or clears
 * it. On validation and save, GetDeviceAddress builds a text address such as DB00001.DBW00010, and
 * GetDeviceItem turns it into the byte array that S7_TagFile stores as address info. In edit mode,
 * UpdateAdditionalInfo decodes that byte array back into the fields. String tags get a custom type
 * named after the chosen length, which is added before the tag and removed again if the tag cannot
 * be added and nothing uses the type.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using BradeVel.BaseClasses.EditDriver.TagData;
using BradeVel.BaseClasses.EditDriver.TagData.Control;

namespace BradeVel.Drivers.SIES7TCP.TagData.Controls 
{
    /// <summary>
    /// 變數登錄工具使用控制項類別。
    /// </summary>
    /// <remarks>
    /// 此類別具有繼承能力，為共用類別。
    /// </remarks>
    public class S7_EditTagControl : EditTagControl
    {
        private System.Windows.Forms.Label _AddressTitle;
        private System.Windows.Forms.Label _CommentTitle;
        /// <summary>
        /// 註解欄。
        /// </summary>
        private System.Windows.Forms.TextBox _CommentTxt;
        /// <summary>
        /// 設備名稱列表。
        /// </summary>
        private System.Windows.Forms.ComboBox _DevNameList;
        /// <summary>
        /// 資料區號碼欄。
        /// </summary>
        private System.Windows.Forms.TextBox _DBNo;
        /// <summary>
        /// 位置欄。
        /// </summary>
        private System.Windows.Forms.TextBox _AddressTxt;
        private System.ComponentModel.Container components = null;
        /// <summary>
        /// 字串長度欄。
        /// </summary>
        private System.Windows.Forms.NumericUpDown _StringLength;

        /// <summary>
        /// 因應型號需要，將判斷設備名稱是否有效時使用的參考哈希表宣告出來
        /// </summary>
        private Hashtable _DevTable;

        /// <summary>
        /// 適用於判斷各系列相關規定的物件
        /// </summary>
        private ISeriesInformation m_iS7Series;


        /// <summary>
        /// 建構一個 S7_EditTagControl 類別的實例。
        /// </summary>
        /// <remarks>
        /// 設定本控制項之工作方式。
        /// </remarks>
        public S7_EditTagControl(ISeriesInformation iS7Series)
        {
            //
            // Windows Form 設計工具支援的必要項
            //
            InitializeComponent();

            // DeviceNameInitialize fills this table, keyed by the int device code.
            // UpdateAdditionalInfo later uses it to turn the code stored in an address back into
            // an area name.
            _DevTable = new Hashtable();
            // DeviceNameInitialize sets this object to the tag file's model every time it rebuilds
            // the area list.
            this.m_iS7Series = iS7Series;
        }

        /// <summary>
        /// 清除任何正在使用的資源。
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            // Designer components are released only when disposing is true; the base class always
            // gets the call.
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(S7_EditTagControl));
            this._AddressTitle = new System.Windows.Forms.Label();
            this._CommentTxt = new System.Windows.Forms.TextBox();
            this._CommentTitle = new System.Windows.Forms.Label();
            this._DevNameList = new System.Windows.Forms.ComboBox();
            this._DBNo = new System.Windows.Forms.TextBox();
            this._AddressTxt = new System.Windows.Forms.TextBox();
            this._StringLength = new System.Windows.Forms.NumericUpDown();
            ((System.ComponentModel.ISupportInitialize)(this._StringLength)).BeginInit();
            this.SuspendLayout();
            // 
            // _TagNameTitle
            // 
            resources.ApplyResources(this._TagNameTitle, "_TagNameTitle");
            // 
            // _DataTypeTitle
            // 
            resources.ApplyResources(this._DataTypeTitle, "_DataTypeTitle");
            // 
            // _TagNameTxt
            // 
            resources.ApplyResources(this._TagNameTxt, "_TagNameTxt");
            // 
            // _DataTypeList
            // 
            resources.ApplyResources(this._DataTypeList, "_DataTypeList");
            this._DataTypeList.SelectedIndexChanged += new System.EventHandler(this.DataTypeListSelectedIndexChanged);
            // 
            // _ScopeNameTitle
            // 
            resources.ApplyResources(this._ScopeNameTitle, "_ScopeNameTitle");
            // 
            // _ScopeList
            // 
            resources.ApplyResources(this._ScopeList, "_ScopeList");
            // 
            // _AddressTitle
            // 
            resources.ApplyResources(this._AddressTitle, "_AddressTitle");
            this._AddressTitle.Name = "_AddressTitle";
            // 
            // _CommentTxt
            // 
            resources.ApplyResources(this._CommentTxt, "_CommentTxt");
            this._CommentTxt.Name = "_CommentTxt";
            // 
            // _CommentTitle
            // 
            resources.ApplyResources(this._CommentTitle, "_CommentTitle");
            this._CommentTitle.Name = "_CommentTitle";
            // 
            // _DevNameList
            // 
            this._DevNameList.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this._DevNameList, "_DevNameList");
            this._DevNameList.Name = "_DevNameList";
            this._DevNameList.SelectedIndexChanged += new System.EventHandler(this.DevNameListSelectedIndexChanged);
            // 
            // _DBNo
            // 
            resources.ApplyResources(this._DBNo, "_DBNo");
            this._DBNo.Name = "_DBNo";
            // 
            // _AddressTxt
            // 
            resources.ApplyResources(this._AddressTxt, "_AddressTxt");
            this._AddressTxt.Name = "_AddressTxt";
            // 
            // _StringLength
            // 
            resources.ApplyResources(this._StringLength, "_StringLength");
            this._StringLength.Maximum = new decimal(new int[] {
            254,
            0,
            0,
            0});
            this._StringLength.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this._StringLength.Name = "_StringLength";
            this._StringLength.Value = new decimal(new int[] {
            254,
            0,
            0,
            0});
            this._StringLength.Enter += new System.EventHandler(this.StringLengthEnter);
            // 
            // S7_EditTagControl
            // 
            this.Controls.Add(this._StringLength);
            this.Controls.Add(this._AddressTxt);
            this.Controls.Add(this._DBNo);
            this.Controls.Add(this._DevNameList);
            this.Controls.Add(this._CommentTitle);
            this.Controls.Add(this._CommentTxt);
            this.Controls.Add(this._AddressTitle);
            this.Name = "S7_EditTagControl";
            resources.ApplyResources(this, "$this");
            this.Controls.SetChildIndex(this._ScopeNameTitle, 0);
            this.Controls.SetChildIndex(this._ScopeList, 0);
            this.Controls.SetChildIndex(this._AddressTitle, 0);
            this.Controls.SetChildIndex(this._CommentTxt, 0);
            this.Controls.SetChildIndex(this._TagNameTitle, 0);
            this.Controls.SetChildIndex(this._DataTypeTitle, 0);
            this.Controls.SetChildIndex(this._TagNameTxt, 0);
            this.Controls.SetChildIndex(this._DataTypeList, 0);
            this.Controls.SetChildIndex(this._CommentTitle, 0);
            this.Controls.SetChildIndex(this._DevNameList, 0);
            this.Controls.SetChildIndex(this._DBNo, 0);
            this.Controls.SetChildIndex(this._AddressTxt, 0);
            this.Controls.SetChildIndex(this._StringLength, 0);
            ((System.ComponentModel.ISupportInitialize)(this._StringLength)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #region EditTagControl 類別衍生實作成員

        /// <summary>
        /// 初始化控制項。
        /// </summary>
        /// <param name="tagFile">變數檔。</param>
        /// <param name="tagInfo">變數資訊。</param>
        /// <param name="DrvAPIs">叫用 API 的類別。</param>
        /// <param name="EditMode">
        /// 是否為編輯模式。
        /// 如果為 true 為編輯模式，否則為新增模式。
        /// </param>
        /// <remarks>當顯示控制項時，刷新控制項的資料以便正確顯示。</remarks>
        public override void Initialize(TagFile tagFile, TagInfo tagInfo,
            IDriverAPIs DrvAPIs, bool EditMode)
        {
            // The lines below read _TagFile, so the base initialization runs before them.
            base.Initialize(tagFile, tagInfo, DrvAPIs, EditMode);

            //設定StringLength之最大及最小值。
            this._StringLength.Minimum = 1;
            // The helper's maximum string size is in bits. Dividing by 8 gives bytes, and 2 bytes
            // are taken off for the header that CreateStringDataType adds back. For example, 2048
            // bits gives 2048/8-2 = 254, and a type of that length is 254*8+16 = 2048 bits,
            // exactly the maximum.
            this._StringLength.Maximum = 
                (this._TagFile.NewTagDataTypeHelper().GetMaxDataSize4String()/8)-2;
            // A new string tag starts at the longest length allowed.
            this._StringLength.Value = this._StringLength.Maximum;
        }

        /// <summary>
        /// 是否為有效的變數列項目。
        /// </summary>
        /// <param name="tagInfo">變數資訊。</param>
        /// <param name="addressInfo">位置資訊。</param>
        /// <remarks>
        /// 設備名稱欄內容和點切割後參數未對應時，檢查失敗。
        /// </remarks>
        protected override uint IsValidateAdditionalItem(TagInfo tagInfo,
            object addressInfo)
        {
            //當使用DB區時，若號碼不在1~65535之間時，檢查失敗。
            if(this._DevNameList.Text=="DB"){
                ushort dbNo;
                try{
                    // Convert.ToUInt16 throws on empty text, letters, negative numbers or values
                    // over 65535. The catch turns all of these into 0, which then fails the range
                    // check.
                    dbNo = Convert.ToUInt16(this._DBNo.Text);
                }catch{
                    dbNo = 0;
                }

                if( (dbNo<1) || (65535<dbNo))
                {
                    // The DB number is selected and focused so the user can retype it at once.
                    _DBNo.SelectAll();
                    _DBNo.Focus();
                    return TAGEDIT_ERROR.TAGEDIT_INVALID_ADDRESS;
                }
            }

            // 設備名稱欄內容和點切割後參數未對應時，檢查失敗。
            if(this.GetDeviceItem()==null){
                // GetDeviceItem returns null when the tag file is not an S7_TagFile or the
                // composed address cannot be encoded, so the whole address is selected for
                // correction.
                _AddressTxt.SelectAll();
                _AddressTxt.Focus();
                return TAGEDIT_ERROR.TAGEDIT_INVALID_ADDRESS;
            }

            // 0 means every check passed.
            return 0;
        }

        /// <summary>
        /// 設定附加資料。
        /// </summary>
        /// <param name="Info">位置資訊。</param>
        /// <returns>回傳是否接受新一筆資料。</returns>
        protected override bool SetAdditionalInfo(TagInfo Info)
        {
            Info.Comment = this._CommentTxt.Text;
            Info.SetCommentFlag();
            // The comparison is made in upper case. The generic string type is replaced by a
            // length-specific type; for a length of 20 that is a type named with the suffix _20
            // and sized 176 bits. Type becomes TYPE_STRING, which AddTag checks to create the
            // type.
            if( this._DataTypeList.Text.ToUpper() == TagDataType.GetTypeName(
                TagDataType.TypeID.TYPE_STRING))
            {
                TagDataType newType = CreateStringDataType();
                Info.TypeName = newType.Name;
                Info.Type = newType.Type;
            }

            // The data is always accepted.
            return true;
        }

        /// <summary>
        /// 取得位置資訊。
        /// </summary>
        /// <param name="Info">位置資訊。</param>
        /// <returns>回傳設定過後的位置資訊。</returns>
        public override Object GetAddressInfo(TagInfo Info)
        {
            // The address info is the encoded byte array for the current fields, or null if they
            // do not encode.
            return GetDeviceItem();
        }

        #endregion EditTagControl 類別衍生實作成員

        /// <summary>
        /// 更新舊有資料。
        /// </summary>
        protected override void UpdateAdditionalInfo()
        {
            // The fields are filled only when an existing tag is being edited.
            if (this._OldTagInfo == null || !this._EditMode)
            {
                return;
            }

            // Info1 holds the index of the old tag's encoded address in the tag file's AddressInfo
            // list.
            int index = (int)this._OldTagInfo.Info1;
            byte[] devItem = (byte[])this._TagFile.AddressInfo[index];
            TagDataType.TypeGroup grp =
                this.GetGroupType(this._OldTagInfo.TypeName.ToUpper());

            //初始化設備名稱列表
            this.DeviceNameInitialize(this._TagFile.Model, grp);

            // The device code is read little-endian from bytes 2 and 3; bytes 0x10 and 0x02 give
            // 0x0210. The table lookup on the next line needs _DevTable, which
            // DeviceNameInitialize has just filled for the old type's group.
            ushort devCode = (ushort)((devItem[3] << 8) + devItem[2]);

            //由模式要求表取出設備名稱
            this._DevNameList.Text = (string)this._DevTable[(int)devCode];
            string devName = string.Empty;

            // 由使用設備依size判定是否應剔除「週期」參數
            S7_TagFile S7TagFile = (S7_TagFile)this._TagFile;
            // The bit flag must match the one used when the address was encoded, so it is taken
            // from the old tag's type.
            bool isBitDataType = S7TagFile.GetBaseTypeID(this._OldTagInfo.TypeName, S7TagFile.DataTypes)
                == (uint)TagDataType.TypeID.TYPE_BIT;

            // If decoding fails, the DB, address and comment fields keep their current text and
            // the type-list check below is skipped.
            if (S7TagFile.TAGAddressInfoToString( _TagFile.Model, devItem, out devName
                , isBitDataType) != 0)
                return;
            if (this._DevNameList.Text == "DB")
            {
                // The DB number is read little-endian from bytes 6 and 7 and padded to five
                // digits, so 12 is shown as 00012.
                uint dbNo = ((uint)devItem[7]<<8) + devItem[6];
                this._DBNo.Text = string.Format("{0:00000}", dbNo);
                // For the decoded text DB00012.DBW00010, LastIndexOf gives 7. Skipping 4
                // characters drops .DBW and leaves 00010.
                int startPos = devName.LastIndexOf(".DB");
                this._AddressTxt.Text = devName.Substring(startPos + 4, devName.Length - startPos - 4);
            }
            else
            {
                // Only the area-name prefix is removed from the decoded text; the rest becomes the
                // address.
                this._AddressTxt.Text = devName.Substring(this._DevNameList.Text.Length,
                    devName.Length - this._DevNameList.Text.Length);
            }

            this._CommentTxt.Text = this._OldTagInfo.Comment;

            // When the old type is not offered in the list, it is added and selected, and the
            // type, area, DB and address fields are disabled so the tag's type and address cannot
            // be changed here.
            if (!this._DataTypeList.Items.Contains(this._OldTagInfo.TypeName))
            {
                //若沒有在型別列表內，加入型別
                this._DataTypeList.Items.Add(this._OldTagInfo.TypeName);
                //選取型別
                this._DataTypeList.SelectedItem = this._OldTagInfo.TypeName;
                //不可以選擇其他型別、設備名稱、DB區及位置
                this._DataTypeList.Enabled = false;
                this._DevNameList.Enabled = false;
                this._DBNo.Enabled = false;
                this._AddressTxt.Enabled = false;
            }
        }

        /// <summary>
        /// 更新型別列表資料（使用者自定義）。
        /// </summary>
        protected override void UpdateDataTypeList4UserDefined()
        {
            // The generic string name is added once. After it come the tag file's own string
            // types, for example the length-specific types created by earlier string tags.
            if (!this._DataTypeList.Items.Contains(TagDataType.GetTypeName(TagDataType.TypeID.TYPE_STRING)))
            {
                this._DataTypeList.Items.Add( TagDataType.GetTypeName(
                    TagDataType.TypeID.TYPE_STRING));
            }

            if (this._TagFile.DataTypes != null)
            {
                // BeginUpdate and EndUpdate keep the list from redrawing after each added item.
                this._DataTypeList.BeginUpdate();
                foreach( TagDataType item in this._TagFile.DataTypes )
                {
                    // Only string types are listed. Other user-defined types such as structs are
                    // not offered here.
                    if( item.Type == (uint)TagDataType.TypeID.TYPE_STRING )
                    {
                        this._DataTypeList.Items.Add( item.Name );
                    }
                }
                this._DataTypeList.EndUpdate();
            }
        }

        /// <summary>
        /// 新增變數列。
        /// </summary>
        /// <param name="tagInfo">變數資訊。</param>
        /// <param name="addressInfo">位置資訊。</param>
        /// <returns>回傳錯誤碼。</returns>
        /// <remarks>
        /// tagInfo.Type 為 27 之變數，新增型別。<br />
        /// 修改則先移除舊型別。
        /// </remarks>
        protected override uint AddTag(TagInfo tagInfo, object addressInfo)
        {
            // A string tag gets its type first, so tagInfo.Type holds the tag file's type number
            // before base.AddTag runs.
            uint ret = 0;
            if( tagInfo.Type == (uint)TagDataType.TypeID.TYPE_STRING )
            {
                ret = AddStringDataType(tagInfo);
            }
            // If the type cannot be created, the tag is not added at all.
            if( ret != 0 )
            {
                return ret;
            }

            ret = base.AddTag( tagInfo, addressInfo );
            // In edit mode the old tag's type, together with the types that follow it, is removed
            // after the new tag is added.
            if(this._EditMode)
            {
                S7_TagFile S7TagFile = this._TagFile as S7_TagFile;
                if (S7TagFile != null)
                {
                    // 修改變數時，同時移除舊型別及其相關型別。
                    S7TagFile.RemoveTagDataTypeIncludingFollowers(this._OldTagInfo.TypeName);
                }
            }
            // If adding failed, the string type is removed again so it does not linger unused; a
            // type that a tag or type still uses stays.
            if( ret != 0 && !this._TagFile.IsUsingDataType( tagInfo.TypeName ) )
            {
                this._TagFile.RemoveDataType( tagInfo.TypeName );
            }

            return ret;
        }

        /// <summary>
        /// 新增自訂型別。
        /// </summary>
        /// <param name="tagInfo">變數資訊。</param>
        /// <returns>回傳錯誤碼。</returns>
        private uint AddStringDataType( TagInfo tagInfo )
        {
            //字串型別
            TagDataType TDT = this.CreateStringDataType();
            // A type with the same HashKey is reused, so string tags of the same length share one
            // type. On success, tagInfo.Type is replaced by that type's number in the tag file.
            uint ret = 0;
            //若不存在自訂型別
            if( !this._TagFile.DataTypes.Contains( TDT.HashKey ) )
            {
                // 把自訂型別放入變數登錄之前，變數型別長度已檢查過，保證有可能放入。
                ret = this._TagFile.AddTagDataType( TDT, false );
            }
            //加入自訂型別失敗時，傳回錯誤碼
            if( ret != 0 )
            {
                // An error code from AddTagDataType is returned, and tagInfo is left unchanged.
                return ret;
            }
            // 設定變數資訊
            tagInfo.Type = this._TagFile.GetDataTypeNo( TDT.Name );
            return ret;
        }

        /// <summary>
        /// 產生字串型別。
        /// </summary>
        /// <returns>回傳新的字串型別。</returns>
        private TagDataType CreateStringDataType()
        {
            // The type starts from the tag file's helper, and its type, size and name are then set
            // here.
            TagDataType TDT = this._TagFile.NewTagDataTypeHelper();

            TDT.Type = (uint)TagDataType.TypeID.TYPE_STRING;
            // The size is in bits: the length in bytes plus 2 header bytes. A length of 20 gives
            // 20*8+16 = 176.
            TDT.DataSize = (uint)(this._StringLength.Value*8 + 16);
            // The name includes the length, so each length makes its own type.
            TDT.Name = string.Format("{0}_{1}", TDT.GetTypeName(), this._StringLength.Value);

            return TDT;
        }

        /// <summary>
        /// 取得設備位置資訊。
        /// </summary>
        /// <returns>回傳設備位置資訊。</returns>
        private byte[] GetDeviceItem()
        {
            // An address can only be encoded by an S7_TagFile; any other tag file gives null.
            S7_TagFile S7TagFile = this._TagFile as S7_TagFile;
            if (S7TagFile == null)
            {
                return null;
            }

            // The encoder needs to know whether the selected type is a bit type.
            bool isBitDataType = S7TagFile.GetBaseTypeID(this._DataTypeList.Text, S7TagFile.DataTypes)
                == (uint)TagDataType.TypeID.TYPE_BIT;

            string devName = this.GetDeviceAddress();
            // A nonzero return means the address text could not be encoded.
            if (S7TagFile.TagStringToAddressInfo(_TagFile.Model,
                devName, out byte[] newInfo4Tag, isBitDataType) != 0)
            {
                return null;
            }
            return newInfo4Tag;
        }

        /// <summary>
        /// 初始化設備名稱列表。
        /// </summary>
        /// <param name="model">型號。</param>
        /// <param name="Group">型別群組。</param>
        private void DeviceNameInitialize(ushort model, TagDataType.TypeGroup Group)
        {
            // The list and the table are both cleared so no areas from the previous type group
            // remain.
            this._DevNameList.Items.Clear();
            this._DevTable.Clear();

            string[] devName = null;

            // The area list follows the tag set's model, not whatever series was set last.
            m_iS7Series.SetModel(model);
            // If the series gives no areas, the list stays empty with nothing selected. If it
            // does, selecting the first entry raises DevNameListSelectedIndexChanged, which sets
            // up the DB field.
            if (m_iS7Series.GetDeviceInfo(Group, this._DevTable, out devName))
            {
                this._DevNameList.Items.AddRange(devName);

                //選擇設備名稱列表的第1個
                this._DevNameList.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// 取得位置資訊。
        /// </summary>
        /// <returns>回傳由分割符(.)分開的設備位置資訊。</returns>
        private string GetDeviceAddress()
        {
            // For an area other than DB, the DB field has been cleared, so this adds only the area
            // name. For DB 00001 with a WORD type and address 00010, the result is
            // DB00001.DBW00010.
            string devName = this._DevNameList.Text + this._DBNo.Text;
            //若設備為DB區
            if (this._DevNameList.Text == "DB")
            {
                //依型別轉換名稱
                switch (GetGroupType(this._DataTypeList.Text))
                {
                    // The letter after .DB comes from the type group: X for bits, B for bytes and
                    // strings, D for DWORD and DFLOAT, and W for everything else.
                    case TagDataType.TypeGroup.BIT:
                        devName += string.Format(".DBX{0}", this._AddressTxt.Text);
                        break;

                    case TagDataType.TypeGroup.BYTE:
                    case TagDataType.TypeGroup.String:
                        devName += string.Format(".DBB{0}", this._AddressTxt.Text);
                        break;

                    case TagDataType.TypeGroup.DWORD:
                    case TagDataType.TypeGroup.DFLOAT:
                        devName += string.Format(".DBD{0}", this._AddressTxt.Text);
                        break;

                    case TagDataType.TypeGroup.WORD:
                    default:
                        devName += string.Format(".DBW{0}", this._AddressTxt.Text);
                        break;
                }
            }
            else
            {
                //非DB區時，直接串接位置。
                devName += this._AddressTxt.Text;
            }

            return devName;
        }

        /// <summary>
        /// 設備名稱改變時的處理。
        /// </summary>
        private void DevNameListSelectedIndexChanged(object sender, EventArgs e)
        {
            //取得設定
            string devName = this._DevNameList.Text;
            //啟用DB區欄位，當為DB區時啟用，否則不啟用
            this._DBNo.Enabled = (devName == "DB");

            // An empty DB number defaults to 00001. A number already entered is kept when DB is
            // chosen again.
            if( this._DBNo.Enabled )
            {
                //若DB區欄位為空的，設定初始值
                if( this._DBNo.Text.Length == 0 )
                {
                    this._DBNo.Text = string.Format("{0:00000}", 1);
                }
            }
            else
            {
                // Clearing the field keeps a non-DB address from carrying a DB number into
                // GetDeviceAddress.
                this._DBNo.Clear();
            }
        }

        /// <summary>
        /// 設定位置欄顯示格式。
        /// </summary>
        /// <param name="IsBit">位數是否為1。</param>
        private void AddressInitialize(bool IsBit)
        {
            // Bit types start at 00000.0 and all other types at 00000.
            this._AddressTxt.Text = IsBit ? string.Format("{0:00000}.{1}", 0, 0)
                : string.Format("{0:00000}", 0);
        }

        /// <summary>
        /// 型別列表改變的處理。
        /// </summary>
        private void DataTypeListSelectedIndexChanged(object sender, EventArgs e)
        {
            //當型別為字串時，啟用長度欄，否則不啟用
            this._StringLength.Enabled = this._DataTypeList.Text.ToUpper() ==
                TagDataType.GetTypeName(TagDataType.TypeID.TYPE_STRING);
            //取得型別群組
            TagDataType.TypeGroup grp = this.GetGroupType(this._DataTypeList.Text.ToUpper());
            //初始化設備名稱列表
            this.DeviceNameInitialize(this._TagFile.Model, grp);

            // If the tag file is not an S7_TagFile, the address is formatted as a non-bit address.
            S7_TagFile S7TagFile = this._TagFile as S7_TagFile;
            bool isBitDataType = false;
            if (S7TagFile != null)
            {
                // 由使用設備依size判定是否應剔除「週期」參數
                isBitDataType = S7TagFile.GetBaseTypeID(this._DataTypeList.Text, S7TagFile.DataTypes)
                == (uint)TagDataType.TypeID.TYPE_BIT;
            }

            //設定位置欄格式
            this.AddressInitialize(isBitDataType);
        }

        /// <summary>
        /// 取得型別群組。
        /// </summary>
        /// <param name="dataTypeName">型別名稱。</param>
        /// <returns>回傳型別群組。</returns>
        private TagDataType.TypeGroup GetGroupType(string dataTypeName)
        {
            // BYTE is returned when the tag file is not an S7_TagFile or the base type is not a
            // base data type.
            TagDataType.TypeGroup Result = TagDataType.TypeGroup.BYTE;

            S7_TagFile S7TagFile = this._TagFile as S7_TagFile;
            if (S7TagFile == null)
            {
                return Result;
            }

            uint typeBase = S7TagFile.GetBaseTypeID( dataTypeName, S7TagFile.DataTypes );
            switch( typeBase )
            {
            // S5TIME, DATE_AND_TIME and string are mapped before the base-type check, to WORD and
            // BYTE.
            case (uint)TagDataType.TypeID.S5TIME:
                return TagDataType.TypeGroup.WORD;

            case (uint)TagDataType.TypeID.DATE_AND_TIME:
            case (uint)TagDataType.TypeID.TYPE_STRING:
                return TagDataType.TypeGroup.BYTE;
            }
            if( this._TagFile.IsBaseDataType( typeBase ))
            {
                Result = TagDataType.GetDataTypeGroup( (TagDataType.TypeID)typeBase );
            }
            return Result;
        }

        /// <summary>
        /// 字串長度欄進入時，反白。
        /// </summary>
        private void StringLengthEnter(object sender, EventArgs e)
        {
            // 先確認設計時的Control數目。
            if(2 <= this._StringLength.Controls.Count)
            {
                // The NumericUpDown's second child is cast with as, so if it is not a TextBox
                // nothing is selected.
                TextBox temp = this._StringLength.Controls[1] as TextBox;
                if(temp != null)
                    temp.SelectAll();
            }
        }
    }
}
