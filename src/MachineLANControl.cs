/*
 * Provides the editor panel for one networked controller node, with series, language, connection
 * type, IP address, port, rack, slot, connection number and module position fields. The
 * constructor builds the controls, fills m_TitleTbl with label texts keyed by "[node],name"
 * property keys, and reads two option files beside the assembly; the series list gets four or five
 * entries depending on those files. DoDataExchange moves values between the controls and the m_api
 * property store. On save it first folds series and language into a single numeric model code,
 * then it exchanges the other fields. The selection handlers show, hide and enable fields per
 * series, and m_PLCSeriesIndexOrg remembers the last series laid out, so spin values are only
 * reset or restored when the series really changes.
 */
using System;
using System.Diagnostics;
using Microsoft.Win32;
using System.Net;
using System.Text.RegularExpressions;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.IO;
using System.Resources;
using System.Reflection;
using System.Diagnostics.CodeAnalysis;

using BradeVel.BaseClasses.EditDriver;

namespace BradeVel.Drivers.SIES7TCP
{
    /// <summary>
    /// IDD_MACHINEDLG の概略説明

    ///
    /// 警告: このクラスの名前を変更する場合、このクラスが依存するすべての .resx ファイルに対して
    ///       'Resource File Name' プロパティを使用して、マネージ リソースを検索する担当の
    ///       ResourceManager に対する関連付けられた名前を変更する必要があります。
    /// </summary>

    public class MachineLANControl : DriverControl
    {
        //*********************************************************ADD-S 2007.07.20
        #region ControlVariable for Sheck at Initial Stage

        [DllImport("KERNEL32.DLL")]
        public static extern uint GetPrivateProfileInt(string lpAppName, string lpKeyName, int nDefault, string lpFileName);
        #endregion ControlVariable for Sheck at Initial Stage


        #region DefceationOfControl
        /// <summary>Default Button</summary>
        protected System.Windows.Forms.Button  bnDefault;

        /// <summary>Machine's Fetch Port Setting Spin</summary>
        protected System.Windows.Forms.NumericUpDown  udDestFetchPort;

        /// <summary>Machine's Write Port Setting Spin</summary>
        protected System.Windows.Forms.NumericUpDown  udDestWritePort;

        /// <summary>Machine's Fetch Port No.</summary>
        protected System.Windows.Forms.Label  lbDestFetchPortNo;

        /// <summary>Machine's Write Port No.</summary>
        protected System.Windows.Forms.Label  lbDestWritePortNo;

        /// <summary>The console IP Address setting control</summary>
        protected BradeVel.BaseClasses.EditDriver.IPControl ipControl;

        /// <summary>Label for the machine's IP address</summary>
        protected System.Windows.Forms.Label  lbIPAddress;

        /// <summary>Label for the machine's Connection Type</summary>
        protected System.Windows.Forms.Label  lbConnectionType;

        /// <summary>combo box for the machine's Connection Type</summary>
        protected System.Windows.Forms.ComboBox cbConnectionType;

        /// <summary>Machine's Rack number Setting Spin</summary>
        protected System.Windows.Forms.NumericUpDown  udRackNo;

        /// <summary>Machine's Slot number Setting Spin</summary>
        protected System.Windows.Forms.NumericUpDown  udSlotNo;

        /// <summary>Machine's Rack number Setting Spin</summary>
        protected System.Windows.Forms.Label  lbRackNo;

        /// <summary>Machine's Slot number Setting Spin</summary>
        protected System.Windows.Forms.Label  lbSlotNo;

        /// <summary>Title for the machine's name</summary>
        protected System.Windows.Forms.Label lbChangeSeriesWarning;

        /// <summary>Title for the machine's Type</summary>
        protected System.Windows.Forms.Label lbPLCType;
        //*******************************************MOVE-S 2009.02.16 VIS900211
        /// <summary>Title for the machine's name</summary>
        protected System.Windows.Forms.Label lbConnectionNo;
        /// <summary>Title for the machine's name</summary>
        protected System.Windows.Forms.Label lbModulePosition;
        /// <summary>
        /// These spins serve connection number and module position; their values are cached for
        /// series indexes 1 and 3 in the private fields below and are copied back into the spins
        /// when the series changes.
        /// </summary>
        protected System.Windows.Forms.NumericUpDown udConnectionNo;
        protected System.Windows.Forms.NumericUpDown udModulePosition;
        //*******************************************MOVE-E 2009.02.16 VIS900211

        ///<summary>Selectable display language German</summary>
        protected System.Windows.Forms.RadioButton rdGerman;
        ///<summary>Selectable display language English</summary>
        protected System.Windows.Forms.RadioButton rdEnglish;

        /// <summary>Combo Box for the machine's Type</summary>
        protected System.Windows.Forms.ComboBox cbPLCType;

        /// <summary>Title for the machine's Type No</summary>
        protected System.Windows.Forms.Label lbDeviceNames;

        /// <summary>
        /// 必要なデザイナ変数です。
        /// </summary>
        private System.ComponentModel.IContainer components;
        #endregion


        #region ConstantVariable
        ///<summary>Saves the PLC model setting.</summary>
        protected int m_PLCSeriesIndexOrg;	//2008.10.17 Check for a change in the machine type.
        #endregion ConstantVariable
        #region PrivateVariable
        //*********************************************************MOVE-S 2007.09.16
        int _S7200ConnectionNo;			//The set value of S7-200 connection number (Connection No)
        /// <summary>
        /// Cached spin values per series. GenerateSummary fills them after loading model codes 4–5
        /// or 8–9, SetDefaultConnectionNo and SetDefaultModulePosition reset them, and the series
        /// handlers copy them into udConnectionNo and udModulePosition when the series changes.
        /// </summary>
        int _S7200ModuleNo;				//The set value of S7-200 module position (Module Position)
        int _LOGOConnectionNo;			//The set value of LOGO connection number (Connection No)
        int _LOGOModuleNo;				//The set value of LOGO module position (Module Position)
        /// <summary>
        /// Set by CheckOPTFile; when false, the series 3 layout still shows the connection number
        /// and module position spins but leaves them disabled.
        /// </summary>
        bool _OPTFileExist;				//Determins whether the OPT file is exist or not.
        //*********************************************************MOVE-E 2007.09.16
        protected bool b_CpuCheckOption;
        /// <summary>Combo Box for the machine's Type</summary>
        protected System.Windows.Forms.ComboBox cbHWType;

        /// <summary>Title for the machine's Type</summary>
        protected System.Windows.Forms.Label lbHWType;

        //*******************************************ADD-S 2007.7.20 Option Use Disicion
        private String strUserOptionFilePath;
        #endregion

