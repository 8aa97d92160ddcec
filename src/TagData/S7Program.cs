/*
 * Walks the selected program's symbol table and then each data block's symbols through the
 * AGL_APIs wrappers, passing every usable symbol to S7Symbol. Each S7Symbol receives the shared
 * AnalyzeList, and the list it hands back replaces the current one. A Counter sized to the total
 * symbol count is incremented once per symbol found, and a progress form reads it through
 * ICounterOwner. Exceptions while scanning a data block are logged to ImportLog, and the loop
 * moves on to the next block. The project must be open with a program selected before Analyze is
 * called.
 */
using System;
using BradeVel.BaseClasses.EditDriver.TagData;
using BradeVel.BaseClasses.EditDriver.TagData.Form;

namespace BradeVel.Drivers.SIES7TCP.TagData
{
	/// <summary>
	/// プログラムからタグ作成に必要とされるデータを作成するクラスです。
	/// </summary>
	public class S7Program : ICounterOwner
	{
		private AnalyzeList _AnalyzeList		= null;
		private IntPtr _ProjHandle				= IntPtr.Zero;
		private S7_TagFile _TagFile				= null;
		private ImportLog _Log					= null;
		private Counter _AnalyzeCounter			= null;
		private AnalyzeMode _AnalyzeMode		= null;

		/// <summary>
		/// Stores the handle as given; every AGLSym query below acts on whichever program was
		/// selected on it beforehand.
		/// </summary>
		public S7Program(IntPtr ProjHandle, S7_TagFile File, ImportLog Log)
		{
			_ProjHandle = ProjHandle;
			_TagFile = File;
			_Log = Log;

			_AnalyzeList = new AnalyzeList();
			_AnalyzeCounter = new Counter();

			_AnalyzeMode = this.NewAnalyzeModeHelper();
		}

		private AnalyzeMode NewAnalyzeModeHelper()
		{
			return new AnalyzeMode();
		}

		#region プロパティ定義(AnalyzeList)
		public AnalyzeList AnalyzeList
		{
			get { return _AnalyzeList; }
		}
		#endregion

		/// <summary>
		/// 解析処理
		/// </summary>
		/// <returns></returns>
		public int Analyze()
		{
			//					1.シンボルテーブルからシンボルデータを取得
			//					2.DB情報解析
			int iSymbolCount = 0;
			// Any non-zero wrapper result, including -1 from a caught exception, aborts with -1
			// before the counter is set.
			if(AGL_APIs.GetSymbolCount(_ProjHandle,ref iSymbolCount) != 0) 
			{
				return -1;
			}

			int iDBSymbolCount = 0;
			// This overload sums symbol counts over every data block, e.g. blocks with 3 and 5
			// symbols give 8.
			if(AGL_APIs.GetDbSymbolCount(_ProjHandle,ref iDBSymbolCount) != 0) 
			{
				return -1;
			}

			//処理するシンボルが無ければ
			if(iSymbolCount == 0 && iDBSymbolCount == 0) 
			{
				return 0; 
			}

			// The range covers both passes, e.g. 10 table symbols plus 8 DB symbols gives 0 to 18.
			_AnalyzeCounter.Initialize(0,iSymbolCount + iDBSymbolCount); 

			int iRet = 0;

			if(iSymbolCount > 0) 
			{
				iRet = AnalyzeSymbolTable();
			}
			if(iRet == 0 && iDBSymbolCount > 0) 
			{
				iRet = AnalyzeDBSymbol();
			}

			return iRet;
		}

