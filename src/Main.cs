/*
 * Main window of a two-tab WinForms tool. One tab turns dropped office and idml files into
 * sdlxliff through an ExportXML object, and the other feeds sdlxliff files back through ImportXML;
 * each runs on its own BackgroundWorker. Main_Load tags both list views with XML describing their
 * filter, empty-text box and start button, registers them in backgroundlist and hands them to
 * Functions.ListViewInitialize. A start click builds the export or import object, checks input,
 * asks for a target folder and starts the worker, whose handlers pick the tab by comparing the
 * sender. The export and import fields are shared by the click handler, the worker thread, the
 * completion handler and FormClosing.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using GrayIris.Utilities.UI.Controls;
using AST_Global.Forms;
using System.Xml.Linq;
using Studio.AssemblyResolver;
using System.Collections.Concurrent;
using Sdl.Core.Globalization;
using Sdl.ProjectAutomation.Core;
using Sdl.ProjectAutomation.FileBased;
using GrayIris.Utilities;
using Application = System.Windows.Forms.Application;
using Path = System.IO.Path;

namespace Trados_Sneaker
{
	public partial class Main : Form
	{
		public static string baseFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "ast-global\\MS-Office Translator");
		/// <summary>
		/// Read once when the type is first used, so later changes of the current directory do not
		/// affect it.
		/// </summary>
		public static string workpath = Environment.CurrentDirectory;
		public DriveInfo[] Drives;

		/// <summary>
		/// Stays null if Check_Lang_Code fails to load the file.
		/// </summary>
		XDocument langCode = null;
		/// <summary>
		/// The export run reads its checked rows, codeColumn and sourceCode.
		/// </summary>
		SelectLanguage selectLang = new SelectLanguage();
		/// <summary>
		/// Lets the idle close path cancel its first pass and let the second one through.
		/// </summary>
		bool endvalue = true;

		List<DriveInfo> DriveList = new List<DriveInfo>();
		public string temaplate_file = null;

		/// <summary>
		/// Keyed by list view Name; FormClosing checks every entry for IsBusy and clears the map
		/// after cancelling.
		/// </summary>
		Dictionary<string, BackgroundWorker> backgroundlist = new Dictionary<string, BackgroundWorker>();

		/// <summary>
		/// Replaced on each start click and disposed in RunWorkerCompleted once that run finishes.
		/// </summary>
		ExportXML export = null;
		ImportXML import = null;

		public Main()
		{
			// Registers the Studio install folder and its ko-KR subfolder with the resolver before
			// the designer code runs.
			List<TestResolve> tr = new List<TestResolve>();
			AssemblyResolver.Resolve();
			string studioPath = AssemblyResolver.StudioPath;
			tr.Add(new TestResolve(Path.Combine(studioPath, "ko-KR")));
			AssemblyResolver.WithPathResolver(tr);
			InitializeComponent();
			selectLang.Visible = false;
			SetAssmbly();
			// On a load failure this calls Close while the constructor is still running.
			Check_Lang_Code();
		}

		private void SetAssmbly()
		{
			Assembly asmInfo = Assembly.GetExecutingAssembly();
			AssemblyName asmName = asmInfo.GetName();
			Version ver = asmName.Version;
			string aName = asmName.Name;
			string version = ver.ToString();
			Text = string.Join(" - ", new string[] { aName, version });
			XDocument xd = new XDocument();
			var xel = new XElement("assembly");
			var idel = new XElement("assemblyIdentity");
			idel.SetAttributeValue("version", version);
			idel.SetAttributeValue("name", aName);
			xel.Add(idel);
			xd.Add(xel);
			// Relative path, so the file lands in the current directory and is overwritten on each
			// start.
			xd.Save($@"{aName}.xml");
		}

		private void Check_Lang_Code()
		{
			try
			{
				// Resolved against the current directory, not against workpath.
				langCode = XDocument.Load(@"xsls\lang-code.xml");
			}
			catch (Exception ex)
			{
				MessageBox.Show(this, ex.Message, "lang-code.xml 파일을 불러올 수 없습니다!");
				Close();
			}
		}

		void Main_Load(object sender, EventArgs e)
		{
			#region 기본 세팅
			// Only fixed drives are kept for ListViewInitialize; removable and network drives are
			// dropped.
			Drives = DriveInfo.GetDrives();
			var fixedDrives = Drives.Where(drive => drive.DriveType == DriveType.Fixed);
			DriveList.AddRange(fixedDrives);
			yaTabControl_function.SelectedIndex = 0;
			Functions.Set_ListView_FirstColumnHeader_filename_Width(ref listView_officefile);
			#endregion 기본 세팅

			DesktopLocation = Functions.Get_Into_Screen(this);
			// Each cancel button sits exactly over its start button, in front of it so that it
			// shows over the disabled start button. Button_start_EnabledChanged
			// shows only one of the pair at a time.
			button_cancel_export.Location = button_export.Location;
			button_cancel_import.Location = button_import.Location;
			button_cancel_export.BringToFront();
			button_cancel_import.BringToFront();

			#region listview 초기 세팅
			// The filter attribute is a comma-separated extension list, and step-in-files is set
			// only for the office list.
			var el = new XElement("tag");
			el.Add(new XAttribute("name", listView_officefile.Name));
			el.Add(new XAttribute("filter", ".pptx, .ppt, .docx, .doc, .idml, .xlsx"));
			el.Add(new XAttribute("textbox-empty", textBox_office_empty.Name));
			el.Add(new XAttribute("text-header", columnHeader_officename.Text));
			el.Add(new XAttribute("text-empty", textBox_office_empty.Text));
			el.Add(new XAttribute("button-start", button_export.Name));
			el.Add(new XAttribute("step-in-files", 10));
			listView_officefile.Tag = el;
			// Dictionary.Add throws if the same list view name is added twice.
			backgroundlist.Add(listView_officefile.Name, backgroundWorker_export);

			el = new XElement("tag");
			el.Add(new XAttribute("name", listView_xmlfile.Name));
			el.Add(new XAttribute("filter", ".sdlxliff"));
			el.Add(new XAttribute("textbox-empty", textBox_xml_empty.Name));
			el.Add(new XAttribute("text-header", columnHeader_xmlName.Text));
			el.Add(new XAttribute("text-empty", textBox_xml_empty.Text));
			el.Add(new XAttribute("button-start", button_import.Name));
			listView_xmlfile.Tag = el;
			backgroundlist.Add(listView_xmlfile.Name, backgroundWorker_import);

			Functions.ListViewInitialize(new List<ListView>() { listView_officefile, listView_xmlfile }, backgroundlist, DriveList);
			#endregion 초기 세팅
		}

		private void Main_Shown(object sender, EventArgs e)
		{
			// Hidden first so the Show call brings the selector up again; skipped once the form is
			// disposed.
			selectLang.Hide();
			if (!IsDisposed)
				selectLang.Show();
		}

		private void Main_FormClosing(object sender, FormClosingEventArgs e)
		{
			if (backgroundlist.Count(w => w.Value.IsBusy) > 0)
			{
				// Confirming cancels this close, asks the workers to cancel and waits, pumping
				// messages, until they have stopped; their completion message is not shown. It then
				// deletes the temporary Studio project folders and calls Close again, which re-enters
				// this handler and closes as when idle; Cancel keeps the window open.
				if (MessageBox.Show(this, "작업이 진행 중 입니다. 종료하시겠습니까?", "종료 확인", MessageBoxButtons.OKCancel) == DialogResult.OK)
				{
					e.Cancel = true;
					backgroundlist.Where(w => w.Value.IsBusy).ToList().ForEach(w => { w.Value.CancelAsync(); w.Value.RunWorkerCompleted -= BackgroundWorker_RunWorkerCompleted; while (w.Value.IsBusy) { Application.DoEvents(); System.Threading.Thread.Sleep(10); } w.Value.Dispose(); });
					backgroundlist.Clear();
					try
					{
						if (export != null && export.localProjectFolder != null && Directory.Exists(export.localProjectFolder))
							Directory.Delete(export.localProjectFolder, true);

						if (import != null && import.localProjectFolders != null && import.localProjectFolders.Count > 0)
							import.localProjectFolders.ForEach(x => { if(Directory.Exists(x))  Directory.Delete(x, true); });

						// backgroundlist is now empty, so the re-entered handler takes the idle
						// branch.
						Close();
					}
					catch(Exception ex)
					{
						MessageBox.Show(ex.Message);
					}
				}
				else e.Cancel = true;
			}
			else
			{
				selectLang.closevalue = true;
				selectLang.Close();
				// Persists settings, including Location, which the designer binds to the form with
				// OnPropertyChanged.
				Properties.Settings.Default.Save();
				// The first idle pass cancels and calls Close again with endvalue false, so
				// selectLang is closed and settings saved twice before the form closes.
				if (endvalue)
				{
					e.Cancel = true;
					endvalue = false;
					Close();
				}
			}
		}

		private void YaTabControl_function_TabChanged(object sender, EventArgs e)
		{
			try
			{
				// The language selector and its button belong to the export tab only; any other
				// tab is reported in a message box.
				if (yaTabControl_function.SelectedTab.Equals(tabPage_export))
				{
					if (!selectLang.Visible) selectLang.Show(this);
					button_lang.Visible = true;
				}
				else if (yaTabControl_function.SelectedTab.Equals(tabPage_import))
				{
					selectLang.Hide();
					button_lang.Visible = false;
				}
				else
					throw new Exception("알 수 없는 탭");
			}
			catch (Exception ex) { MessageBox.Show(ex.Message); }
		}

		private void Button_lang_Click(object sender, EventArgs e)
		{
			if (!selectLang.Visible) selectLang.Show(this);
			// Places the selector at Main's right edge, then Get_Into_Screen moves it back on
			// screen if needed.
			selectLang.DesktopLocation = new Point(this.DesktopLocation.X + Width, this.DesktopLocation.Y);
			selectLang.DesktopLocation = Functions.Get_Into_Screen(selectLang);
		}

		/// <summary>
		/// Pairs each start button with the cancel button stacked over it: disabling start shows
		/// and enables cancel, and re-enabling start hides it.
		/// </summary>
		private void Button_start_EnabledChanged(object sender, EventArgs e)
		{
			try
			{
				var bt = sender as Button;
				Button bt_stop = null;
				if (bt.Equals(button_export))
					bt_stop = button_cancel_export;
				else if (bt.Equals(button_import))
					bt_stop = button_cancel_import;
				else
					throw new Exception("알 수 없는 버튼");

				if (bt.Enabled)
				{
					bt_stop.Visible = false;
					bt_stop.Enabled = false;
				}
				else
				{
					bt_stop.Visible = true;
					bt_stop.Enabled = true;
				}
			}
			catch (Exception ex) { MessageBox.Show(ex.Message); }
		}

		private void Button_start_Click(object sender, EventArgs e)
		{
			try
			{
				var bt = sender as Button;
				ListView lv = null;
				List<DataRow> drlist = null;
				BackgroundWorker bgw = null;
				dynamic sdlcall = null;

				if (bt.Equals(button_export))
				{
					bgw = backgroundWorker_export;
					lv = listView_officefile;
					// Takes the selector rows whose checked column converts to true; with none
					// selected, export does not start.
					drlist = selectLang.dataview.Table.Rows.Cast<DataRow>().Where(x => Convert.ToBoolean(x[selectLang.checkedColumn])).ToList();
					if (drlist == null || drlist.Count == 0)
					{
						MessageBox.Show("번역 언어를 선택한 후 실행해 주세요", "번역 언어 선택이 필요합니다");
						return;
					}
				}
				else if (bt.Equals(button_import))
				{
					bgw = backgroundWorker_import;
					lv = listView_xmlfile;
				}

				List<string> files = new List<string>();
				// Collects the third subitem text of every row; an empty list stops both export
				// and import.
				lv.Items.Cast<ListViewItem>().ToList().ForEach(x => files.Add(x.SubItems[2].Text));
				if (files.Count == 0)
				{
					MessageBox.Show("파일을 드래그한 후 실행해 주세요", "입력 파일이 필요합니다");
					return;
				}

				if (bt.Equals(button_export))
				{
					// A fresh ExportXML or ImportXML is built for each run from the collected
					// files.
					export = new ExportXML(this, files, drlist, selectLang.codeColumn, selectLang.sourceCode);
					sdlcall = export;
				}
				else if (bt.Equals(button_import))
				{
					import = new ImportXML(this, files);
					sdlcall = import;
				}
				else
					throw new Exception("정의되지 않은 button");

				// sdlcall is dynamic, so CheckExsist and error are bound at run time on whichever
				// object was built.
				if (!sdlcall.CheckExsist())
				{
					MessageBox.Show(sdlcall.error, "오류 발생");
					return;
				}
				#region 폴더 선택
				OpenFolderDialog dialog = new OpenFolderDialog()
				{
					title = "저장할 폴더를 선택해 주세요"
				};
				// Closing the folder dialog without OK starts nothing.
				if (dialog.ShowDialog() != DialogResult.OK)
				{
					MessageBox.Show("실행을 취소하였습니다", "취소");
					return;
				}
				#endregion 폴더 선택
				Cursor = Cursors.AppStarting;
				// Disabling the button fires EnabledChanged, which reveals the cancel button; the
				// chosen folder reaches DoWork as e.Argument.
				bt.Enabled = false;
				bgw.RunWorkerAsync(dialog.Folder);
			}
			catch (Exception ex) { Cursor = Cursors.Default; MessageBox.Show(ex.Message); }
		}

		/// <summary>
		/// Runs on the worker thread. OperationCanceledException becomes e.Cancel, and any other
		/// exception reaches RunWorkerCompleted as e.Error.
		/// </summary>
		private void BackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
		{
			BackgroundWorker bw = sender as BackgroundWorker;
			string folder = e.Argument as string;
			try
			{
			if (bw.Equals(backgroundWorker_export))
				e.Result = export.Export(folder);
			else if(bw.Equals(backgroundWorker_import))
				e.Result = import.Import(folder);
			else
				throw new Exception("정의되지 않은 BackgroundWorker");
			}
			catch (OperationCanceledException) { e.Cancel = true; }
		}

		private void BackgroundWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
		{
			var bw = sender as BackgroundWorker;
			// ProgressBar throws if the percentage is outside Minimum..Maximum, which is 0 to 100
			// unless changed.
			if (bw.Equals(backgroundWorker_export))
				progressBar_export.Value = e.ProgressPercentage;
			else if (bw.Equals(backgroundWorker_import))
				progressBar_import.Value = e.ProgressPercentage;
			else
				throw new Exception("정의되지 않은 BackgroundWorker");
		}

		/// <summary>
		/// Cancellation is checked first, then a worker exception, then a true Result; any other
		/// Result shows the error text of the export or import object.
		/// </summary>
		private void BackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			BackgroundWorker bw = null;
			try
			{
				bw = sender as BackgroundWorker;
				if (bw.Equals(backgroundWorker_export))
				{

				}
				else if (bw.Equals(backgroundWorker_import))
				{

				}
				else
					throw new Exception("정의되지 않은 BackgroundWorker");

				string msg = null;
				string msgtitle = null;
				string lbltext = null;
				if (e.Cancelled)
				{
					msg = "취소하였습니다";
					msgtitle = "취소";
					lbltext = msg;
				}
				else if (e.Error != null)
				{
					msg = e.Error.Message;
					msgtitle = "오류 발생";
					lbltext = msgtitle;
				}
				else
				{
					// A null or non-bool result compares as not true and takes the error branch.
					if ((e.Result as bool?) == true)
					{
						if (bw.Equals(backgroundWorker_export))
							msg = "sdlxliff 추출을 완료하였습니다";
						else if (bw.Equals(backgroundWorker_import))
							msg = "sdlxliff 입력을 완료하였습니다";
						msgtitle = "완료";
						lbltext = msgtitle;
					}
					else
					{
						if (bw.Equals(backgroundWorker_export))
							msg = export.error;
						else if (bw.Equals(backgroundWorker_import))
							msg = import.error;
						msgtitle = "오류 발생";
						lbltext = msgtitle;
					}
				}

				MessageBox.Show(this, msg, msgtitle);
				if (bw.Equals(backgroundWorker_export))
				{
					label_export_progress.Text = lbltext;
					// Once cleared, FormClosing finds no project folder to delete for a finished
					// export.
					export.localProjectFolder = null;
					export.Dispose();
				}
				else if (bw.Equals(backgroundWorker_import))
				{
					label_import_progress.Text = lbltext;
					import.localProjectFolders.Clear();
					import.Dispose();
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(this, ex.Message, "error");
			}
			finally
			{
				// Runs even if reporting threw; re-enabling start also hides the cancel button
				// through EnabledChanged.
				if (bw == null) { }
				else if (bw.Equals(backgroundWorker_export))
					button_export.Enabled = true;
				else if (bw.Equals(backgroundWorker_import))
					button_import.Enabled = true;
				Cursor = Cursors.Default;
			}

		}

		/// <summary>
		/// CancelAsync only sets CancellationPending; the run ends as cancelled only if Export or
		/// Import then throws OperationCanceledException.
		/// </summary>
		private void Button_cancel_Click(object sender, EventArgs e)
		{
			try
			{
				var bt = sender as Button;
				if (bt.Equals(button_cancel_export))
					backgroundWorker_export.CancelAsync();
				else if (bt.Equals(button_cancel_import))
					backgroundWorker_import.CancelAsync();
				else
					throw new Exception("정의되지 않은 button");
			}
			catch (Exception ex) { MessageBox.Show(ex.Message); }
		}
	}

}
