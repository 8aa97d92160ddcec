/*
 * Exercises the node settings panel "guimachinelan" and its tag set selector. The tests create tag
 * sets, save them with the node and reopen it, and check the rules that lock or refuse tag data.
 * Tag sets live in a TagManager over a temp folder, and the node model is kept under
 * "[node],model" as a decimal string. The high nibble of a tag set model is its slot, so the node
 * stores 0x25 as "037". Each step opens a new panel with Panel.Open and saves with
 * DoDataExchange(true).
 */
using System;
using System.IO;
using System.Windows.Forms;
using BradeVel.BaseClasses.EditDriver;
using BradeVel.Drivers.SIES7TCP.TagData.Controls.VirtualMode;
using Xunit;

namespace BradeVel.Drivers.SIES7TCP.Tests
{
	public class TagNodePanelTests : IDisposable
	{
		private readonly string _Folder = Path.Combine(Path.GetTempPath(), "sies7tcp-tags-" + Guid.NewGuid().ToString("N"));
		private readonly DriverProperty _Property = new DriverProperty();
		private readonly DriverAPIs _Api;

		public TagNodePanelTests()
		{
			// PlcCode and Helper are set before any panel opens.
			_Property.TagManager = new TagManager(_Folder) { PlcCode = _Property.MyPlcCode };
			_Property.TagManager.Helper = _Property.NewDriverTagDataHelper();
			_Api = _Property.DriverAPIs(1);
			_Api["SupportTagImport"] = "1";
		}

		public void Dispose()
		{
			if (Directory.Exists(_Folder))
				Directory.Delete(_Folder, true);
		}

		private S7_SelectTagControl Selector(Control panel)
		{
			return Panel.Get<S7_SelectTagControl>(panel, "_SelectTagControl");
		}

		/// <summary>Saves the node of a model with a new tag set.</summary>
		private void SaveWithNewTagSet(string model)
		{
			// Opens a node of the given model, turns tag use on, creates one tag set and saves it.
			_Api["[node],model"] = model;
			DriverControl panel = Panel.Open(_Property, "guimachinelan");
			Selector(panel).UseTag = true;
			Selector(panel).NewTagData();
			panel.DoDataExchange(true);
		}

		[Fact]
		public void NewTagSetIsSavedWithTheNodeAndSelectedAgain()
		{
			_Api["[node],model"] = "005";
			DriverControl panel = Panel.Open(_Property, "guimachinelan");
			S7_SelectTagControl selector = Selector(panel);
			// A new node starts without tag data.
			Assert.False(selector.UseTagData);
			selector.UseTag = true;
			selector.NewTagData();
			// Each call to NewTagData takes the next slot, so 0x15 is followed by 0x25.
			Assert.Equal(0x15, selector.GetSelectedTagModel());
			selector.NewTagData();
			Assert.Equal(0x25, selector.GetSelectedTagModel());
			Assert.Equal(0u, panel.DoDataExchange(true));
			// Only the set selected when saving is kept, so GetModels lists 0x25 alone.
			Assert.Equal("037", _Api["[node],model"]);
			Assert.Equal(new ushort[] { 0x25 }, _Property.TagManager.GetModels(1));

			panel = Panel.Open(_Property, "guimachinelan");
			Assert.True(Selector(panel).UseTagData);
			Assert.Equal(0x25, Selector(panel).GetSelectedTagModel());
			Assert.Equal("S7-200", Panel.Get<ComboBox>(panel, "cbPLCType").Text);
			Assert.True(Panel.Get<RadioButton>(panel, "rdGerman").Checked);
			// The summary names the set by its slot, TagData2.
			Assert.Contains("Tag data: TagData2", (string)_Property.GetPropertySummary(1, "[node,summary]"));

			// The host reports the addresses its screens use; the selector keeps them.
			MachineLAN_TAGControl node = (MachineLAN_TAGControl)panel;
			// NotifyUsingAddressName returns 1, and the selector records the PLC name and the
			// addresses in use.
			Assert.True(node.NeedObtainAddressName());
			Assert.Equal(1u, node.NotifyUsingAddressName("PLC1", new[] { new AddressInformation("Start", "M10.0") }));
			Assert.Equal("PLC1", Selector(panel).UsingTagInfo.PlcName);
			Assert.True(Selector(panel).UsingTagInfo.IsUsing("Start"));
		}

