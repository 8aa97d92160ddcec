using System;
using System.Text;
using System.Runtime.InteropServices;

namespace BradeVel.Drivers.SIES7TCP.TagData
{
	/// <summary>
	/// AGL_APIs の概要の説明です。
	/// </summary>
	public class AGL_APIs
	{
		//構造体
		public struct DATA_DBSYM40
		{
			/// <summary>
			/// The SizeConst values give the fixed character widths of the native record: 40 for
			/// the address, 256 for the symbol, 84 for the comment and 16 for the data type. Field
			/// order and widths must match the native layout, or every later field is read from the
			/// wrong offset.
			/// </summary>
			[MarshalAs(UnmanagedType.ByValTStr,SizeConst=40)]
			public string		Address;
			[MarshalAs(UnmanagedType.ByValTStr,SizeConst=256)]
			public string		Symbol;
			[MarshalAs(UnmanagedType.ByValTStr,SizeConst=84)]
			public string		Comment;
			[MarshalAs(UnmanagedType.ByValTStr,SizeConst=16)]
			public string		DataType;
			/// <summary>
			/// A Format of -1 marks a symbol that the analysis skips or logs as an unknown data
			/// type.
			/// </summary>
			public int			Format;			//ファイルの形式
			/// <summary>
			/// DBNo, Offset, BitNo and Size are unsigned 16-bit values, so each lies in the range 0
			/// to 65535.
			/// </summary>
			public UInt16		DBNo;			//ＤＢ番号
			public UInt16		Offset;
			public UInt16		BitNo;
			public UInt16		Size;
		}
	
		#region ＡＰＩ宣言
		//アクティベートＡＰＩ
		//概要：開発チーム用ＡＰＩアクティベーションキーを入力し、アクティベートを行います。
		//引数：ActivationKey:開発チーム用ＡＰＩアクティベーションキーを入力
		//戻値：なし
		[DllImport("AGLink40_x64")]
		public static extern void AGL_Activate(string ActivationKey);

		//シリアル番号の取得ＡＰＩ
		//概要：ＡＰＩを使用するにはシリアル番号の取得が必要です。
		//引数：なし
		//戻値：シリアル番号
		[DllImport("AGLink40_x64")]
		public static extern Int32 AGL_GetSerialNumber();

		//S7 高速インターフェース関数（AGLSym 関数）
		//プロジェクトのオープン
		//概要：開発対象となるプロジェクトをオープンし、プロジェクトのハンドルを取得します。
		//引数：Project				:プロジェクトのパス A&win と互換のあるプロジェクトのフルパスを入力
		//		ProjHandle			:プロジェクトのハンドル I/F
		//戻値：ＡＰＩ戻り値
		[DllImport("AGLink40_x64")]
		public static extern Int32 AGLSym_OpenProject(string Project,ref IntPtr ProjHandle);

		//プロジェクトのクローズ
		//概要：プロジェクトをクローズします。
		//引数：ProjHandle			:プロジェクトのハンドル I/F
		//戻値：ＡＰＩ戻り値
		[DllImport("AGLink40_x64")]
		public static extern Int32 AGLSym_CloseProject(IntPtr ProjHandle);

		//プログラムの数を取得
		//概要：プロジェクトに含まれるプログラム数を取得します。
		//引数：ProjHandle			:プロジェクトのハンドル I/F
		//		ProgCnt				:プログラムの数
		//戻値：ＡＰＩ戻り値
		[DllImport("AGLink40_x64")]
		public static extern Int32 AGLSym_GetProgramCount(IntPtr ProjHandle,ref Int32 ProgCnt);

		//プログラムの検索（最初）
		//概要：プロジェクトに含まれるプログラムを検索、取得します。なお、プログラムの取得は、プログラムのパスを
		//		指定して、ライブラリを解放しない限り、繰り返し行えます。
		//引数：ProjHandle			:プロジェクトのハンドル I/F
		//		program				:プログラム名
		//戻値：ＡＰＩ戻り値
		[DllImport("AGLink40_x64")]
		public static extern Int32 AGLSym_FindFirstProgram(IntPtr ProjHandle,StringBuilder program);

