/*
 * Extends a Siemens S7 LAN settings control with a tag data selector and keeps one packed model
 * number in step between the dialog and the settings store m_api. In that number, bit 0 marks
 * German device names, any of bits 1 to 3 (mask 0x0E) marks the second connection type, and bits 4
 * and up carry a tag slot (tagCount << 4). DoDataExchange first runs UpdatePlcTypeLang for PLC
 * type and language, then DDX_SelectedTag. On load, DDX_SelectedTag records the file model and
 * initializes the selector. On save, it checks the chosen tag against the dialog, writes the
 * combined model and saves the tag file. The selector calls back into this control for the current
 * model and edit permission.
 */
using BradeVel.BaseClasses.EditDriver;
using System;
using System.Text;
using System.Windows.Forms;
using System.Resources;
using System.Reflection;


namespace BradeVel.Drivers.SIES7TCP
{
    /// <summary>
    /// このコントロールに使用する説明を示します。
    /// </summary>
    public class MachineLAN_TAGControl : BradeVel.Drivers.SIES7TCP.MachineLANControl
    {
        #region 変数宣言

        //クラスインスタンス
        private S7_SelectTagControl _SelectTagControl;

        /// <summary>
        /// Designer container; Dispose releases it when set.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        // １モジュールで扱うタグ数の最大値
        private const ushort S7_MAX_COUNT_TAG_DATA = 16;
        //開始時のSIES7TCP型モデル

        // 初期値として与えられるもの
        private UInt16 _InitModel;
        // 現在画面に表示しているもの
        private UInt16 _CurrentModel;

        //ドライバーデータ
        private IDriverProperty _DrvProp;        //選択していたＰＬＣの種類
        /// <summary>
        /// Handed to the selector's Initialize on every load.
        /// </summary>
        private UInt32 _MyPlcCode;
        //ドライバーデータ
        private RadioButton _DevNameEng;
        /// <summary>
        /// These fields and the three below only alias designer controls so the model helpers can
        /// use them by role.
        /// </summary>
        private RadioButton _DevNameGrm;

        private ComboBox _PLCTypeList;
        private Label _PLCTypeTitle;
        private Label _DeviceNameTitle;

        #endregion

        #region Formコード
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public MachineLAN_TAGControl(IDriverProperty DrvProp, UInt32 MyPlcCode)
        {
            // Must run first: it creates _SelectTagControl and sets its callbacks to null, so the
            // wiring below would be lost if done earlier.
            InitializeComponent();

            _SelectTagControl.NewClicked += NewClicked;
            _SelectTagControl.CanEditTagData = CanEditTagData;
            _SelectTagControl.GetPlcTypeLangModel = GetPlcTypeLangModel;

            _MyPlcCode = MyPlcCode;

            _DrvProp = DrvProp;
            _DevNameEng = rdEnglish;
            _DevNameGrm = rdGerman;

            _PLCTypeList = cbPLCType;
            _PLCTypeTitle = lbPLCType;
            _DeviceNameTitle = lbDeviceNames;
        }

        /// <summary>
        /// デフォルトボタンクリック
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DefaultButtonClick(object sender, EventArgs e)
        {
            // Connection number and module position are reset before the model so SetDefaultValue
            // starts from default connection settings.
            SetDefaultConnectionNo();  // use delegate type
            SetDefaultModulePosition();// use delegate type

            // _InitModel is copied before SetDefaultValue and put back on a zero return, so the
            // model loaded from file stays the baseline for the change check in DDX_SelectedTag.
            ushort RestoredInitModel = _InitModel;
            _SelectTagControl.SkipChageStatusInfoInitializeForDefaultButton = true;
            if (SetDefaultValue(true) == 0)
            {
                // デフォルトボタンでは初回起動時の状態に戻すような動作を期待して例外的に初期化する
                _InitModel = RestoredInitModel;

                _SelectTagControl.InitModel = RestoredInitModel;
            }
        }

        /// <summary>
        /// 新規ボタンクリック時に初期化する対象
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void NewClicked(object sender, EventArgs e)
        {
            // A new tag entry gets the first free slot model for the current PLC type and
            // language.
            _SelectTagControl.NewModel = GetNewTagModel();
        }

