// Stand-in for the host editor's driver SDK: the tag-data dialogs (progress, overwrite
// confirmation, tag edit, tag import). Plain behaviour only.
using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using BradeVel.BaseClasses.EditDriver.TagData.Control;

namespace BradeVel.BaseClasses.EditDriver.TagData.Form
{
	/// <summary>A modeless progress window that follows a counter.</summary>
	public class TagDataProgressForm : System.Windows.Forms.Form
	{
		private readonly ProgressBar _Bar = new ProgressBar { Left = 12, Top = 40, Width = 300 };
		private readonly Timer _Timer = new Timer { Interval = 100 };
		private ICounterOwner _Owner;

		public TagDataProgressForm(string caption, string text)
		{
			Text = caption;
			ClientSize = new Size(324, 76);
			FormBorderStyle = FormBorderStyle.FixedDialog;
			Controls.Add(new Label { Text = text, Left = 12, Top = 12, Width = 300 });
			Controls.Add(_Bar);
			_Timer.Tick += (s, e) => UpdateBar();
		}

		public void SetCounterOwner(ICounterOwner owner)
		{
			_Owner = owner;
			_Timer.Start();
		}

		private void UpdateBar()
		{
			Counter counter = _Owner?.Counter;
			if (counter != null && counter.Max > counter.Min)
				_Bar.Value = Math.Min(100, 100 * (counter.Value - counter.Min) / (counter.Max - counter.Min));
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
				_Timer.Dispose();
			base.Dispose(disposing);
		}
	}

	/// <summary>Asks whether to replace data that exists: Yes, No, Yes to all, No to all.</summary>
	public class TagDataConfirmForm : System.Windows.Forms.Form
	{
		public enum TagDataDialogResult
		{
			Yes,
			No,
			YesToAll,
			NoToAll,
		}

		public TagDataDialogResult DlgResult = TagDataDialogResult.No;

		public TagDataConfirmForm(string title, string message, Icon icon)
		{
			Text = title;
			ClientSize = new Size(380, 100);
			FormBorderStyle = FormBorderStyle.FixedDialog;
			Controls.Add(new PictureBox { Image = icon?.ToBitmap(), Left = 12, Top = 12, Size = new Size(32, 32) });
			Controls.Add(new Label { Text = message, Left = 52, Top = 12, Width = 316, Height = 40 });
			string[] texts = { "Yes", "No", "Yes to all", "No to all" };
			for (int i = 0; i < texts.Length; i++)
			{
				TagDataDialogResult result = (TagDataDialogResult)i;
				Button button = new Button { Text = texts[i], Name = "Button" + result, Left = 12 + 90 * i, Top = 64, Width = 84 };
				button.Click += (s, e) =>
				{
					DlgResult = result;
					DialogResult = DialogResult.OK;
				};
				Controls.Add(button);
			}
		}
	}

	/// <summary>The tag edit dialog: the driver's edit control with OK and Cancel.</summary>
	public class EditTagForm : System.Windows.Forms.Form
	{
		protected EditTagControl _EditTagControl;
		public Button OKButton = new Button { Text = "OK", Name = "OKButton", Width = 80 };
		private readonly Button _CancelButton = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Width = 80 };