		//プログラムの検索（次）
		//概要：プロジェクトに含まれるプログラムを検索、取得します。なお、プログラムの取得は、プログラムのパスを
		//		指定して、ライブラリを解放しない限り、繰り返し行えます。
		//引数：ProjHandle			:プロジェクトのハンドル I/F
		//		program				:プログラム名
		//戻値：ＡＰＩ戻り値
		[DllImport("AGLink40_x64")]
		public static extern Int32 AGLSym_FindNextProgram(IntPtr ProjHandle,StringBuilder program);

		//プログラムの検索クローズ
		//概要：プロジェクトに含まれるプログラムの検索を終了するために使用します。
		//引数：ProjHandle			:プロジェクトのハンドル I/F
		//戻値：　　　　　　　：ＡＰＩ戻り値
		[DllImport("AGLink40_x64")]
		public static extern Int32 AGLSym_FindCloseProgram(IntPtr ProjHandle);

		//プログラムの選択
		//概要：鍵制御関係で、読み出しを許可されていないプログラムからのシンボル読み出しは行えません。
		//		鍵の所持関係などで、許可されていないプログラムを選択すると、Ａｗｉｎ同様に認証を求められます。
		//引数：ProjHandle			:プロジェクトのハンドル I/F
		//		program				:プログラム名
		//戻値：ＡＰＩ戻り値
		[DllImport("AGLink40_x64")]
		public static extern Int32 AGLSym_SelectProgram(IntPtr ProjHandle,string program);

		//シンボルテーブルを含むプログラムのシンボル数の取得（プログラムの指定は、AGL_SelectProgram関数で行います）
		//概要：プロジェクト中のプログラムの、シンボルテーブルのシンボル数を返します。
		//引数：ProjHandle			:プロジェクトのハンドル I/F
		//		SymbolCount			:シンボルテーブルのシンボル数
		//戻値：ＡＰＩ戻り値
		[DllImport("AGLink40_x64")]
		public static extern Int32 AGLSym_GetSymbolCount(IntPtr ProjHandle,ref Int32 SymbolCount);
		
		//アドレスまたはシンボル名からのシンボル情報の取得（プログラムの指定は、AGL_SelectProgram関数で行います）
		//概要：シンボルテーブルのアドレスまたはシンボルからシンボル情報を返します。
		//		戻される情報は、　Address;									'アドレス文字列（４０文字）
		//							Symbol;										'シンボル文字列（２５６文字）
		//							Comment;									'コメント文字列（８４文字）
		//							DataType;									'シンボルのデータタイプ文字列（１６文字）
		//							INT32 Format;								'ファイルのフォーマット
		//							UINT16 DBNo;								'アドレス情報　DB番号
		//							UINT16 Offset;								'アドレス情報　データオフセット
		//							UINT16 BitNo;								'アドレス情報　ビット番号
		//							UINT16 Size;								'アドレス情報　バイトサイズ　STEP7にデータ長と合わせる。サイズ情報はSTEP7でのサイズです。
		//引数：ProjHandle				:プロジェクトのハンドル I/F
		//		text					:検索文字（アドレス、シンボル文字、ＤＢＸｘｘ形式）
		//		Buff					:シンボル情報
		//戻値：ＡＰＩ戻り値
		[DllImport("AGLink40_x64")]
		public static extern Int32 AGLSym_GetSymbolFromTextEx(IntPtr ProjHandle,StringBuilder text,ref DATA_DBSYM40 Buff);