        /// <summary>
        /// 新しく追加されるタグデータの識別モデル(※PLCシリーズ名はGetPlcTypeLangModel()内で決定されている前提)
        /// </summary>
        /// <returns>新しく追加されるタグデータの識別モデル</returns>
        private ushort GetNewTagModel()
        {
            ushort model = 0;
            ushort PlcTypeModel = GetPlcTypeLangModel();

            // Tries slots 1 to 16 in order; if all are taken, the loop ends and the slot 16
            // candidate is returned anyway.
            for (ushort tagCount = 1; tagCount <= S7_MAX_COUNT_TAG_DATA; ++tagCount)
            {
                // Example: PlcTypeModel 3 and slot 1 give 16 + 3 = 19; if 19 is in use, slot 2
                // gives 35.
                model = (ushort)((tagCount << 4) + PlcTypeModel);
                if (!_SelectTagControl.ContainsModel(model))
                {
                    return model;
                }
            }
            return model;
        }
        #endregion

        #region "Form/File" exchange process
        /// <summary>
        /// データ交換処理
        /// </summary>
        /// <param name="bSave">データの更新を行うかどうか</param>
        /// <returns>エラーコード</returns>
        public override uint DoDataExchange(bool bSave)
        {
            // 一番最初の呼出し条件に注意

            // GUIと設定保存ファイルを同期する
            GenerateSummary(bSave, UpdatePlcTypeLang(bSave));

            // TagDataの更新
            if (!DDX_SelectedTag(bSave))
            {
                // A PLC type clash on save aborts the exchange with uint.MaxValue; by then
                // UpdatePlcTypeLang has already stored the type-only model.
                return uint.MaxValue;
            }
            // A loaded direct connection locks tag data as choosing it does.
            if (!bSave)
                cbConnectionType_SelectedIndexChanged(this, EventArgs.Empty);
            // Run on load so a file that selects a direct connection also disables the tag
            // selector.
            return 0;
        }

        /// <summary>
        /// PLC and language type exchange 
        /// </summary>
        /// <param name="IsSave">true=save the value</param>
        /// <returns>PLC Language model when saving, undefined when read</returns>
        private ushort UpdatePlcTypeLang(bool IsSave)
        {
            // 保存対象
            ushort model;

            // Save writes the model as three zero-padded digits, so 5 becomes "005";
            // DDX_SelectedTag later overwrites this key with the tag-combined model.
            if (IsSave)
            {
                model = GetPlcTypeLangModel();

                m_api[string.Format("[node],{0}", "model")] =
                    string.Format("{0:000}", model);
            }
            else
            {
                // A missing or non-numeric value falls back to model 0.
                try
                {
                    // SIES7TCP_Driverでエラー発生時にNG倒しにしていない可能性があるので念のため入れる
                    model = UInt16.Parse((string)m_api[string.Format("[node],{0}", "model")]);
                }
                catch
                {
                    model = 0;
                }

                // ここでモデルの変更を見る
                if (b_CpuCheckOption == false)
                {
                    // Models 10 and 11 are replaced only when the CPU check option is off.
                    // DDX_SelectedTag sets _InitModel only after this method returns, so the value
                    // used here comes from the previous load. Rack 0 and slot 2 are then written
                    // straight to the store.
                    if (model == 10 || model == 11)
                    {
                        // OPC接続の"自動"は機種が不明な場合なので特別に戻す。
                        model = _InitModel;
                        m_api[string.Format("[node],{0}", "model")] =
                            string.Format("{0:000}", model);
                        udRackNo.Value = 0;		// （ラック番号）
                        udSlotNo.Value = 2;		// （スロット番号）
                        DDX_Text(true, udSlotNo, string.Format("[node],{0}", "SlotNo")); //スロット番号の保存
                        DDX_Text(true, udRackNo, string.Format("[node],{0}", "RackNo")); //ラック番号の保存
                    }
                }

                // Pushes the loaded model into the PLC type list, language radios and connection
                // type.
                SetPlcTypeLangModel(model);
            }
            
            // 概要書にも記載
            if (m_IsSummary)
            {
                // The summary uses the displayed texts, not the numeric model.
                AddSummary(string.Format("[node],{0}", "model"), cbPLCType.Text);
                if (rdEnglish.Checked)
                {
                    AddSummary(string.Format("[node],{0}", "DeviceNames"), rdEnglish.Text);
                }
                else
                {
                    AddSummary(string.Format("[node],{0}", "DeviceNames"), rdGerman.Text);
                }
            }
            // On load this is the parsed or substituted model, not a value read back from the
            // dialog.
            return model;
        }