		private int AnalyzeSymbolTable()
		{
			//シンボルテーブルからシンボルデータを取得
			//その後解析する
			string Address  = string.Empty;
			string Symbol   = string.Empty;
			string Comment  = string.Empty;
			int iFormat		= 0;

			//シンボルを探し　探し終えが終了応答でなければ中断
			int iRet = AGL_APIs.FindFirstSymbol(_ProjHandle,ref Address,ref Symbol,ref Comment,ref iFormat);
			// The loop ends on the first non-zero search result, whether end of list or error, and
			// the method still returns 0.
			while(iRet == 0)
			{
				this._AnalyzeCounter.Increment();
				//外部ファイル以外を解析
				if(iFormat != -1)
				{
					// Only address, symbol, comment and format are filled; DataType, DBNo, Offset,
					// BitNo and Size keep their default values.
					AGL_APIs.DATA_DBSYM40 Buff = new AGL_APIs.DATA_DBSYM40
						{
							Address = Address, Symbol = Symbol, Comment = Comment, Format = iFormat
						};
					//タグファイルを解析していき、取得したデータをファイルに書き込む
					S7Symbol SimSymbol = new S7Symbol(Buff,_AnalyzeList,_TagFile,_Log,_AnalyzeMode);
					SimSymbol.AnalyzeSymbolTable();

					//アナライズの結果を取得
					_AnalyzeList = SimSymbol.AnalyzeList;
				}

				//次のシンボルを探す
				iRet = AGL_APIs.FindNextSymbol(_ProjHandle,ref Address,ref Symbol,ref Comment,ref iFormat);
			}

			//探し終え
			AGL_APIs.FindCloseSymbol(_ProjHandle);

			return 0;
		}

