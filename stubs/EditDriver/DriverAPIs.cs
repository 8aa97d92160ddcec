// Stand-in for the host editor's driver SDK: the property store a driver reads and writes, its
// defaults, and the host's S7 address conversion. Plain behaviour only.
using System;
using System.Collections;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using BradeVel.BaseClasses.EditDriver.TagData;

namespace BradeVel.BaseClasses.EditDriver.TagData
{
	/// <summary>The address conversion that tag files call, with 0x8000 in the model for tag mode.</summary>
	public interface IDriverAPIs
	{
		uint StringToDeviceItem(ushort Model, string DeviceAddr, out byte[] DeviceItem, bool IsBit);
		uint DeviceItemToString(ushort Model, byte[] DeviceItem, out string DeviceAddr, bool IsBit);
	}
}

namespace BradeVel.BaseClasses.EditDriver
{
	/// <summary>
	/// Property store of one driver ID (keys such as "[node],model" or "dev,address"), with the
	/// defaults file and the address conversion. The 8-byte device item holds the bit number in
	/// byte 0, the size in byte 1 (1 bit, 2 byte, 3 word, 4 dword), the area in bytes 2-3, the
	/// address in bytes 4-5 and the DB number in bytes 6-7, each low byte first.
	/// </summary>
	public class DriverAPIs : IDriverAPIs
	{
		public const string DefaultsFileName = "DefaultProperty.ini";
		private readonly Hashtable _Store = new Hashtable();

		public object this[string Key]
		{
			get { return _Store[Key]; }
			set { _Store[Key] = value; }
		}

		/// <summary>Reads "key=value" lines into the store.</summary>
		public void Load(string path)
		{
			foreach (DictionaryEntry entry in ReadKeyValues(path))
				_Store[entry.Key] = entry.Value;
		}

		/// <summary>Writes the store as "key=value" lines, sorted by key.</summary>
		public void Save(string path)
		{
			ArrayList keys = new ArrayList(_Store.Keys);
			keys.Sort();
			StringBuilder text = new StringBuilder();
			foreach (string key in keys)
				text.AppendLine(key + "=" + Convert.ToString(_Store[key]));
			File.WriteAllText(path, text.ToString());
		}

		private static Hashtable ReadKeyValues(string path)
		{
			Hashtable table = new Hashtable();
			if (!File.Exists(path))
				return table;
			foreach (string line in File.ReadAllLines(path))
			{
				int pos = line.IndexOf('=');
				if (pos > 0 && !line.StartsWith("#"))
					table[line.Substring(0, pos).Trim()] = line.Substring(pos + 1).Trim();
			}
			return table;
		}

		/// <summary>The default of a key, from the defaults file beside the driver's assemblies.</summary>
		public uint GetDefaultProperty(string Key, out string Value)
		{
			string dir = Path.GetDirectoryName(typeof(DriverAPIs).Assembly.Location);
			Value = ReadKeyValues(Path.Combine(dir, DefaultsFileName))[Key] as string;
			return Value == null ? 1u : 0u;
		}

		#region address conversion
		private static readonly string[] AreaNamesEnglish = { "I", "Q", "C", "AIW", "AQW" };
		private static readonly string[] AreaNamesGerman = { "E", "A", "Z", "AEW", "AAW" };
		private static readonly int[] LanguageAreas = { 0x80, 0x81, 0x61, 2, 3 };
		private static readonly string[] CommonNames = { "M", "V", "T", "SM", "HC", "S" };
		private static readonly int[] CommonAreas = { 0x82, 1, 0x60, 4, 5, 6 };
		private static readonly string SizeLetters = " XBWD";

		/// <summary>
		/// The areas of each series ((Model &amp; 0x0F) &gt;&gt; 1) besides I, Q and M, as the driver's series
		/// list them: S7-300/400 (both), S7-200, S7-1200, LOGO!, S7-200 SMART; others as S7-300/400.
		/// </summary>
		private static readonly int[][] SeriesAreas =
		{
			new[] { 0, 0x60, 0x61 }, new[] { 0, 0x60, 0x61 }, new[] { 1, 0x60, 0x61 }, new[] { 0 }, new[] { 1 },
			new[] { 1, 0x60, 0x61, 2, 3, 4, 5, 6 },
		};

		private static bool SeriesHasArea(ushort Model, int area)
		{
			int series = (Model & 0x0F) >> 1;
			return area >= 0x80 || Array.IndexOf(SeriesAreas[series < SeriesAreas.Length ? series : 0], area) >= 0;
		}

		private static bool IsWordOnly(int area)
		{
			return area == 0x60 || area == 0x61 || area == 2 || area == 3 || area == 5;
		}

		private static int AreaCode(ushort Model, string name)
		{
			int i = Array.IndexOf((Model & 1) != 0 ? AreaNamesGerman : AreaNamesEnglish, name);
			if (i >= 0)
				return LanguageAreas[i];
			i = Array.IndexOf(CommonNames, name);
			return i >= 0 ? CommonAreas[i] : -1;
		}