		//シンボルテーブルのシンボルの検索（最初）
		//概要：プロジェクトに含まれるプログラムのシンボルテーブルのシンボルを、順に検索してシンボル情報を返します。
		//引数：ProjHandle			:プロジェクトのハンドル I/F
		//		Address				:アドレス文字列（４０文字）
		//		Symbol				:シンボル文字列（２５６文字）
		//		Comment				:コメント文字列（８４文字）
		//		Format				:ファイルの形式
		//戻値：ＡＰＩ戻り値
		[DllImport("AGLink40_x64")]
		public static extern Int32 AGLSym_FindFirstSymbol(IntPtr ProjHandle,StringBuilder Address,StringBuilder Symbol,StringBuilder Comment,ref Int32 Format);

		//シンボルテーブルのシンボルの検索（次）
		//概要：プロジェクトに含まれるプログラムのシンボルテーブルのシンボルを、順に検索してシンボル情報を返します。
		//引数：ProjHandle			:プロジェクトのハンドル I/F
		//		Address				:アドレス文字列（４０文字）
		//		Symbol				:シンボル文字列（２５６文字）
		//		Comment				:コメント文字列（８４文字）
		//		Format				:ファイルの形式
		//戻値：ＡＰＩ戻り値
		[DllImport("AGLink40_x64")]
		public static extern Int32 AGLSym_FindNextSymbol(IntPtr ProjHandle,StringBuilder Address,StringBuilder Symbol,StringBuilder Comment,ref Int32 Format);

		//シンボルテーブルのシンボルの検索終了
		//概要：シンボルテーブルのシンボルの検索を終了するために使用します。
		//		戻値　　　　　　　：ＡＰＩ戻り値
		[DllImport("AGLink40_x64")]
		public static extern Int32 AGLSym_FindCloseSymbol(IntPtr ProjHandle);

		//DBのオープン用関数
		//プロジェクトでオープン中のプログラム中のデーターブロックの数を取得（プログラムの指定は、AGL_SelectProgram関数で行います）
		//概要：プロジェクトを選択後、ＤＢを検索します。
		//引数：ProjHandle			:プロジェクトのハンドル I/F
		//		DBCount				:ＤＢ数
		//戻値：ＡＰＩ戻り値
		[DllImport("AGLink40_x64")]
		public static extern Int32 AGLSym_ReadPrjDBCount(IntPtr ProjHandle,ref Int32 DBCount);

		//プロジェクトでオープン中のプログラム中のデーターブロック番号の取得（プログラムの指定は、AGL_SelectProgram関数で行います）
		//概要：プロジェクトを選択後、ＤＢ番号の取得を行います。ＤＢ番号は、引数配列に格納されます。
		//引数：ProjHandle			:プロジェクトのハンドル I/F
		//		DBList				:ＤＢ番号
		//		DBCount				:ＤＢ数
		//戻値：ＡＰＩ戻り値
		[DllImport("AGLink40_x64")]
		public static extern Int32 AGLSym_ReadPrjDBList(IntPtr ProjHandle,UInt16[] DBList, int DBCount);

		//DBのクローズ用関数
		//シンボルテーブル以外のプログラムのデーターブロック中のシンボルの数を取得（プログラムの指定は、AGL_SelectProgram関数で行います）
		//概要：プロジェクトの指定ＤＢの、シンボル数を返します。
		//引数：ProjHandle			:プロジェクトのハンドル I/F
		//		DBNo				:ＤＢ番号
		//		DBSymbolCount		:ＤＢシンボル数
		//戻値：ＡＰＩ戻り値
		[DllImport("AGLink40_x64")]
		public static extern Int32 AGLSym_GetDbSymbolCount(IntPtr ProjHandle,int DBNo,ref Int32 DBSymbolCount);

