/*
 * Drives one import. It activates the native library and checks the serial number, opens a
 * project, and lets the user pick a program when there are several. It then selects that program
 * and runs S7Program over it while the progress dialog is shown. Callers call Open, then Analyze,
 * read AnalyzeList and finally Close. A return of 0 means success, a negative value means failure,
 * and 1 means no program was chosen.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using BradeVel.BaseClasses.EditDriver.TagData;
using BradeVel.BaseClasses.EditDriver.TagData.Form;
using BradeVel.Drivers.SIES7TCP.TagData.Form;

namespace BradeVel.Drivers.SIES7TCP.TagData
{
	/// <summary>
	/// S7ProjectクラスはMDBのFileMakerクラスを想定して　
	/// PCSProjectからタグファイルの作成時のデータリストを作成するクラスです。
	/// </summary>
	public class S7Project
	{
		private ImportLog _Log			  = null;
		private bool _IsInit			  = false; // 初期化フラグ
		private IntPtr _ProjHandle		  = IntPtr.Zero;
		private S7Program _S7Program	  = null;
		private S7_TagFile _TagFile		  = null;
		private TagDataProgressForm _ProgressDlg = null;

		public S7Project(TagDataProgressForm progDlg, S7_TagFile File, ImportLog Log)
		{
			_ProgressDlg = progDlg;
			_TagFile = File;
			_Log = Log;
            // A failed initialization is not thrown here; Open retries it.
            _IsInit = this.Initialize() == 0;
			_ProjHandle = IntPtr.Zero;
			_S7Program = null;
		}

		public ImportLog GetLog() 
		{
			return _Log;
		}

		#region プロパティ定義(AnalyzeList)
		public AnalyzeList AnalyzeList
		{
			get { 
				// Before Analyze creates S7Program, each call returns a new empty list.
				if(_S7Program == null) return new AnalyzeList();

				return _S7Program.AnalyzeList;
			}
		}
		#endregion

		/// <summary>
		/// 初期化を行う。
		/// アクティベーションキーのチェックを行います。
		/// </summary>
		protected int Initialize()
		{
			int iRet = -1;
			iRet = AGL_APIs.Active();
			if(iRet == 0)
			{
				int val = AGL_APIs.GetSerialNumber();
				// Activation counts only when the reported serial number equals this fixed value;
				// -1 from a failed call also fails.
				if(val == 0x119D0)
				{
					iRet = 0;
				}
				else
				{
					iRet = -1;
				}
			}

			return iRet;
		}

		/// <summary>
		/// プロジェクトを開く
		/// </summary>
		/// <param name="filepath"></param>
		/// <returns></returns>
		public int Open(string filepath)
		{
			// If the constructor's initialization failed, Open retries it and returns its code
			// (-1, or -2 from Active) without opening the project.
			if(!_IsInit) 
			{ 
				int iRet = this.Initialize();
				if(iRet != 0)
				{
					return iRet;
				}
			}

			// The native call writes the new handle into _ProjHandle, which every later call uses.
			if(BradeVel.Drivers.SIES7TCP.TagData.AGL_APIs.OpenProject(filepath,ref _ProjHandle) != 0)
			{
				return -1;//"プロジェクトを開けませんでした"
			}

			return 0;
		}

		/// <summary>
		/// プログラムを探す
		/// </summary>
		public int FindProgram(ref string SelectedProgram)
		{
			string program = string.Empty;
			int iRet = -1;
			ArrayList list = new ArrayList();
			//プログラムを探す
			iRet = BradeVel.Drivers.SIES7TCP.TagData.AGL_APIs.FindFirstProgram(_ProjHandle,ref program);
			while(iRet == 0)
			{
				list.Add(program);
				iRet = BradeVel.Drivers.SIES7TCP.TagData.AGL_APIs.FindNextProgram(_ProjHandle,ref program);
			}
			//探し終え
			BradeVel.Drivers.SIES7TCP.TagData.AGL_APIs.FindCloseProgram(_ProjHandle);

			//プログラムが複数の場合は
			if(1 < list.Count) 
			{
				S7_SelectProgramForm dlg = new S7_SelectProgramForm((string[])list.ToArray(typeof(string)));
				// The dialog is modal to the progress form's owner; cancelling returns 1.
				if(dlg.ShowDialog(_ProgressDlg.Owner) != DialogResult.OK) 
				{
					return 1;
				}

				SelectedProgram = dlg.SelectedProgram;
			}
            else if (list.Count == 1)
            {
                SelectedProgram = list[0].ToString();
            }
            else //プログラムがなければ
            {
                // An empty project returns 1, which Analyze passes on unchanged.
                return 1;
            }

			return 0;
		}

		/// <summary>
		/// プロジェクトを閉じる
		/// </summary>
		/// <returns></returns>
		public int Close()
		{
			int retVal = AGL_APIs.CloseProject(_ProjHandle);
			// The handle is cleared even when closing fails.
			_ProjHandle = IntPtr.Zero;

			return retVal;
		}

		#region -- プロジェクトを解析する処理 --

		public int GetProgramCount(ref int ProgramCount)
		{
			return AGL_APIs.GetProgramCount(_ProjHandle,ref ProgramCount);
		}

		/// <summary>
		/// 解析処理
		/// </summary>
		/// <returns></returns>
		public int Analyze() 
		{
			int iRet = -1;
			string SelectedProgram = string.Empty;
			iRet = this.FindProgram(ref SelectedProgram);
			if(iRet != 0) 
			{
				if(iRet < 0) 
				{
					iRet = -1;
				}

				return iRet;
			}

			// The program must be selected before S7Program is created, since its queries act on
			// the selected program; the return value is not checked.
			AGL_APIs.SelectProgram(_ProjHandle,SelectedProgram);

			//プログラム選択後に解析クラスを生成する
			_S7Program = new S7Program(_ProjHandle,_TagFile,_Log);

			//進捗状況表示クラスにカウンター保持クラスの参照を設定
			_ProgressDlg.SetCounterOwner(_S7Program);

			//進捗状況表示ダイアログを表示する
			_ProgressDlg.Show();

			// The progress dialog stays shown until Analyze returns, and then it is closed.
			iRet = _S7Program.Analyze();

			//進捗状況表示ダイアログを閉じる
			_ProgressDlg.Close();

			return iRet;
		}

		#endregion
	}
}