        #region コンストラクタ/デストラクタ
        /// <summary>
        /// コンストラクタ
        /// </summary>
        [SuppressMessage("Microsoft.Reliability",
            "CA2000:Dispose objects before losing scope",
            Justification = "The type of the object InitializeComponent is System.Void which does not implement IDisposable.")]
        public MachineLANControl()
        {
            //
            // Windows フォーム デザイナ サポートに必要です。
            //
            InitializeComponent();

            // SetDefaults reads label texts and clears the series items that InitializeComponent
            // created, so it must follow that call; being virtual, a derived override runs here,
            // before the derived constructor's own body.
            SetDefaults();
        }

		/// <summary>
		/// Setting the default values
		/// </summary>
        protected virtual void SetDefaults()
        {
            this.Group = "guimachinesio";

			//Title declaration
            //The argument name specifies the resource in the resource file.
            ResourceManager rm = new ResourceManager(typeof(MachineLANControl));
            // Each title is copied from its label after InitializeComponent has applied the
            // localized resources, so m_TitleTbl pairs every "[node],name" property key with the
            // caption shown to the user.
            m_TitleTbl[String.Format("[node],{0}", "model")] = lbPLCType.Text;
            m_TitleTbl[String.Format("[node],{0}", "DeviceNames")] = lbDeviceNames.Text;
            m_TitleTbl[String.Format("[node],{0}", "IPAddress")] = lbIPAddress.Text;
            m_TitleTbl[String.Format("[node],{0}", "ConnectionType")] = lbConnectionType.Text;
            m_TitleTbl[String.Format("[node],{0}", "FetchPortNo")] = lbDestFetchPortNo.Text;
            m_TitleTbl[String.Format("[node],{0}", "WritePortNo")] = lbDestWritePortNo.Text;
            m_TitleTbl[String.Format("[node],{0}", "RackNo")] = lbRackNo.Text;
            m_TitleTbl[String.Format("[node],{0}", "SlotNo")] = lbSlotNo.Text;
            //*********************************************************MOVE-S 2007.08.30
            m_TitleTbl[String.Format("[node],{0}", "ConnectionNo")] = lbConnectionNo.Text;
            // These two titles are overwritten later by UpdateConnectionNoModulePosLabels whenever
            // series 1, 3 or 4 supplies its own label texts.
            m_TitleTbl[String.Format("[node],{0}", "ModulePosition")] = lbModulePosition.Text;
            //*********************************************************MOVE-E 2007.08.30

        
            //2008.10.17 NOTE : This value must be initialized here.
            m_PLCSeriesIndexOrg = 0;

            //If the model setting does not exist in the initialization file processing at initial startup,
            //default values must be specified for connection number and module position.

            //********************************ADD-S 2007.07.20 Option Use Disicion
            SetDefaultConnectionNo();//Default Value of S7-200 Connection No
            // Puts the cached per-series values at their defaults before any load. That is
            // connection number 0 for series 1 and 2 for series 3, and module position 0 for both,
            // so a node without a stored model still has values to restore.
            SetDefaultModulePosition();//Default Value of S7-200 Module Position
            //********************************ADD-E 2007.07.20 Option Use Disicion

            //*********************************************************MOVE-S 2007.09.16
            _OPTFileExist = false;
            // CheckOPTFile decides whether series 3 gets editable spins, and CheckOPTFile2 sets
            // b_CpuCheckOption, which the item list below reads, so both must run before the combo
            // is refilled.
            CheckOPTFile();
            CheckOPTFile2();
            //*********************************************************MOVE-E 2007.09.16
            //2008.10.17      Start
            cbPLCType.Items.Clear();
            // Clearing and refilling replaces the four designer items; with the option a fifth
            // entry becomes series index 4, which DoModelDataExchange maps to model codes 10 and
            // 11, and without it those codes reopen as series 0.
            if (b_CpuCheckOption)
            {
                cbPLCType.Items.AddRange(new object[] {
                                                        rm.GetString("cbPLCType.Items"),
                                                        rm.GetString("cbPLCType.Items1"),
                                                        rm.GetString("cbPLCType.Items2"),
                                                        rm.GetString("cbPLCType.Items3"),
                                                        rm.GetString("cbPLCType.Items4")});
            }
            else
            {
                cbPLCType.Items.AddRange(new object[] {
                                                        rm.GetString("cbPLCType.Items"),
                                                        rm.GetString("cbPLCType.Items1"),
                                                        rm.GetString("cbPLCType.Items2"),
                                                        rm.GetString("cbPLCType.Items3")});
            }
            //2008.10.17      End
            //for Hardware Type :SIEMENS CPU
            m_TitleTbl[String.Format("[node],{0}", "HardwareType")] = lbHWType.Text;
        }
        #endregion  コンストラクタ/デストラクタ


        #region  パブリック メゾッド
        /// <summary>
        /// 使用されている全てのリソースをクリーンアップします。
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Designer components are disposed only on the disposing path, while base.Dispose and
            // then PerformClosed run whether disposing is true or false, with PerformClosed raised
            // after the base has been disposed.
            if (disposing)
            {
                if (this.components != null)
                {
                    this.components.Dispose();
                }
            }
            base.Dispose(disposing);
            //スレッド起動中にアタッチすると重くなるため、ユーザーが作りこむべきと思います。
            PerformClosed(this,new System.EventArgs());
        }
        #endregion パブリック メゾッド

