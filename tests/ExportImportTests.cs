/*
 * Drives the export and import round trip end to end in a Sandbox. The Export helper ticks
 * languages in the language window and builds an ExportXML from the ticked data rows. Translate
 * then fills the targets of the sdlxliff, and ImportXML writes the translated document back. Tests
 * read results straight out of the zip packages and XLIFF files, and check that project folders
 * and temporary files are gone after success, failure, cancel and close. Main's private export and
 * import fields are set, and its handlers are called by reflection instead of by clicks.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Linq;
using Trados_Sneaker;
using Xunit;

namespace Tests
{
	public class ExportImportTests
	{
		/// <summary>
		/// XLIFF 1.2 namespace; sdlxliff and skeleton elements are looked up in it.
		/// </summary>
		static readonly XNamespace ns = "urn:oasis:names:tc:xliff:document:1.2";

		/// <summary>
		/// Ticks the languages in the language window and makes the export as Button_start_Click does.
		/// </summary>
		static ExportXML Export(Sandbox box, string[] languages, params string[] files)
		{
			var lang = box.Languages;
			var list = Ui.Get<CheckedListBox>(lang, "checkedListBox_lang");
			foreach (var code in languages) list.SetItemChecked(MainTests.Index(list, code), true);
			// Rows come from the table behind the data view, so a search filter does not hide
			// them; only the checked column decides which go to the export.
			var rows = lang.dataview.Table.Rows.Cast<System.Data.DataRow>().Where(x => Convert.ToBoolean(x[lang.checkedColumn])).ToList();
			return new ExportXML(box.Main, files.ToList(), rows, lang.codeColumn, lang.sourceCode);
		}

		/// <summary>
		/// Source text of every seg-source in document order, so the arrays below list segments as
		/// they appear.
		/// </summary>
		static string[] Segments(string sdlxliff) => XDocument.Load(sdlxliff).Descendants(ns + "seg-source").Select(x => x.Value).ToArray();

		/// <summary>
		/// Fills each target as a translator would; a null translation leaves it empty.
		/// </summary>
		static void Translate(string sdlxliff, Func<string, string> translate)
		{
			var doc = XDocument.Load(sdlxliff, LoadOptions.PreserveWhitespace);
			foreach (var unit in doc.Descendants(ns + "trans-unit"))
				unit.Element(ns + "target").Element(ns + "mrk").Value = translate(unit.Element(ns + "source").Value) ?? "";
			// Whitespace is preserved on load and formatting is disabled on save, so the rewritten
			// file differs only in its target texts.
			doc.Save(sdlxliff, SaveOptions.DisableFormatting);
		}

		/// <summary>
		/// Parses one zip entry and matches elements by local name, so w:t or Content elements are
		/// found whatever their prefix.
		/// </summary>
		static string[] Texts(string package, string entry, string element) => XDocument.Parse(Ui.Entry(package, entry)).Descendants().Where(x => x.Name.LocalName == element).Select(x => x.Value).ToArray();

		[Fact]
		public void Export_OfADocx_ToTwoLanguages_WritesASdlxliffAndASkeletonPerLanguage()
		{
			using (var box = new Sandbox())
			{
				var main = box.Start();
				var docx = box.Write("in/a.docx", Ui.Docx("Hello", "World"));
				var output = Path.Combine(box.Folder, "out");
				var export = Export(box, new[] { "ko-KR", "ja-JP" }, docx);
				Assert.True(export.CheckExsist());
				Assert.True(export.Export(output));

				foreach (var code in new[] { "ko-KR", "ja-JP" })
				{
					// Each language gets its own folder under a folder named after the input, e.g.
					// out/a/ko-KR/a_ko-KR.sdlxliff, with the skeleton beside it under the same
					// name.
					var sdlxliff = Path.Combine(output, "a", code, "a_" + code + ".sdlxliff");
					Assert.Equal(new[] { "Hello", "World" }, Segments(sdlxliff));
					Assert.Equal(code, XDocument.Load(sdlxliff).Root.Element(ns + "file").Attribute("target-language").Value);
					var skeleton = XDocument.Load(Path.ChangeExtension(sdlxliff, ".skeleton")).Root.Element(ns + "file");
					Assert.Equal(code, skeleton.Attribute("target-language").Value);
					Assert.EndsWith("a.docx", skeleton.Attribute("original").Value);
				}
				Assert.Equal(100, Ui.Get<ProgressBar>(main, "progressBar_export").Value);
				// A successful export leaves its working project folder removed.
				Assert.False(Directory.Exists(export.localProjectFolder));
			}
		}

		[Fact]
		public void Import_OfATranslatedSdlxliff_WritesTheDocumentWithTheTranslation()
		{
			using (var box = new Sandbox())
			{
				var main = box.Start();
				var output = Path.Combine(box.Folder, "out");
				Export(box, new[] { "ko-KR" }, box.Write("in/a.docx", Ui.Docx("Hello", "World"))).Export(output);
				var sdlxliff = Path.Combine(output, "a", "ko-KR", "a_ko-KR.sdlxliff");
				// Only Hello is translated; World gets an empty target, and the result below
				// expects World kept, so an empty target falls back to the source.
				Translate(sdlxliff, source => source == "Hello" ? "안녕하세요" : null);

				var import = new ImportXML(main, new List<string> { sdlxliff });
				Assert.True(import.CheckExsist());
				// The skeleton only has to be readable: another program may hold it open for reading.
				using (new FileStream(Path.ChangeExtension(sdlxliff, ".skeleton"), FileMode.Open, FileAccess.Read, FileShare.Read))
					Assert.True(import.Import(output));
				// The translated document is written flat into the output folder as a_ko-KR.docx,
				// and its w:t texts are compared in order.
				Assert.Equal(new[] { "안녕하세요", "World" }, Texts(Path.Combine(output, "a_ko-KR.docx"), "word/document.xml", "t"));
				Assert.Equal(100, Ui.Get<ProgressBar>(main, "progressBar_import").Value);
				// ChangeExtension adds a dot, so the path checked is a_ko-KR._temp.sdlxliff beside
				// the sdlxliff; the import must not leave it behind.
				Assert.False(File.Exists(Path.ChangeExtension(sdlxliff, "_temp.sdlxliff")));
			}
		}

		[Fact]
		public void Idml_WithItsTermSheet_ExportsCodesAsText_AndImportsTheTranslationTheSheetAndTheCharactersBack()
		{
			using (var box = new Sandbox())
			{
				var main = box.Start();
				// The story holds a line separator (U+2028) and a tab, which the export must turn
				// into readable codes; mimetype is written as the first entry.
				var idml = box.Write("in/b.IDML", Ui.Zip("mimetype", "application/vnd.adobe.indesign-idml-package",
					"Stories/Story_u1.xml", "<Story><Content>One\u2028Two\tThree</Content><Content>Save</Content><Content>Open</Content></Story>"));
				// The sheet has a header row of language codes, then one source term per row; Open
				// has no Korean term.
				var sheet = Path.Combine(box.Folder, "in", "OSD.xlsx");
				using (var book = new ClosedXML.Excel.XLWorkbook())
				{
					var rows = book.AddWorksheet("OSD");
					rows.Cell(1, 1).Value = "en-GB";
					rows.Cell(1, 2).Value = "ko-KR";
					rows.Cell(2, 1).Value = "Save";
					rows.Cell(2, 2).Value = "저장";
					rows.Cell(3, 1).Value = "Open";
					book.SaveAs(sheet);
				}
				var output = Path.Combine(box.Folder, "out");
				var export = Export(box, new[] { "ko-KR" }, idml, sheet);
				Assert.True(export.CheckExsist());
				Assert.True(export.Export(output));
				var sdlxliff = Path.Combine(output, "b", "ko-KR", "b_ko-KR.sdlxliff");
				// U+2028 becomes {br} and the tab {tab} in the segment, and the term sheet is not
				// exported as a document of its own, so no OSD folder appears.
				Assert.Equal(new[] { "One{br}Two{tab}Three", "Save", "Open" }, Segments(sdlxliff));
				Assert.False(Directory.Exists(Path.Combine(output, "OSD")));
				Assert.Equal(100, Ui.Get<ProgressBar>(main, "progressBar_export").Value);

				// The translator writes 보관 for Save, but the import is expected to put the sheet's
				// 저장 back. Open, with no Korean term, keeps the translator's 열기, and {br} and
				// {tab} turn back into characters.
				Translate(sdlxliff, source => source.Replace("One", "하나").Replace("Three", "셋").Replace("Open", "열기").Replace("Save", "보관"));
				Assert.True(new ImportXML(main, new List<string> { sdlxliff }).Import(output));
				var imported = Path.Combine(output, "b_ko-KR.IDML");
				Assert.Equal(new[] { "하나\u2028Two\t셋", "저장", "열기" }, Texts(imported, "Stories/Story_u1.xml", "Content"));
				// After the import, mimetype must still be the package's first entry, as IDML
				// requires.
				using (var zip = System.IO.Compression.ZipFile.OpenRead(imported))
					Assert.Equal("mimetype", zip.Entries[0].FullName);
			}
		}

		/// <summary>
		/// Disables the start button as Button_start_Click does; its cancel button must then show
		/// in front of it, and a click on it asks the worker to cancel.
		/// </summary>
		static void Running(Main main, string start, string cancel)
		{
			var startButton = Ui.Get<Button>(main, start);
			var cancelButton = Ui.Get<Button>(main, cancel);
			startButton.Enabled = false;
			Assert.True(cancelButton.Visible);
			// A lower child index is higher in the z-order, so the cancel button sits in front of
			// the disabled start button.
			Assert.True(startButton.Parent.Controls.GetChildIndex(cancelButton) < startButton.Parent.Controls.GetChildIndex(startButton));
			Ui.Call(main, "Button_cancel_Click", cancelButton, EventArgs.Empty);
		}

		[Fact]
		public void Cancel_StopsExportAndImportBeforeTheNextFile_RemovesTheProjectFolder_AndTellsTheWorker()
		{
			using (var box = new Sandbox())
			{
				var main = box.Start();
				var output = Path.Combine(box.Folder, "out");
				var export = Export(box, new[] { "ko-KR" }, box.Write("in/a.docx", Ui.Docx("Hello")));
				// DoWork works on Main's private export field, so the prepared export is placed
				// there.
				Ui.Set(main, "export", export);
				Running(main, "button_export", "button_cancel_export");
				var work = new DoWorkEventArgs(output);
				// DoWork runs synchronously on this thread with the output folder as argument. The
				// cancel asked for above must stop it before the file is converted and set Cancel.
				Ui.Call(main, "BackgroundWorker_DoWork", main.backgroundWorker_export, work);
				Assert.True(work.Cancel);
				Assert.False(Directory.Exists(export.localProjectFolder));
				// Nothing is written to the output folder either.
				Assert.False(Directory.Exists(output));

				// A one-byte sdlxliff is enough, since the run must stop before reading it.
				Ui.Set(main, "import", new ImportXML(main, new List<string> { box.Write("x.sdlxliff", new byte[1]) }));
				Ui.Get<GrayIris.Utilities.UI.Controls.YaTabControl>(main, "yaTabControl_function").SelectedIndex = 1;
				Running(main, "button_import", "button_cancel_import");
				work = new DoWorkEventArgs(output);
				Ui.Call(main, "BackgroundWorker_DoWork", main.backgroundWorker_import, work);
				Assert.True(work.Cancel);
				// Either baseFolder does not exist or it is empty: no project folder of the import
				// survives.
				Assert.False(Directory.Exists(Main.baseFolder) && Directory.EnumerateFileSystemEntries(Main.baseFolder).Any());
			}
		}
	
		[Fact]
		public void Close_DuringARun_Asks_CancelKeepsTheWindow_OkCancelsTheRunRemovesTheProjectFolderAndCloses()
		{
			using (var box = new Sandbox())
			{
				var main = box.Start();
				var done = new ManualResetEvent(false);
				var worker = new BackgroundWorker { WorkerSupportsCancellation = true };
				var export = Export(box, new[] { "ko-KR" });
				// The export is given a project folder inside baseFolder, which the close must
				// remove.
				export.localProjectFolder = Directory.CreateDirectory(Path.Combine(Main.baseFolder, "run")).FullName;
				// Like a real run, it sees the cancel only after its current step, which still
				// writes into the project folder.
				worker.DoWork += (s, e) => { while (!worker.CancellationPending) Thread.Sleep(10); Thread.Sleep(300); Directory.CreateDirectory(Path.Combine(export.localProjectFolder, "step")); done.Set(); };
				// With the worker in backgroundlist, Main's close sees a run in progress.
				Ui.Get<Dictionary<string, BackgroundWorker>>(main, "backgroundlist")["listView_officefile"] = worker;
				Ui.Set(main, "export", export);
				worker.RunWorkerAsync();

				// Cancelling the confirmation titled 종료 확인 keeps the window open; Answer returns
				// the captions of the dialogs it handled.
				Assert.Equal(new[] { "종료 확인" }, Ui.Answer(() => main.Close(), form => form.DialogResult = DialogResult.Cancel));
				Assert.True(main.Visible);
				// With OK, Main cancels the worker and closes. The worker still writes a step
				// folder 300 ms after the cancel, and that folder must end up removed as well.
				Ui.Answer(() => main.Close(), Ui.Ok);
				Assert.True(main.IsDisposed);
				// Waits up to five seconds for the worker's last step before checking the folder.
				Assert.True(done.WaitOne(5000));
				Assert.False(Directory.Exists(export.localProjectFolder));
			}
		}

		[Fact]
		public void StartButton_RefusesWithoutALanguageOrAFile()
		{
			using (var box = new Sandbox())
			{
				var main = box.Start();
				// The export button needs a ticked language, and the import button needs a file in
				// its list; each refusal is one message box.
				Assert.Equal(new[] { "번역 언어 선택이 필요합니다" }, Ui.Answer(() => Ui.Call(main, "Button_start_Click", Ui.Get<Button>(main, "button_export"), EventArgs.Empty), Ui.Ok));
				Assert.Equal(new[] { "입력 파일이 필요합니다" }, Ui.Answer(() => Ui.Call(main, "Button_start_Click", Ui.Get<Button>(main, "button_import"), EventArgs.Empty), Ui.Ok));
			}
		}

		[Fact]
		public void CheckExsist_RefusesAMissingFile_AndASheetWithoutItsIdml_OrTheOtherWayRound()
		{
			using (var box = new Sandbox())
			{
				box.Start();
				var docx = box.Write("a.docx", Ui.Docx("Hello"));
				var idml = box.Write("b.idml", new byte[1]);
				var sheet = box.Write("c.xlsx", new byte[1]);
				var sheet2 = box.Write("d.xlsx", new byte[1]);
				var missing = Path.Combine(box.Folder, "gone.docx");
				// Each case gives a file set and the exact error it must give: a missing file, an
				// IDML without a sheet, two sheets, and a sheet without an IDML.
				foreach (var (files, error) in new[]
				{
					(new[] { docx, missing }, missing + " 파일이 없습니다"),
					(new[] { docx, idml }, "OSD_table 엑셀 파일이 없습니다."),
					(new[] { idml, sheet, sheet2 }, "OSD_table 엑셀 파일이 2개 입니다. (1개여야 합니다)"),
					(new[] { docx, sheet }, "엑셀과 함께 사용할 IDML 파일이 없습니다."),
				})
				{
					var export = Export(box, new[] { "ko-KR" }, files);
					Assert.False(export.CheckExsist());
					Assert.Equal(error, export.error);
				}
				// A one-byte IDML and sheet pass the pairing rules, so CheckExsist fails later
				// with an error other than the no-extracted-XML one.
				var broken = Export(box, new[] { "ko-KR" }, idml, sheet);
				Assert.False(broken.CheckExsist());
				Assert.NotEqual("추출된 XML이 없습니다", broken.error);
				// Built from list rows, the export finds the same term sheet.
				var fromRows = new ExportXML(box.Main, new[] { idml, sheet }.Select(f => new ListViewItem(new[] { "", "", f })).ToList(), 2, null, null, null);
				Assert.False(fromRows.CheckExsist());
				Assert.Equal(broken.error, fromRows.error);

				var sdlxliff = box.Write("t.sdlxliff", new byte[1]);
				var import = new ImportXML(box.Main, new List<string> { sdlxliff });
				Assert.False(import.CheckExsist());
				// Import needs a .skeleton beside each sdlxliff, named by changing the extension.
				Assert.Equal(Path.ChangeExtension(sdlxliff, ".skeleton") + " 파일이 없습니다.", import.error);
			}
		}

		[Fact]
		public void Export_OfAFileTheProjectCannotConvert_FailsAndRemovesTheProjectFolder()
		{
			using (var box = new Sandbox())
			{
				box.Start();
				var doc = box.Write("in/old.doc", new byte[] { 0xD0, 0xCF, 0x11, 0xE0 });
				var export = Export(box, new[] { "ko-KR" }, doc);
				// A .doc passes CheckExsist, but Export throws because the project cannot convert
				// it, and the message ends with its name.
				Assert.True(export.CheckExsist());
				var error = Assert.Throws<Exception>(() => export.Export(Path.Combine(box.Folder, "out")));
				Assert.EndsWith("old.doc 파일을 변환 할 수 없습니다!", error.Message);
				Assert.False(Directory.Exists(export.localProjectFolder));

				// Three bytes are not a zip package, so the conversion task fails on bad.docx.
				var corrupt = Export(box, new[] { "ko-KR" }, box.Write("in/bad.docx", new byte[] { 1, 2, 3 }));
				// The failed task's messages reach the user through the exception.
				Assert.Contains("bad.docx", Assert.Throws<Exception>(() => corrupt.Export(Path.Combine(box.Folder, "out"))).Message);
				Assert.False(Directory.Exists(corrupt.localProjectFolder));
			}
		}

		[Fact]
		public void Import_OfASkeletonWithoutAFileElement_Fails()
		{
			using (var box = new Sandbox())
			{
				box.Start();
				var sdlxliff = box.Write("t.sdlxliff", new byte[1]);
				// The skeleton is valid XML with an xliff root but no file element.
				File.WriteAllText(Path.ChangeExtension(sdlxliff, ".skeleton"), "<xliff/>");
				var import = new ImportXML(box.Main, new List<string> { sdlxliff });
				var error = Assert.Throws<Exception>(() => import.Import(Path.Combine(box.Folder, "out")));
				Assert.EndsWith("t.skeleton 파일의 구조가 잘못되었습니다", error.Message);
				// The import's single project folder is removed even when it fails.
				Assert.False(Directory.Exists(import.localProjectFolders.Single()));
			}
		}
	}
}
