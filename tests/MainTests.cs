/*
 * Exercises Main and its language window inside a Sandbox. Covered are the title, the window
 * placement and the assembly xml written at start, plus drag-and-drop into the file lists. The
 * language list's search, ticks and counter, saved presets, edits to lang-code.xml, the saved
 * location and snapping to Main are tested too. Private controls are reached by reflection, and
 * protected handlers such as OnDragDrop, OnKeyDown and OnMouseDown are called directly instead of
 * sending real input. Modal dialogs are answered through Ui.Answer.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using AST_Global.ExtentionClass;
using GrayIris.Utilities.UI.Controls;
using System.Windows.Forms;
using System.Xml.Linq;
using Trados_Sneaker;
using Xunit;

namespace Tests
{
	public class MainTests
	{
		[Fact]
		public void Start_TitlesTheWindow_WritesTheAssemblyXml_AndOpensTheLanguageWindowAtTheRightEdge()
		{
			using (var box = new Sandbox())
			{
				var main = box.Start();
				Assert.Equal("Trados_Sneaker - 1.0.0.0", main.Text);
				// Start writes Trados_Sneaker.xml into the current folder, the sandbox, carrying
				// the assembly version in assemblyIdentity.
				Assert.Equal("1.0.0.0", XDocument.Load("Trados_Sneaker.xml").Root.Element("assemblyIdentity").Attribute("version").Value);
				Assert.True(box.Languages.Visible);
				Assert.Same(main, box.Languages.Owner);
				// The language window's left edge lines up with Main's right edge.
				Assert.Equal(main.DesktopLocation.X + main.Width, box.Languages.Location.X);
			}
		}

		[Fact]
		public void Start_WithoutLangCode_ShowsAMessageAndCloses()
		{
			using (var box = new Sandbox(langCode: false))
			{
				Main main = null;
				// Main's constructor itself shows the error when xsls/lang-code.xml is missing,
				// and the window is disposed once it is dismissed.
				var captions = Ui.Answer(() => main = new Main(), Ui.Ok);
				Assert.Equal(new[] { "lang-code.xml 파일을 불러올 수 없습니다!" }, captions);
				Assert.True(main.IsDisposed);
			}
		}
	
		/// <summary>
		/// Calls the protected OnDragDrop with a file-drop data object, as a real drop of these
		/// paths would.
		/// </summary>
		static void Drop(ListView list, params string[] paths) =>
			Ui.Call(list, "OnDragDrop", new DragEventArgs(new DataObject(DataFormats.FileDrop, paths), 0, 0, 0, DragDropEffects.Copy, DragDropEffects.Copy));

		/// <summary>
		/// Sub-item 2 of each row holds the full path.
		/// </summary>
		static string[] Rows(ListView list) => list.Items.Cast<ListViewItem>().Select(x => x.SubItems[2].Text).ToArray();

		[Fact]
		public void Lists_TakeDroppedFilesByFilter_SearchFoldersToTheirDepth_SkipDuplicates_AndDeleteRemovesSelectedRows()
		{
			using (var box = new Sandbox())
			{
				var main = box.Start();
				var office = Ui.Get<ListView>(main, "listView_officefile");
				var hint = Ui.Get<TextBox>(main, "textBox_office_empty");
				var a = box.Write("in/a.docx", new byte[1]);
				var b = box.Write("in/sub/deep/b.pptx", new byte[1]);
				box.Write("in/c.txt", new byte[1]);
				var d = box.Write("d.idml", new byte[1]);
				Assert.True(hint.Visible);

				// Dropping the in folder adds a.docx and b.pptx from two folders down, but not
				// c.txt; dropping d a second time is skipped as a duplicate.
				Drop(office, Path.Combine(box.Folder, "in"), d);
				Drop(office, d);
				Assert.Equal(new[] { a, b, d }.OrderBy(x => x), Rows(office).OrderBy(x => x));
				// A row's sub-items are the file name, its folder and its full path.
				Assert.Equal(new[] { "d.idml", box.Folder, d }, office.Items.Cast<ListViewItem>().Last().SubItems.Cast<ListViewItem.ListViewSubItem>().Select(x => x.Text));
				Assert.False(hint.Visible);

				// With rows 0 and 2 selected, Delete leaves one row; deleting that last row brings
				// the empty hint back.
				office.Items[0].Selected = true;
				office.Items[2].Selected = true;
				Ui.Call(office, "OnKeyDown", new KeyEventArgs(Keys.Delete));
				Assert.Single(office.Items);
				office.Items[0].Selected = true;
				Ui.Call(office, "OnKeyDown", new KeyEventArgs(Keys.Delete));
				Assert.True(hint.Visible);

				// The import list has no step-in-files: only the dropped folder's own files.
				var xml = Ui.Get<ListView>(main, "listView_xmlfile");
				var x1 = box.Write("tr/x.sdlxliff", new byte[1]);
				box.Write("tr/sub/y.sdlxliff", new byte[1]);
				box.Write("tr/z.docx", new byte[1]);
				Drop(xml, Path.Combine(box.Folder, "tr"));
				// Only x.sdlxliff is taken; the subfolder's y.sdlxliff and the docx are left out.
				Assert.Equal(new[] { x1 }, Rows(xml));
			}
		}

		[Fact]
		public void LanguageWindow_SearchKeepsTickedRows_SelectAllTicksVisibleRows_CountFollows_AndRightClickTicks()
		{
			using (var box = new Sandbox())
			{
				box.Start();
				var lang = box.Languages;
				var list = Ui.Get<CheckedListBox>(lang, "checkedListBox_lang");
				var search = Ui.Get<TextBox>(lang, "textBox_search");
				var count = Ui.Get<Label>(lang, "label_count");
				// The counter shows ticked over visible rows; the 15 languages come from the
				// sandbox copy of lang-code.xml.
				Assert.Equal("선택된 언어 : 0 / 15", count.Text);

				list.SetItemChecked(Index(list, "ko-KR"), true);
				search.Text = "일본";
				// The search for 일본 shows ja-JP, while the ticked ko-KR stays visible though it
				// does not match.
				Assert.Equal(new[] { "ko-KR", "ja-JP" }, Codes(list));
				Assert.Equal("선택된 언어 : 1 / 2", count.Text);

				// Select all ticks only the two visible rows; clearing the search then shows 2 of
				// 15 ticked.
				Ui.Get<CheckBox>(lang, "checkBox_all").Checked = true;
				Assert.Equal("선택된 언어 : 2 / 2", count.Text);
				search.Text = "";
				Assert.Equal("선택된 언어 : 2 / 15", count.Text);

				var row = list.GetItemRectangle(Index(list, "de-DE"));
				// A right click 40 pixels into the de-DE row both ticks and selects it.
				Ui.Call(list, "OnMouseDown", new MouseEventArgs(MouseButtons.Right, 1, row.X + 40, row.Y + row.Height / 2, 0));
				Assert.True(list.GetItemChecked(Index(list, "de-DE")));
				Assert.Equal(Index(list, "de-DE"), list.SelectedIndex);
				Assert.Equal("선택된 언어 : 3 / 15", count.Text);
			}
		}

		/// <summary>
		/// Position of a code among the list's data rows, or -1 when absent; ExportImportTests uses
		/// it too.
		/// </summary>
		internal static int Index(CheckedListBox list, string code) => Codes(list).ToList().IndexOf(code);

		static string[] Codes(CheckedListBox list) => list.Items.Cast<System.Data.DataRowView>().Select(x => x["codeColumn"].ToString()).ToArray();

		[Fact]
		public void Presets_AreSavedUnderAName_Applied_AndDeleted()
		{
			using (var box = new Sandbox())
			{
				box.Start();
				var lang = box.Languages;
				var list = Ui.Get<CheckedListBox>(lang, "checkedListBox_lang");
				var presets = Ui.Get<ToolStripSplitButton>(lang, "toolStripSplitButton_code_save");
				list.SetItemChecked(Index(list, "ko-KR"), true);
				list.SetItemChecked(Index(list, "ja-JP"), true);

				// The first drop-down item asks for a name, then saves the ticked codes into
				// xsls/code-save.xml as one named element with a child per code.
				Ui.Answer(() => presets.DropDownItems[0].PerformClick(), Ui.Fill("textBox_name", "아시아"));
				var saved = XDocument.Load("xsls/code-save.xml").Root.Elements().Single();
				Assert.Equal("아시아", saved.Attribute("name").Value);
				Assert.Equal(new[] { "ko-KR", "ja-JP" }, saved.Elements().Select(x => x.Attribute("lang").Value));

				Ui.Get<CheckBox>(lang, "checkBox_all").Checked = false;
				list.SetItemChecked(Index(list, "de-DE"), true);
				// Item 2 is the saved preset after the two fixed items. Clicking it replaces the
				// ticks, so de-DE is cleared and only ko-KR and ja-JP end up ticked.
				var item = (ToolStripMenuItem)presets.DropDownItems[2];
				item.PerformClick();
				Assert.Equal(new[] { Index(list, "ko-KR"), Index(list, "ja-JP") }, list.CheckedIndices.Cast<int>().OrderBy(x => x));

				// The preset's first sub-item deletes it after a confirmation, leaving only the
				// two fixed items.
				Ui.Answer(() => item.DropDownItems[0].PerformClick(), Ui.Ok);
				Assert.Empty(XDocument.Load("xsls/code-save.xml").Root.Elements());
				Assert.Equal(2, presets.DropDownItems.Count);
			}
		}

		[Fact]
		public void Languages_AreAdded_Edited_Deleted_AndOneBecomesTheSource()
		{
			using (var box = new Sandbox())
			{
				box.Start();
				var lang = box.Languages;
				var list = Ui.Get<CheckedListBox>(lang, "checkedListBox_lang");
				// Reads the sv entries of lang-code.xml back as code=name pairs, so each step
				// checks what was written to disk.
				Func<string> saved = () => string.Join(",", XDocument.Load("xsls/lang-code.xml").Root.Elements().Where(x => x.Attribute("lang").Value.StartsWith("sv")).Select(x => x.Attribute("lang").Value + "=" + x.Value));

				// Add first shows a message answered with OK, then the code dialog is filled with
				// sv-SE and 스웨덴어.
				Ui.Answer(() => Ui.Call(lang, "addToolStripMenuItem_Click", null, EventArgs.Empty), Ui.Ok, Ui.Fill("textBox_code", "sv-SE", "textBox_name", "스웨덴어"));
				Assert.Equal("sv-SE=스웨덴어", saved());

				list.SetItemChecked(Index(list, "de-DE"), true);
				list.SelectedIndex = Index(list, "sv-SE");
				Ui.Answer(() => Ui.Call(lang, "editToolStripMenuItem_Click", null, EventArgs.Empty), Ui.Ok, Ui.Fill("textBox_code", "sv-FI", "textBox_name", "스웨덴어(핀란드)"));
				// Editing one language keeps the ticks of other rows.
				Assert.True(list.GetItemChecked(Index(list, "de-DE")));
				Assert.Equal("sv-FI=스웨덴어(핀란드)", saved());
				// The label column shows the name followed by the code in brackets.
				Assert.Equal("스웨덴어(핀란드) (sv-FI)", ((System.Data.DataRowView)list.Items[Index(list, "sv-FI")])["labelColumn"]);

				list.SelectedIndex = Index(list, "sv-FI");
				Ui.Answer(() => Ui.Call(lang, "deleteToolStripMenuItem_Click", null, EventArgs.Empty), Ui.Ok);
				Assert.Equal("", saved());
				Assert.Equal(-1, Index(list, "sv-FI"));

				list.SelectedIndex = Index(list, "ko-KR");
				// Making ko-KR the source removes it from the target list, and en-GB is then
				// listed among the targets.
				Ui.Answer(() => Ui.Call(lang, "setSourceLangToolStripMenuItem_Click", null, EventArgs.Empty), Ui.Ok);
				Assert.Equal("ko-KR", lang.sourceCode);
				Assert.Equal(-1, Index(list, "ko-KR"));
				Assert.NotEqual(-1, Index(list, "en-GB"));
			}
		}

		[Fact]
		public void Close_SavesTheLocation_AndTheNextStartUsesIt()
		{
			using (var box = new Sandbox())
			{
				var main = box.Start();
				main.Location = new Point(123, 77);
				main.Close();
				Assert.True(main.IsDisposed);
				// Reload rereads the stored settings, so the check is against what Close saved,
				// not the value in memory.
				Trados_Sneaker.Properties.Settings.Default.Reload();
				Assert.Equal(new Point(123, 77), Trados_Sneaker.Properties.Settings.Default.Location);
				// A second Main in the same sandbox opens at the saved point.
				Assert.Equal(new Point(123, 77), box.Start().Location);
			}
		}

		[Fact]
		public void TabsShowAndHideTheLanguageWindow_TheButtonPlacesIt_AndItSnapsToMain()
		{
			using (var box = new Sandbox())
			{
				var main = box.Start();
				var lang = box.Languages;
				var tabs = Ui.Get<YaTabControl>(main, "yaTabControl_function");
				// The second tab hides the language window, and the first shows it again.
				tabs.SelectedIndex = 1;
				Assert.False(lang.Visible);
				tabs.SelectedIndex = 0;
				Assert.True(lang.Visible);

				lang.Location = new Point(0, 300);
				Ui.Call(main, "Button_lang_Click", null, EventArgs.Empty);
				// Button_lang_Click moves the window back to Main's top right corner.
				Assert.Equal(new Point(main.Right, main.Top), lang.Location);

				var snap = Ui.Get<CSnap>(lang, "csnap");
				// Memory laid out like the Win32 WINDOWPOS structure: two handles, then x, y, cx,
				// cy and flags as 32-bit ints, which is why the offsets start at 2 * IntPtr.Size.
				var pos = Marshal.AllocHGlobal(64);
				try
				{
					Func<int, int, Point> move = (x, y) =>
					{
						Marshal.WriteInt32(pos, 2 * IntPtr.Size, x);
						Marshal.WriteInt32(pos, 2 * IntPtr.Size + 4, y);
						Marshal.WriteInt32(pos, 2 * IntPtr.Size + 8, lang.Width);
						Marshal.WriteInt32(pos, 2 * IntPtr.Size + 12, lang.Height);
						Marshal.WriteInt32(pos, 2 * IntPtr.Size + 16, 0);
						// 30 is the snap distance; the x and y that CSnap writes back into the
						// structure are returned.
						snap.OnWindowPosChanging(pos, 30);
						return new Point(Marshal.ReadInt32(pos, 2 * IntPtr.Size), Marshal.ReadInt32(pos, 2 * IntPtr.Size + 4));
					};
					// 20 pixels right and 25 above Main's top right corner are both within 30, so
					// the window snaps to the corner.
					Assert.Equal(new Point(main.Right, main.Top), move(main.Right + 20, main.Top - 25));
					// 10 pixels left of flush with Main's left edge snaps flush against it, and y
					// is kept.
					Assert.Equal(new Point(main.Left - lang.Width, main.Top + 50), move(main.Left - lang.Width - 10, main.Top + 50));
					// 31 pixels is beyond the snap distance, so the position is left unchanged.
					Assert.Equal(new Point(main.Right + 31, main.Top + 50), move(main.Right + 31, main.Top + 50));
				}
				finally { Marshal.FreeHGlobal(pos); }
			}
		}
	}
}
