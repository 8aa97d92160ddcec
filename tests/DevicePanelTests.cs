/*
 * Tests for the device-address panel. Each test opens a panel on a new DriverProperty whose node 1
 * holds a model and an address in "dev,model" and "dev,address". It then reads or sets the area
 * combo, the DB number field and the address field by control name, clicks keypad or Enter
 * buttons, and checks what Enter wrote back to "dev,address".
 */
using System.Windows.Forms;
using BradeVel.BaseClasses.EditDriver;
using Xunit;

namespace BradeVel.Drivers.SIES7TCP.Tests
{
	public class DevicePanelTests
	{
		/// <summary>
		/// A new DriverProperty for each call keeps tests apart. The model and address are written
		/// before Panel.Open so that the panel has them to load when it opens.
		/// </summary>
		private static DriverControl Open(string group, string model, string address, out DriverAPIs api)
		{
			DriverProperty property = new DriverProperty();
			api = property.DriverAPIs(1);
			api["dev,model"] = model;
			api["dev,address"] = address;
			return Panel.Open(property, group);
		}

		/// <summary>Loads the address, checks the fields, saves it again and reloads.</summary>
		[Theory]
		[InlineData("guibitdevice", "2", "DB5.DBX12.3", "DB", "5", "12.3")]
		[InlineData("guibitdevice", "2", "M10.1", "M", "", "10.1")]
		[InlineData("guiworddevice", "2", "DB2.DBW4", "DB", "2", "4")]
		[InlineData("guiworddevice", "2", "T5", "T", "", "5")]
		[InlineData("guibitdevice", "5", "E0.1", "E", "", "0.1")]
		[InlineData("guiworddevice", "5", "VW100", "VW", "", "100")]
		[InlineData("guiworddevice", "2", "VW100", "DB", "1", "0")]
		[InlineData("guibitdevice", "5", "I0.1", "V", "", "0.0")]
		public void AddressLoadsIntoAreaDbAndAddressAndSavesBack(string group, string model, string address, string area, string db, string offset)
		{
			// The last two rows give an address the model should turn into a default. VW100 on
			// model 2 is expected as DB, 1, 0, and I0.1 on model 5 as V, empty, 0.0.
			DriverControl panel = Open(group, model, address, out DriverAPIs api);
			Assert.Equal(area, Panel.Get<ComboBox>(panel, "ComboDeviceType").Text);
			Assert.Equal(db, Panel.Get<TextBox>(panel, "EditDBNum").Text);
			Assert.Equal(offset, Panel.Get<TextBox>(panel, "EditAddress").Text);
			bool closed = false;
			panel.Closed += (s, e) => closed = true;
			// Clearing the key first means the final assert can only pass if Enter wrote the
			// address again.
			api["dev,address"] = null;
			Panel.Click(panel, "BtnEnt");
			Assert.True(closed);
			// The expected text is area, then, when a DB number is shown, that number and ".DBX"
			// for bit groups or ".DBW" for word groups, then the offset. For example DB, 5, 12.3
			// as a bit device gives DB5.DBX12.3, and M, empty, 10.1 gives M10.1.
			Assert.Equal(area + (db.Length > 0 ? db + (group == "guibitdevice" ? ".DBX" : ".DBW") : "") + offset, api["dev,address"]);
		}

		[Fact]
		public void KeypadEditsTheDbNumberForDbAndTheAddressElse()
		{
			DriverControl panel = Open("guibitdevice", "2", "DB5.DBX12.3", out DriverAPIs api);
			TextBox db = Panel.Get<TextBox>(panel, "EditDBNum"), address = Panel.Get<TextBox>(panel, "EditAddress");
			// With the caret at the end, the keypad digit is appended, so "5" plus Btn7 gives
			// "57".
			db.Select(db.Text.Length, 0);
			Panel.Click(panel, "Btn7");
			Assert.Equal("57", db.Text);
			// Area M disables the DB number field, so the keypad now edits the address field.
			Panel.Get<ComboBox>(panel, "ComboDeviceType").Text = "M";
			Assert.False(db.Enabled);
			address.Select(address.Text.Length, 0);
			// BtnBack removes the last character of "12.3" and Btn1 then appends 1, giving "12.1".
			Panel.Click(panel, "BtnBack");
			Panel.Click(panel, "Btn1");
			Assert.Equal("12.1", address.Text);
			Panel.Click(panel, "BtnEnt");
			Assert.Equal("M12.1", api["dev,address"]);
			// Back on DB, the DB number it had returns.
			Panel.Get<ComboBox>(panel, "ComboDeviceType").Text = "DB";
			Assert.Equal("57", db.Text);
		}

		/// <summary>Enter with a field at fault keeps the panel open, selects that field and stores nothing.</summary>
		[Theory]
		[InlineData("DB", "", "12.3", "EditDBNum")]
		[InlineData("DB", "0", "12.3", "EditDBNum")]
		[InlineData("DB", "5", "", "EditAddress")]
		[InlineData("DB", "5", "12", "EditAddress")]
		[InlineData("M", "", "1x.1", "EditAddress")]
		public void EnterRefusesWhatTheConversionRefuses(string area, string db, string offset, string faulty)
		{
			// The rows give an empty or zero DB number, an empty offset, a bit offset without a
			// bit part ("12"), or a non-digit offset. Each must leave the stored "DB5.DBX12.3" as
			// it was.
			DriverControl panel = Open("guibitdevice", "2", "DB5.DBX12.3", out DriverAPIs api);
			bool closed = false;
			panel.Closed += (s, e) => closed = true;
			Panel.Get<ComboBox>(panel, "ComboDeviceType").Text = area;
			Panel.Get<TextBox>(panel, "EditDBNum").Text = db;
			Panel.Get<TextBox>(panel, "EditAddress").Text = offset;
			Panel.Click(panel, "BtnEnt");
			Assert.False(closed);
			Assert.Equal("DB5.DBX12.3", api["dev,address"]);
			TextBox field = Panel.Get<TextBox>(panel, faulty);
			// The faulty field counts as selected when its whole text is selected. For an empty
			// field, both lengths are 0.
			Assert.Equal(field.Text.Length, field.SelectionLength);
		}
	}
}
