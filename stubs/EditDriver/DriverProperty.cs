// Stand-in for the host editor's driver SDK: the property provider base, its host-side settings
// and the tag manager. Plain behaviour only; the real SDK is not available here.
using System;
using System.Collections;
using System.IO;
using BradeVel.BaseClasses.EditDriver.TagData;

namespace BradeVel.BaseClasses.EditDriver
{
	public interface IDriverProperty
	{
		DriverTagData NewDriverTagDataHelper();
		TagManager TagManager { get; }
	}

	/// <summary>The base the host derives a driver's property provider from.</summary>
	public class DriverProperty : IDriverProperty
	{
		private readonly Hashtable _Apis = new Hashtable();

		/// <summary>PLC code the host gives this driver.</summary>
		public uint MyPlcCode { get; set; } = 1;

		public TagManager TagManager { get; set; } = new TagManager(null);

		public DriverAPIs DriverAPIs(uint DriverID)
		{
			if (!(_Apis[DriverID] is DriverAPIs api))
			{
				api = new DriverAPIs();
				_Apis[DriverID] = api;
			}
			return api;
		}

		public uint GetPlcCode(uint DriverID)
		{
			return MyPlcCode;
		}

		/// <summary>Tag import is a host setting kept in the property store ("SupportTagImport=1").</summary>
		public bool SupportTagImport(uint DriverID)
		{
			return Convert.ToString(DriverAPIs(DriverID)["SupportTagImport"]) == "1";
		}

		public virtual IDriverControl NewGUI(uint DriverID, string Group) { return null; }
		public virtual uint InQuiry(uint DriverID, string Key) { return 0; }
		public virtual object GetPropertySummary(uint DriverID, string strKey) { return null; }
		public virtual object GetPropertyName(uint DriverID) { return null; }
		public virtual object GetPropertyMakerName(uint DriverID) { return null; }
		public virtual DriverTagData NewDriverTagDataHelper() { return null; }
	}

	/// <summary>Tag sets by PLC code and model, each kept as a file in one folder.</summary>
	public class TagManager
	{
		public string Folder { get; }

		/// <summary>The PLC and the tag-data helper of the driver the host shows addresses for.</summary>
		public uint PlcCode { get; set; } = 1;
		public DriverTagData Helper { get; set; }

		public TagManager(string folder)
		{
			Folder = folder;
		}

		/// <summary>A model whose bits 4 and up carry a tag-data slot uses tag data.</summary>
		public bool IsTagPLCType(uint PlcCode, ushort Model)
		{
			return (Model & 0xFFF0) != 0;
		}

		/// <summary>A tag set is known by its model less the language bit: the file of either language.</summary>
		public string GetFileName(uint PlcCode, ushort Model)
		{
			if (Folder == null)
				return null;
			string path = Path.Combine(Folder, string.Format("{0}_{1:X4}.tag", PlcCode, Model));
			string other = Path.Combine(Folder, string.Format("{0}_{1:X4}.tag", PlcCode, Model ^ 1));
			return File.Exists(path) || !File.Exists(other) ? path : other;
		}

		/// <summary>The models of this PLC's tag sets, in file order.</summary>
		public ushort[] GetModels(uint PlcCode)
		{
			ArrayList list = new ArrayList();
			if (Folder != null && Directory.Exists(Folder))
			{
				string[] files = Directory.GetFiles(Folder, PlcCode + "_*.tag");
				Array.Sort(files);
				foreach (string file in files)
				{
					string name = Path.GetFileNameWithoutExtension(file);
					list.Add(Convert.ToUInt16(name.Substring(name.IndexOf('_') + 1), 16));
				}
			}
			return (ushort[])list.ToArray(typeof(ushort));
		}

		public bool Load(uint PlcCode, TagFile file)
		{
			string path = GetFileName(PlcCode, file.Model);
			if (path == null || !File.Exists(path))
				return false;
			byte[] buffer = File.ReadAllBytes(path);
			return file.Load(ref buffer, (uint)buffer.Length) == 0;
		}

		public void Save(uint PlcCode, TagFile file)
		{
			byte[] buffer = null;
			file.Save(ref buffer);
			Directory.CreateDirectory(Folder);
			File.WriteAllBytes(GetFileName(PlcCode, file.Model), buffer);
		}
	}

	/// <summary>What the host reports of an address a screen uses.</summary>
	public class AddressInformation
	{
		public string Name;
		public string Address;

		public AddressInformation(string name, string address)
		{
			Name = name;
			Address = address;
		}
	}

	/// <summary>The tags a PLC's screens use, as the host reports them.</summary>
	public class UsingTagInfomation
	{
		public DriverTagData TagDataHelper { get; }
		public string PlcName { get; }
		public AddressInformation[] Informations { get; }

		public UsingTagInfomation(DriverTagData helper, string plcName, AddressInformation[] informations)
		{
			TagDataHelper = helper;
			PlcName = plcName;
			Informations = informations ?? new AddressInformation[0];
		}

		public bool IsUsing(string name)
		{
			foreach (AddressInformation info in Informations)
			{
				if (info.Name == name)
					return true;
			}
			return false;
		}
	}
}