		//DBの検索用関数
		//シンボルテーブル以外のプログラムのデーターブロック中のシンボルを検索（拡張関数）
		//概要：データーブロックのシンボル、アドレス、コメントを入手する拡張関数。
		//		戻される情報は、　Address;									'アドレス文字列（４０文字）
		//							Symbol;										'シンボル文字列（２５６文字）
		//							Comment;									'コメント文字列（８４文字）
		//							DataType;									'シンボルのデータタイプ文字列（１６文字）
		//							INT32 Format;								'ファイルのフォーマット
		//							UINT16 DBNo;								'アドレス情報　DB番号
		//							UINT16 Offset;								'アドレス情報　データオフセット
		//							UINT16 BitNo;								'アドレス情報　ビット番号
		//							UINT16 Size;								'アドレス情報　バイトサイズ　STEP7にデータ長と合わせる。サイズ情報はSTEP7でのサイズです。
		//引数：ProjHandle			:プロジェクトのハンドル I/F
		//		DBNo				:検索するDBの番号
		//		Buff				:シンボル情報　戻り値
		//		Filter				:最初に検索された外付けデータブロックファイルのパス
		//戻値：ＡＰＩ戻り値
		[DllImport("AGLink40_x64")]
		public static extern Int32 AGLSym_FindFirstDbSymbolEx(IntPtr ProjHandle,int DBNo,ref DATA_DBSYM40 Buff,StringBuilder Filter);

		//DBの検索用関数
		//シンボルテーブル以外のプログラムのデーターブロック中のシンボルを検索（拡張関数）
		//概要：データーブロックのシンボル、アドレス、コメントを入手する拡張関数。
		//		戻される情報は、　Address;									'アドレス文字列（４０文字）
		//							Symbol;										'シンボル文字列（２５６文字）
		//							Comment;									'コメント文字列（８４文字）
		//							DataType;									'シンボルのデータタイプ文字列（１６文字）
		//							INT32 Format;								'ファイルのフォーマット
		//							UINT16 DBNo;								'アドレス情報　DB番号
		//							UINT16 Offset;								'アドレス情報　データオフセット
		//							UINT16 BitNo;								'アドレス情報　ビット番号
		//							UINT16 Size;								'アドレス情報　バイトサイズ　STEP7にデータ長と合わせる。サイズ情報はSTEP7でのサイズです。
		//引数：ProjHandle			:プロジェクトのハンドル I/F
		//		Buff				:シンボル情報　戻り値
		//戻値：ＡＰＩ戻り値
		[DllImport("AGLink40_x64")]
		public static extern Int32 AGLSym_FindNextDbSymbolEx(IntPtr ProjHandle,ref DATA_DBSYM40 Buff);

		//DBの検索用関数
		//シンボルテーブル以外のプログラムのデーターブロック中のシンボルの検索を終了します。
		//引数：ProjHandle			:プロジェクトのハンドル I/F
		//戻値：ＡＰＩ戻り値
		[DllImport("AGLink40_x64")]
		public static extern Int32 AGLSym_FindCloseDbSymbol(IntPtr ProjHandle);
		#endregion

		/// <summary>
		/// Returns 0 after activation, -2 when the native library cannot be loaded and -1 for any
		/// other failure.
		/// </summary>
		public static int Active()
		{
			int iRet = 0;
			try
			{
				//アクティベート
				AGL_Activate("XXXXXX-XXXX-XXXXXX");
			}
			catch(Exception ex)
			{
				// A missing native library gets its own code so that callers can tell it apart
				// from a rejected activation.
				if(ex is DllNotFoundException)
				{
					iRet = -2;
				}
				else 
				{
					iRet = -1;
				}
			}

			return iRet;
		}

		/// <summary>
		/// Returns -1 whenever the native call throws, so -1 can mean either a failed call or an
		/// actual serial number of -1.
		/// </summary>
		public static int GetSerialNumber()
		{
			int iRet = -1;
			try 
			{
				iRet = AGL_GetSerialNumber();
			}
			catch
			{
				iRet = -1;
			}

			return iRet;
		}

		/// <summary>
		/// Every wrapper below turns a thrown exception into -1, so callers only ever see integer
		/// codes, and 0 always means success.
		/// </summary>
		public static int OpenProject(string Project,ref IntPtr ProjHandle)
		{
			int iRet = 0;
			try
			{
				iRet = AGLSym_OpenProject(Project,ref ProjHandle);
			}
			catch
			{
				iRet = -1;
			}

			return iRet;
		}