		private static string AreaName(ushort Model, int area)
		{
			int i = Array.IndexOf(LanguageAreas, area);
			if (i >= 0)
				return ((Model & 1) != 0 ? AreaNamesGerman : AreaNamesEnglish)[i];
			i = Array.IndexOf(CommonAreas, area);
			return i >= 0 ? CommonNames[i] : null;
		}

		uint IDriverAPIs.StringToDeviceItem(ushort Model, string DeviceAddr, out byte[] DeviceItem, bool IsBit)
		{
			DeviceItem = null;
			if (DeviceAddr == null)
				return 1;
			string text = DeviceAddr.Trim().ToUpperInvariant();
			int area, size, address, bit = 0, dbNo = 0;
			Match m = Regex.Match(text, @"^DB(\d{1,5})\.DB([XBWD])(\d{1,5})(?:\.(\d))?$");
			if (m.Success)
			{
				area = 0;
				dbNo = int.Parse(m.Groups[1].Value);
				size = SizeLetters.IndexOf(m.Groups[2].Value[0]);
				int maxDbNo = (Model & 0x8000) != 0 ? 65535 : 255;
				if (dbNo < 1 || dbNo > maxDbNo)
					return 1;
			}
			else
			{
				m = Regex.Match(text, @"^(AIW|AQW|AEW|AAW|SM|HC|[A-Z])([BWD]?)(\d{1,5})(?:\.(\d))?$");
				if (!m.Success || (area = AreaCode(Model, m.Groups[1].Value)) < 0)
					return 1;
				string letter = m.Groups[2].Value;
				if (IsWordOnly(area))
				{
					if (letter.Length != 0)
						return 1;
					size = 3;
				}
				else
				{
					size = letter.Length == 0 ? 1 : SizeLetters.IndexOf(letter[0]);
				}
			}
			// A bit address carries ".n" and nothing else does.
			if ((size == 1) != m.Groups[4].Success || (size == 1) != IsBit)
				return 1;
			address = int.Parse(m.Groups[3].Value);
			if (m.Groups[4].Success)
				bit = int.Parse(m.Groups[4].Value);
			if (address > 65535 || bit > 7 || !SeriesHasArea(Model, area))
				return 1;
			DeviceItem = new byte[8];
			DeviceItem[0] = (byte)bit;
			DeviceItem[1] = (byte)size;
			DeviceItem[2] = (byte)area;
			DeviceItem[3] = (byte)(area >> 8);
			DeviceItem[4] = (byte)address;
			DeviceItem[5] = (byte)(address >> 8);
			DeviceItem[6] = (byte)dbNo;
			DeviceItem[7] = (byte)(dbNo >> 8);
			return 0;
		}

		public uint StringToDeviceItem(ushort Model, string DeviceAddr, ref byte[] DeviceItem, bool IsBit)
		{
			uint result = ((IDriverAPIs)this).StringToDeviceItem(Model, DeviceAddr, out byte[] item, IsBit);
			if (result == 0)
				DeviceItem = item;
			return result;
		}

		uint IDriverAPIs.DeviceItemToString(ushort Model, byte[] DeviceItem, out string DeviceAddr, bool IsBit)
		{
			DeviceAddr = string.Empty;
			if (DeviceItem == null || DeviceItem.Length < 8 || DeviceItem[1] < 1 || DeviceItem[1] > 4)
				return 1;
			int size = DeviceItem[1];
			int area = DeviceItem[2] | (DeviceItem[3] << 8);
			int address = DeviceItem[4] | (DeviceItem[5] << 8);
			int dbNo = DeviceItem[6] | (DeviceItem[7] << 8);
			string bit = size == 1 ? "." + DeviceItem[0] : string.Empty;
			if (area == 0)
			{
				DeviceAddr = string.Format("DB{0}.DB{1}{2}{3}", dbNo, SizeLetters[size], address, bit);
				return 0;
			}
			string name = AreaName(Model, area);
			if (name == null)
				return 1;
			string letter = (size == 1 || IsWordOnly(area)) ? string.Empty : SizeLetters[size].ToString();
			DeviceAddr = name + letter + address + bit;
			return 0;
		}

		public uint DeviceItemToString(ushort Model, byte[] DeviceItem, ref string DeviceAddr, bool IsBit)
		{
			uint result = ((IDriverAPIs)this).DeviceItemToString(Model, DeviceItem, out string text, IsBit);
			if (result == 0)
				DeviceAddr = text;
			return result;
		}

		/// <summary>
		/// The first address of a panel: DB1 on DB models, V on S7-200, LOGO! and S7-200 SMART.
		/// Attribute 1 is the bit panel; 0 and 2 take words.
		/// </summary>
		public uint GetDefaultAddress(ushort Model, byte Attribute, ref byte[] DeviceItem)
		{
			int series = (Model & 0x0F) >> 1;
			bool vModel = series == 2 || series == 4 || series == 5;
			string text = Attribute == 1 ? (vModel ? "V0.0" : "DB1.DBX0.0") : (vModel ? "VW0" : "DB1.DBW0");
			return StringToDeviceItem(Model, text, ref DeviceItem, Attribute == 1);
		}
		#endregion
	}
}