		public EditTagForm()
		{
			Text = "Tag";
			FormBorderStyle = FormBorderStyle.FixedDialog;
			OKButton.Click += (s, e) =>
			{
				uint result = _EditTagControl.Apply();
				if (result == 0)
					DialogResult = DialogResult.OK;
				else
				{
					// The field the checks selected gets the focus back after the message.
					System.Windows.Forms.Control field = _EditTagControl.ActiveControl;
					MessageBox.Show(this, RefusalText(result), Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
					field?.Focus();
				}
			};
			CancelButton = _CancelButton;
		}

		/// <summary>What the driver's checks refused, in a few words.</summary>
		private static string RefusalText(uint result)
		{
			switch (result)
			{
			case TAGEDIT_ERROR.TAGEDIT_INVALID_NAME:
				return "The name is not valid.";
			case TAGEDIT_ERROR.TAGEDIT_EXIST:
				return "A tag of this name exists.";
			case TAGEDIT_ERROR.TAGEDIT_INVALID_TYPE:
				return "The data type is not valid.";
			case TAGEDIT_ERROR.TAGEDIT_INVALID_SIZE:
				return "The size is not valid.";
			case TAGEDIT_ERROR.TAGEDIT_INVALID_ADDRESS:
				return "The address is not valid or out of range.";
			default:
				return "The tag was refused (" + result + ").";
			}
		}

		public EditTagControl EditControl => _EditTagControl;

		protected virtual EditTagControl NewEditTagControl()
		{
			return new EditTagControl();
		}

		/// <summary>Makes the edit control and loads a tag (EditMode) or an empty one.</summary>
		public void Initialize(TagFile tagFile, TagInfo tagInfo, IDriverAPIs DrvAPIs, bool EditMode)
		{
			_EditTagControl = NewEditTagControl();
			_EditTagControl.Location = new Point(0, 0);
			Controls.Add(_EditTagControl);
			_EditTagControl.Initialize(tagFile, tagInfo, DrvAPIs, EditMode);
			int bottom = Math.Max(_EditTagControl.Height, 60);
			OKButton.Location = new Point(_EditTagControl.Width - 180, bottom + 8);
			_CancelButton.Location = new Point(_EditTagControl.Width - 90, bottom + 8);
			Controls.Add(OKButton);
			Controls.Add(_CancelButton);
			ClientSize = new Size(Math.Max(_EditTagControl.Width, 200), bottom + 40);
		}
	}

	/// <summary>The tag import dialog: a file, OK and Cancel; XML files are imported into the tag file.</summary>
	public class TagImportForm : System.Windows.Forms.Form
	{
		protected TagFile _TagFile;
		public TextBox FilePath = new TextBox { Name = "FilePath", Left = 12, Top = 12, Width = 300 };
		public Button OKButton = new Button { Text = "OK", Name = "OKButton", Left = 150, Top = 44, Width = 80 };
		/// <summary>The log of the last import.</summary>
		public ImportLog Log;

		public TagImportForm()
		{
			Text = "Tag import";
			ClientSize = new Size(410, 80);
			FormBorderStyle = FormBorderStyle.FixedDialog;
			Button browse = new Button { Text = "...", Left = 320, Top = 11, Width = 40 };
			browse.Click += (s, e) =>
			{
				using (OpenFileDialog dialog = new OpenFileDialog { Filter = FileFilter })
				{
					if (dialog.ShowDialog(this) == DialogResult.OK)
						FilePath.Text = dialog.FileName;
				}
			};
			Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Left = 240, Top = 44, Width = 80 };
			OKButton.Click += (s, e) =>
			{
				Log = Import(FilePath.Text);
				if (Log != null)
				{
					MessageBox.Show(this, Log.ToString(), Text);
					DialogResult = DialogResult.OK;
				}
			};
			Controls.AddRange(new System.Windows.Forms.Control[] { FilePath, browse, OKButton, cancel });
			CancelButton = cancel;
		}

		protected virtual string FileFilter => "XML (*.xml)|*.xml";

		public void Initialize(TagFile tagFile)
		{
			_TagFile = tagFile;
		}

		/// <summary>Imports a file; null keeps the dialog open.</summary>
		protected virtual ImportLog Import(string path)
		{
			if (!File.Exists(path))
				return null;
			ImportLog log = new ImportLog();
			ArrayList types, tags, addresses;
			try
			{
				_TagFile.ReadXml(path, log, out types, out tags, out addresses);
			}
			catch (System.Xml.XmlException)
			{
				MessageBox.Show(this, "The file can't be read: it is not a tag export.", Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return null;
			}
			log.Merge(_TagFile.Import(types, tags, new ArrayList(), addresses, TagFile.OverWriteMode.Confirm));
			return log;
		}
	}
}