		[Fact]
		public void NewTagSetTakesTheFirstFreeSlot()
		{
			_Api["[node],model"] = "006";
			DriverControl panel = Panel.Open(_Property, "guimachinelan");
			S7_SelectTagControl selector = Selector(panel);
			selector.UseTag = true;
			for (int slot = 1; slot <= 3; slot++)
				selector.NewTagData();
			// Three calls fill slots 1 to 3, and the last set, 0x36, is selected.
			Assert.Equal(0x36, selector.GetSelectedTagModel());
			panel.DoDataExchange(true);
			// Slots 1 and 2 were not kept, so the next new tag set takes slot 1 again.
			panel = Panel.Open(_Property, "guimachinelan");
			Selector(panel).NewTagData();
			Assert.Equal(0x16, Selector(panel).GetSelectedTagModel());
		}

		[Fact]
		public void TagSetOfAnotherPlcTypeIsRefusedWithAWarning()
		{
			SaveWithNewTagSet("004");
			// The node model reads back as "020".
			Assert.Equal("020", _Api["[node],model"]);
			DriverControl panel = Panel.Open(_Property, "guimachinelan");
			// Index 2 selects a PLC type that the saved tag set does not belong to.
			Panel.Get<ComboBox>(panel, "cbPLCType").SelectedIndex = 2;
			uint result = 0;
			// Saving shows exactly one message, reported as "SIEMENS S7 TCP/IP", and returns
			// uint.MaxValue.
			Assert.Equal(new[] { "SIEMENS S7 TCP/IP" }, Dialogs.Answer(() => result = panel.DoDataExchange(true)));
			Assert.Equal(uint.MaxValue, result);
			bool canEdit = true;
			// CanEditTagData also warns once and returns false.
			Assert.Single(Dialogs.Answer(() => canEdit = Selector(panel).CanEditTagData()));
			Assert.False(canEdit);
		}

		[Fact]
		public void TagDataIsLockedWhileTheModelIsADirectConnection()
		{
			_Api["[node],model"] = "002";
			DriverControl panel = Panel.Open(_Property, "guimachinelan");
			S7_SelectTagControl selector = Selector(panel);
			selector.UseTag = true;
			// Connection type index 0 clears UseTag and disables the selector.
			Panel.Get<ComboBox>(panel, "cbConnectionType").SelectedIndex = 0;
			Assert.False(selector.UseTag);
			Assert.False(selector.Enabled);
			// S7-200 takes tag data whatever the hidden connection type holds.
			Panel.Get<ComboBox>(panel, "cbPLCType").SelectedIndex = 1;
			Assert.True(selector.Enabled);
			Panel.Get<ComboBox>(panel, "cbPLCType").SelectedIndex = 0;
			panel.DoDataExchange(true);
			// The node saves as "000", and a reopened panel keeps the selector disabled, as does
			// bnDefault afterwards.
			Assert.Equal("000", _Api["[node],model"]);
			Assert.False(Selector(Panel.Open(_Property, "guimachinelan")).Enabled);
			Panel.Click(panel, "bnDefault");
			Assert.False(selector.Enabled);
		}

		[Fact]
		public void TagSetIsFoundInEitherLanguage()
		{
			SaveWithNewTagSet("005");
			DriverControl panel = Panel.Open(_Property, "guimachinelan");
			// With English chosen the node saves as "020", yet the selector still finds set 0x15
			// and the summary still names TagData1.
			Panel.Get<RadioButton>(panel, "rdEnglish").Checked = true;
			Assert.Equal(0u, panel.DoDataExchange(true));
			Assert.Equal("020", _Api["[node],model"]);
			Assert.Equal(0x15, Selector(Panel.Open(_Property, "guimachinelan")).GetSelectedTagModel());
			Assert.Contains("Tag data: TagData1", (string)_Property.GetPropertySummary(1, "[node,summary]"));
			// A bit device whose dev,model is "20" loads a tag file too.
			_Api["dev,model"] = "20";
			Assert.NotNull(((S7_TagAddressControl)Panel.Open(_Property, "guibitdevice")).TagFileObj);
		}

		[Fact]
		public void SaveAfterATagChangeKeepsTheModel()
		{
			SaveWithNewTagSet("005");
			DriverControl panel = Panel.Open(_Property, "guimachinelan");
			S7_SelectTagControl selector = Selector(panel);
			selector.NewTagData();
			// After NewTagData makes a second set, index 0 goes back to the first set. The node
			// model saves as "021" (0x15), and ChangeStatus becomes 1.
			Panel.Get<ComboBox>(selector, "_TagDataList").SelectedIndex = 0;
			Assert.Equal(0u, panel.DoDataExchange(true));
			Assert.Equal("021", _Api["[node],model"]);
			Assert.Equal(1, _Api["[node],ChangeStatus"]);

			// Default reloads the defaults but keeps the model of the first load for the selector.
			Panel.Click(panel, "bnDefault");
			// InitModel still holds 0x15 after the defaults are reloaded.
			Assert.Equal(0x15, selector.InitModel);
		}
	}
}