        #region Designer generated code
        /// <summary>
        /// デザイナ サポートに必要なメソッドです。

        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MachineLANControl));
            this.bnDefault = new System.Windows.Forms.Button();
            this.udDestFetchPort = new System.Windows.Forms.NumericUpDown();
            this.lbDestFetchPortNo = new System.Windows.Forms.Label();
            this.lbIPAddress = new System.Windows.Forms.Label();
            this.udDestWritePort = new System.Windows.Forms.NumericUpDown();
            this.lbDestWritePortNo = new System.Windows.Forms.Label();
            this.ipControl = new BradeVel.BaseClasses.EditDriver.IPControl();
            this.lbConnectionType = new System.Windows.Forms.Label();
            this.cbConnectionType = new System.Windows.Forms.ComboBox();
            this.udRackNo = new System.Windows.Forms.NumericUpDown();
            this.udSlotNo = new System.Windows.Forms.NumericUpDown();
            this.lbRackNo = new System.Windows.Forms.Label();
            this.lbSlotNo = new System.Windows.Forms.Label();
            this.lbDeviceNames = new System.Windows.Forms.Label();
            this.lbChangeSeriesWarning = new System.Windows.Forms.Label();
            this.rdGerman = new System.Windows.Forms.RadioButton();
            this.rdEnglish = new System.Windows.Forms.RadioButton();
            this.lbPLCType = new System.Windows.Forms.Label();
            this.cbPLCType = new System.Windows.Forms.ComboBox();
            this.lbConnectionNo = new System.Windows.Forms.Label();
            this.lbModulePosition = new System.Windows.Forms.Label();
            this.udConnectionNo = new System.Windows.Forms.NumericUpDown();
            this.udModulePosition = new System.Windows.Forms.NumericUpDown();
            this.cbHWType = new System.Windows.Forms.ComboBox();
            this.lbHWType = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.udDestFetchPort)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.udDestWritePort)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.udRackNo)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.udSlotNo)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.udConnectionNo)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.udModulePosition)).BeginInit();
            this.SuspendLayout();
            // 
            // bnDefault
            // 
            resources.ApplyResources(this.bnDefault, "bnDefault");
            this.bnDefault.Name = "bnDefault";
            this.bnDefault.Click += new System.EventHandler(this.bnDefault_Click);
            // 
            // udDestFetchPort
            // 
            resources.ApplyResources(this.udDestFetchPort, "udDestFetchPort");
            this.udDestFetchPort.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
            this.udDestFetchPort.Minimum = new decimal(new int[] {
            1024,
            0,
            0,
            0});
            this.udDestFetchPort.Name = "udDestFetchPort";
            this.udDestFetchPort.Value = new decimal(new int[] {
            2000,
            0,
            0,
            0});
            // 
            // lbDestFetchPortNo
            // 
            resources.ApplyResources(this.lbDestFetchPortNo, "lbDestFetchPortNo");
            this.lbDestFetchPortNo.Name = "lbDestFetchPortNo";
            // 
            // lbIPAddress
            // 
            resources.ApplyResources(this.lbIPAddress, "lbIPAddress");
            this.lbIPAddress.Name = "lbIPAddress";
            // 
            // udDestWritePort
            // 
            resources.ApplyResources(this.udDestWritePort, "udDestWritePort");
            this.udDestWritePort.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
            this.udDestWritePort.Minimum = new decimal(new int[] {
            1024,
            0,
            0,
            0});
            this.udDestWritePort.Name = "udDestWritePort";
            this.udDestWritePort.Value = new decimal(new int[] {
            2001,
            0,
            0,
            0});
            // 
            // lbDestWritePortNo
            // 
            resources.ApplyResources(this.lbDestWritePortNo, "lbDestWritePortNo");
            this.lbDestWritePortNo.Name = "lbDestWritePortNo";
            // 
            // ipControl
            // 
            resources.ApplyResources(this.ipControl, "ipControl");
            this.ipControl.Name = "ipControl";
            // 
            // lbConnectionType
            // 
            resources.ApplyResources(this.lbConnectionType, "lbConnectionType");
            this.lbConnectionType.Name = "lbConnectionType";
            // 
            // cbConnectionType
            // 
            this.cbConnectionType.DisplayMember = "1";
            this.cbConnectionType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.cbConnectionType, "cbConnectionType");
            this.cbConnectionType.Items.AddRange(new object[] {
            resources.GetString("cbConnectionType.Items"),
            resources.GetString("cbConnectionType.Items1")});
            this.cbConnectionType.Name = "cbConnectionType";
            this.cbConnectionType.SelectedIndexChanged += new System.EventHandler(this.cbConnectionType_SelectedIndexChanged);
            // 
            // udRackNo
            // 
            resources.ApplyResources(this.udRackNo, "udRackNo");
            this.udRackNo.Maximum = new decimal(new int[] {
            7,
            0,
            0,
            0});
            this.udRackNo.Name = "udRackNo";
            // 
            // udSlotNo
            // 
            resources.ApplyResources(this.udSlotNo, "udSlotNo");
            this.udSlotNo.Maximum = new decimal(new int[] {
            31,
            0,
            0,
            0});
            this.udSlotNo.Name = "udSlotNo";
            this.udSlotNo.Value = new decimal(new int[] {
            2,
            0,
            0,
            0});
            // 
            // lbRackNo
            // 
            resources.ApplyResources(this.lbRackNo, "lbRackNo");
            this.lbRackNo.Name = "lbRackNo";
            // 
            // lbSlotNo
            // 
            resources.ApplyResources(this.lbSlotNo, "lbSlotNo");
            this.lbSlotNo.Name = "lbSlotNo";
            // 
            // lbDeviceNames
            // 
            resources.ApplyResources(this.lbDeviceNames, "lbDeviceNames");
            this.lbDeviceNames.Name = "lbDeviceNames";
            // 
            // lbChangeSeriesWarning
            // 
            resources.ApplyResources(this.lbChangeSeriesWarning, "lbChangeSeriesWarning");
            this.lbChangeSeriesWarning.Name = "lbChangeSeriesWarning";
            // 
            // rdGerman
            // 
            resources.ApplyResources(this.rdGerman, "rdGerman");
            this.rdGerman.Name = "rdGerman";
            // 
            // rdEnglish
            // 
            resources.ApplyResources(this.rdEnglish, "rdEnglish");
            this.rdEnglish.Name = "rdEnglish";
            // 
            // lbPLCType
            // 
            resources.ApplyResources(this.lbPLCType, "lbPLCType");
            this.lbPLCType.Name = "lbPLCType";
            // 
            // cbPLCType
            // 
            this.cbPLCType.DisplayMember = "1";
            this.cbPLCType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.cbPLCType, "cbPLCType");
            this.cbPLCType.Items.AddRange(new object[] {
            resources.GetString("cbPLCType.Items"),
            resources.GetString("cbPLCType.Items1"),
            resources.GetString("cbPLCType.Items2"),
            resources.GetString("cbPLCType.Items3")});
            this.cbPLCType.Name = "cbPLCType";
            this.cbPLCType.SelectedIndexChanged += new System.EventHandler(this.cbPLCType_SelectedIndexChanged);
            // 
            // lbConnectionNo
            // 
            resources.ApplyResources(this.lbConnectionNo, "lbConnectionNo");
            this.lbConnectionNo.Name = "lbConnectionNo";
            // 
            // lbModulePosition
            // 
            resources.ApplyResources(this.lbModulePosition, "lbModulePosition");
            this.lbModulePosition.Name = "lbModulePosition";
            // 
            // udConnectionNo
            // 
            resources.ApplyResources(this.udConnectionNo, "udConnectionNo");
            this.udConnectionNo.Maximum = new decimal(new int[] {
            7,
            0,
            0,
            0});
            this.udConnectionNo.Name = "udConnectionNo";
            // 
            // udModulePosition
            // 
            resources.ApplyResources(this.udModulePosition, "udModulePosition");
            this.udModulePosition.Maximum = new decimal(new int[] {
            6,
            0,
            0,
            0});
            this.udModulePosition.Name = "udModulePosition";
            this.udModulePosition.Value = new decimal(new int[] {
            2,
            0,
            0,
            0});
            // 
            // cbHWType
            // 
            this.cbHWType.DisplayMember = "0";
            this.cbHWType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.cbHWType, "cbHWType");
            this.cbHWType.Items.AddRange(new object[] {
            resources.GetString("cbHWType.Items"),
            resources.GetString("cbHWType.Items1")});
            this.cbHWType.Name = "cbHWType";
            // 
            // lbHWType
            // 
            resources.ApplyResources(this.lbHWType, "lbHWType");
            this.lbHWType.Name = "lbHWType";
            // 
            // MachineLANControl
            // 
            this.Controls.Add(this.cbHWType);
            this.Controls.Add(this.lbHWType);
            this.Controls.Add(this.udModulePosition);
            this.Controls.Add(this.udConnectionNo);
            this.Controls.Add(this.lbModulePosition);
            this.Controls.Add(this.lbConnectionNo);
            this.Controls.Add(this.lbSlotNo);
            this.Controls.Add(this.lbRackNo);
            this.Controls.Add(this.udSlotNo);
            this.Controls.Add(this.udRackNo);
            this.Controls.Add(this.cbConnectionType);
            this.Controls.Add(this.lbConnectionType);
            this.Controls.Add(this.ipControl);
            this.Controls.Add(this.udDestWritePort);
            this.Controls.Add(this.lbDestWritePortNo);
            this.Controls.Add(this.udDestFetchPort);
            this.Controls.Add(this.lbDestFetchPortNo);
            this.Controls.Add(this.lbIPAddress);
            this.Controls.Add(this.bnDefault);
            this.Controls.Add(this.lbChangeSeriesWarning);
            this.Controls.Add(this.rdGerman);
            this.Controls.Add(this.rdEnglish);
            this.Controls.Add(this.cbPLCType);
            this.Controls.Add(this.lbPLCType);
            this.Controls.Add(this.lbDeviceNames);
            this.Name = "MachineLANControl";
            resources.ApplyResources(this, "$this");
            ((System.ComponentModel.ISupportInitialize)(this.udDestFetchPort)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.udDestWritePort)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.udRackNo)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.udSlotNo)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.udConnectionNo)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.udModulePosition)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion Designer generated code

        #region Do DataExchange.
        /// <summary>
        /// Processing exchange for the drive Properties Dialog.
        /// </summary>
        /// <param name="bSave">(In)Whether to save property values.
        /// true: save false: load</param>
        /// <remarks>
        ///     Process to handle data exchange. If you set bSave TRUE,
        ///     it will be stored in the dialog controls. If it is FALSE,
        ///     it will be stored in the database.<br/>
        ///     The data exchange is controlled by the title name in the Class Hashtable.
        /// </remarks>
        public override uint DoDataExchange(bool bSave)
        {
            // Returns 0 on every path. The model is exchanged first because on load it selects the
            // series and connection type, whose handlers lay out and may reset the spins that
            // GenerateSummary then fills; GenerateSummary also needs the resulting code to cache
            // per-series values.
            ushort usModel;

            //DDx Process of model
            usModel = DoModelDataExchange(bSave);
            //DDx Proceeses
            GenerateSummary(bSave, usModel);

            return 0;
        }

        /// <summary>
        /// The process of model operation
        /// </summary>
        /// <param name="bSave">(In)Whether to save property values.
        /// true: save false: load</param>
        protected ushort DoModelDataExchange(bool bSave)
        {
            // On save, folds the series index, the language radio and, for series 0, the
            // connection type into one model code stored under "[node],model"; on load, parses
            // that code back into the controls. Either way the code is returned to the caller.
            ushort usModel;

            if (bSave)
            {
                // Example: series 2 with German checked gives 7, series 4 with English gives 10,
                // and series 0, or no selection (-1), which also takes the default branch, with
                // English and connection type 1 gives 2.
                switch (cbPLCType.SelectedIndex)
                {
                    case 1:
                        if (rdEnglish.Checked)//English version
                            usModel = 4;
                        else//German version
                            usModel = 5;
                        break;
                    case 2:
                        if (rdEnglish.Checked)//English version
                            usModel = 6;
                        else//German version
                            usModel = 7;
                        break;
                    case 3:
                        if (rdEnglish.Checked)//English version
                            usModel = 8;
                        else//German version
                            usModel = 9;
                        break;
                    case 4:
                        if (rdEnglish.Checked)//English version
                            usModel = 10;
                        else//German version
                            usModel = 11;
                        break;
                    default:
                        // Only series 0 uses the connection type: English gives 0 for type 0 and 2
                        // otherwise, German gives 1 and 3, so even codes always mean English and
                        // odd codes German.
                        if (rdEnglish.Checked)//English version
                        {
                            if (cbConnectionType.SelectedIndex == 0)
                            {
                                usModel = 0;
                            }
                            else
                            {
                                usModel = 2;
                            }
                        }
                        else//German version
                        {
                            if (cbConnectionType.SelectedIndex == 0)
                            {
                                usModel = 1;
                            }
                            else
                            {
                                usModel = 3;
                            }
                        }
                        break;
                }
                // Stored as decimal text, which the load branch parses back with base 10.
                m_api[String.Format("[node],{0}", "model")] = usModel.ToString();
            }
            else
            {
                //Reading
                string tmp;
                // A node saved before the model property existed has no entry, so the default
                // supplied by GetDefaultProperty is parsed instead.
                if (m_api[String.Format("[node],{0}", "model")] == null)
                {
                    //For old property values that don't exist. Add the existing attributes
                    //to a property in MC2.
                    m_api.GetDefaultProperty(String.Format("[node],{0}", "model"), out tmp);
                }
                else
                {
                    // A stored value that is not a string makes this cast throw.
                    tmp = (string)m_api[String.Format("[node],{0}", "model")];
                }

                // Text that is not a base-10 number, or lies outside 0 to 65535, makes Convert
                // throw, and nothing in this method catches it.
                usModel = System.Convert.ToUInt16(tmp, 10);

                // Model codes pair up by series: even codes select English, odd codes select
                // German, and code / 2 - 1 gives the series index for codes 4 to 11, so 9 gives 3;
                // codes 10 and 11 take index 4 only with the option.
                switch (usModel)
                {
                    // In every case m_PLCSeriesIndexOrg is set before SelectedIndex, so the
                    // SelectedIndexChanged handlers that fire see no series change and keep the
                    // spin values instead of resetting them or restoring cached ones.
                    case 0:
                        rdEnglish.Checked = true;
                        m_PLCSeriesIndexOrg = 0;
                        // A combo that has no selection yet is left unselected, so neither handler
                        // is triggered from here in that state.
                        if (cbPLCType.SelectedIndex != -1)//In the case two "model" set,cbPLCType.SelectedIndex = -1
                            cbPLCType.SelectedIndex = 0;
                        if (cbConnectionType.SelectedIndex != -1)
                            cbConnectionType.SelectedIndex = 0;
                        break;
                    case 1:
                        rdGerman.Checked = true;
                        m_PLCSeriesIndexOrg = 0;
                        if (cbPLCType.SelectedIndex != -1)
                            cbPLCType.SelectedIndex = 0;
                        if (cbConnectionType.SelectedIndex != -1)
                            cbConnectionType.SelectedIndex = 0;
                        break;
                    // Code 3 is the German twin of code 2, which has no case of its own and
                    // reaches the default branch.
                    case 3:
                        rdGerman.Checked = true;
                        m_PLCSeriesIndexOrg = 0;
                        if (cbPLCType.SelectedIndex != -1)
                            cbPLCType.SelectedIndex = 0;
                        if (cbConnectionType.SelectedIndex != -1)
                            cbConnectionType.SelectedIndex = 1;
                        break;
                    case 4://2007.7.20 Add option Disicion.
                        rdEnglish.Checked = true;
                        // Codes 4 through 9 also set connection type 1 when it has a selection, so
                        // a later switch to series 0 opens on the rack and slot layout.
                        m_PLCSeriesIndexOrg = 1;
                        if (cbPLCType.SelectedIndex != -1)
                            cbPLCType.SelectedIndex = 1;
                        if (cbConnectionType.SelectedIndex != -1)
                            cbConnectionType.SelectedIndex = 1;
                        break;
                    case 5:
                        rdGerman.Checked = true;
                        m_PLCSeriesIndexOrg = 1;
                        if (cbPLCType.SelectedIndex != -1)
                            cbPLCType.SelectedIndex = 1;
                        if (cbConnectionType.SelectedIndex != -1)
                            cbConnectionType.SelectedIndex = 1;
                        break;
                    case 6:
                        rdEnglish.Checked = true;
                        m_PLCSeriesIndexOrg = 2;
                        if (cbPLCType.SelectedIndex != -1)
                            cbPLCType.SelectedIndex = 2;
                        if (cbConnectionType.SelectedIndex != -1)
                            cbConnectionType.SelectedIndex = 1;
                        break;
                    case 7:
                        rdGerman.Checked = true;
                        m_PLCSeriesIndexOrg = 2;
                        if (cbPLCType.SelectedIndex != -1)
                            cbPLCType.SelectedIndex = 2;
                        if (cbConnectionType.SelectedIndex != -1)
                            cbConnectionType.SelectedIndex = 1;
                        break;
                    case 8:
                        rdEnglish.Checked = true;
                        m_PLCSeriesIndexOrg = 3;
                        if (cbPLCType.SelectedIndex != -1)
                            cbPLCType.SelectedIndex = 3;
                        if (cbConnectionType.SelectedIndex != -1)
                            cbConnectionType.SelectedIndex = 1;
                        break;
                    case 9:
                        rdGerman.Checked = true;
                        m_PLCSeriesIndexOrg = 3;
                        if (cbPLCType.SelectedIndex != -1)
                            cbPLCType.SelectedIndex = 3;
                        if (cbConnectionType.SelectedIndex != -1)
                            cbConnectionType.SelectedIndex = 1;
                        break;
                    // Code 10 takes series 4 only when b_CpuCheckOption was set in the
                    // constructor; without it the node reopens as series 0, English, connection
                    // type 1, and saving again writes 2.
                    case 10://2008.10.17 Check Option use.
                        if (b_CpuCheckOption)
                        {
                            rdEnglish.Checked = true;
                            m_PLCSeriesIndexOrg = 4;
                            if (cbPLCType.SelectedIndex != -1)
                                cbPLCType.SelectedIndex = 4;
                            if (cbConnectionType.SelectedIndex != -1)
                                cbConnectionType.SelectedIndex = 1;
                        }
                        else
                        {
                            rdEnglish.Checked = true;
                            m_PLCSeriesIndexOrg = 0;
                            if (cbPLCType.SelectedIndex != -1)
                                cbPLCType.SelectedIndex = 0;
                            if (cbConnectionType.SelectedIndex != -1)
                                cbConnectionType.SelectedIndex = 1;
                        }
                        break;
                    // German counterpart of code 10: series 4 with the option, otherwise series 0
                    // with connection type 1.
                    case 11://2008.10.17 Check Option use.
                        if (b_CpuCheckOption)
                        {
                            rdGerman.Checked = true;
                            m_PLCSeriesIndexOrg = 4;
                            if (cbPLCType.SelectedIndex != -1)
                                cbPLCType.SelectedIndex = 4;
                            if (cbConnectionType.SelectedIndex != -1)
                                cbConnectionType.SelectedIndex = 1;
                        }
                        else
                        {
                            // Without the option, code 11 keeps its German notation, so saving
                            // again writes 3.
                            rdGerman.Checked = true;
                            m_PLCSeriesIndexOrg = 0;
                            if (cbPLCType.SelectedIndex != -1)
                                cbPLCType.SelectedIndex = 0;
                            if (cbConnectionType.SelectedIndex != -1)
                                cbConnectionType.SelectedIndex = 1;
                        }
                        break;
                    // Code 2 (English, connection type 1) and any unknown code, such as 12, land
                    // here and reopen as series 0, English, connection type 1.
                    default:
                        rdEnglish.Checked = true;
                        m_PLCSeriesIndexOrg = 0;
                        if (cbPLCType.SelectedIndex != -1)
                            cbPLCType.SelectedIndex = 0;
                        if (cbConnectionType.SelectedIndex != -1)
                            cbConnectionType.SelectedIndex = 1;
                        break;
                }

                // In summary mode the load also records the series text and the caption of the
                // checked language radio under their property keys.
                if (m_IsSummary == true)
                {
                    AddSummary(String.Format("[node],{0}", "model"), cbPLCType.Text);
                    if (rdEnglish.Checked == true)
                    {
                        AddSummary(String.Format("[node],{0}", "DeviceNames"), rdEnglish.Text);
                    }
                    else
                    {
                        AddSummary(String.Format("[node],{0}", "DeviceNames"), rdGerman.Text);
                    }
                }//bSave if-block false of end

            }//bSave if-block else of end
            return usModel;
        }

        /// <summary>
        /// The process of other operation
        /// </summary>
        /// <param name="bSave">(In)Whether to save property values.
        /// true: save false: load</param>
        /// <param name="usModel">(In)The value of model.</param>
        protected void GenerateSummary(bool bSave, ushort usModel)
        {
            // The IP address is exchanged in both directions with no range check in this method.
            DDX_Text(bSave, ipControl, String.Format("[node],{0}", "IPAddress"));
            // The connection type is summarised only while its label is visible, which the series
            // handlers allow only for series 0 or no selection.
            if ((!bSave) && (m_IsSummary) && (lbConnectionType.Visible))
            {
                AddSummary(String.Format("[node],{0}", "ConnectionType"), cbConnectionType.Text);
            }
            NumericUpDown ud;

            // On save, a value outside the given range skips the exchange and leaves the stored
            // property untouched; on load the exchange runs unconditionally. Each spin below
            // follows this pattern, with ranges matching the designer's limits, e.g. 1024 to 65535
            // for ports, so a fetch port of 2000 is written.
            ud = (NumericUpDown)ControlGet("udDestFetchPort");
            if (!bSave || (ud.Value >= 1024 && ud.Value <= 65535))
            {
                DDX_Text(bSave, ud, String.Format("[node],{0}", "FetchPortNo"));
            }

            ud = (NumericUpDown)ControlGet("udDestWritePort");
            if (!bSave || (ud.Value >= 1024 && ud.Value <= 65535))
            {
                DDX_Text(bSave, ud, String.Format("[node],{0}", "WritePortNo"));
            }

            ud = (NumericUpDown)ControlGet("udRackNo");
            if (!bSave || (ud.Value >= 0 && ud.Value <= 7))
            {
                DDX_Text(bSave, ud, String.Format("[node],{0}", "RackNo"));
            }

            ud = (NumericUpDown)ControlGet("udSlotNo");
            if (!bSave || (ud.Value >= 0 && ud.Value <= 31))
            {
                DDX_Text(bSave, ud, String.Format("[node],{0}", "SlotNo"));
            }

            //for Hardware Type :SIEMENS CPU
            DDX_Combo(bSave, cbHWType, String.Format("[node],{0}", "HardwareType"), new string[] { "0", "1" });

            //*******************************************Show S7-200 & LOGO connection number & module position MOVE-S 2007.09.18
            NumericUpDown udConNumber;
            NumericUpDown udModulePos;
            // Connection number and module position are exchanged for every series, including
            // layouts that hide these spins, so a hidden spin's current value is still saved.
            udConNumber = (NumericUpDown)ControlGet("udConnectionNo");
            if (!bSave || (udConNumber.Value >= 0 && udConNumber.Value <= 7))
            {
                DDX_Text(bSave, udConNumber, String.Format("[node],{0}", "ConnectionNo"));
            }
            udModulePos = (NumericUpDown)ControlGet("udModulePosition");
            if (!bSave || (udModulePos.Value >= 0 && udModulePos.Value <= 6))
            {
                DDX_Text(bSave, udModulePos, String.Format("[node],{0}", "ModulePosition"));
            }
            //*******************************************Show S7-200 & LOGO connection number & module position MOVE-E 2007.09.18
            if (bSave == false)
            {
                //*******************************************modify_S 2007.09.16
                //Bugfix for spin controls to retain values correctly
                if(usModel == 4 || usModel == 5)//S7-200
                {
                    // After a load, a code 4 or 5 node caches its loaded values as the series 1
                    // values, so switching away and back restores what was stored rather than the
                    // defaults; e.g. a stored connection number 5 sets _S7200ConnectionNo to 5.
                    _S7200ConnectionNo = (int)udConnectionNo.Value;
                    _S7200ModuleNo = (int)udModulePosition.Value;
                }
                else if(usModel == 8 || usModel == 9)//LOGO!
                {
                    // Same caching for codes 8 and 9 into the series 3 values.
                    _LOGOConnectionNo = (int)udConnectionNo.Value;
                    _LOGOModuleNo = (int)udModulePosition.Value;
                }
                //*******************************************modify_E 2007.09.16
            }
        }
        #endregion Do DataExchange.


        #region Control message handler definition.
        /// <summary>
        /// When button bnDefault is pushed.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected virtual void bnDefault_Click(object sender, System.EventArgs e)
        {
            //******************************ADD-S 2007.07.20 Option Use Disicion
            //S7-200 connection number & S7-200 module position default values
            SetDefaultConnectionNo();
            // Only the cached per-series values are reset here; the visible connection number and
            // module position spins pick them up the next time a series handler detects a series
            // change.
            SetDefaultModulePosition();
            //******************************ADD-E 2007.07.20 Option Use Disicion
            
            SetDefaultValue(true);
        }

        /// <summary>
        /// When an input key character value is detected.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void txDestIpAddress_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            // Digits pass through; of all other characters only '.' and backspace (0x08) are let
            // through, and setting Handled to true drops the key.
            if ( e.KeyChar < '0' || e.KeyChar > '9' )
            {
                if (e.KeyChar == '.' ||
                    e.KeyChar == (Char)0x08)
                {
                    e.Handled = false;
                }
                else
                {
                    e.Handled = true;
                }
            }
        }
        /// <summary>
        /// When the connection type is changed.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cbConnectionType_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // Only S7-300/400 (series index 0) has a connection type; the other series keep the
            // fields their own handler laid out.
            if (cbPLCType.SelectedIndex > 0)
                return;
            // Connection type 0 lays out the fetch and write ports and hides rack and slot; any
            // other type does the reverse.
            if (cbConnectionType.SelectedIndex == 0)
            {
                lbDestFetchPortNo.Visible = true;
                lbDestWritePortNo.Visible = true;
                udDestFetchPort.Enabled = true;
                udDestFetchPort.Visible = true;
                udDestWritePort.Enabled = true;
                udDestWritePort.Visible = true;
                lbRackNo.Visible = false;
                lbSlotNo.Visible = false;
                udRackNo.Visible = false;
                udRackNo.Enabled = false;
                udSlotNo.Visible = false;
                udSlotNo.Enabled = false;
            }
            else
            {
                lbDestFetchPortNo.Visible = false;
                lbDestWritePortNo.Visible = false;
                udDestFetchPort.Enabled = false;
                udDestFetchPort.Visible = false;
                udDestWritePort.Enabled = false;
                udDestWritePort.Visible = false;
                //2008.10.17    Start
                bool rackVisible = true;
                if (cbPLCType.SelectedIndex == 1 || cbPLCType.SelectedIndex == 3)// if S7-200 or LOGO
                    rackVisible = false;
                //2008.10.17    End
                lbRackNo.Visible = true;
                lbSlotNo.Visible = true;
                udRackNo.Visible = rackVisible ;   //2008.10.17
                // In this layout rack and slot are editable, unlike series 2, which shows them
                // disabled.
                udRackNo.Enabled = true;
                udSlotNo.Visible = rackVisible;    //2008.10.17
                udSlotNo.Enabled = true;
                
                //2008.10.17                      Start
                if (m_PLCSeriesIndexOrg != cbPLCType.SelectedIndex)
                {
                    // On a series change into this layout the spins restart at rack 0, slot 2 and
                    // the new series is recorded; e.g. coming from series 2 resets both. With
                    // connection type 0 the recorded series is left as it was.
                    udRackNo.Value = 0;
                    udSlotNo.Value = 2;

                    m_PLCSeriesIndexOrg = cbPLCType.SelectedIndex;
                }
                //2008.10.17      End  

            }
        }

        /// <summary>
        /// When the machine type is changed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cbPLCType_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // Each branch sets the visibility of every series-dependent field itself, so the
            // resulting layout does not depend on which series was shown before.
            if (cbPLCType.SelectedIndex == 1)//When S7-200 is selected
            {
                cbConnectionType.Enabled = false;
                cbConnectionType.Visible = false;
                lbConnectionType.Visible = false;
                //for Hardware Type : CPU Model CPU221
                lbHWType.Visible = false;
                cbHWType.Visible = false;

                lbDestFetchPortNo.Visible = false;
                lbDestWritePortNo.Visible = false;
                udDestFetchPort.Enabled = false;
                udDestFetchPort.Visible = false;
                udDestWritePort.Enabled = false;
                udDestWritePort.Visible = false;
                lbRackNo.Visible = false;
                lbSlotNo.Visible = false;
                udRackNo.Visible = false;
                udRackNo.Enabled = false;
                udSlotNo.Visible = false;
                udSlotNo.Enabled = false;

                // Series 1 shows connection number and module position and always enables them,
                // whatever the option files say.
                udConnectionNo.Enabled = true;
                udConnectionNo.Visible = true;
                udModulePosition.Enabled = true;
                udModulePosition.Visible = true;
                lbConnectionNo.Visible = true;
                lbModulePosition.Visible = true;

                UpdateConnectionNoModulePosLabels();

                // Cached series 1 values are restored only when the series actually changed, so a
                // load that already recorded the series keeps its loaded values.
                if (m_PLCSeriesIndexOrg != cbPLCType.SelectedIndex)
                {
                    udConnectionNo.Value = _S7200ConnectionNo;
                    udModulePosition.Value = _S7200ModuleNo;

                    m_PLCSeriesIndexOrg = cbPLCType.SelectedIndex;
                }


            }
            else if (cbPLCType.SelectedIndex == 2)//When S7-300 is selected
            {
                cbConnectionType.Enabled = false;
                cbConnectionType.Visible = false;
                lbConnectionType.Visible = false;
                //for Hardware Type : CPU Model CPU221
                lbHWType.Visible = false;
                cbHWType.Visible = false;

                lbDestFetchPortNo.Visible = false;
                lbDestWritePortNo.Visible = false;

                udDestFetchPort.Enabled = false;
                udDestFetchPort.Visible = false;
                udDestWritePort.Enabled = false;
                udDestWritePort.Visible = false;
                udConnectionNo.Enabled = false;
                udConnectionNo.Visible = false;
                udModulePosition.Enabled = false;	
                udModulePosition.Visible = false;	
                lbConnectionNo.Visible = false;
                lbModulePosition.Visible = false;

                lbRackNo.Visible = true;	
                lbSlotNo.Visible = true;	
                udRackNo.Visible = true;	
                // Series 2 shows rack and slot but disables them, and on a series change fixes
                // them at rack 0, slot 1, so those are the values saved.
                udRackNo.Enabled = false;	
                udSlotNo.Visible = true;	
                udSlotNo.Enabled = false;	

                if(m_PLCSeriesIndexOrg != cbPLCType.SelectedIndex)
                {
                    udRackNo.Value = 0;				
                    udSlotNo.Value = 1;
                
                    m_PLCSeriesIndexOrg = cbPLCType.SelectedIndex;
                }
            }
            else if (cbPLCType.SelectedIndex == 3)//When "LOGO!" is selected.
            {
                // Series 3 and 4 have their layouts in separate methods below.
                EnableDisableForLOGO();
            }
            else if (cbPLCType.SelectedIndex == 4)// if S7-200_SMART
			{
                    EnableDisableForS7200SMART();
			}
            else
            {
                // Series 0 or no selection: connection number, module position and hardware type
                // are hidden and the connection type combo is shown. Its handler is called
                // directly to lay out ports or rack and slot, because a series change does not
                // change its selection.
                udConnectionNo.Enabled = false;
                udConnectionNo.Visible = false;
                udModulePosition.Enabled = false;
                udModulePosition.Visible = false;
				//for Hardware Type :  CPU Model CPU221
				lbHWType.Visible = false;
                cbHWType.Visible = false;

                lbConnectionNo.Visible = false;
                lbModulePosition.Visible = false;

                cbConnectionType.Enabled = true;
                cbConnectionType.Visible = true;
                lbConnectionType.Visible = true;
                cbConnectionType_SelectedIndexChanged(sender, e);
              }
        }
        #endregion

        #region PrivateMethod

        #region Connection Number And Module Position
        /// <summary>
        /// Set the default S7-200 and LOGO Connection Numbers
        /// ................................ADD-S 2007.07.20 Option Use Disicion
        /// </summary>
        protected void SetDefaultConnectionNo()
        {
           // Series 1 connection number defaults to 0 and series 3 to 2; both lie in the 0 to 7
           // spin range, which assigning Value requires.
           _S7200ConnectionNo = 0;
           _LOGOConnectionNo = 2;
        }

        /// <summary>
        /// Set the default S7-200 and LOGO Module positions
        /// ................................ADD-S 2007.07.20 Option Use Disicion
        /// </summary>
        protected void SetDefaultModulePosition()
        {
            // Module position defaults to 0 for both series, inside the 0 to 6 spin range.
            _S7200ModuleNo = 0;
            _LOGOModuleNo = 0;
        }
        #endregion Connection Number And Module Position

        //*****************************MOVE-S 2007.09.07   LOGO Supports
        /// <summary>
        /// When "LOGO!" is selected.
        /// ................................ADD-S 2007.07.20 Option Use Disicion
        /// </summary>
        private void EnableDisableForLOGO()
        {
            // Series 3 is the only layout that shows the hardware type combo, although
            // GenerateSummary exchanges its value for every series.
            cbConnectionType.Enabled = false;
            cbConnectionType.Visible = false;
            lbConnectionType.Visible = false;
			//for Hardware Type : "LOGO!"の選択時にCPUモデルコンボボックスを表示する。
			cbHWType.Visible = true;
			lbHWType.Visible = true;
            
            lbDestFetchPortNo.Visible = false;
            lbDestWritePortNo.Visible = false;
            udDestFetchPort.Enabled = false;
            udDestFetchPort.Visible = false;
            udDestWritePort.Enabled = false;
            udDestWritePort.Visible = false;
            lbRackNo.Visible = false;
            lbSlotNo.Visible = false;
            udRackNo.Visible = false;
            udRackNo.Enabled = false;
            udSlotNo.Visible = false;
            udSlotNo.Enabled = false;

            //******************************ADD-S 2007.07.20 Option Use Disicion
            //Donot enable Connection Number and module Position when no "OPT" file exists
            udConnectionNo.Enabled = _OPTFileExist;
            udModulePosition.Enabled = _OPTFileExist;    
            //******************************ADD-E 2007.07.20 Option Use Disicion

            udConnectionNo.Visible = true;
            udModulePosition.Visible = true;
            lbConnectionNo.Visible = true;
            lbModulePosition.Visible = true;
                        
            if(m_PLCSeriesIndexOrg != cbPLCType.SelectedIndex)
            {
                // Restores the series 3 cached values, e.g. 2 and 0 after defaults, or whatever
                // the last code 8 or 9 load held.
                udConnectionNo.Value = _LOGOConnectionNo;
                udModulePosition.Value = _LOGOModuleNo;
                
                m_PLCSeriesIndexOrg = cbPLCType.SelectedIndex;
            }

            UpdateConnectionNoModulePosLabels();
        }
                 
        /// <summary>
        /// When "S7-200 SMART" is selected.
        /// ADD-S 2007.08.20 S7-200 SMART support
        /// </summary>
        private void EnableDisableForS7200SMART()
        {
            // Series 4 hides every optional field, including connection number and module
            // position.
            cbConnectionType.Enabled = false;
            cbConnectionType.Visible = false;
            lbConnectionType.Visible = false;
            //for Hardware Type :  CPU Model CPU221
            lbHWType.Visible = false;
            cbHWType.Visible = false;
                
            lbDestFetchPortNo.Visible = false;
            lbDestWritePortNo.Visible = false;
            udDestFetchPort.Enabled = false;
            udDestFetchPort.Visible = false;
            udDestWritePort.Enabled = false;
            udDestWritePort.Visible = false;
            lbRackNo.Visible = false;
            lbSlotNo.Visible = false;
            udRackNo.Visible = false;
            udRackNo.Enabled = false;
            udSlotNo.Visible = false;
            udSlotNo.Enabled = false;

            udConnectionNo.Visible = false;
            udModulePosition.Visible = false;
            lbConnectionNo.Visible = false;
            lbModulePosition.Visible = false;
                        
            if(m_PLCSeriesIndexOrg != cbPLCType.SelectedIndex)
            {
                // Although hidden, the spins receive the series 3 cached values on a series
                // change, and GenerateSummary saves those values for this series too.
                udConnectionNo.Value = _LOGOConnectionNo;
                udModulePosition.Value = _LOGOModuleNo;
                
                m_PLCSeriesIndexOrg = cbPLCType.SelectedIndex;
            }

            // Series 4 reuses the series 3 label texts and titles.
            UpdateConnectionNoModulePosLabels();

        }
