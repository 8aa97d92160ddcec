/*
 * A WinForms user control for editing one device address. It offers a device-type combo box, an
 * address box, a DB-number box and an on-screen keypad. Setting Group runs ControlInitialize,
 * which fills the combo and m_Tbl according to the model number and the group. DoDataExchange
 * moves the address between these controls and m_api["dev,address"], parsing and re-formatting it
 * through m_api.StringToDeviceItem and DeviceItemToString. Keypad buttons edit whichever box
 * bIsEditDBGetsInput selects; the Enter handlers and the combo's change handler keep that flag
 * current. BtnEnt validates the input and then calls PerformClosed.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace BradeVel.Drivers.SIES7TCP
{
	public class DeviceControl : BradeVel.BaseClasses.EditDriver.DriverControl
	{
		#region Windows 窗体设计器生成的代码

		private System.Windows.Forms.ComboBox ComboDeviceType;
		private System.Windows.Forms.TextBox EditAddress;
		private System.Windows.Forms.Button BtnBack;
		private System.Windows.Forms.Button BtnA;
		private System.Windows.Forms.Button BtnB;
		private System.Windows.Forms.Button BtnC;
		private System.Windows.Forms.Button BtnF;
		private System.Windows.Forms.Button BtnE;
		private System.Windows.Forms.Button BtnD;
		private System.Windows.Forms.Button Btn6;
		private System.Windows.Forms.Button Btn5;
		private System.Windows.Forms.Button Btn4;
		private System.Windows.Forms.Button Btn9;
		private System.Windows.Forms.Button Btn8;
		private System.Windows.Forms.Button Btn7;
		private System.Windows.Forms.Button BtnClr;
		private System.Windows.Forms.Button BtnEnt;
		private System.Windows.Forms.Button Btn0;
		private System.Windows.Forms.Button Btn3;
		private System.Windows.Forms.Button Btn2;
		private System.Windows.Forms.Button Btn1;
		private System.Windows.Forms.Button BtnDot;
		private System.Windows.Forms.TextBox EditDBNum;
		/// <summary> 
		/// 必需的设计器变量。
		/// </summary>
		private System.ComponentModel.Container components;

		/// <summary>
		/// Maps the 16-bit area code, read from bytes 2 and 3 of a parsed device item, to the combo
		/// text for that area. Only ControlInitialize fills it, and DoDataExchange returns
		/// UInt32.MaxValue while it is empty.
		/// </summary>
		public System.Collections.Hashtable m_Tbl;

		/// <summary>
		/// Called with 0 to sound the system beep whenever input is rejected.
		/// </summary>
		[DllImport("user32.dll")]
		static extern bool MessageBeep(uint n);

		/// <summary>
		/// True for the even model numbers 0 to 10. It selects the letters I, Q and C over E, A and
		/// Z when building the combo items and m_Tbl.
		/// </summary>
		private bool IsEnglishLanguage;

		/// <summary>
		/// 用标记来设定此时是谁(DB编程框或地址编程框)获得焦点，以便用数字软键盘可以对获得焦点编程框进行数据编辑
		/// true=DB编程框获得焦点 false=地址编程框获得焦点 
		/// </summary>
		private bool bIsEditDBGetsInput;

		/// <summary>
		/// Starts with the keypad aimed at the address box, the caret at its end and the DB number
		/// preset to 1.
		/// </summary>
		public DeviceControl()
		{
			// 该调用是 Windows 窗体设计器所必需的。
			InitializeComponent();

			m_Tbl = new System.Collections.Hashtable();

			bIsEditDBGetsInput = false;
			EditDBNum.Text = "1";

			// Places the caret after any text the resources put into the address box.
			EditAddress.Select(EditAddress.Text.Length,0);
			EditAddress.Focus();
		}

		/// <summary> 
		/// 清理所有正在使用的资源。
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region 设计器生成的代码
		/// <summary> 
		/// 设计器支持所需的方法 - 不要使用代码编辑器 
		/// 修改此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(DeviceControl));
			this.ComboDeviceType = new System.Windows.Forms.ComboBox();
			this.EditAddress = new System.Windows.Forms.TextBox();
			this.BtnBack = new System.Windows.Forms.Button();
			this.BtnA = new System.Windows.Forms.Button();
			this.BtnB = new System.Windows.Forms.Button();
			this.BtnC = new System.Windows.Forms.Button();
			this.BtnF = new System.Windows.Forms.Button();
			this.BtnE = new System.Windows.Forms.Button();
			this.BtnD = new System.Windows.Forms.Button();
			this.Btn6 = new System.Windows.Forms.Button();
			this.Btn5 = new System.Windows.Forms.Button();
			this.Btn4 = new System.Windows.Forms.Button();
			this.Btn9 = new System.Windows.Forms.Button();
			this.Btn8 = new System.Windows.Forms.Button();
			this.Btn7 = new System.Windows.Forms.Button();
			this.BtnClr = new System.Windows.Forms.Button();
			this.BtnEnt = new System.Windows.Forms.Button();
			this.Btn0 = new System.Windows.Forms.Button();
			this.Btn3 = new System.Windows.Forms.Button();
			this.Btn2 = new System.Windows.Forms.Button();
			this.Btn1 = new System.Windows.Forms.Button();
			this.BtnDot = new System.Windows.Forms.Button();
			this.EditDBNum = new System.Windows.Forms.TextBox();
			this.SuspendLayout();
			// 
			// ComboDeviceType
			// 
			this.ComboDeviceType.AccessibleDescription = resources.GetString("ComboDeviceType.AccessibleDescription");
			this.ComboDeviceType.AccessibleName = resources.GetString("ComboDeviceType.AccessibleName");
			this.ComboDeviceType.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("ComboDeviceType.Anchor")));
			this.ComboDeviceType.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("ComboDeviceType.BackgroundImage")));
			this.ComboDeviceType.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("ComboDeviceType.Dock")));
			this.ComboDeviceType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.ComboDeviceType.Enabled = ((bool)(resources.GetObject("ComboDeviceType.Enabled")));
			this.ComboDeviceType.Font = ((System.Drawing.Font)(resources.GetObject("ComboDeviceType.Font")));
			this.ComboDeviceType.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("ComboDeviceType.ImeMode")));
			this.ComboDeviceType.IntegralHeight = ((bool)(resources.GetObject("ComboDeviceType.IntegralHeight")));
			this.ComboDeviceType.ItemHeight = ((int)(resources.GetObject("ComboDeviceType.ItemHeight")));
			this.ComboDeviceType.Location = ((System.Drawing.Point)(resources.GetObject("ComboDeviceType.Location")));
			this.ComboDeviceType.MaxDropDownItems = ((int)(resources.GetObject("ComboDeviceType.MaxDropDownItems")));
			this.ComboDeviceType.MaxLength = ((int)(resources.GetObject("ComboDeviceType.MaxLength")));
			this.ComboDeviceType.Name = "ComboDeviceType";
			this.ComboDeviceType.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("ComboDeviceType.RightToLeft")));
			this.ComboDeviceType.Size = ((System.Drawing.Size)(resources.GetObject("ComboDeviceType.Size")));
			this.ComboDeviceType.TabIndex = ((int)(resources.GetObject("ComboDeviceType.TabIndex")));
			this.ComboDeviceType.Text = resources.GetString("ComboDeviceType.Text");
			this.ComboDeviceType.Visible = ((bool)(resources.GetObject("ComboDeviceType.Visible")));
			this.ComboDeviceType.SelectedIndexChanged += new System.EventHandler(this.DeviceControl_Changed);
			// 
			// EditAddress
			// 
			this.EditAddress.AccessibleDescription = resources.GetString("EditAddress.AccessibleDescription");
			this.EditAddress.AccessibleName = resources.GetString("EditAddress.AccessibleName");
			this.EditAddress.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("EditAddress.Anchor")));
			this.EditAddress.AutoSize = ((bool)(resources.GetObject("EditAddress.AutoSize")));
			this.EditAddress.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("EditAddress.BackgroundImage")));
			this.EditAddress.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("EditAddress.Dock")));
			this.EditAddress.Enabled = ((bool)(resources.GetObject("EditAddress.Enabled")));
			this.EditAddress.Font = ((System.Drawing.Font)(resources.GetObject("EditAddress.Font")));
			this.EditAddress.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("EditAddress.ImeMode")));
			this.EditAddress.Location = ((System.Drawing.Point)(resources.GetObject("EditAddress.Location")));
			this.EditAddress.MaxLength = ((int)(resources.GetObject("EditAddress.MaxLength")));
			this.EditAddress.Multiline = ((bool)(resources.GetObject("EditAddress.Multiline")));
			this.EditAddress.Name = "EditAddress";
			this.EditAddress.PasswordChar = ((char)(resources.GetObject("EditAddress.PasswordChar")));
			this.EditAddress.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("EditAddress.RightToLeft")));
			this.EditAddress.ScrollBars = ((System.Windows.Forms.ScrollBars)(resources.GetObject("EditAddress.ScrollBars")));
			this.EditAddress.Size = ((System.Drawing.Size)(resources.GetObject("EditAddress.Size")));
			this.EditAddress.TabIndex = ((int)(resources.GetObject("EditAddress.TabIndex")));
			this.EditAddress.Text = resources.GetString("EditAddress.Text");
			this.EditAddress.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("EditAddress.TextAlign")));
			this.EditAddress.Visible = ((bool)(resources.GetObject("EditAddress.Visible")));
			this.EditAddress.WordWrap = ((bool)(resources.GetObject("EditAddress.WordWrap")));
			this.EditAddress.Enter += new System.EventHandler(this.EditAddress_Enter);
			// 
			// BtnBack
			// 
			this.BtnBack.AccessibleDescription = resources.GetString("BtnBack.AccessibleDescription");
			this.BtnBack.AccessibleName = resources.GetString("BtnBack.AccessibleName");
			this.BtnBack.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("BtnBack.Anchor")));
			this.BtnBack.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("BtnBack.BackgroundImage")));
			this.BtnBack.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("BtnBack.Dock")));
			this.BtnBack.Enabled = ((bool)(resources.GetObject("BtnBack.Enabled")));
			this.BtnBack.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("BtnBack.FlatStyle")));
			this.BtnBack.Font = ((System.Drawing.Font)(resources.GetObject("BtnBack.Font")));
			this.BtnBack.Image = ((System.Drawing.Image)(resources.GetObject("BtnBack.Image")));
			this.BtnBack.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("BtnBack.ImageAlign")));
			this.BtnBack.ImageIndex = ((int)(resources.GetObject("BtnBack.ImageIndex")));
			this.BtnBack.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("BtnBack.ImeMode")));
			this.BtnBack.Location = ((System.Drawing.Point)(resources.GetObject("BtnBack.Location")));
			this.BtnBack.Name = "BtnBack";
			this.BtnBack.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("BtnBack.RightToLeft")));
			this.BtnBack.Size = ((System.Drawing.Size)(resources.GetObject("BtnBack.Size")));
			this.BtnBack.TabIndex = ((int)(resources.GetObject("BtnBack.TabIndex")));
			this.BtnBack.Text = resources.GetString("BtnBack.Text");
			this.BtnBack.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("BtnBack.TextAlign")));
			this.BtnBack.Visible = ((bool)(resources.GetObject("BtnBack.Visible")));
			this.BtnBack.Click += new System.EventHandler(this.BtnBack_Click);
			// 
			// BtnA
			// 
			this.BtnA.AccessibleDescription = resources.GetString("BtnA.AccessibleDescription");
			this.BtnA.AccessibleName = resources.GetString("BtnA.AccessibleName");
			this.BtnA.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("BtnA.Anchor")));
			this.BtnA.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("BtnA.BackgroundImage")));
			this.BtnA.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("BtnA.Dock")));
			this.BtnA.Enabled = ((bool)(resources.GetObject("BtnA.Enabled")));
			this.BtnA.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("BtnA.FlatStyle")));
			this.BtnA.Font = ((System.Drawing.Font)(resources.GetObject("BtnA.Font")));
			this.BtnA.Image = ((System.Drawing.Image)(resources.GetObject("BtnA.Image")));
			this.BtnA.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("BtnA.ImageAlign")));
			this.BtnA.ImageIndex = ((int)(resources.GetObject("BtnA.ImageIndex")));
			this.BtnA.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("BtnA.ImeMode")));
			this.BtnA.Location = ((System.Drawing.Point)(resources.GetObject("BtnA.Location")));
			this.BtnA.Name = "BtnA";
			this.BtnA.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("BtnA.RightToLeft")));
			this.BtnA.Size = ((System.Drawing.Size)(resources.GetObject("BtnA.Size")));
			this.BtnA.TabIndex = ((int)(resources.GetObject("BtnA.TabIndex")));
			this.BtnA.Text = resources.GetString("BtnA.Text");
			this.BtnA.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("BtnA.TextAlign")));
			this.BtnA.Visible = ((bool)(resources.GetObject("BtnA.Visible")));
			this.BtnA.Click += new System.EventHandler(this.BtnA_Click);
			// 
			// BtnB
			// 
			this.BtnB.AccessibleDescription = resources.GetString("BtnB.AccessibleDescription");
			this.BtnB.AccessibleName = resources.GetString("BtnB.AccessibleName");
			this.BtnB.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("BtnB.Anchor")));
			this.BtnB.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("BtnB.BackgroundImage")));
			this.BtnB.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("BtnB.Dock")));
			this.BtnB.Enabled = ((bool)(resources.GetObject("BtnB.Enabled")));
			this.BtnB.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("BtnB.FlatStyle")));
			this.BtnB.Font = ((System.Drawing.Font)(resources.GetObject("BtnB.Font")));
			this.BtnB.Image = ((System.Drawing.Image)(resources.GetObject("BtnB.Image")));
			this.BtnB.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("BtnB.ImageAlign")));
			this.BtnB.ImageIndex = ((int)(resources.GetObject("BtnB.ImageIndex")));
			this.BtnB.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("BtnB.ImeMode")));
			this.BtnB.Location = ((System.Drawing.Point)(resources.GetObject("BtnB.Location")));
			this.BtnB.Name = "BtnB";
			this.BtnB.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("BtnB.RightToLeft")));
			this.BtnB.Size = ((System.Drawing.Size)(resources.GetObject("BtnB.Size")));
			this.BtnB.TabIndex = ((int)(resources.GetObject("BtnB.TabIndex")));
			this.BtnB.Text = resources.GetString("BtnB.Text");
			this.BtnB.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("BtnB.TextAlign")));
			this.BtnB.Visible = ((bool)(resources.GetObject("BtnB.Visible")));
			this.BtnB.Click += new System.EventHandler(this.BtnB_Click);
			// 
			// BtnC
			// 
			this.BtnC.AccessibleDescription = resources.GetString("BtnC.AccessibleDescription");
			this.BtnC.AccessibleName = resources.GetString("BtnC.AccessibleName");
			this.BtnC.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("BtnC.Anchor")));
			this.BtnC.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("BtnC.BackgroundImage")));
			this.BtnC.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("BtnC.Dock")));
			this.BtnC.Enabled = ((bool)(resources.GetObject("BtnC.Enabled")));
			this.BtnC.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("BtnC.FlatStyle")));
			this.BtnC.Font = ((System.Drawing.Font)(resources.GetObject("BtnC.Font")));
			this.BtnC.Image = ((System.Drawing.Image)(resources.GetObject("BtnC.Image")));
			this.BtnC.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("BtnC.ImageAlign")));
			this.BtnC.ImageIndex = ((int)(resources.GetObject("BtnC.ImageIndex")));
			this.BtnC.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("BtnC.ImeMode")));
			this.BtnC.Location = ((System.Drawing.Point)(resources.GetObject("BtnC.Location")));
			this.BtnC.Name = "BtnC";
			this.BtnC.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("BtnC.RightToLeft")));
			this.BtnC.Size = ((System.Drawing.Size)(resources.GetObject("BtnC.Size")));
			this.BtnC.TabIndex = ((int)(resources.GetObject("BtnC.TabIndex")));
			this.BtnC.Text = resources.GetString("BtnC.Text");
			this.BtnC.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("BtnC.TextAlign")));
			this.BtnC.Visible = ((bool)(resources.GetObject("BtnC.Visible")));
			this.BtnC.Click += new System.EventHandler(this.BtnC_Click);
			// 
			// BtnF
			// 
			this.BtnF.AccessibleDescription = resources.GetString("BtnF.AccessibleDescription");
			this.BtnF.AccessibleName = resources.GetString("BtnF.AccessibleName");
			this.BtnF.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("BtnF.Anchor")));
			this.BtnF.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("BtnF.BackgroundImage")));
			this.BtnF.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("BtnF.Dock")));
			this.BtnF.Enabled = ((bool)(resources.GetObject("BtnF.Enabled")));
			this.BtnF.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("BtnF.FlatStyle")));
			this.BtnF.Font = ((System.Drawing.Font)(resources.GetObject("BtnF.Font")));
			this.BtnF.Image = ((System.Drawing.Image)(resources.GetObject("BtnF.Image")));
			this.BtnF.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("BtnF.ImageAlign")));
			this.BtnF.ImageIndex = ((int)(resources.GetObject("BtnF.ImageIndex")));
			this.BtnF.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("BtnF.ImeMode")));
			this.BtnF.Location = ((System.Drawing.Point)(resources.GetObject("BtnF.Location")));
			this.BtnF.Name = "BtnF";
			this.BtnF.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("BtnF.RightToLeft")));
			this.BtnF.Size = ((System.Drawing.Size)(resources.GetObject("BtnF.Size")));
			this.BtnF.TabIndex = ((int)(resources.GetObject("BtnF.TabIndex")));
			this.BtnF.Text = resources.GetString("BtnF.Text");
			this.BtnF.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("BtnF.TextAlign")));
			this.BtnF.Visible = ((bool)(resources.GetObject("BtnF.Visible")));
			this.BtnF.Click += new System.EventHandler(this.BtnF_Click);
			// 
			// BtnE
			// 
			this.BtnE.AccessibleDescription = resources.GetString("BtnE.AccessibleDescription");
			this.BtnE.AccessibleName = resources.GetString("BtnE.AccessibleName");
			this.BtnE.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("BtnE.Anchor")));
			this.BtnE.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("BtnE.BackgroundImage")));
			this.BtnE.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("BtnE.Dock")));
			this.BtnE.Enabled = ((bool)(resources.GetObject("BtnE.Enabled")));
			this.BtnE.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("BtnE.FlatStyle")));
			this.BtnE.Font = ((System.Drawing.Font)(resources.GetObject("BtnE.Font")));
			this.BtnE.Image = ((System.Drawing.Image)(resources.GetObject("BtnE.Image")));
			this.BtnE.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("BtnE.ImageAlign")));
			this.BtnE.ImageIndex = ((int)(resources.GetObject("BtnE.ImageIndex")));
			this.BtnE.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("BtnE.ImeMode")));
			this.BtnE.Location = ((System.Drawing.Point)(resources.GetObject("BtnE.Location")));
			this.BtnE.Name = "BtnE";
			this.BtnE.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("BtnE.RightToLeft")));
			this.BtnE.Size = ((System.Drawing.Size)(resources.GetObject("BtnE.Size")));
			this.BtnE.TabIndex = ((int)(resources.GetObject("BtnE.TabIndex")));
			this.BtnE.Text = resources.GetString("BtnE.Text");
			this.BtnE.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("BtnE.TextAlign")));
			this.BtnE.Visible = ((bool)(resources.GetObject("BtnE.Visible")));
			this.BtnE.Click += new System.EventHandler(this.BtnE_Click);
			// 
			// BtnD
			// 
			this.BtnD.AccessibleDescription = resources.GetString("BtnD.AccessibleDescription");
			this.BtnD.AccessibleName = resources.GetString("BtnD.AccessibleName");
			this.BtnD.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("BtnD.Anchor")));
			this.BtnD.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("BtnD.BackgroundImage")));
			this.BtnD.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("BtnD.Dock")));
			this.BtnD.Enabled = ((bool)(resources.GetObject("BtnD.Enabled")));
			this.BtnD.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("BtnD.FlatStyle")));
			this.BtnD.Font = ((System.Drawing.Font)(resources.GetObject("BtnD.Font")));
			this.BtnD.Image = ((System.Drawing.Image)(resources.GetObject("BtnD.Image")));
			this.BtnD.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("BtnD.ImageAlign")));
			this.BtnD.ImageIndex = ((int)(resources.GetObject("BtnD.ImageIndex")));
			this.BtnD.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("BtnD.ImeMode")));
			this.BtnD.Location = ((System.Drawing.Point)(resources.GetObject("BtnD.Location")));
			this.BtnD.Name = "BtnD";
			this.BtnD.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("BtnD.RightToLeft")));
			this.BtnD.Size = ((System.Drawing.Size)(resources.GetObject("BtnD.Size")));
			this.BtnD.TabIndex = ((int)(resources.GetObject("BtnD.TabIndex")));
			this.BtnD.Text = resources.GetString("BtnD.Text");
			this.BtnD.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("BtnD.TextAlign")));
			this.BtnD.Visible = ((bool)(resources.GetObject("BtnD.Visible")));
			this.BtnD.Click += new System.EventHandler(this.BtnD_Click);
			// 
			// Btn6
			// 
			this.Btn6.AccessibleDescription = resources.GetString("Btn6.AccessibleDescription");
			this.Btn6.AccessibleName = resources.GetString("Btn6.AccessibleName");
			this.Btn6.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("Btn6.Anchor")));
			this.Btn6.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("Btn6.BackgroundImage")));
			this.Btn6.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("Btn6.Dock")));
			this.Btn6.Enabled = ((bool)(resources.GetObject("Btn6.Enabled")));
			this.Btn6.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("Btn6.FlatStyle")));
			this.Btn6.Font = ((System.Drawing.Font)(resources.GetObject("Btn6.Font")));
			this.Btn6.Image = ((System.Drawing.Image)(resources.GetObject("Btn6.Image")));
			this.Btn6.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("Btn6.ImageAlign")));
			this.Btn6.ImageIndex = ((int)(resources.GetObject("Btn6.ImageIndex")));
			this.Btn6.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("Btn6.ImeMode")));
			this.Btn6.Location = ((System.Drawing.Point)(resources.GetObject("Btn6.Location")));
			this.Btn6.Name = "Btn6";
			this.Btn6.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("Btn6.RightToLeft")));
			this.Btn6.Size = ((System.Drawing.Size)(resources.GetObject("Btn6.Size")));
			this.Btn6.TabIndex = ((int)(resources.GetObject("Btn6.TabIndex")));
			this.Btn6.Text = resources.GetString("Btn6.Text");
			this.Btn6.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("Btn6.TextAlign")));
			this.Btn6.Visible = ((bool)(resources.GetObject("Btn6.Visible")));
			this.Btn6.Click += new System.EventHandler(this.Btn6_Click);
			// 
			// Btn5
			// 
			this.Btn5.AccessibleDescription = resources.GetString("Btn5.AccessibleDescription");
			this.Btn5.AccessibleName = resources.GetString("Btn5.AccessibleName");
			this.Btn5.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("Btn5.Anchor")));
			this.Btn5.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("Btn5.BackgroundImage")));
			this.Btn5.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("Btn5.Dock")));
			this.Btn5.Enabled = ((bool)(resources.GetObject("Btn5.Enabled")));
			this.Btn5.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("Btn5.FlatStyle")));
			this.Btn5.Font = ((System.Drawing.Font)(resources.GetObject("Btn5.Font")));
			this.Btn5.Image = ((System.Drawing.Image)(resources.GetObject("Btn5.Image")));
			this.Btn5.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("Btn5.ImageAlign")));
			this.Btn5.ImageIndex = ((int)(resources.GetObject("Btn5.ImageIndex")));
			this.Btn5.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("Btn5.ImeMode")));
			this.Btn5.Location = ((System.Drawing.Point)(resources.GetObject("Btn5.Location")));
			this.Btn5.Name = "Btn5";
			this.Btn5.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("Btn5.RightToLeft")));
			this.Btn5.Size = ((System.Drawing.Size)(resources.GetObject("Btn5.Size")));
			this.Btn5.TabIndex = ((int)(resources.GetObject("Btn5.TabIndex")));
			this.Btn5.Text = resources.GetString("Btn5.Text");
			this.Btn5.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("Btn5.TextAlign")));
			this.Btn5.Visible = ((bool)(resources.GetObject("Btn5.Visible")));
			this.Btn5.Click += new System.EventHandler(this.Btn5_Click);
			// 
			// Btn4
			// 
			this.Btn4.AccessibleDescription = resources.GetString("Btn4.AccessibleDescription");
			this.Btn4.AccessibleName = resources.GetString("Btn4.AccessibleName");
			this.Btn4.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("Btn4.Anchor")));
			this.Btn4.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("Btn4.BackgroundImage")));
			this.Btn4.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("Btn4.Dock")));
			this.Btn4.Enabled = ((bool)(resources.GetObject("Btn4.Enabled")));
			this.Btn4.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("Btn4.FlatStyle")));
			this.Btn4.Font = ((System.Drawing.Font)(resources.GetObject("Btn4.Font")));
			this.Btn4.Image = ((System.Drawing.Image)(resources.GetObject("Btn4.Image")));
			this.Btn4.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("Btn4.ImageAlign")));
			this.Btn4.ImageIndex = ((int)(resources.GetObject("Btn4.ImageIndex")));
			this.Btn4.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("Btn4.ImeMode")));
			this.Btn4.Location = ((System.Drawing.Point)(resources.GetObject("Btn4.Location")));
			this.Btn4.Name = "Btn4";
			this.Btn4.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("Btn4.RightToLeft")));
			this.Btn4.Size = ((System.Drawing.Size)(resources.GetObject("Btn4.Size")));
			this.Btn4.TabIndex = ((int)(resources.GetObject("Btn4.TabIndex")));
			this.Btn4.Text = resources.GetString("Btn4.Text");
			this.Btn4.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("Btn4.TextAlign")));
			this.Btn4.Visible = ((bool)(resources.GetObject("Btn4.Visible")));
			this.Btn4.Click += new System.EventHandler(this.Btn4_Click);
			// 
			// Btn9
			// 
			this.Btn9.AccessibleDescription = resources.GetString("Btn9.AccessibleDescription");
			this.Btn9.AccessibleName = resources.GetString("Btn9.AccessibleName");
			this.Btn9.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("Btn9.Anchor")));
			this.Btn9.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("Btn9.BackgroundImage")));
			this.Btn9.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("Btn9.Dock")));
			this.Btn9.Enabled = ((bool)(resources.GetObject("Btn9.Enabled")));
			this.Btn9.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("Btn9.FlatStyle")));
			this.Btn9.Font = ((System.Drawing.Font)(resources.GetObject("Btn9.Font")));
			this.Btn9.Image = ((System.Drawing.Image)(resources.GetObject("Btn9.Image")));
			this.Btn9.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("Btn9.ImageAlign")));
			this.Btn9.ImageIndex = ((int)(resources.GetObject("Btn9.ImageIndex")));
			this.Btn9.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("Btn9.ImeMode")));
			this.Btn9.Location = ((System.Drawing.Point)(resources.GetObject("Btn9.Location")));
			this.Btn9.Name = "Btn9";
			this.Btn9.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("Btn9.RightToLeft")));
			this.Btn9.Size = ((System.Drawing.Size)(resources.GetObject("Btn9.Size")));
			this.Btn9.TabIndex = ((int)(resources.GetObject("Btn9.TabIndex")));
			this.Btn9.Text = resources.GetString("Btn9.Text");
			this.Btn9.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("Btn9.TextAlign")));
			this.Btn9.Visible = ((bool)(resources.GetObject("Btn9.Visible")));
			this.Btn9.Click += new System.EventHandler(this.Btn9_Click);
			// 
			// Btn8
			// 
			this.Btn8.AccessibleDescription = resources.GetString("Btn8.AccessibleDescription");
			this.Btn8.AccessibleName = resources.GetString("Btn8.AccessibleName");
			this.Btn8.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("Btn8.Anchor")));
			this.Btn8.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("Btn8.BackgroundImage")));
			this.Btn8.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("Btn8.Dock")));
			this.Btn8.Enabled = ((bool)(resources.GetObject("Btn8.Enabled")));
			this.Btn8.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("Btn8.FlatStyle")));
			this.Btn8.Font = ((System.Drawing.Font)(resources.GetObject("Btn8.Font")));
			this.Btn8.Image = ((System.Drawing.Image)(resources.GetObject("Btn8.Image")));
			this.Btn8.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("Btn8.ImageAlign")));
			this.Btn8.ImageIndex = ((int)(resources.GetObject("Btn8.ImageIndex")));
			this.Btn8.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("Btn8.ImeMode")));
			this.Btn8.Location = ((System.Drawing.Point)(resources.GetObject("Btn8.Location")));
			this.Btn8.Name = "Btn8";
			this.Btn8.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("Btn8.RightToLeft")));
			this.Btn8.Size = ((System.Drawing.Size)(resources.GetObject("Btn8.Size")));
			this.Btn8.TabIndex = ((int)(resources.GetObject("Btn8.TabIndex")));
			this.Btn8.Text = resources.GetString("Btn8.Text");
			this.Btn8.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("Btn8.TextAlign")));
			this.Btn8.Visible = ((bool)(resources.GetObject("Btn8.Visible")));
			this.Btn8.Click += new System.EventHandler(this.Btn8_Click);
			// 
			// Btn7
			// 
			this.Btn7.AccessibleDescription = resources.GetString("Btn7.AccessibleDescription");
			this.Btn7.AccessibleName = resources.GetString("Btn7.AccessibleName");
			this.Btn7.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("Btn7.Anchor")));
			this.Btn7.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("Btn7.BackgroundImage")));
			this.Btn7.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("Btn7.Dock")));
			this.Btn7.Enabled = ((bool)(resources.GetObject("Btn7.Enabled")));
			this.Btn7.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("Btn7.FlatStyle")));
			this.Btn7.Font = ((System.Drawing.Font)(resources.GetObject("Btn7.Font")));
			this.Btn7.Image = ((System.Drawing.Image)(resources.GetObject("Btn7.Image")));
			this.Btn7.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("Btn7.ImageAlign")));
			this.Btn7.ImageIndex = ((int)(resources.GetObject("Btn7.ImageIndex")));
			this.Btn7.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("Btn7.ImeMode")));
			this.Btn7.Location = ((System.Drawing.Point)(resources.GetObject("Btn7.Location")));
			this.Btn7.Name = "Btn7";
			this.Btn7.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("Btn7.RightToLeft")));
			this.Btn7.Size = ((System.Drawing.Size)(resources.GetObject("Btn7.Size")));
			this.Btn7.TabIndex = ((int)(resources.GetObject("Btn7.TabIndex")));
			this.Btn7.Text = resources.GetString("Btn7.Text");
			this.Btn7.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("Btn7.TextAlign")));
			this.Btn7.Visible = ((bool)(resources.GetObject("Btn7.Visible")));
			this.Btn7.Click += new System.EventHandler(this.Btn7_Click);
			// 
			// BtnClr
			// 
			this.BtnClr.AccessibleDescription = resources.GetString("BtnClr.AccessibleDescription");
			this.BtnClr.AccessibleName = resources.GetString("BtnClr.AccessibleName");
			this.BtnClr.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("BtnClr.Anchor")));
			this.BtnClr.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("BtnClr.BackgroundImage")));
			this.BtnClr.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("BtnClr.Dock")));
			this.BtnClr.Enabled = ((bool)(resources.GetObject("BtnClr.Enabled")));
			this.BtnClr.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("BtnClr.FlatStyle")));
			this.BtnClr.Font = ((System.Drawing.Font)(resources.GetObject("BtnClr.Font")));
			this.BtnClr.Image = ((System.Drawing.Image)(resources.GetObject("BtnClr.Image")));
			this.BtnClr.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("BtnClr.ImageAlign")));
			this.BtnClr.ImageIndex = ((int)(resources.GetObject("BtnClr.ImageIndex")));
			this.BtnClr.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("BtnClr.ImeMode")));
			this.BtnClr.Location = ((System.Drawing.Point)(resources.GetObject("BtnClr.Location")));
			this.BtnClr.Name = "BtnClr";
			this.BtnClr.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("BtnClr.RightToLeft")));
			this.BtnClr.Size = ((System.Drawing.Size)(resources.GetObject("BtnClr.Size")));
			this.BtnClr.TabIndex = ((int)(resources.GetObject("BtnClr.TabIndex")));
			this.BtnClr.Text = resources.GetString("BtnClr.Text");
			this.BtnClr.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("BtnClr.TextAlign")));
			this.BtnClr.Visible = ((bool)(resources.GetObject("BtnClr.Visible")));
			this.BtnClr.Click += new System.EventHandler(this.BtnClr_Click);
			// 
			// BtnEnt
			// 
			this.BtnEnt.AccessibleDescription = resources.GetString("BtnEnt.AccessibleDescription");
			this.BtnEnt.AccessibleName = resources.GetString("BtnEnt.AccessibleName");
			this.BtnEnt.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("BtnEnt.Anchor")));
			this.BtnEnt.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("BtnEnt.BackgroundImage")));
			this.BtnEnt.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("BtnEnt.Dock")));
			this.BtnEnt.Enabled = ((bool)(resources.GetObject("BtnEnt.Enabled")));
			this.BtnEnt.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("BtnEnt.FlatStyle")));
			this.BtnEnt.Font = ((System.Drawing.Font)(resources.GetObject("BtnEnt.Font")));
			this.BtnEnt.Image = ((System.Drawing.Image)(resources.GetObject("BtnEnt.Image")));
			this.BtnEnt.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("BtnEnt.ImageAlign")));
			this.BtnEnt.ImageIndex = ((int)(resources.GetObject("BtnEnt.ImageIndex")));
			this.BtnEnt.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("BtnEnt.ImeMode")));
			this.BtnEnt.Location = ((System.Drawing.Point)(resources.GetObject("BtnEnt.Location")));
			this.BtnEnt.Name = "BtnEnt";
			this.BtnEnt.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("BtnEnt.RightToLeft")));
			this.BtnEnt.Size = ((System.Drawing.Size)(resources.GetObject("BtnEnt.Size")));
			this.BtnEnt.TabIndex = ((int)(resources.GetObject("BtnEnt.TabIndex")));
			this.BtnEnt.Text = resources.GetString("BtnEnt.Text");
			this.BtnEnt.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("BtnEnt.TextAlign")));
			this.BtnEnt.Visible = ((bool)(resources.GetObject("BtnEnt.Visible")));
			this.BtnEnt.Click += new System.EventHandler(this.BtnEnt_Click);
			// 
			// Btn0
			// 
			this.Btn0.AccessibleDescription = resources.GetString("Btn0.AccessibleDescription");
			this.Btn0.AccessibleName = resources.GetString("Btn0.AccessibleName");
			this.Btn0.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("Btn0.Anchor")));
			this.Btn0.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("Btn0.BackgroundImage")));
			this.Btn0.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("Btn0.Dock")));
			this.Btn0.Enabled = ((bool)(resources.GetObject("Btn0.Enabled")));
			this.Btn0.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("Btn0.FlatStyle")));
			this.Btn0.Font = ((System.Drawing.Font)(resources.GetObject("Btn0.Font")));
			this.Btn0.Image = ((System.Drawing.Image)(resources.GetObject("Btn0.Image")));
			this.Btn0.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("Btn0.ImageAlign")));
			this.Btn0.ImageIndex = ((int)(resources.GetObject("Btn0.ImageIndex")));
			this.Btn0.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("Btn0.ImeMode")));
			this.Btn0.Location = ((System.Drawing.Point)(resources.GetObject("Btn0.Location")));
			this.Btn0.Name = "Btn0";
			this.Btn0.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("Btn0.RightToLeft")));
			this.Btn0.Size = ((System.Drawing.Size)(resources.GetObject("Btn0.Size")));
			this.Btn0.TabIndex = ((int)(resources.GetObject("Btn0.TabIndex")));
			this.Btn0.Text = resources.GetString("Btn0.Text");
			this.Btn0.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("Btn0.TextAlign")));
			this.Btn0.Visible = ((bool)(resources.GetObject("Btn0.Visible")));
			this.Btn0.Click += new System.EventHandler(this.Btn0_Click);
			// 
			// Btn3
			// 
			this.Btn3.AccessibleDescription = resources.GetString("Btn3.AccessibleDescription");
			this.Btn3.AccessibleName = resources.GetString("Btn3.AccessibleName");
			this.Btn3.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("Btn3.Anchor")));
			this.Btn3.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("Btn3.BackgroundImage")));
			this.Btn3.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("Btn3.Dock")));
			this.Btn3.Enabled = ((bool)(resources.GetObject("Btn3.Enabled")));
			this.Btn3.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("Btn3.FlatStyle")));
			this.Btn3.Font = ((System.Drawing.Font)(resources.GetObject("Btn3.Font")));
			this.Btn3.Image = ((System.Drawing.Image)(resources.GetObject("Btn3.Image")));
			this.Btn3.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("Btn3.ImageAlign")));
			this.Btn3.ImageIndex = ((int)(resources.GetObject("Btn3.ImageIndex")));
			this.Btn3.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("Btn3.ImeMode")));
			this.Btn3.Location = ((System.Drawing.Point)(resources.GetObject("Btn3.Location")));
			this.Btn3.Name = "Btn3";
			this.Btn3.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("Btn3.RightToLeft")));
			this.Btn3.Size = ((System.Drawing.Size)(resources.GetObject("Btn3.Size")));
			this.Btn3.TabIndex = ((int)(resources.GetObject("Btn3.TabIndex")));
			this.Btn3.Text = resources.GetString("Btn3.Text");
			this.Btn3.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("Btn3.TextAlign")));
			this.Btn3.Visible = ((bool)(resources.GetObject("Btn3.Visible")));
			this.Btn3.Click += new System.EventHandler(this.Btn3_Click);
			// 
			// Btn2
			// 
			this.Btn2.AccessibleDescription = resources.GetString("Btn2.AccessibleDescription");
			this.Btn2.AccessibleName = resources.GetString("Btn2.AccessibleName");
			this.Btn2.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("Btn2.Anchor")));
			this.Btn2.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("Btn2.BackgroundImage")));
			this.Btn2.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("Btn2.Dock")));
			this.Btn2.Enabled = ((bool)(resources.GetObject("Btn2.Enabled")));
			this.Btn2.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("Btn2.FlatStyle")));
			this.Btn2.Font = ((System.Drawing.Font)(resources.GetObject("Btn2.Font")));
			this.Btn2.Image = ((System.Drawing.Image)(resources.GetObject("Btn2.Image")));
			this.Btn2.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("Btn2.ImageAlign")));
			this.Btn2.ImageIndex = ((int)(resources.GetObject("Btn2.ImageIndex")));
			this.Btn2.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("Btn2.ImeMode")));
			this.Btn2.Location = ((System.Drawing.Point)(resources.GetObject("Btn2.Location")));
			this.Btn2.Name = "Btn2";
			this.Btn2.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("Btn2.RightToLeft")));
			this.Btn2.Size = ((System.Drawing.Size)(resources.GetObject("Btn2.Size")));
			this.Btn2.TabIndex = ((int)(resources.GetObject("Btn2.TabIndex")));
			this.Btn2.Text = resources.GetString("Btn2.Text");
			this.Btn2.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("Btn2.TextAlign")));
			this.Btn2.Visible = ((bool)(resources.GetObject("Btn2.Visible")));
			this.Btn2.Click += new System.EventHandler(this.Btn2_Click);
			// 
			// Btn1
			// 
			this.Btn1.AccessibleDescription = resources.GetString("Btn1.AccessibleDescription");
			this.Btn1.AccessibleName = resources.GetString("Btn1.AccessibleName");
			this.Btn1.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("Btn1.Anchor")));
			this.Btn1.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("Btn1.BackgroundImage")));
			this.Btn1.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("Btn1.Dock")));
			this.Btn1.Enabled = ((bool)(resources.GetObject("Btn1.Enabled")));
			this.Btn1.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("Btn1.FlatStyle")));
			this.Btn1.Font = ((System.Drawing.Font)(resources.GetObject("Btn1.Font")));
			this.Btn1.Image = ((System.Drawing.Image)(resources.GetObject("Btn1.Image")));
			this.Btn1.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("Btn1.ImageAlign")));
			this.Btn1.ImageIndex = ((int)(resources.GetObject("Btn1.ImageIndex")));
			this.Btn1.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("Btn1.ImeMode")));
			this.Btn1.Location = ((System.Drawing.Point)(resources.GetObject("Btn1.Location")));
			this.Btn1.Name = "Btn1";
			this.Btn1.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("Btn1.RightToLeft")));
			this.Btn1.Size = ((System.Drawing.Size)(resources.GetObject("Btn1.Size")));
			this.Btn1.TabIndex = ((int)(resources.GetObject("Btn1.TabIndex")));
			this.Btn1.Text = resources.GetString("Btn1.Text");
			this.Btn1.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("Btn1.TextAlign")));
			this.Btn1.Visible = ((bool)(resources.GetObject("Btn1.Visible")));
			this.Btn1.Click += new System.EventHandler(this.Btn1_Click);
			// 
			// BtnDot
			// 
			this.BtnDot.AccessibleDescription = resources.GetString("BtnDot.AccessibleDescription");
			this.BtnDot.AccessibleName = resources.GetString("BtnDot.AccessibleName");
			this.BtnDot.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("BtnDot.Anchor")));
			this.BtnDot.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("BtnDot.BackgroundImage")));
			this.BtnDot.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("BtnDot.Dock")));
			this.BtnDot.Enabled = ((bool)(resources.GetObject("BtnDot.Enabled")));
			this.BtnDot.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("BtnDot.FlatStyle")));
			this.BtnDot.Font = ((System.Drawing.Font)(resources.GetObject("BtnDot.Font")));
			this.BtnDot.Image = ((System.Drawing.Image)(resources.GetObject("BtnDot.Image")));
			this.BtnDot.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("BtnDot.ImageAlign")));
			this.BtnDot.ImageIndex = ((int)(resources.GetObject("BtnDot.ImageIndex")));
			this.BtnDot.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("BtnDot.ImeMode")));
			this.BtnDot.Location = ((System.Drawing.Point)(resources.GetObject("BtnDot.Location")));
			this.BtnDot.Name = "BtnDot";
			this.BtnDot.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("BtnDot.RightToLeft")));
			this.BtnDot.Size = ((System.Drawing.Size)(resources.GetObject("BtnDot.Size")));
			this.BtnDot.TabIndex = ((int)(resources.GetObject("BtnDot.TabIndex")));
			this.BtnDot.Text = resources.GetString("BtnDot.Text");
			this.BtnDot.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("BtnDot.TextAlign")));
			this.BtnDot.Visible = ((bool)(resources.GetObject("BtnDot.Visible")));
			this.BtnDot.Click += new System.EventHandler(this.BtnDot_Click);
			// 
			// EditDBNum
			// 
			this.EditDBNum.AccessibleDescription = resources.GetString("EditDBNum.AccessibleDescription");
			this.EditDBNum.AccessibleName = resources.GetString("EditDBNum.AccessibleName");
			this.EditDBNum.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("EditDBNum.Anchor")));
			this.EditDBNum.AutoSize = ((bool)(resources.GetObject("EditDBNum.AutoSize")));
			this.EditDBNum.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("EditDBNum.BackgroundImage")));
			this.EditDBNum.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("EditDBNum.Dock")));
			this.EditDBNum.Enabled = ((bool)(resources.GetObject("EditDBNum.Enabled")));
			this.EditDBNum.Font = ((System.Drawing.Font)(resources.GetObject("EditDBNum.Font")));
			this.EditDBNum.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("EditDBNum.ImeMode")));
			this.EditDBNum.Location = ((System.Drawing.Point)(resources.GetObject("EditDBNum.Location")));
			this.EditDBNum.MaxLength = ((int)(resources.GetObject("EditDBNum.MaxLength")));
			this.EditDBNum.Multiline = ((bool)(resources.GetObject("EditDBNum.Multiline")));
			this.EditDBNum.Name = "EditDBNum";
			this.EditDBNum.PasswordChar = ((char)(resources.GetObject("EditDBNum.PasswordChar")));
			this.EditDBNum.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("EditDBNum.RightToLeft")));
			this.EditDBNum.ScrollBars = ((System.Windows.Forms.ScrollBars)(resources.GetObject("EditDBNum.ScrollBars")));
			this.EditDBNum.Size = ((System.Drawing.Size)(resources.GetObject("EditDBNum.Size")));
			this.EditDBNum.TabIndex = ((int)(resources.GetObject("EditDBNum.TabIndex")));
			this.EditDBNum.Text = resources.GetString("EditDBNum.Text");
			this.EditDBNum.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("EditDBNum.TextAlign")));
			this.EditDBNum.Visible = ((bool)(resources.GetObject("EditDBNum.Visible")));
			this.EditDBNum.WordWrap = ((bool)(resources.GetObject("EditDBNum.WordWrap")));
			this.EditDBNum.Enter += new System.EventHandler(this.EditDBNum_Enter);
			// 
			// DeviceControl
			// 
			this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
			this.AccessibleName = resources.GetString("$this.AccessibleName");
			this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
			this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
			this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
			this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
			this.Controls.Add(this.EditDBNum);
			this.Controls.Add(this.BtnDot);
			this.Controls.Add(this.BtnEnt);
			this.Controls.Add(this.Btn0);
			this.Controls.Add(this.Btn3);
			this.Controls.Add(this.Btn2);
			this.Controls.Add(this.Btn1);
			this.Controls.Add(this.Btn6);
			this.Controls.Add(this.Btn5);
			this.Controls.Add(this.Btn4);
			this.Controls.Add(this.Btn9);
			this.Controls.Add(this.Btn8);
			this.Controls.Add(this.Btn7);
			this.Controls.Add(this.BtnClr);
			this.Controls.Add(this.BtnF);
			this.Controls.Add(this.BtnE);
			this.Controls.Add(this.BtnD);
			this.Controls.Add(this.BtnC);
			this.Controls.Add(this.BtnB);
			this.Controls.Add(this.BtnA);
			this.Controls.Add(this.BtnBack);
			this.Controls.Add(this.EditAddress);
			this.Controls.Add(this.ComboDeviceType);
			this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
			this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
			this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
			this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
			this.Name = "DeviceControl";
			this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
			this.Size = ((System.Drawing.Size)(resources.GetObject("$this.Size")));
			this.Load += new System.EventHandler(this.DeviceControl_Load);
			this.ResumeLayout(false);

		}
		#endregion

		#endregion


		#region 覆盖基础方法
		/// <summary>
		/// Wired to Load in InitializeComponent; it does nothing.
		/// </summary>
		private void DeviceControl_Load( object sender, System.EventArgs e)
		{
		}
		
		/// <summary>
		/// Checks run in order and stop at the first failure, which selects and focuses the
		/// offending control and beeps: a type must be chosen; a DB type needs a non-empty DB
		/// number; the address must be non-empty and UpdateData(true) must return 0.
		/// </summary>
		private void BtnEnt_Click(object sender, System.EventArgs e)
		{
			// 必须判断类型为"DB"的时候，DB块数编程框里面要有数据，否则会触发异常。
			if (ComboDeviceType.SelectedIndex == -1)
			{
				ComboDeviceType.SelectAll(); //该框实现将编程框中的内容全部选中的功能
				ComboDeviceType.Focus();
				MessageBeep(0); // 让系统发出声音提示用户
				
				return;
			}
			if ((ComboDeviceType.Text == "DB")&&(EditDBNum.Text.Length <= 0))
			{
				EditDBNum.SelectAll(); //该框实现将编程框中的内容全部选中的功能
				EditDBNum.Focus();
				MessageBeep(0); // 让系统发出声音提示用户

				return;
			}
			// On a failed address check with type DB, the DB number is range-checked first so that
			// a bad DB number gets focus ahead of the address box.
			if ((EditAddress.Text.Length <= 0) || (UpdateData(true) != 0))
			{
				if (ComboDeviceType.Text=="DB")
				{
					UInt16 nDBNum;
					
					try
					{
						// Convert.ToUInt16 throws on text that is not a number or is above 65535;
						// the catch turns that into 0 so it fails the range check below.
						nDBNum = Convert.ToUInt16(EditDBNum.Text);
					}
					catch(System.Exception)
					{
						nDBNum = 0;
					}
					// Accepts 1 to 255. For example "300" parses but is rejected, and "0" is
					// rejected.
					if ((nDBNum < 1) || (nDBNum > 255))
					{
						EditDBNum.SelectAll(); //该框实现将编程框中的内容全部选中的功能
						EditDBNum.Focus();
						MessageBeep(0); // 让系统发出声音提示用户
					
						return;
					}
				}
	
				EditAddress.SelectAll(); //该框实现将编程框中的内容全部选中的功能
				EditAddress.Focus();
				MessageBeep(0); // 让系统发出声音提示用户
				return;
			}

			// Reached only when every check above has passed.
			PerformClosed(this, new EventArgs());
		}

		/// <summary>
		/// Each digit button passes its single character to AddAddressString, which edits whichever
		/// box is currently the keypad target.
		/// </summary>
		private void Btn0_Click(object sender, System.EventArgs e)
		{
			AddAddressString("0");
		}

		private void Btn1_Click(object sender, System.EventArgs e)
		{
			AddAddressString("1");
		}

		private void Btn2_Click(object sender, System.EventArgs e)
		{
			AddAddressString("2");
		}

		private void Btn3_Click(object sender, System.EventArgs e)
		{
			AddAddressString("3");
		}

		private void Btn4_Click(object sender, System.EventArgs e)
		{
			AddAddressString("4");
		}

		private void Btn5_Click(object sender, System.EventArgs e)
		{
			AddAddressString("5");
		}

		private void Btn6_Click(object sender, System.EventArgs e)
		{
			AddAddressString("6");
		}

		private void Btn7_Click(object sender, System.EventArgs e)
		{
			AddAddressString("7");
		}

		private void Btn8_Click(object sender, System.EventArgs e)
		{
			AddAddressString("8");
		}

		private void Btn9_Click(object sender, System.EventArgs e)
		{
			AddAddressString("9");
		}
		
		/// <summary>
		/// The dot separates byte and bit in bit addresses. ControlInitialize shows this button
		/// only for the guibitdevice group.
		/// </summary>
		private void BtnDot_Click(object sender, System.EventArgs e)
		{
			AddAddressString(".");
		}

		/// <summary>
		/// The hex buttons A to F also go through AddAddressString. ControlInitialize hides them
		/// via ShowHexButtons(false).
		/// </summary>
		private void BtnA_Click(object sender, System.EventArgs e)
		{
			AddAddressString("A");
		}

		private void BtnB_Click(object sender, System.EventArgs e)
		{
			AddAddressString("B");
		}

		private void BtnC_Click(object sender, System.EventArgs e)
		{
			AddAddressString("C");
		}

		private void BtnD_Click(object sender, System.EventArgs e)
		{
			AddAddressString("D");
		}

		private void BtnE_Click(object sender, System.EventArgs e)
		{
			AddAddressString("E");
		}

		private void BtnF_Click(object sender, System.EventArgs e)
		{
			AddAddressString("F");
		}
		
		/// <summary>
		/// Deletes the selection, or the single character before the caret, in the box chosen by
		/// bIsEditDBGetsInput.
		/// </summary>
		private void BtnBack_Click(object sender, System.EventArgs e)
		{
			TextBox	EditText = null;
			string	strText;
			
			if (bIsEditDBGetsInput == false)
			{
				EditText = (TextBox)ControlGet("EditAddress");
			}
			else
			{
				EditText = (TextBox)ControlGet("EditDBNum");
			}
			
			int nIndex = EditText.SelectionStart;
			int nLength = EditText.SelectionLength;
			strText = EditText.Text.ToString();
			// With the caret at the start and nothing selected there is nothing to delete, so the
			// box is only refocused.
			if ((nLength == 0) && (nIndex == 0))
			{
				EditText.Select(0,0);
				EditText.Focus();
				
				return ;
			}

			// With no selection, one character left of the caret is removed. For example, "123"
			// with the caret at 3 gives index 2 and length 1, so the text becomes "12" with the
			// caret at 2.
			if (nLength <= 0)
			{
				nLength = 1;
				nIndex--;
			}
			
			strText = strText.Remove(nIndex,nLength);
			
			EditText.Text = strText;
			// Leaves the caret where the deleted text began. Focus is returned because clicking
			// the button moved it away.
			EditText.Select(nIndex,0);
			EditText.Focus();
			
		}

		/// <summary>
		/// Clears only the box that is the current keypad target.
		/// </summary>
		private void BtnClr_Click(object sender, System.EventArgs e)
		{
			if (bIsEditDBGetsInput == false)
			{
				EditAddress.Text = "";
				EditAddress.Focus();
			}
			else
			{
				EditDBNum.Text = "";
				EditDBNum.Focus();
			}
		}

		/// <summary>
		/// Replaces the selection with strAdd, or inserts it at the caret when nothing is selected.
		/// For example, "100" with "00" selected and "7" pressed gives "17" with the caret at 2.
		/// Refocusing the box fires its Enter handler, which keeps bIsEditDBGetsInput pointing at
		/// the same box.
		/// </summary>
		private void AddAddressString(string strAdd)
		{
			TextBox	EditText = null;
			
			if (bIsEditDBGetsInput == false)
			{
				EditText = (TextBox)ControlGet("EditAddress");
			}
			else
			{
				EditText = (TextBox)ControlGet("EditDBNum");
			}
			int nIndex = EditText.SelectionStart;
			int nLength = EditText.SelectionLength;
			
			string strText = EditText.Text.ToString();
			
			if (nLength > 0)
			{
				strText = strText.Remove(nIndex,nLength);
			}
			
			strText = strText.Insert(nIndex,strAdd);
			EditText.Text = strText;
			EditText.Select(nIndex + strAdd.Length,0);
			EditText.Focus();
		}

		public override string Group 
		{
			get { return base.Group; }
			set 
			{ 
				// The combo and m_Tbl are filled before base.Group changes. The model is read from
				// m_api["dev,model"] as a decimal string.
				ControlInitialize(value,Convert.ToUInt16((string)m_api["dev,model"],10),(string)m_api["dev,address"]);
				base.Group = value; 
			}
		}

		public virtual void ControlInitialize(string strGroup,UInt16 usModel,string strAddress)
		{
			// Example: model 7 is odd, so the German letters E, A, Z (and EW, AW) are used.
			IsEnglishLanguage = ((usModel == 0) || (usModel == 2) || (usModel == 4) || (usModel == 6) || (usModel == 8) || (usModel == 10));
			
			BtnDot.Visible = false;
			
			ShowHexButtons(false);
			
			// Models 4, 5, 8 and 9 use a V area with code 1 instead of DB with code 0. Models 8
			// and 9 also leave T and C out of the word group.
			if ((usModel == 4) || (usModel == 5) || (usModel == 8) || (usModel == 9))
			{
				if (strGroup == "guidsystemdevice")
				{
					ComboDeviceType.Items.Add("VW");
					m_Tbl[1] = "VW";
					return;
				}
				else if (strGroup == "guibitdevice")
				{
					ComboDeviceType.Items.Add("V");
					ComboDeviceType.Items.Add(IsEnglishLanguage ? "I" : "E");
					ComboDeviceType.Items.Add(IsEnglishLanguage ? "Q" : "A");
					ComboDeviceType.Items.Add("M");
					
					m_Tbl[1] = "V";
					m_Tbl[0x80] = IsEnglishLanguage ? "I" : "E";
					m_Tbl[0x81] = IsEnglishLanguage ? "Q" : "A";
					m_Tbl[0x82] = "M";
					
					BtnDot.Visible = true;
				}
				else if (strGroup == "guiworddevice")
				{
					ComboDeviceType.Items.Add("VW");
					ComboDeviceType.Items.Add(IsEnglishLanguage ? "IW" : "EW");
					ComboDeviceType.Items.Add(IsEnglishLanguage ? "QW" : "AW");
					ComboDeviceType.Items.Add("MW");
					
				    if ((usModel != 8) && (usModel != 9))
					{
						ComboDeviceType.Items.Add("T");
						ComboDeviceType.Items.Add(IsEnglishLanguage ? "C" : "Z");
					}

					m_Tbl[1] = "VW";
					m_Tbl[0x80] = IsEnglishLanguage ? "IW" : "EW";
					m_Tbl[0x81] = IsEnglishLanguage ? "QW" : "AW";
					m_Tbl[0x82] = "MW";
					
					if ((usModel != 8) &&  (usModel != 9))
					{
						m_Tbl[0x60] = "T";
						m_Tbl[0x61] = IsEnglishLanguage ? "C" : "Z";
					}	
				} 
				
				return;
			}
			else if ((usModel == 6) || (usModel == 7))
			{
				// Models 6 and 7 offer DB (code 0) alongside the input, output and M areas. The
				// system group gets DB alone and returns before the dot button is shown.
				if (strGroup == "guidsystemdevice")
				{
					ComboDeviceType.Items.Add("DB");
					m_Tbl[0] = "DB";
					return;
				}
				else if (strGroup == "guibitdevice")
				{
					ComboDeviceType.Items.Add("DB");
					ComboDeviceType.Items.Add(IsEnglishLanguage ? "I" : "E");
					ComboDeviceType.Items.Add(IsEnglishLanguage ? "Q" : "A");
					ComboDeviceType.Items.Add("M");
					
					m_Tbl[0] = "DB";
					m_Tbl[0x80] = IsEnglishLanguage ? "I" : "E";
					m_Tbl[0x81] = IsEnglishLanguage ? "Q" : "A";
					m_Tbl[0x82] = "M";
					
					BtnDot.Visible = true;
				}
				else if (strGroup == "guiworddevice")
				{
					ComboDeviceType.Items.Add("DB");
					ComboDeviceType.Items.Add(IsEnglishLanguage ? "IW" : "EW");
					ComboDeviceType.Items.Add(IsEnglishLanguage ? "QW" : "AW");
					ComboDeviceType.Items.Add("MW");
					
					m_Tbl[0] = "DB";
					m_Tbl[0x80] = IsEnglishLanguage ? "IW" : "EW";
					m_Tbl[0x81] = IsEnglishLanguage ? "QW" : "AW";
					m_Tbl[0x82] = "MW";
				} 
				
				return;
			}
			else if ((usModel == 10) || (usModel == 11))
			{
				// Models 10 and 11 add extra areas. Note that codes 0x04 and 0x06 mean SM/S in the
				// bit group but SMW/SW in the word group, since only one group fills the table at
				// a time.
				if (strGroup == "guidsystemdevice")
				{
					ComboDeviceType.Items.Add("VW");
					m_Tbl[1] = "VW";
				
					return;
				}
				else if (strGroup == "guibitdevice")
				{
					ComboDeviceType.Items.Add("V");
					ComboDeviceType.Items.Add(IsEnglishLanguage ? "I" : "E");
					ComboDeviceType.Items.Add(IsEnglishLanguage ? "Q" : "A");
					ComboDeviceType.Items.Add("M");
					ComboDeviceType.Items.Add("SM");
					ComboDeviceType.Items.Add("S");
					
					m_Tbl[1] = "V";
					m_Tbl[0x80] = IsEnglishLanguage ? "I" : "E";
					m_Tbl[0x81] = IsEnglishLanguage ? "Q" : "A";
					m_Tbl[0x82] = "M";
					m_Tbl[0x04] = "SM";
					m_Tbl[0x06] = "S";
					BtnDot.Visible = true;
				}
				else if (strGroup == "guiworddevice")
				{
					ComboDeviceType.Items.Add("VW");
					ComboDeviceType.Items.Add(IsEnglishLanguage ? "IW" : "EW");
					ComboDeviceType.Items.Add(IsEnglishLanguage ? "QW" : "AW");
					ComboDeviceType.Items.Add("MW");
					ComboDeviceType.Items.Add("T");
					ComboDeviceType.Items.Add(IsEnglishLanguage ? "C" : "Z");
					ComboDeviceType.Items.Add(IsEnglishLanguage ? "AIW" : "AEW");
					ComboDeviceType.Items.Add(IsEnglishLanguage ? "AQW" : "AAW");
					ComboDeviceType.Items.Add("SMW");
					ComboDeviceType.Items.Add("HC");
					ComboDeviceType.Items.Add("SW");
					
					m_Tbl[1] = "VW";
					m_Tbl[0x80] = IsEnglishLanguage ? "IW" : "EW";
					m_Tbl[0x81] = IsEnglishLanguage ? "QW" : "AW";
					m_Tbl[0x82] = "MW";
					m_Tbl[0x60] = "T";
					m_Tbl[0x61] = IsEnglishLanguage ? "C" : "Z";
					m_Tbl[0x02] = IsEnglishLanguage ? "AIW" : "AEW";
					m_Tbl[0x03] = IsEnglishLanguage ? "AQW" : "AAW";
					m_Tbl[0x04] = "SMW";
					m_Tbl[0x05] = "HC";
					m_Tbl[0x06] = "SW";
				}
				
				return;
			}
			
		
			// Any other model gets the DB layout of models 6 and 7, with T and C added to the word
			// group.
			if (strGroup == "guidsystemdevice")
			{
				ComboDeviceType.Items.Add("DB");
				m_Tbl[0] = "DB";
				return;
			}
			else if (strGroup == "guibitdevice")
			{
				ComboDeviceType.Items.Add("DB");
				ComboDeviceType.Items.Add(IsEnglishLanguage ? "I" : "E");
				ComboDeviceType.Items.Add(IsEnglishLanguage ? "Q" : "A");
				ComboDeviceType.Items.Add("M");
				
				m_Tbl[0] = "DB";
				m_Tbl[0x80] = IsEnglishLanguage ? "I" : "E";
				m_Tbl[0x81] = IsEnglishLanguage ? "Q" : "A";
				m_Tbl[0x82] = "M";
				
				BtnDot.Visible = true;
			}
			else if (strGroup == "guiworddevice")
			{
				ComboDeviceType.Items.Add("DB");
				ComboDeviceType.Items.Add(IsEnglishLanguage ? "IW" : "EW");
				ComboDeviceType.Items.Add(IsEnglishLanguage ? "QW" : "AW");
				ComboDeviceType.Items.Add("MW");
				ComboDeviceType.Items.Add("T");
				ComboDeviceType.Items.Add(IsEnglishLanguage ? "C" : "Z");
				
				m_Tbl[0] = "DB";
				m_Tbl[0x80] = IsEnglishLanguage ? "IW" : "EW";
				m_Tbl[0x81] = IsEnglishLanguage ? "QW" : "AW";
				m_Tbl[0x82] = "MW";
				m_Tbl[0x60] = "T";
				m_Tbl[0x61] = IsEnglishLanguage ? "C" : "Z";
			}
		}
		
		/// <summary>
		/// bSave true builds an address from the controls and stores it; bSave false loads the
		/// stored address into the controls. It returns 0 on success and UInt32.MaxValue on
		/// failure.
		/// </summary>
		public override uint DoDataExchange(bool bSave)
		{			
			string	strAddress;
			bool	bBitAddress;
			byte[]	data=null;
			
			if (m_Tbl.Count == 0)
			{
				return System.UInt32.MaxValue;
			}

			ushort usModel = Convert.ToUInt16(m_api["dev,model"]);
			
			if (bSave == true)
			{
				bBitAddress = false;
				
				if (Group == "guibitdevice")
				{
					bBitAddress = true; 
				}
				
				// A DB address is built as "DB" + number + ".DBX" (bit) or ".DBW" (word) + offset.
				// For example, DB 3 with bit address "10.2" gives "DB3.DBX10.2"; any other type is
				// its prefix plus the address, as "MW" + "20" gives "MW20".
				if (ComboDeviceType.Text == "DB")
				{
					if (bBitAddress == true)
					{
						strAddress = ComboDeviceType.Text + EditDBNum.Text + ".DBX" + EditAddress.Text;
					}
					else
					{
						strAddress = ComboDeviceType.Text + EditDBNum.Text + ".DBW" + EditAddress.Text;
					}
				}
				else
				{
					strAddress = ComboDeviceType.Text + EditAddress.Text;	
				}
				
				// Both conversions must return 0. The round trip writes the normalized form of the
				// text back into m_api.
				if ((m_api.StringToDeviceItem(usModel,strAddress,ref data,bBitAddress) == 0) && 
					(m_api.DeviceItemToString(usModel,data,ref strAddress,bBitAddress) == 0))
				{
					m_api["dev,address"] = strAddress;
					return 0;
				}
			}
			else
			{
				strAddress = (string)m_api["dev,address"];
				bBitAddress = false;
				
				if (Group == "guibitdevice")
				{
					bBitAddress = true; 
				}

				if (m_api.StringToDeviceItem(usModel,strAddress,ref data,bBitAddress) == 0)
				{
					m_api.DeviceItemToString(usModel,data,ref strAddress,bBitAddress);
					// The area code is little-endian in bytes 2 and 3. For example, data[2] = 0x82
					// and data[3] = 0 give 0x82, which looks up "M" or "MW".
					ushort index = (ushort)data[2];
					index |= (ushort)(data[3] << 8);
					string strType = (string)m_Tbl[(int)index];
				
					// An area code not registered for this model and group yields null here, and
					// loading falls through to the default address below.
					if ((strType != null) && (strType != ""))
					{
						ComboDeviceType.Text = strType;
						
						int nIndex=0;
						string strDBN;

						if (strType == "DB")
						{
							// Text after "DB" and before ".DB" is the DB number; nIndex + 4 skips
							// ".DBX" or ".DBW". For example, "DB3.DBW20" yields "3" and "20".
							strDBN = strAddress.Substring(strType.Length);
							nIndex = strDBN.IndexOf(".DB");
							EditDBNum.Text = strDBN.Substring(0,nIndex);
							EditAddress.Text = strDBN.Substring(nIndex+4);
						}
						else
						{
							EditDBNum.Text = "";
							EditAddress.Text = strAddress.Substring(strType.Length);
						}
						return 0;
					}
				}
				
				// 在这种情况下取S7-200时间块是没有意义，通过为变量起名获取变量，或者非法的地址进行的转换将不会成功。所以为DB
				// 块的取得直接给DB1块的，但是地址要重新计算。	

				byte attribute;
				// Attribute 0, 1 or 2 selects the default address kind for the system, bit or word
				// group.
				if (Group == "guidsystemdevice")
				{
					attribute = 0;
				}
				else if (Group == "guibitdevice")
				{
					attribute = 1;
				}
				else
				{
					attribute = 2;
				}
				
				m_api.GetDefaultAddress(usModel,attribute,ref data);
				m_api.DeviceItemToString(usModel,data,ref strAddress,bBitAddress);
				
				m_api["dev,address"] = strAddress;
				// Stores the default address and runs the load again so the controls show it.
				return DoDataExchange(bSave);
			}
			
			// Reached only when saving fails to parse or format the built address.
			return System.UInt32.MaxValue;
		}
		
		#endregion

		/// <summary>
		/// While the DB box is enabled, its text is kept in Tag. It is then enabled only for type
		/// DB and either gets its saved text back or is emptied, and the keypad target follows its
		/// enabled state.
		/// </summary>
		private void DeviceControl_Changed(object sender, System.EventArgs e)
		{
			if (EditDBNum.Enabled == true)
			{
				EditDBNum.Tag = EditDBNum.Text;
			}
			
			EditDBNum.Enabled = (ComboDeviceType.Text == "DB");
			EditDBNum.Text =  EditDBNum.Enabled ? EditDBNum.Tag.ToString() : "";
			
			bIsEditDBGetsInput = EditDBNum.Enabled;
		}

		private void ShowHexButtons(bool Show)
		{
			BtnA.Visible = Show;
			BtnB.Visible = Show;
			BtnC.Visible = Show;
			BtnD.Visible = Show;
			BtnE.Visible = Show;
			BtnF.Visible = Show;
		}

		/// <summary>
		/// Focusing a box, by the user or by a Focus() call above, makes it the keypad target.
		/// </summary>
		private void EditDBNum_Enter(object sender, System.EventArgs e)
		{
			bIsEditDBGetsInput = true;
		}

		private void EditAddress_Enter(object sender, System.EventArgs e)
		{
			bIsEditDBGetsInput = false;
		}
	}
}