		private int AnalyzeDBSymbol()
		{
			int iDbCount = 0;
			int iRet = AGL_APIs.ReadPrjDBCount(_ProjHandle, ref iDbCount);
			if(iRet != 0) 
			{
				return iRet;
			}

			// With no data blocks there is nothing to scan, so this is success.
			if(iDbCount == 0) 
			{
				return 0; 
			}

			UInt16[] DbList = new UInt16[iDbCount];
			iRet = AGL_APIs.ReadPrjDBList(_ProjHandle, DbList, DbList.Length);
			if(iRet != 0) 
			{
				return iRet;
			}

			for(int ii=0; ii<iDbCount; ii++) 
			{
				AGL_APIs.DATA_DBSYM40 Buff;
				Buff = new AGL_APIs.DATA_DBSYM40();

				string Filter			= String.Empty;
				string DBName			= String.Empty;
				bool isFirstAnalyzeDB	= true;	//初解析フラグ
				//有効シンボルエラー制御フラグ
				bool isDBError			= false;
				string strErrorMsg		= String.Empty;
				string ErrorSource		= String.Empty;

				// Called once per data block, before that block's symbols are read.
				S7Symbol.ResetDataTypeStateManager();

				try 
				{
					//シンボルを探し　探し終えが終了応答でなければ中断
					iRet = AGL_APIs.FindFirstDbSymbolEx(_ProjHandle,DbList[ii],ref Buff,ref Filter);
					while(iRet == 0)
					{
						this._AnalyzeCounter.Increment();

						//タグファイルを解析していき、取得したデータをファイルに書き込む
						if(Buff.Format == -1) {
							// Symbols with Format -1 are counted but not analyzed; they are logged
							// as an unknown data type and counted as tag errors.
							_Log.AddLogWithResource(ImportLog.DataKind.TAG, LogList.LogKind.WARN,
								S7Symbol.GetDBLogName(Buff.Symbol),
								"MSG_ERROR_UNKNOWN_DATATYPE"
								);
							_Log[ImportLog.DataKind.TAG].ErrorCount++;
						} else {
							S7Symbol SimSymbol = new S7Symbol(Buff,_AnalyzeList,_TagFile,_Log,_AnalyzeMode);
							SimSymbol.AnalyzeDBSymbol();
							_AnalyzeList = SimSymbol.AnalyzeList;

							//初解析時のみDBNameに代入
							if(isFirstAnalyzeDB)
							{
								// DBName comes from the first analyzed symbol only, and is later
								// used for a block that has no symbol name.
								isFirstAnalyzeDB = false; 
								DBName = SimSymbol.GetDBName();
							}
						}

						//次のシンボルを探す
						iRet = AGL_APIs.FindNextDbSymbolEx(_ProjHandle,ref Buff);
					}
				}
				catch (AnalizeExeption ex) 
				{
					// Only AnalizeExeption supplies a Source for the log entry; for other
					// exceptions ErrorSource stays empty.
					isDBError = true;
					strErrorMsg = ex.Message;
					ErrorSource = ex.Source;
				}
				catch(Exception ex) 
				{
					isDBError = true;
					strErrorMsg = ex.Message;
				}			

				// The DB symbol search is closed after every block, including when an exception
				// interrupted it.
				AGL_APIs.FindCloseDbSymbol(_ProjHandle);

				//--エラー処理
				if(isDBError)
				{
					// A failed block adds one CHECK warning and no DB tag, and the loop continues
					// with the next block.
					_Log.AddLog(ImportLog.DataKind.CHECK, LogList.LogKind.WARN, ErrorSource, strErrorMsg);
					_Log[ImportLog.DataKind.CHECK].ErrorCount++;
				} else {
					// Pads the number to at least three digits, e.g. 5 becomes DB005 while 1234
					// stays DB1234.
					string DBX = string.Format("DB{0:000}", DbList[ii]);

					// Buff is reused from the symbol scan and is overwritten with the block's own
					// entry.
					iRet = AGL_APIs.GetSymbolFromTextEx(_ProjHandle,ref DBX,ref Buff);
					//取得出来なかった場合は、ログに登録
					if(iRet != 0)
					{
						_Log.AddLogWithResource(ImportLog.DataKind.TAG, LogList.LogKind.WARN,
							S7Symbol.GetDBLogName(Buff.Symbol),
							"MSG_ERROR"
							);
						_Log[ImportLog.DataKind.TAG].ErrorCount++;
					} else {
						//DB情報解析処理
						TagInfo DBTag = null;

						S7Symbol SimSymbol = new S7Symbol(Buff,_AnalyzeList,_TagFile,_Log,_AnalyzeMode);
						//ファイルを解析して、データタグを作成する
						//名前が付いていないDBについても情報を追加する
						//(a&winでは取り込めないDBブロックがありSTEP7でコレだけ取り込みたいといわれたため)
						//DB名が付いていなければ、DBxxで始まるシンボルを追加する
						if(Buff.Symbol.Length > 0)
						{
							// A named block builds its tag from its own symbol; an unnamed one is
							// given DBName, which stays empty if no member was analyzed.
							DBTag = SimSymbol.CreateTagInfo4DB();
						} else {
							DBTag = SimSymbol.CreateTagInfo4DB(DBName);
						}

						// The DB tag is kept only if its type name was registered by the member
						// analyses; otherwise it is logged as an error.
						TagDataType type = _AnalyzeList.GetDataTypeByName(DBTag.TypeName);
						if(type == null) 
						{
							_Log.AddLogWithResource(ImportLog.DataKind.TAG, LogList.LogKind.WARN,
								S7Symbol.GetDBLogName(Buff.Symbol),
								"MSG_ERROR"
								);
							_Log[ImportLog.DataKind.TAG].ErrorCount++;
						} else {
							if(type.MemberList.Count > 0)
							{
								// The first member's 8-byte address info is copied into a new
								// entry, so Info1 gets its own index; an out-of-range member index
								// yields 8 zero bytes.
								TagInfo memberTag = ((TagInfo)type.MemberList[0]);
								byte[] DevItem = _AnalyzeList.GetAddressInfo(memberTag.Info1);
								DBTag.Info1 = (uint)_AnalyzeList.AddAddrInfo(DevItem);
							}

							//データ作成リストに登録する
							_AnalyzeList.AddTag(DBTag);

							_Log.AddLogWithResource(ImportLog.DataKind.TAG, LogList.LogKind.SUCCESS,
								DBTag.TypeName,
								"XML_INFO_ANALYZE_SUCCESS"
								);
							_Log[ImportLog.DataKind.TAG].SuccessCount++;

							_AnalyzeList = SimSymbol.AnalyzeList;
						}
					}
				}
			}

			return 0;
		}

		#region -- ICounterOwner interface member --

		/// <summary>
		/// The progress form reads the counter only through this explicit ICounterOwner member.
		/// </summary>
		BradeVel.BaseClasses.EditDriver.TagData.Counter ICounterOwner.Counter 
		{
			get { return _AnalyzeCounter;}
		}
		#endregion
	}
}
