using System.Collections;
using BradeVel.BaseClasses.EditDriver.TagData;
using BradeVel.BaseClasses.EditDriver.TagData.Control;

namespace BradeVel.Drivers.SIES7TCP
{
	/// <summary>
	/// Each series has a German variant on the odd value right after it; SERIES_UNKNOWN closes the
	/// list at 12.
	/// </summary>
	public enum DRV_SIEMENSTCP_PLC_SERIES_TYPE
	{
		SERIES_S7_300_FETCH  = 0,
		SERIES_S7_300_GERMAN_FETCH = 1,
		SERIES_S7_300_OP = 2,
		SERIES_S7_300_GERMAN_OP = 3,
		SERIES_S7_200 = 4,
		SERIES_S7_200_GERMAN= 5,
		SERIES_S7_1200 = 6,
		SERIES_S7_1200_GERMAN = 7,
		SERIES_S7_LOGO = 8,
		SERIES_S7_LOGO_GERMAN = 9,
		SERIES_S7_200_SMART = 10,
		SERIES_S7_200_SMART_GERMAN = 11,
		SERIES_UNKNOWN = 12,
	}

	public interface ISeriesInformation
	{
		/// <summary>
		/// モデルを設定する関数
		/// </summary>
		/// <param name="usModel"></param>
		/// <returns></returns>
		ISeriesInformation SetModel(ushort usModel);

		/// <summary>
		/// 文字列からモデルを取得する
		/// </summary>
		/// <param name="usModel"></param>
		/// <param name="SeriesName"></param>
		/// <returns></returns>
		bool GetModelFromString(string SeriesName, out ushort usModel);

		/// <summary>
		/// モデルを取得する関数
		/// </summary>
		/// <returns></returns>
		ushort GetModel();

		/// <summary>
		/// S7_200シリーズ判定
		/// </summary>
		bool IsS7_200
		{
			get;
		}

		/// <summary>
		/// ドイツ語判定
		/// </summary>
		bool German
		{
			get;
		}

		/// <summary>
		/// インポートの対象にならないモデル
		/// </summary>
		/// <param name="usModel"></param>
		/// <returns></returns>
		bool ImportUnsupported(ushort usModel);

		/// <summary>
		/// デバイス情報取得
		/// </summary>
		/// <param name="Group"></param>
		/// <param name="DevTable"></param>
		/// <param name="aDeviceNames"></param>
		/// <returns></returns>
		bool GetDeviceInfo(TagDataType.TypeGroup Group, Hashtable DevTable, out string[] aDeviceNames);
 	}

	public interface DeviceInformation
	{
		/// <summary>
		/// デバイステーブルからデバイス一覧取得関数
		/// </summary>
		/// <param name="Group"></param>
		/// <param name="IsEng"></param>
		/// <param name="DevTable"></param>
		/// <param name="aDeviceNames"></param>
		/// <returns></returns>
		bool GetDeviceInfo(TagDataType.TypeGroup Group, bool IsEng, Hashtable DevTable, out string[] aDeviceNames);
	}
}