		public static int CloseProject(IntPtr ProjHandle)
		{
			int iRet = 0;
			try
			{
				iRet = AGLSym_CloseProject(ProjHandle);
			}
			catch
			{
				iRet = -1;
			}

			return iRet;
		}

		public static int GetProgramCount(IntPtr ProjHandle,ref Int32 ProgCnt)
		{
			int iRet = 0;
			try
			{
				iRet = AGLSym_GetProgramCount(ProjHandle,ref ProgCnt);
			}
			catch
			{
				iRet = -1;
			}

			return iRet;
		}

		public static int FindFirstProgram(IntPtr ProjHandle,ref string program)
		{
			int iRet = 0;
			try
			{
				// The native call writes the program name into this buffer, which holds 128
				// characters.
				StringBuilder sb = new StringBuilder(128);
				iRet = AGLSym_FindFirstProgram(ProjHandle,sb);
				program = sb.ToString();
			}
			catch
			{
				iRet = -1;
			}

			return iRet;
		}

		public static int FindNextProgram(IntPtr ProjHandle,ref string program)
		{
			int iRet = 0;
			try
			{
				StringBuilder sb = new StringBuilder(128);
				iRet = AGLSym_FindNextProgram(ProjHandle,sb);
				program = sb.ToString();
			}
			catch
			{
				iRet = -1;
			}

			return iRet;
		}

		public static int FindCloseProgram(IntPtr ProjHandle)
		{
			int iRet = 0;
			try
			{
				iRet = AGLSym_FindCloseProgram(ProjHandle);
			}
			catch
			{
				iRet = -1;
			}

			return iRet;
		}

		public static int SelectProgram(IntPtr ProjHandle,string program)
		{
			int iRet = 0;
			try
			{
				iRet = AGLSym_SelectProgram(ProjHandle,program);
			}
			catch
			{
				iRet = -1;
			}

			return iRet;
		}

		public static int GetSymbolCount(IntPtr ProjHandle,ref Int32 SymbolCount)
		{
			int iRet = 0;
			try
			{
				iRet = AGLSym_GetSymbolCount(ProjHandle,ref SymbolCount);
			}
			catch
			{
				iRet = -1;
			}

			return iRet;
		}

		public static int GetSymbolFromTextEx(IntPtr ProjHandle,ref string text,ref DATA_DBSYM40 Buff)
		{
			int iRet = 0;
			try
			{
				// The builder is created from the search text, so its capacity is the length of
				// the text.
				StringBuilder sb = new StringBuilder(text);
				iRet = AGLSym_GetSymbolFromTextEx(ProjHandle,sb,ref Buff);
			}
			catch
			{
				iRet = -1;
			}

			return iRet;
		}

		public static int FindFirstSymbol(IntPtr ProjHandle,ref string Address,ref string Symbol,ref string Comment,ref Int32 Format)
		{
			int iRet = 0;
			try
			{
				// These capacities match the address, symbol and comment widths of the native
				// record.
				StringBuilder sbAddress = new StringBuilder(40);
				StringBuilder sbSymbol  = new StringBuilder(256);
				StringBuilder sbComment = new StringBuilder(84);
				iRet = AGLSym_FindFirstSymbol(ProjHandle,sbAddress,sbSymbol,sbComment,ref Format);
				Address = sbAddress.ToString();
				Symbol  = sbSymbol.ToString();
				Comment = sbComment.ToString();
			}
			catch
			{
				iRet = -1;
			}

			return iRet;
		}

		public static int FindNextSymbol(IntPtr ProjHandle,ref string Address,ref string Symbol,ref string Comment,ref Int32 Format)
		{
			int iRet = 0;
			try
			{
				StringBuilder sbAddress = new StringBuilder(40);
				StringBuilder sbSymbol  = new StringBuilder(256);
				StringBuilder sbComment = new StringBuilder(84);
				iRet = AGLSym_FindNextSymbol(ProjHandle,sbAddress,sbSymbol,sbComment,ref Format);
				Address = sbAddress.ToString();
				Symbol  = sbSymbol.ToString();
				Comment = sbComment.ToString();
			}
			catch
			{
				iRet = -1;
			}

			return iRet;
		}