//****************************MOVE-E 2007.09.07   LOGO Supports

        /// <summary>
        /// Update the labels for the Connection Number and Module Position controls
        /// ADD-S 2007.07.20 Option Use Disicion
        /// </summary>
        private void UpdateConnectionNoModulePosLabels()
        {
            try
            {
                // The resource base name uses the runtime type's namespace plus ".String", while
                // the assembly searched is the one containing this code.
                ResourceManager resString = new ResourceManager(String.Format(
                    "{0}.String", this.GetType().Namespace),
                    Assembly.GetExecutingAssembly());

                // Only series 1, 3 and 4 set new texts; for series 0 and 2 the current label texts
                // stay and are simply recorded again as titles.
                if(cbPLCType.SelectedIndex == 1)//for "S7-200" POU selection
                {
                //2008.10.17		change to use resource . 
                   lbConnectionNo.Text=resString.GetString("S7200ConnectionNo");
                   lbModulePosition.Text=resString.GetString("S7200ModulePosition");
                }
                else if(cbPLCType.SelectedIndex == 3)//for "LOGO!" POU selection
                {
                //2008.10.17		change to use resource .     
                   lbConnectionNo.Text=resString.GetString("LOGOConnectionNo");
                   lbModulePosition.Text=resString.GetString("LOGOModulePosition");
                }
                else if(cbPLCType.SelectedIndex == 4)// for "S7-200_SMART" POU Selection
                {
                    lbConnectionNo.Text = resString.GetString("LOGOConnectionNo");
                    lbModulePosition.Text = resString.GetString("LOGOModulePosition"); 
                }
                // Recording the titles keeps m_TitleTbl in step with the labels shown.
                m_TitleTbl[String.Format("[node],{0}", "ConnectionNo")] = lbConnectionNo.Text;
                m_TitleTbl[String.Format("[node],{0}", "ModulePosition")] = lbModulePosition.Text;
            }
            catch (System.Exception)
            {
                // If the resource lookup throws, for example when no such resource set exists,
                // fixed English texts are shown and m_TitleTbl keeps its previous entries.
                lbConnectionNo.Text = "Connection No";
                lbModulePosition.Text = "Module Position";
            }

        }
        #endregion PrivateMethod

        #region Check Option File Functions
        /// <summary>
        /// Determin whether the "OPT" file is exist or not.
        /// ADD-S 2007.07.20 Option Use Disicion
        /// </summary>
        private void CheckOPTFile()
        {
           // Reset first so that any failure below leaves false; every exception is swallowed.
           _OPTFileExist = false;
            try
            {
               
                String SIES7TCP_OPTFILENAME = "SIES7TCP.opt";
                // The file is looked for in the directory of the assembly defining the runtime
                // type; a separator is appended so the file name can be concatenated.
                Assembly asm1 = Assembly.GetAssembly(this.GetType());
                String dir1 = String.Format("{0}{1}", Path.GetDirectoryName(asm1.Location), Path.DirectorySeparatorChar);
                if (File.Exists(dir1 + SIES7TCP_OPTFILENAME))
                {
                    _OPTFileExist = true;
                }
            }
            catch (System.Exception)
            {
            }
        }

        /// <summary>
        /// Check for "opt" related processing.
        /// for SIEMENS CPU
        /// </summary>
        private void CheckOPTFile2()
        {
            // b_CpuCheckOption is only ever set to true here, and only when the second option file
            // exists and its PLC_SETTING section holds the integer 1 for the support key; a
            // missing key reads as the default 0.
            if(UserOptionFileExists())
            {
                // UserOptionFileExists must run first, because it fills strUserOptionFilePath,
                // which is passed here as the INI file path.
                if(GetPrivateProfileInt("PLC_SETTING", "S7-200_SMARTSupport", 0, strUserOptionFilePath) == 1)
                {
                    b_CpuCheckOption = true;
                }
            }
        }

        /// <summary>
        /// Determin whether the "OPT" file is exist or not.
        /// </summary>
        private Boolean UserOptionFileExists()
        { 
            // Builds the full path of the second option file beside the runtime type's assembly,
            // stores it in strUserOptionFilePath as a side effect, and returns whether the file
            // exists; unlike CheckOPTFile, exceptions are not caught here or in CheckOPTFile2.
            Boolean bFileExists;
            
            Assembly asm1 = Assembly.GetAssembly(this.GetType());
            strUserOptionFilePath = String.Format("{0}{1}", Path.GetDirectoryName(asm1.Location), Path.DirectorySeparatorChar);
            strUserOptionFilePath = strUserOptionFilePath + "SIES7TCP2.opt";
            bFileExists = File.Exists(strUserOptionFilePath);

            return bFileExists;
        }
      #endregion Check Option File Functions
    }
}
