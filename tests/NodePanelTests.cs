/*
 * Tests for the node panel (guimachinelan) and the port panel (guiportlan). They store settings
 * under "[node]" or "[lan]" keys of node 1, open the panel, change its controls and save with
 * DoDataExchange(true). They then check the stored keys and the summary text. One model code holds
 * the series, device-name language and connection type. Codes 0 to 3 are series 0, with connection
 * 0 for 0 and 1 and connection 1 for 2 and 3. From 4 up the series is (code - 2) / 2. Odd codes
 * mean German names.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using BradeVel.BaseClasses.EditDriver;
using Xunit;

namespace BradeVel.Drivers.SIES7TCP.Tests
{
	public class NodePanelTests
	{
		[Fact]
		public void NodePanelLoadsSavesAndSummarisesEachSeries()
		{
			DriverProperty property = new DriverProperty();
			DriverAPIs api = property.DriverAPIs(1);
			api["[node],model"] = "9";
			api["[node],IPAddress"] = "10.0.0.5";
			api["[node],ConnectionNo"] = "3";
			api["[node],ModulePosition"] = "1";
			api["[node],HardwareType"] = "1";
			DriverControl panel = Panel.Open(property, "guimachinelan");
			Assert.Equal("LOGO!", Panel.Get<ComboBox>(panel, "cbPLCType").Text);
			Assert.True(Panel.Get<RadioButton>(panel, "rdGerman").Checked);
			Assert.Equal(3, Panel.Get<NumericUpDown>(panel, "udConnectionNo").Value);
			// HardwareType "1" is expected as index 1 of the hardware type combo.
			Assert.Equal(1, Panel.Get<ComboBox>(panel, "cbHWType").SelectedIndex);

			// S7-1200 in English: rack and slot start at 0 and 1.
			Panel.Get<ComboBox>(panel, "cbPLCType").SelectedIndex = 2;
			Panel.Get<RadioButton>(panel, "rdEnglish").Checked = true;
			Panel.Get<Control>(panel, "ipControl").Text = "10.0.0.6";
			// A return of 0 means the panel accepted and stored its values. Series 2 in English is
			// then saved as model "6".
			Assert.Equal(0u, panel.DoDataExchange(true));
			Assert.Equal("6", api["[node],model"]);
			Assert.Equal("10.0.0.6", api["[node],IPAddress"]);
			Assert.Equal("0", api["[node],RackNo"]);
			Assert.Equal("1", api["[node],SlotNo"]);

			string summary = (string)property.GetPropertySummary(1, "[node,summary]");
			Assert.Contains("PLC type: S7-1200", summary);
			Assert.Contains("Device names: English", summary);
			Assert.Contains("IP address: 10.0.0.6", summary);
			Assert.Contains("Slot No.: 1", summary);
			// The S7-1200 summary is expected to have no fetch port line.
			Assert.DoesNotContain("Fetch port", summary);

			// Default puts every node setting back and reloads: S7-300/400 Fetch/Write.
			Panel.Click(panel, "bnDefault");
			Assert.Equal("000", api["[node],model"]);
			Assert.Equal(0, Panel.Get<ComboBox>(panel, "cbPLCType").SelectedIndex);
			Assert.Equal(0, Panel.Get<ComboBox>(panel, "cbConnectionType").SelectedIndex);
			// After Default, the panel shows model "000" as series 0 and connection type 0 with
			// fetch port 2000.
			Assert.Equal(2000, Panel.Get<NumericUpDown>(panel, "udDestFetchPort").Value);
		}

		/// <summary>
		/// Describes the five rack, slot and connection controls as hidden, locked or on, in a
		/// fixed order. One string then compares their visibility and enabled state between two
		/// panels.
		/// </summary>
		private static string Fields(Control panel)
		{
			return string.Join(" ", new[] { "lbRackNo", "udRackNo", "udSlotNo", "lbConnectionNo", "udConnectionNo" }
				.Select(name => Panel.Get<Control>(panel, name)).Select(field => !field.Visible ? "hidden" : field.Enabled ? "on" : "locked"));
		}

		[Fact]
		public void SavedSeriesReopensWithTheFieldsItWasChosenWith()
		{
			// The same property is used by every pass of the loop, so each pass opens the panel on
			// the model saved by the pass before.
			DriverProperty property = new DriverProperty();
			property.DriverAPIs(1)["[node],model"] = "2";
			for (int series = 1; series <= 4; series++)
			{
				DriverControl panel = Panel.Open(property, "guimachinelan");
				Panel.Get<ComboBox>(panel, "cbPLCType").SelectedIndex = series;
				string chosen = Fields(panel);
				panel.DoDataExchange(true);
				Assert.Equal(chosen, Fields(Panel.Open(property, "guimachinelan")));
				// Only series 2 is expected to list a rack number in its summary.
				Assert.Equal(series == 2, ((string)property.GetPropertySummary(1, "[node,summary]")).Contains("Rack No."));
			}
		}

		[Fact]
		public void PortPanelLoadsSavesAndSummarises()
		{
			DriverProperty property = new DriverProperty();
			property.DriverAPIs(1)["[lan],PortNo"] = "2000";
			DriverControl panel = Panel.Open(property, "guiportlan");
			Assert.Equal(2000, Panel.Get<NumericUpDown>(panel, "udPortNo").Value);
			// The timeout shows 3000 even though only the port number was stored.
			Assert.Equal(3000, Panel.Get<NumericUpDown>(panel, "udTimeout").Value);
			Panel.Get<NumericUpDown>(panel, "udRetry").Value = 5;
			panel.DoDataExchange(true);
			Assert.Equal("5", property.DriverAPIs(1)["[lan],Retry"]);
			// Replacing "\r\n" with Environment.NewLine lets the expected summary match on any
			// platform.
			Assert.Equal("Port No.: 2000\r\nTimeout (ms): 3000\r\nRetry count: 5\r\n".Replace("\r\n", Environment.NewLine),
				property.GetPropertySummary(1, "[lan,summary]"));
		}

		[Theory]
		[InlineData("0", 0, false, 0, "0")]
		[InlineData("1", 0, true, 0, "1")]
		[InlineData("3", 0, true, 1, "3")]
		[InlineData("4", 1, false, 1, "4")]
		[InlineData("5", 1, true, 1, "5")]
		[InlineData("6", 2, false, 1, "6")]
		[InlineData("7", 2, true, 1, "7")]
		[InlineData("8", 3, false, 1, "8")]
		[InlineData("9", 3, true, 1, "9")]
		[InlineData("10", 4, false, 1, "10")]
		[InlineData("11", 4, true, 1, "11")]
		[InlineData("12", 0, false, 1, "2")]
		[InlineData(null, 0, false, 0, "0")]
		public void ModelCodeSelectsSeriesLanguageAndConnection(string model, int series, bool german, int connection, string saved)
		{
			DriverProperty property = new DriverProperty();
			property.DriverAPIs(1)["[node],model"] = model;
			DriverControl panel = Panel.Open(property, "guimachinelan");
			Assert.Equal(series, Panel.Get<ComboBox>(panel, "cbPLCType").SelectedIndex);
			Assert.Equal(german, Panel.Get<RadioButton>(panel, "rdGerman").Checked);
			Assert.Equal(connection, Panel.Get<ComboBox>(panel, "cbConnectionType").SelectedIndex);
			// Saving writes the model code back. The unknown code 12 is expected to load as series
			// 0, English, connection 1 and save as "2", and a missing code saves as "0".
			panel.DoDataExchange(true);
			Assert.Equal(saved, property.DriverAPIs(1)["[node],model"]);
		}

		[Theory]
		[InlineData("10", false, "2")]
		[InlineData("11", true, "3")]
		public void WithoutTheOptionS7200SmartLoadsAsS7300(string model, bool german, string saved)
		{
			// SIES7TCP2.opt next to the driver assembly is renamed while the test runs. The series
			// list then has four entries and codes 10 and 11 load as series 0.
			string option = Path.Combine(Path.GetDirectoryName(typeof(MachineLANControl).Assembly.Location), "SIES7TCP2.opt");
			// If the file is missing, this move throws before the try, so the finally has nothing
			// to restore.
			File.Move(option, option + ".off");
			try
			{
				DriverProperty property = new DriverProperty();
				property.DriverAPIs(1)["[node],model"] = model;
				DriverControl panel = Panel.Open(property, "guimachinelan");
				Assert.Equal(4, Panel.Get<ComboBox>(panel, "cbPLCType").Items.Count);
				Assert.Equal(0, Panel.Get<ComboBox>(panel, "cbPLCType").SelectedIndex);
				Assert.Equal(german, Panel.Get<RadioButton>(panel, "rdGerman").Checked);
				panel.DoDataExchange(true);
				Assert.Equal(saved, property.DriverAPIs(1)["[node],model"]);
			}
			finally
			{
				// The finally restores the file even when an assert fails, so later tests still
				// find it.
				File.Move(option + ".off", option);
			}
		}

		[Fact]
		public void SeriesChangeResetsItsOwnSettings()
		{
			DriverProperty property = new DriverProperty();
			DriverAPIs api = property.DriverAPIs(1);
			api["[node],model"] = "2";
			api["[node],RackNo"] = "3";
			api["[node],SlotNo"] = "9";
			DriverControl panel = Panel.Open(property, "guimachinelan");
			ComboBox series = Panel.Get<ComboBox>(panel, "cbPLCType");
			NumericUpDown rack = Panel.Get<NumericUpDown>(panel, "udRackNo"), slot = Panel.Get<NumericUpDown>(panel, "udSlotNo");
			NumericUpDown connection = Panel.Get<NumericUpDown>(panel, "udConnectionNo"), module = Panel.Get<NumericUpDown>(panel, "udModulePosition");
			// Model 2 loads the stored rack 3 and slot 9.
			Assert.Equal(3, rack.Value);
			Assert.Equal(9, slot.Value);
			// Series 3 sets connection 2 and module position 0 and shows the hardware type combo.
			series.SelectedIndex = 3;
			Assert.Equal(2, connection.Value);
			Assert.Equal(0, module.Value);
			// LOGO! spins are editable only with SIES7TCP.opt.
			Assert.True(connection.Enabled);
			Assert.True(Panel.Get<ComboBox>(panel, "cbHWType").Visible);
			// Series 1 sets connection 0 and hides the rack field.
			series.SelectedIndex = 1;
			Assert.Equal(0, connection.Value);
			Assert.False(rack.Visible);
			// Series 2 sets rack 0 and slot 1 and locks the rack field.
			series.SelectedIndex = 2;
			Assert.Equal(0, rack.Value);
			Assert.Equal(1, slot.Value);
			Assert.False(rack.Enabled);
			// Back on series 0, rack and slot take 0 and 2, not the loaded 3 and 9.
			series.SelectedIndex = 0;
			Assert.Equal(0, rack.Value);
			Assert.Equal(2, slot.Value);
			Assert.True(rack.Enabled);
		}
	}
}