		public static int FindCloseSymbol(IntPtr ProjHandle)
		{
			int iRet = 0;
			try
			{
				iRet = AGLSym_FindCloseSymbol(ProjHandle);
			}
			catch
			{
				iRet = -1;
			}

			return iRet;
		}

		public static int ReadPrjDBCount(IntPtr ProjHandle,ref Int32 DBCount)
		{
			
			int iRet = 0;
			try
			{
				iRet = AGLSym_ReadPrjDBCount(ProjHandle,ref DBCount);
			}
			catch
			{
				iRet = -1;
			}

			return iRet;
		}

		public static int ReadPrjDBList(IntPtr ProjHandle,UInt16[] DBList,int DBCount)
		{
			int iRet = 0;
			try
			{
				iRet = AGLSym_ReadPrjDBList(ProjHandle,DBList,DBCount);
			}
			catch
			{
				iRet = -1;
			}

			return iRet;
		}

		public static int GetDbSymbolCount(IntPtr ProjHandle,int DBNo,ref Int32 DBSymbolCount)
		{
			int iRet = 0;
			try
			{
				iRet = AGLSym_GetDbSymbolCount(ProjHandle,DBNo,ref DBSymbolCount);
			}
			catch
			{
				iRet = -1;
			}

			return iRet;
		}

		/// <summary>
		/// シンボル数をトータルで返す
		/// </summary>
		/// <param name="ProjHandle"></param>
		/// <param name="DBSymbolCount"></param>
		/// <returns></returns>
		public static int GetDbSymbolCount(IntPtr ProjHandle,ref Int32 DBSymbolCount)
		{
			int iRet = 0;
			int DBCount = 0;

			iRet = ReadPrjDBCount(ProjHandle,ref DBCount);
			if(iRet != 0) { return iRet; }

			if(DBCount > 0)
			{
				// The array is sized by the count just read, and that length is passed on so the
				// native call fills no more than this many entries.
				UInt16[] DBList = new UInt16[DBCount];
				iRet = ReadPrjDBList(ProjHandle,DBList,DBList.Length);
				if(iRet != 0) { return iRet; }

				// The total is reset here, so a failure part-way through the loop returns an error
				// code with a partial sum left in the output.
				DBSymbolCount = 0;
				for(int ii=0;ii<DBCount;ii++)
				{
					int count = 0;
					iRet = GetDbSymbolCount(ProjHandle,(int)DBList[ii],ref count);
					if(iRet != 0) { return iRet; }

					DBSymbolCount += count;
				}
			}

			return 0;
		}


		public static int FindFirstDbSymbolEx(IntPtr ProjHandle,int DBNo,ref DATA_DBSYM40 Buff,ref string Filter)
		{
			int iRet = 0;
			try
			{
				// The filter path is returned through a buffer of 256 characters.
				StringBuilder sbFilter = new StringBuilder(256);
				iRet = AGLSym_FindFirstDbSymbolEx(ProjHandle,DBNo,ref Buff,sbFilter);
				Filter = sbFilter.ToString();
			}
			catch
			{
				iRet = -1;
			}

			return iRet;
		}

		public static int FindNextDbSymbolEx(IntPtr ProjHandle,ref DATA_DBSYM40 Buff)
		{
			int iRet = 0;
			try
			{
				iRet = AGLSym_FindNextDbSymbolEx(ProjHandle,ref Buff);
			}
			catch
			{
				iRet = -1;
			}

			return iRet;
		}

		public static int FindCloseDbSymbol(IntPtr ProjHandle)
		{
			int iRet = 0;
			try
			{
				iRet = AGLSym_FindCloseDbSymbol(ProjHandle);
			}
			catch
			{
				iRet = -1;
			}

			return iRet;
		}
	}
}
