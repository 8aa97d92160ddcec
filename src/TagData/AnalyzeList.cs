using System;
using System.Collections;
using BradeVel.BaseClasses.EditDriver.TagData;

namespace BradeVel.Drivers.SIES7TCP.TagData
{
	/// <summary>
	/// 解析リスト情報を保持するクラス
	/// </summary>
	public class AnalyzeList
	{
		#region -- メンバ宣言 --

		/// <summary>
		/// The order of the members is used as array indexes, and DataCount must stay last because
		/// it sizes the array.
		/// </summary>
		public enum ListType : int 
		{
			DataType,	//TagDataType
			Tag,		//TagInfo
			AddrInfo,	//byte[]
			DataCount	//列挙型のデータ数
		}

		private ArrayList[] _DataLists;
		#endregion

		#region コンストラクタ･デストラクタ
		public AnalyzeList() 
		{
			int iDataCount = (int)ListType.DataCount;

			_DataLists = new ArrayList[iDataCount];

			for(int ii=0; ii<iDataCount; ii++) 
			{
				_DataLists[ii] = new ArrayList();
			}
		}
		#endregion

		#region -- 取得処理 --

		/// <summary>
		/// 解析情報をリストで返す
		/// </summary>
		public void GetAnalyzeData(out ArrayList DataTypeList, out ArrayList TagList, out ArrayList AddrInfoList)
		{
			DataTypeList = this.GetArrayList(ListType.DataType);
			TagList		 = this.GetArrayList(ListType.Tag);
			AddrInfoList = this.GetArrayList(ListType.AddrInfo);
		}

		/// <summary>
		/// データタイプ名からTagDataTypeクラスを返す
		/// </summary>
		/// <param name="DataTypeName"></param>
		/// <returns></returns>
		public TagDataType GetDataTypeByName(string DataTypeName)
		{
			TagDataType ret = null;

			ArrayList list = this.GetArrayList(ListType.DataType);
			
			// A TagDataList is looked up by name; any other list is searched in order, and null is
			// returned when nothing matches.
			if(list is TagDataList)
			{
				return (TagDataType)((TagDataList)list)[DataTypeName];
			}
			else foreach(TagDataType tag in list)
			{
				if(tag.Name == DataTypeName) 
				{
					ret = tag;
					break;
				}
			}

			return ret;
		}

		/// <summary>
		/// index番目のアドレス情報を返す
		/// </summary>
		/// <param name="index"></param>
		/// <returns></returns>
		public byte[] GetAddressInfo(uint index)
		{
			byte[] sRet = new byte[8];

			ArrayList list = this.GetArrayList(ListType.AddrInfo);
			if(index < list.Count)
			{
				Array.Copy((byte[])list[(int)index],sRet,sRet.Length);
			}

			return sRet;
		}

		#endregion

		#region -- 登録処理 --

		/// <summary>
		/// データタイプの登録
		/// </summary>
		/// <param name="type"></param>
		public int AddDataType(TagDataType type)
		{
			return this.AddData(ListType.DataType,type);
		}

		/// <summary>
		/// タグ情報の登録
		/// </summary>
		/// <param name="tag"></param>
		public int AddTag(TagInfo tag)
		{
			return this.AddData(ListType.Tag,tag);
		}

		/// <summary>
		/// 指定のアドレス情報をAddrInfoListに登録し、登録位置(index)を返す
		/// 登録した情報はGetAddressInfo()でindex番目として取得できる
		/// </summary>
		/// <param name="DevItem"></param>
		/// <returns></returns>
		public int AddAddrInfo(byte[] DevItem)
		{
			return this.AddData(ListType.AddrInfo,DevItem);
		}

		/// <summary>
		/// 指定の DataType が登録済みなら true を返す
		/// </summary>
		/// <param name="type"></param>
		public bool ContainsDataType(TagDataType type) {
			return this.GetArrayList(ListType.DataType).Contains(type);
		}
        #endregion

        #region -- 内部処理 --

        /// <summary>
        /// 列挙型 ListType の要素のデータが保存されている ArrayList のインスタンスを返す
        /// </summary>
        /// <returns></returns>
        private ArrayList GetArrayList(ListType type) {
			ArrayList val = null;

			// An index outside the three list types gives a new empty list that is not kept, so
			// anything added to it is lost.
			if(ListType.DataType <= type && type <= ListType.AddrInfo) 
			{
				val = _DataLists[(int)type];
			}

			if(val != null) return val;

			return new ArrayList();
		}

		/// <summary>
		/// 列挙型 ListType の要素の値が保持される ArrayList の列挙子を返す
		/// </summary>
		private IEnumerator GetEnumerator(ListType type) {
			return this.GetArrayList(type).GetEnumerator();
		}

		/// <summary>
		/// 列挙型 ListType が示す型のデータを登録する
		/// </summary>
		private int AddData(ListType type,object data) {
			return this.GetArrayList(type).Add(data);
		}

        /// <summary>
        /// 指定の列挙型 ListType が示す型のデータが登録済みなら true を返す
        /// </summary>
        /// <param name="type"></param>
        /// <param name="data"></param>
        /// <returns></returns>
        public bool ContainsData(ListType type, object data) {
            return this.GetArrayList(type).Contains(data);
        }

		#endregion
	}
}