        /// <summary>
        /// SIES7TCPの機種モデルを返す
        /// </summary>
        /// <returns>機種モデル</returns>
        private ushort GetPlcTypeLangModel()
        {
            // Goes through the shared S7Series instance, so calling this also changes that
            // instance's current model.
            return S7Series.Instance.SetModel(
                _PLCTypeList.SelectedIndex, _DevNameGrm.Checked, cbConnectionType.SelectedIndex).GetModel();
        }

        /// <summary>
        /// SIES7TCPの機種モデルを設定する
        /// </summary>
        /// <param name="model">変更するモデル</param>
        private void SetPlcTypeLangModel(ushort model)
        {
            S7Series.Instance.SetModel(model);
            // The original series index is recorded together with the selection.
            m_PLCSeriesIndexOrg = _PLCTypeList.SelectedIndex = S7Series.Instance.IndexToSelect;

            // 言語モデル
            if ((model & 0x01) != 0)
            {
                // Bit 0 set means German device names; 19 (0x13) selects German.
                _DevNameGrm.Checked = true;
                _DevNameEng.Checked = false;
            }
            else
            {
                _DevNameGrm.Checked = false;
                _DevNameEng.Checked = true;
            }

            // 外部接続機械
            if ((model & 0x0E) != 0)
            {
                // Any of bits 1 to 3 selects connection index 1; 19 & 0x0E = 2, so 19 selects
                // index 1.
                cbConnectionType.SelectedIndex = 1;
            }
            else
            {
                cbConnectionType.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// TagData exchange process
        /// </summary>
        /// <param name="bSave">true:save value</param>
        private bool DDX_SelectedTag(bool bSave)
        {
            if (bSave == true)
            {
                // The model is taken from the dialog, not from _CurrentModel.
                ushort currentModel = GetPlcTypeLangModel();  // current dialog value
                if (_SelectTagControl.UseTagData)
                {
                    ushort TagDataModel = _SelectTagControl.GetSelectedTagModel();
                    // A clash shows a warning and aborts before unused tags are removed or
                    // anything is saved here.
                    if (!IsSamePLCType(TagDataModel, currentModel))
                    {
                        return false;
                    }
                    // Keeps the slot bits of the tag and the low nibble of the dialog: tag 0x23
                    // with dialog 0x03 gives 0x20 + 0x03 = 0x23.
                    currentModel = (ushort)((TagDataModel & 0xFFF0) + currentModel);  //PlcType & Language
                }

                // Unused entries are pruned before the change status is read and the tag file is
                // written.
                _SelectTagControl.RemoveUnuseTagData();

                int nChangeStatus = _SelectTagControl.GetChangeStatus();
                // When the type is unchanged from load and the tag control reports a change, that
                // status is stored under its own key, beside the formatted model.
                if (_InitModel == currentModel && nChangeStatus != 0)
                {
                    m_api[string.Format("[node],{0}", "ChangeStatus")] = nChangeStatus;
                }
                m_api[string.Format("[node],{0}", "model")] =
                    string.Format("{0:000}", currentModel);
                _SelectTagControl.SaveTagFile();
            }
            else
            {
                ushort fileValue = 0;
                try
                {
                    // SIES7TCP_Driverでエラー発生時にNG倒しにしていない可能性があるので念のため入れる
                    fileValue = UInt16.Parse((string)m_api[string.Format("[node],{0}", "model")]);
                }
                catch
                {
                    fileValue = 0;
                }

                // The file value becomes both the baseline for the save-time change check and the
                // model offered for new tags.
                _InitModel = fileValue;
                _CurrentModel = fileValue;

                // Both models are handed over before Initialize reloads the selector from file.
                _SelectTagControl.InitModel = _InitModel;
                _SelectTagControl.NewModel = _CurrentModel;

                // ファイルからの再設定
                _SelectTagControl.Initialize(_MyPlcCode, S7_MAX_COUNT_TAG_DATA, _DrvProp);

                // 概要書にも記載
                if (m_IsSummary && _SelectTagControl.Visible)
                {
                    // Written only when the selector is visible.
                    AddSummary(_SelectTagControl.TagDataTitleName, _SelectTagControl.SelectTagName);
                }
            }
            return true;
        }

        #endregion

        #region ボタンイベント処理

        /// <summary>
        /// 編集ボタンが押下可能か判定する。
        /// </summary>
        /// <returns>編集ボタンが押下可能の場合「true」</returns>
        private bool CanEditTagData()
        {
            // Editing requires tag data to be in use and a matching connection type; a mismatch
            // also shows the warning from IsSamePLCType.
            if (_SelectTagControl.UseTagData)
            {
                ushort TagDataModel = _SelectTagControl.GetSelectedTagModel();
                ushort currentModel = GetPlcTypeLangModel();
                return IsSamePLCType(TagDataModel, currentModel);
            }
            return false;

        }
        #endregion

        /// <summary>
        /// 外部接続機械のON/OFFが異なる場合は選択拒否
        /// </summary>
        /// <param name="TagDataModel">TagData内のPLCタイプ</param>
        /// <param name="SelectedTypeModel">選択されたPLCタイプ</param>
        /// <returns>選択可否</returns>
        private bool IsSamePLCType(ushort TagDataModel, ushort SelectedTypeModel)
        {
            // Only the connection bits are compared, so language and slot may differ: 0x23 and
            // 0x02 both give 2 and pass.
            if ((TagDataModel & 0x0E) != (SelectedTypeModel & 0x0E))
            {
                ResourceManager res;
                // Strings are looked up in the "<namespace>.String" resource of this assembly.
                res = new ResourceManager(string.Format("{0}.String", this.GetType().Namespace), Assembly.GetExecutingAssembly());
                string message = res.GetString("PLCTypeCollisionWarning");
                MessageBox.Show(this.FindForm(), message, res.GetString("Title"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
            return true;
        }

        #region リモートアドレス取得
        /// <summary>
        /// リモートアドレス名を取得するかを示す値を取得します。
        /// </summary>
        /// <returns>リモートアドレス名を取得する場合「true」</returns>
        public override bool NeedObtainAddressName()
        {
            // Always true, so the host passes address names to NotifyUsingAddressName.
            return true;
        }

        /// <summary>
        /// リモートアドレス名を通知します。
        /// </summary>
        /// <param name="plcName">PLC名</param>
        /// <param name="informations">アドレス情報</param>
        public override uint NotifyUsingAddressName(string plcName, AddressInformation[] informations)
        {
            // Wraps a fresh tag data helper from the driver property with the PLC name and
            // addresses for the selector.
            _SelectTagControl.SetUsingTagInfo(new UsingTagInfomation(_DrvProp.NewDriverTagDataHelper(), plcName, informations));

            return 1;
        }
        #endregion


        #region コンポーネント デザイナで生成されたコード
        /// <summary>
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The container exists only when designer components were added to it.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Both the PLC type and connection type lists are routed to one handler, so the selector
        /// lock follows a change to either.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MachineLAN_TAGControl));
            _SelectTagControl = new BradeVel.Drivers.SIES7TCP.S7_SelectTagControl();
            ((System.ComponentModel.ISupportInitialize)(udDestFetchPort)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(udDestWritePort)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(udRackNo)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(udSlotNo)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(udConnectionNo)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(udModulePosition)).BeginInit();
            this.SuspendLayout();
            // 
            // bnDefault
            // 
            resources.ApplyResources(bnDefault, "bnDefault");
            // 
            // cbConnectionType
            // 
            this.cbConnectionType.SelectedIndexChanged += new System.EventHandler(this.cbConnectionType_SelectedIndexChanged);
            this.cbPLCType.SelectedIndexChanged += new System.EventHandler(this.cbConnectionType_SelectedIndexChanged);
            // 
            // _SelectTagControl
            // 
            _SelectTagControl.CanEditTagData = null;
            _SelectTagControl.EditClicked = null;
            resources.ApplyResources(_SelectTagControl, "_SelectTagControl");
            _SelectTagControl.GetPlcTypeLangModel = null;
            _SelectTagControl.Name = "_SelectTagControl";
            _SelectTagControl.NewClicked = null;
            _SelectTagControl.SelectedTagDataListSelectedIndexChange = null;
            _SelectTagControl.UseTag = false;
            _SelectTagControl.UseTagDataCheckedChange = null;
            _SelectTagControl.ViewMode = false;
            // 
            // MachineLAN_TAGControl
            // 
            this.Controls.Add(this._SelectTagControl);
            this.Name = "MachineLAN_TAGControl";
            resources.ApplyResources(this, "$this");
            this.Controls.SetChildIndex(lbDeviceNames, 0);
            this.Controls.SetChildIndex(lbPLCType, 0);
            this.Controls.SetChildIndex(cbPLCType, 0);
            this.Controls.SetChildIndex(rdEnglish, 0);
            this.Controls.SetChildIndex(rdGerman, 0);
            this.Controls.SetChildIndex(lbChangeSeriesWarning, 0);
            this.Controls.SetChildIndex(lbIPAddress, 0);
            this.Controls.SetChildIndex(lbDestFetchPortNo, 0);
            this.Controls.SetChildIndex(udDestFetchPort, 0);
            this.Controls.SetChildIndex(lbDestWritePortNo, 0);
            this.Controls.SetChildIndex(udDestWritePort, 0);
            this.Controls.SetChildIndex(ipControl, 0);
            this.Controls.SetChildIndex(lbConnectionType, 0);
            this.Controls.SetChildIndex(cbConnectionType, 0);
            this.Controls.SetChildIndex(udRackNo, 0);
            this.Controls.SetChildIndex(udSlotNo, 0);
            this.Controls.SetChildIndex(lbRackNo, 0);
            this.Controls.SetChildIndex(lbSlotNo, 0);
            this.Controls.SetChildIndex(lbConnectionNo, 0);
            this.Controls.SetChildIndex(lbModulePosition, 0);
            this.Controls.SetChildIndex(udConnectionNo, 0);
            this.Controls.SetChildIndex(udModulePosition, 0);
            this.Controls.SetChildIndex(bnDefault, 0);
            this.Controls.SetChildIndex(_SelectTagControl, 0);
            ((System.ComponentModel.ISupportInitialize)(udDestFetchPort)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(udDestWritePort)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(udRackNo)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(udSlotNo)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(udConnectionNo)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(udModulePosition)).EndInit();
            this.ResumeLayout(false);
        }

        /// <summary>
        /// The inherited default button is redirected so tag-related state is restored along with
        /// the base defaults.
        /// </summary>
        protected override void bnDefault_Click(object sender, EventArgs e)
        {
            DefaultButtonClick(sender, e);
        }


        /// <summary>
        /// Also called directly from DoDataExchange on load, with this control as sender.
        /// </summary>
        private void cbConnectionType_SelectedIndexChanged(object sender, EventArgs e)
        {
            // S7-300/400 with connection index 0 is a direct connection. Tag data is switched off
            // and the selector is locked. Any other model only unlocks it and leaves UseTag off.
            if (cbPLCType.SelectedIndex == 0 && cbConnectionType.SelectedIndex == 0)
            {
                // 直接接続選択した場合、TagData情報を初期化する
                _SelectTagControl.UseTag = false;
                _SelectTagControl.Enabled = false;
            }
            else
            {
                _SelectTagControl.Enabled = true;
            }
        }
        #endregion
    }
}
