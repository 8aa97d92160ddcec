/*
 * Checks the shared S7Series singleton. The tests cover how a model code maps to a PLC series, a
 * language, the Fetch/Write flag and a list index, and which device names each model offers. Every
 * test changes the one shared instance, so parallel runs are switched off and each test puts back
 * the model it found.
 */
using System;
using System.Collections;
using BradeVel.BaseClasses.EditDriver.TagData;
using BradeVel.Drivers.SIES7TCP;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace BradeVel.Drivers.SIES7TCP.Tests
{
	public class SeriesTests : IDisposable
	{
		/// <summary>
		/// xUnit builds a new instance for every test, so this reads the model before each test
		/// starts and Dispose restores it.
		/// </summary>
		private readonly ushort _Model = S7Series.Instance.GetModel();

		/// <summary>Leaves the shared series as the test found it.</summary>
		public void Dispose()
		{
			S7Series.Instance.SetModel(_Model);
		}

		[Fact]
		public void ModelCodeCarriesSeriesAndLanguage()
		{
			S7Series series = S7Series.Instance;
			// Bits above the low nibble are dropped: 0x27 is S7-1200 in German.
			series.SetModel((ushort)0x27);
			Assert.Equal(S7Series.PLC_SERIES.S7_1200, series.Series);
			Assert.True(series.German);
			Assert.Equal(7, series.GetModel());
			Assert.Equal(2, series.IndexToSelect);

			// The three-argument form builds the code: (0, false, 0) gives 0, (0, true, 1) gives 3
			// and (3, false, 1) gives 8, with IndexToSelect at 0 and then 3.
			series.SetModel(0, false, 0);
			Assert.Equal(S7Series.PLC_SERIES.S7_300_400_FetchWrite, series.Series);
			Assert.True(series.FetchWrite);
			Assert.Equal(0, series.GetModel());
			series.SetModel(0, true, 1);
			Assert.False(series.FetchWrite);
			Assert.Equal(3, series.GetModel());
			Assert.Equal(0, series.IndexToSelect);
			series.SetModel(3, false, 1);
			Assert.Equal(8, series.GetModel());
			Assert.Equal(3, series.IndexToSelect);

			// Of models 0, 2 and 4, only model 2 accepts an import.
			Assert.False(series.ImportUnsupported(2));
			Assert.True(series.ImportUnsupported(0));
			Assert.True(series.ImportUnsupported(4));
			// Both code 13 and the triple (7, false, 0) are refused with ArgumentException.
			Assert.Throws<ArgumentException>(() => series.SetModel((ushort)13));
			Assert.Throws<ArgumentException>(() => series.SetModel(7, false, 0));
			// A refused model leaves the series as it was.
			Assert.Equal(8, series.GetModel());
			// Model codes 0 and 1 are the Fetch/Write connection.
			series.SetModel((ushort)1);
			Assert.True(series.FetchWrite);
		}

		[Fact]
		public void DeviceNamesFollowSeriesAndLanguage()
		{
			S7Series series = S7Series.Instance;
			Hashtable table = new Hashtable();
			series.SetModel((ushort)2);
			// The table is filled with device keys mapped to names; for model 2, key 96 holds "T".
			Assert.True(series.GetDeviceInfo(TagDataType.TypeGroup.WORD, table, out string[] names));
			Assert.Equal(new[] { "DB", "IW", "QW", "MW", "T", "C" }, names);
			Assert.Equal("T", table[96]);

			table.Clear();
			series.SetModel((ushort)5);
			// Model 5 lists the German bit areas, and key 128 maps to "E".
			Assert.True(series.GetDeviceInfo(TagDataType.TypeGroup.BIT, table, out names));
			Assert.Equal(new[] { "V", "E", "A", "M" }, names);
			Assert.Equal("E", table[128]);

			series.SetModel((ushort)12);
			// Model 12 has no bit device list, so the call returns false and names comes back
			// null.
			Assert.False(series.GetDeviceInfo(TagDataType.TypeGroup.BIT, table, out names));
			Assert.Null(names);
		}
	}
}
