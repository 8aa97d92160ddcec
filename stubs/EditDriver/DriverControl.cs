// Stand-in for the host editor's driver SDK: the setting panel base with its data exchange,
// summary and default flows, the IP address field and the host's LAN port panel. Plain behaviour only.
using System;
using System.Collections;
using System.Text;
using System.Windows.Forms;

namespace BradeVel.BaseClasses.EditDriver
{
	public interface IDriverControl
	{
		string Group { get; set; }
		uint DoDataExchange(bool bSave);
		object GetSummary();
		event EventHandler Closed;
	}

	/// <summary>An IP address field.</summary>
	public class IPControl : TextBox
	{
	}

	/// <summary>
	/// A setting panel. The host sets TagManager, DriverAPIs and then Group, loads the panel with
	/// DoDataExchange(false) and saves it with DoDataExchange(true).
	/// </summary>
	public class DriverControl : UserControl, IDriverControl
	{
		protected DriverAPIs m_api;
		/// <summary>Title of each exchanged key, for the summary.</summary>
		protected Hashtable m_TitleTbl = new Hashtable();
		/// <summary>True while the panel is loaded only to make its summary.</summary>
		protected bool m_IsSummary;
		private string _Group;
		private readonly StringBuilder _Summary = new StringBuilder();

		public event EventHandler Closed;

		public TagManager TagManager { get; set; }

		public DriverAPIs DriverAPIs
		{
			get { return m_api; }
			set { m_api = value; }
		}

		/// <summary>Setting the group last, the host opens each list on its first entry.</summary>
		public virtual string Group
		{
			get { return _Group; }
			set
			{
				_Group = value;
				SelectFirstItems(this);
			}
		}

		private static void SelectFirstItems(Control parent)
		{
			foreach (Control control in parent.Controls)
			{
				if (control is ComboBox combo && combo.SelectedIndex == -1 && combo.Items.Count > 0)
					combo.SelectedIndex = 0;
				SelectFirstItems(control);
			}
		}

		public virtual uint DoDataExchange(bool bSave)
		{
			return 0;
		}

		public uint UpdateData(bool bSave)
		{
			return DoDataExchange(bSave);
		}

		/// <summary>Exchanges a control's text (a spin's value) with a key; a missing key loads its default.</summary>
		protected void DDX_Text(bool bSave, Control control, string Key)
		{
			NumericUpDown spin = control as NumericUpDown;
			if (bSave)
			{
				m_api[Key] = spin != null ? ShownValue(spin).ToString() : control.Text;
				return;
			}
			string value = LoadValue(Key);
			if (value != null)
			{
				if (spin != null)
					spin.Value = Convert.ToDecimal(value);
				else
					control.Text = value;
			}
			if (m_IsSummary && control.Visible)
				AddSummary(Key, spin != null ? spin.Value.ToString() : control.Text);
		}

		/// <summary>What a spin shows, kept within its range as the spin keeps it; Mono's spin may not have taken a typed number into Value yet.</summary>
		private static decimal ShownValue(NumericUpDown spin)
		{
			return decimal.TryParse(spin.Text, out decimal shown) ? Math.Max(spin.Minimum, Math.Min(spin.Maximum, shown)) : spin.Value;
		}

		/// <summary>Exchanges a list's selection with a key; Values holds the stored value of each entry.</summary>
		protected void DDX_Combo(bool bSave, ComboBox combo, string Key, string[] Values)
		{
			if (bSave)
			{
				if (combo.SelectedIndex >= 0 && combo.SelectedIndex < Values.Length)
					m_api[Key] = Values[combo.SelectedIndex];
				return;
			}
			int index = Array.IndexOf(Values, LoadValue(Key));
			if (index >= 0 && index < combo.Items.Count)
				combo.SelectedIndex = index;
			if (m_IsSummary && combo.Visible)
				AddSummary(Key, combo.Text);
		}

		private string LoadValue(string Key)
		{
			object value = m_api[Key];
			if (value != null)
				return Convert.ToString(value);
			m_api.GetDefaultProperty(Key, out string text);
			return text;
		}

		/// <summary>Adds a line "title: value" to the summary, the title taken from m_TitleTbl.</summary>
		protected void AddSummary(string Key, string Value)
		{
			_Summary.AppendFormat("{0}: {1}", m_TitleTbl[Key] ?? Key, Value).AppendLine();
		}

		/// <summary>Loads the panel in summary mode and returns the lines it added.</summary>
		public object GetSummary()
		{
			_Summary.Length = 0;
			m_IsSummary = true;
			try
			{
				DoDataExchange(false);
			}
			finally
			{
				m_IsSummary = false;
			}
			return _Summary.ToString();
		}

		/// <summary>Puts each titled key back to its default and, when asked, reloads the panel.</summary>
		protected uint SetDefaultValue(bool bReload)
		{
			foreach (string key in new ArrayList(m_TitleTbl.Keys))
			{
				if (m_api.GetDefaultProperty(key, out string value) == 0)
					m_api[key] = value;
			}
			return bReload ? DoDataExchange(false) : 0;
		}

		protected Control ControlGet(string Name)
		{
			Control[] found = Controls.Find(Name, true);
			return found.Length > 0 ? found[0] : null;
		}

		/// <summary>Tells the host the panel is done.</summary>
		protected void PerformClosed(object sender, EventArgs e)
		{
			Closed?.Invoke(sender, e);
		}

		public virtual bool NeedObtainAddressName()
		{
			return false;
		}

		public virtual uint NotifyUsingAddressName(string plcName, AddressInformation[] informations)
		{
			return 0;
		}
	}
}

namespace BradeVel.BaseClasses.EditDriver.GUIs
{
	/// <summary>The host's LAN port panel: the local port, the timeout and the retry count.</summary>
	public class PortLANControl : DriverControl
	{
		private readonly NumericUpDown _PortNo = NewSpin("udPortNo", 1024, 65535, 8);
		private readonly NumericUpDown _Timeout = NewSpin("udTimeout", 100, 60000, 36);
		private readonly NumericUpDown _Retry = NewSpin("udRetry", 0, 10, 64);

		public PortLANControl()
		{
			AddRow("Port No.", _PortNo);
			AddRow("Timeout (ms)", _Timeout);
			AddRow("Retry count", _Retry);
			m_TitleTbl["[lan],PortNo"] = "Port No.";
			m_TitleTbl["[lan],Timeout"] = "Timeout (ms)";
			m_TitleTbl["[lan],Retry"] = "Retry count";
			Size = new System.Drawing.Size(260, 100);
		}

		private static NumericUpDown NewSpin(string name, int min, int max, int top)
		{
			return new NumericUpDown { Name = name, Minimum = min, Maximum = max, Left = 120, Top = top, Width = 100 };
		}

		private void AddRow(string title, Control field)
		{
			Controls.Add(new Label { Text = title, Left = 8, Top = field.Top + 2, Width = 110 });
			Controls.Add(field);
		}

		public override uint DoDataExchange(bool bSave)
		{
			DDX_Text(bSave, _PortNo, "[lan],PortNo");
			DDX_Text(bSave, _Timeout, "[lan],Timeout");
			DDX_Text(bSave, _Retry, "[lan],Retry");
			return 0;
		}
	}
}
