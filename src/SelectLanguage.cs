/*
 * A language picker window that sits beside its owner form and keeps its state in a DataTable
 * built from xsls\lang-code.xml, shown through a filtered DataView bound to a checked list. The
 * table's checked column is the record of ticks: ItemCheck writes it, and setSelectedCount
 * rewrites every visible tick and the select-all box from it, with the handlers detached while it
 * does so. The row flagged as source is kept out of the view by its filter. Named tick sets are
 * read from and saved to xsls\code-save.xml and shown as drop-down items after a fixed save entry
 * and separator. Add, edit and delete change both the table and lang-code.xml, and closing only
 * hides the form unless closevalue is true.
 */
using AST_Global.ExtentionClass;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Xml.Linq;
using System.Xml.XPath;

namespace Trados_Sneaker
{
    public partial class SelectLanguage : Form
    {
        #region - 기본 -

        /// <summary>
        /// Set from Owner in SelectLanguage_Load, which then reads its location, width and height,
        /// so the form must be shown with a Main as Owner.
        /// </summary>
        Main owner = null;

        /// <summary>
        /// Stays null until Load, and WndProc checks for null because window messages arrive before
        /// Load runs.
        /// </summary>
        CSnap csnap = null;

        /// <summary>
        /// Passed to csnap with both window position messages.
        /// </summary>
        int iDockGap = 30; // 창 간 거리 계산

        #region - 창 닫지 않고 숨기기 -

        /// <summary>
        /// FormClosing cancels the close and hides the form unless this is true, so set it before
        /// calling Close to really close the window.
        /// </summary>
        public bool closevalue = false;

        /// <summary>
        /// Messages whose ids match csnap's two message properties are handed to csnap with their
        /// LParam and iDockGap before the normal processing.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            if (csnap != null)
            {
                if (m.Msg == csnap.Get_WM_WINDOWPOSCHANGING)
                    csnap.OnWindowPosChanging(m.LParam, iDockGap);
                else if (m.Msg == csnap.Get_WM_WINDOWPOSCHANGED)
                    csnap.OnWindowPosChanged(m.LParam, iDockGap);
            }
            base.WndProc(ref m);
        }

        /// <summary>
        /// Cancelling keeps the form alive, so its table, ticks and search filter are still there
        /// when it is shown again.
        /// </summary>
        private void SelectLanguage_FormClosing(object sender, FormClosingEventArgs e)
        {
            // closevalue가 false면 닫지 않고 숨김

            if (closevalue) { e.Cancel = false; }
            else { e.Cancel = true; this.Hide(); }
        }

        #endregion - 창 닫지 않고 숨기기 -

        #endregion - 기본 -

        #region - 기본자료 -

        /// <summary>
        /// In-memory copy of lang-code.xml; add, edit and delete change it and save the whole file
        /// back, and their XPath queries expect "code" elements with a "lang" attribute.
        /// </summary>
        XDocument langCode_doc = null;

        /// <summary>
        /// The root's children are "langs" elements with a "name" attribute and "lang" children
        /// holding a "lang" attribute, as written by the save branch.
        /// </summary>
        XDocument saveList_doc = null;

        /// <summary>
        /// Root children of saveList_doc in document order; entry i belongs to drop-down item i +
        /// 2, since the save entry and the separator come first. The edit and add handlers declare
        /// their own local lists under the same name.
        /// </summary>
        List<XElement> codes = new List<XElement>();

        /// <summary>
        /// Its RowFilter always starts with the source column set to false, so the source language
        /// is never listed.
        /// </summary>
        public DataView dataview = null;
        DataTable table = null;
        /// <summary>
        /// The code column is the table's primary key, which Rows.Find relies on; a repeated code
        /// makes Rows.Add throw. The label column is text plus the code in brackets, e.g. text "X"
        /// with code "en-GB" gives "X (en-GB)".
        /// </summary>
        public string codeColumn = "codeColumn";
        string textColumn = "textColumn";
        string labelColumn = "labelColumn";
        public string checkedColumn = "checkedColumn";
        string sourceColumn = "sourceColumn";

        /// <summary>
        /// Matches the row Load flags as source; only setSourceLangToolStripMenuItem_Click changes
        /// it.
        /// </summary>
        public string sourceCode = "en-GB";

        #endregion - 기본자료 -

        public SelectLanguage()
        {
            InitializeComponent();
        }

        private void SelectLanguage_Load(object sender, EventArgs e)
        {
            owner = Owner as Main;
            csnap = new CSnap(Owner, this); // 연결 추가

            // Places the window against the owner's right edge, top-aligned, and gives it the
            // owner's height.
            Location = new Point(owner.DesktopLocation.X + owner.Width, owner.DesktopLocation.Y);

            Height = owner.Height;

            checkedListBox_lang.LostFocus += checkedListBox_lang_LostFocus;

            // The same file is read twice: the XDocument is kept for edits, while the DataSet is
            // only used to fill the table once.
            langCode_doc = XDocument.Load("xsls\\lang-code.xml");

            DataSet ds = new DataSet();
            ds.ReadXml("xsls\\lang-code.xml");

            table = new DataTable();
            table.Columns.Add(codeColumn, typeof(string));
            table.Columns.Add(textColumn, typeof(string));
            table.Columns.Add(labelColumn, typeof(string));
            table.Columns.Add(checkedColumn, typeof(bool));
            table.Columns.Add(sourceColumn, typeof(bool));

            table.PrimaryKey = new DataColumn[] { table.Columns[codeColumn] };

            // Column 0 of the first table read from the file is taken as the code and column 1 as
            // the text; each new row starts unticked and not as source.
            ds.Tables[0].Rows.Cast<DataRow>().ToList().ForEach(
                x => table.Rows.Add(new object[] { x[0], x[1], x[1].ToString()+" ("+ x[0].ToString()+")", false, false }));

            // 소스 기본값이 en-GB
            DataRow r = table.Rows.Cast<DataRow>().FirstOrDefault(x => x[codeColumn].ToString().ToLower() == "en-gb");
            // The code is matched case-insensitively; if no en-GB row exists, the exception stops
            // Load.
            if (r != null)
                r[sourceColumn] = true;
            else
                throw new Exception("lang-code.xml에 en-GB가 없습니다");
            
            dataview = new DataView(table);
            dataview.RowFilter = sourceColumn + " = false"; // 출발어는 뺀 목록

            // Binding is done after the filter is set, so the source row never appears in the
            // list.
            checkedListBox_lang.DataSource = dataview;
            checkedListBox_lang.DisplayMember = labelColumn;

            // Must run after the table is ready and before setSelectedCount, which builds the
            // count label and ticks.
            Set_Code_Save(); // 선호 저장 목록 가져오기

            setSelectedCount(); // 선택 항목 개수 업데이트

            textBox_search.GotFocus += textBox_search_GotFocus;
        }

        /// <summary>
        /// Edit, delete and set-source act on SelectedItem, so clearing the selection makes them do
        /// nothing until an item is selected again.
        /// </summary>
        private void textBox_search_GotFocus(object sender, EventArgs e)
        {
            checkedListBox_lang.ClearSelected();
        }

        private void checkedListBox_lang_LostFocus(object sender, EventArgs e)
        {
            var list = sender as CheckedListBox;
            list.ClearSelected();
        }

        /// <summary>
        /// Pulls the window back when its top-left corner lies at or beyond the primary screen's
        /// right or bottom edge; e.g. screen width 1920, X 2000 and Width 284 give X = 1920 - 284 -
        /// 5 = 1631. A window only partly off screen is left alone.
        /// </summary>
        private void SelectLanguage_Shown(object sender, EventArgs e)
        {
            Int32 maxWidth = Screen.PrimaryScreen.Bounds.Width;
            Int32 maxHeight = Screen.PrimaryScreen.Bounds.Height;

            if (Location.X >= maxWidth) Location = new Point(maxWidth - Width - 5, Location.Y);

            if (Location.Y >= maxHeight) Location = new Point(Location.X, maxHeight - Height - 5);
        }

        /// <summary>
        /// The filter is rebuilt from the base each time, so clearing the box or typing only spaces
        /// shows the whole list again.
        /// </summary>
        private void textBox_search_TextChanged(object sender, EventArgs e)
        {
            var textBox = sender as TextBox;

            checkedListBox_lang.ClearSelected();

            string search = textBox.Text;
            dataview.RowFilter = sourceColumn + " = false";
            if (!string.IsNullOrWhiteSpace(search))
            {
                search = search.Trim();

                // Ticked rows stay visible whatever is typed; typing "en" gives the filter
                // "sourceColumn = false and (checkedColumn = true or labelColumn like '%en%')".
                dataview.RowFilter += " and (" + checkedColumn + " = true or " + labelColumn + " like '%" + EscapeLikeValue(search) + "%')";
            }

            // Changing the filter resets the bound list, so the ticks are shown again from the
            // table.
            setSelectedCount();
        }

        // 필터 식의 like 값에 들어갈 특수문자 처리
        private static string EscapeLikeValue(string value)
        {
            // A quote is doubled and *, %, [ and ] are wrapped in brackets so they match
            // literally, e.g. "a%b" becomes "a[%]b"; empty input gives an empty string.
            StringBuilder sb = new StringBuilder();
            foreach (char c in value)
            {
                if (c == '\'') sb.Append("''");
                else if (c == '*' || c == '%' || c == '[' || c == ']') sb.Append('[').Append(c).Append(']');
                else sb.Append(c);
            }
            return sb.ToString();
        }

        private void checkedListBox_lang_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            var list = sender as CheckedListBox;
            // The event fires before the tick changes, so NewValue is used; the row is found by
            // code because e.Index only counts rows in the current filtered view.
            DataRowView drv = list.Items[e.Index] as DataRowView;

            DataRow dr = table.Rows.Find(drv[codeColumn].ToString());
            dr[checkedColumn] = e.NewValue == CheckState.Checked;
            dataview.Table.AcceptChanges();

            setSelectedCount();
        }

        private void checkBox_all_CheckedChanged(object sender, EventArgs e)
        {
            var checkBox = sender as CheckBox;

            bool check = false;

            // Indeterminate is only set by setSelectedCount, which detaches this handler first, so
            // the return guards against any other source of that state.
            if (checkBox.CheckState == CheckState.Checked)
                check = true;
            else if (checkBox.CheckState == CheckState.Unchecked)
                check = false;
            else if (checkBox.CheckState == CheckState.Indeterminate)
                return;

            // Only rows visible in the view are changed; rows hidden by the search keep their
            // ticks.
            dataview.Cast<DataRowView>().ToList().ForEach(x => x[checkedColumn] = check);
            dataview.Table.AcceptChanges();

            setSelectedCount();
        }

        private void checkedListBox_lang_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                // IndexFromPoint returns a negative value when the click is not on an item, and
                // then no menu target is chosen.
                int selectIndex = checkedListBox_lang.IndexFromPoint(e.X, e.Y);

                if (selectIndex < 0) { return; }

                DataRowView drv = checkedListBox_lang.Items[selectIndex] as DataRowView;

                // A right click selects the item under the cursor so the context menu acts on it.
                // It only adds a tick, it never removes one. The tick comes first: it resets the
                // bound list, which would drop the selection.
                if (!Convert.ToBoolean(drv[checkedColumn]))
                    checkedListBox_lang.SetItemChecked(selectIndex, !Convert.ToBoolean(drv[checkedColumn]));
                checkedListBox_lang.SetSelected(selectIndex, true);
            }
        }

        // 언어 목록 저장
        private void Set_Code_Save()
        {
            // The drop-down is rebuilt from scratch: item tagged "0" saves the current ticks, item
            // tagged "1" is a separator, and every saved set follows with tag "lang".
            ToolStripMenuItem saveList = new ToolStripMenuItem();
            saveList.AutoSize = true;
            saveList.Name = "saveList";
            saveList.Text = "현재 언어 목록 저장";
            saveList.Tag = "0";

            ToolStripSeparator sp = new ToolStripSeparator();
            sp.AutoSize = true;
            sp.Name = "stripSeparator";
            sp.Tag = "1";

            toolStripSplitButton_code_save.DropDownItems.Clear();
            toolStripSplitButton_code_save.DropDownItems.AddRange(new ToolStripItem[] { saveList, sp });

            // 선호 언어 목록 버튼의 tag는 0과 1.
            // 0 : 현재 언어 저장
            // 1 : 구분선
            // lang : 목록은 langs.

            saveList_doc = XDocument.Load("xsls\\code-save.xml");
            XElement root = saveList_doc.Root;
            codes = root.Elements().ToList();

            // Every saved set element must carry a "name" attribute; its menu items are added in
            // the same order as codes.
            codes.ForEach(x => Add_ToolStripMenuItem(x.Attribute("name").Value));

            toolStripSplitButton_code_save.DropDownItemClicked += toolStripSplitButton_code_save_DropDownItemClicked;
        }

        private void toolStripSplitButton_code_save_DropDownItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            var splitButton = sender as ToolStripSplitButton;

            // Items tagged "1" or "del" match neither branch and do nothing here.
            if (Convert.ToString(e.ClickedItem.Tag) == "0") // saveList
            {
                // CheckedItems counts only ticks in the current view, while the save below takes
                // ticked rows from the whole table.
                if (checkedListBox_lang.CheckedItems.Count < 1)
                {
                    MessageBox.Show(this, "하나 이상의 언어를 선택한 후 저장해주세요", "오류");
                }
                else
                {
                    XElement root = saveList_doc.Root;
                    codes = root.Elements().ToList();
                    var dialog = new SaveLanguageList(codes);
                    if (dialog.ShowDialog() == DialogResult.OK)
                    {
                        XElement e_list = new XElement("langs");
                        e_list.SetAttributeValue("name", dialog.name);

                        // Rows hidden by the search filter are saved too if they are ticked.
                        var ch = dataview.Table.Rows.Cast<DataRow>().Where(x => Convert.ToBoolean(x[checkedColumn])).ToList();
                        ch.ForEach(x => e_list.Add(new XElement("lang", new XAttribute("lang", x[codeColumn]))));
                        root.Add(e_list);

                        // Reloading the list after root.Add keeps codes aligned with the
                        // drop-down, as the new set is last in both.
                        codes = root.Elements().ToList();

                        Add_ToolStripMenuItem(dialog.name);

                        saveList_doc.Save("xsls\\code-save.xml");

                        toolStripSplitButton_code_save.DropDownItemClicked -= toolStripSplitButton_code_save_DropDownItemClicked;
                        toolStripSplitButton_code_save.DropDownItemClicked += toolStripSplitButton_code_save_DropDownItemClicked;
                    }
                    dialog.Dispose();
                }
            }
            else if (Convert.ToString(e.ClickedItem.Tag) == "lang") // langs click
            {
                int k = splitButton.DropDownItems.IndexOf(e.ClickedItem);

                // The first two drop-down items are fixed, so the first saved set at index 2 maps
                // to codes[0].
                XElement code = codes[k - 2];
                if (code.HasElements)
                {
                    // Only items in the current view are set; each SetItemChecked raises
                    // ItemCheck, which writes the tick into the table, and rows hidden by the
                    // search keep their ticks.
                    for (int i = 0; i < checkedListBox_lang.Items.Count; i++)
                    {
                        var v = checkedListBox_lang.Items[i] as DataRowView;
                        // Ticks an item only if the set has a "lang" child whose attribute equals
                        // that item's code.
                        XElement x = code.XPathSelectElement("lang[@lang='" + v[codeColumn] + "']");

                        if (x != null) checkedListBox_lang.SetItemChecked(i, true);
                        else checkedListBox_lang.SetItemChecked(i, false);
                    }

                    toolStripSplitButton_code_save.HideDropDown();
                }
            }
        }

        /// <summary>
        /// Each saved set gets a submenu with one item tagged "del"; picking it runs
        /// item_DropDownItemClicked with this set's item as sender.
        /// </summary>
        private void Add_ToolStripMenuItem(string name)
        {
            ToolStripMenuItem item = new ToolStripMenuItem();
            item.AutoSize = true;
            item.Name = name;
            item.Text = name;
            item.Tag = "lang";

            ToolStripMenuItem del_item = new ToolStripMenuItem();
            del_item.AutoSize = true;
            del_item.Name = "삭제";
            del_item.Text = "삭제";
            del_item.Tag = "del";
            item.DropDownItems.Add(del_item);
            item.DropDownItemClicked += item_DropDownItemClicked;
            // Mono raises no DropDownItemClicked for an item that has a submenu, only its Click;
            // applying a set twice changes nothing.
            item.Click += (s, e) => toolStripSplitButton_code_save_DropDownItemClicked(toolStripSplitButton_code_save, new ToolStripItemClickedEventArgs(item));

            toolStripSplitButton_code_save.DropDownItems.Add(item);
        }

        private void item_DropDownItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            if (MessageBox.Show(this, "이 목록을 삭제 하시겠습니까?", "삭제 확인", MessageBoxButtons.OKCancel) == DialogResult.OK)
            {
                var item = sender as ToolStripMenuItem;

                // The index is read before removal; minus 2 for the fixed items gives the matching
                // entry in codes.
                int k = toolStripSplitButton_code_save.DropDownItems.IndexOf(item);
                toolStripSplitButton_code_save.DropDownItems.Remove(item);

                XElement root = saveList_doc.Root;

                // The element is removed from the document and from codes, so both stay aligned
                // with the remaining drop-down items.
                codes[k - 2].Remove();
                codes.RemoveAt(k - 2);
                saveList_doc.Save("xsls\\code-save.xml");

            }
        }

        // 토글버튼을 누르면 목록 열기
        private void toolStripSplitButton_code_save_ButtonClick(object sender, EventArgs e)
        {
            // Makes a click on the button part open the list, the same as the arrow.
            toolStripSplitButton_code_save.ShowDropDown();
        }

        /// <summary>
        /// Also runs from a double click on the list.
        /// </summary>
        private void editToolStripMenuItem_Click(object sender, EventArgs e)
        {
            var drv = checkedListBox_lang.SelectedItem as DataRowView;
            if (drv == null) return;

            if (MessageBox.Show(this, "해당 언어를 수정하시겠습니까?", drv[labelColumn] + " 수정", MessageBoxButtons.OKCancel) == DialogResult.OK)
            {
                List<XElement> codes = langCode_doc.Root.Elements().ToList();
                var dialog = new SetLangaugeInform(codes, drv[codeColumn].ToString(), drv[labelColumn].ToString());
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    string oldCode = drv[codeColumn].ToString();
                    // The row is found by a linear search on the old code, and its primary key
                    // value is replaced with the new one.
                    var data = dataview.Table.Rows.Cast<DataRow>().FirstOrDefault(x => x[codeColumn].ToString() == oldCode);
                    if (data != null)
                    {
                        data[codeColumn] = dialog.code;
                        data[labelColumn] = dialog.name + " (" + dialog.code + ")";
                        dataview.Table.AcceptChanges();
                    }
                    // The XML is searched by the old code, read from drv before the change. The text
                    // column is not updated here, only the code and label.
                    var fdata = langCode_doc.Root.XPathSelectElement("code[@lang='" + oldCode + "']");
                    if (fdata != null)
                    {
                        fdata.SetAttributeValue("lang", dialog.code);
                        fdata.SetValue(dialog.name);

                        langCode_doc.Save("xsls\\lang-code.xml");
                    }
                    // AcceptChanges resets the bound list; the ticks are shown again from the table.
                    setSelectedCount();
                }
            }
        }

        private void deleteToolStripMenuItem_Click(object sender, EventArgs e)
        {
            var drv = checkedListBox_lang.SelectedItem as DataRowView;
            if (drv == null) return;

            if (MessageBox.Show(this, "해당 언어를 삭제하시겠습니까?", drv[labelColumn] + " 삭제", MessageBoxButtons.OKCancel) == DialogResult.OK)
            {
                // The XML entry is removed and saved first; the table row is deleted afterwards
                // even if no XML entry matched.
                var fdata = langCode_doc.Root.XPathSelectElement("code[@lang='" + drv[codeColumn] + "']");
                if (fdata != null)
                {
                    fdata.Remove();
                    langCode_doc.Save("xsls\\lang-code.xml");
                }

                var delrow = dataview.Table.Rows.Find(drv[codeColumn].ToString());
                if (delrow != null)
                {
                    // Delete followed by AcceptChanges removes the row from the table at once, so
                    // counts and the view no longer include it.
                    delrow.Delete();
                    dataview.Table.AcceptChanges();
                }

                setSelectedCount();
            }
        }

        private void addToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show(this, "신규 언어를 추가하시겠습니까?", "언어 추가", MessageBoxButtons.OKCancel) == DialogResult.OK)
            {
                List<XElement> codes = langCode_doc.Root.Elements().ToList();

                var dialog = new SetLangaugeInform(codes, null, null);

                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    // The table row is added before the XML changes, so a code already in the
                    // table throws here and the file is left untouched.
                    dataview.Table.Rows.Add(new object[] { dialog.code, dialog.name, dialog.name + " (" + dialog.code + ")", false, false});
                    dataview.Table.AcceptChanges();

                    XElement insertElement = new XElement("code");
                    insertElement.SetAttributeValue("lang", dialog.code);
                    insertElement.SetValue(dialog.name);
                    langCode_doc.Root.Add(insertElement);

                    langCode_doc.Save("xsls\\lang-code.xml");

                    setSelectedCount();
                }
            }
        }

        private void checkedListBox_lang_DoubleClick(object sender, EventArgs e)
        {
            editToolStripMenuItem_Click(sender, e);
        }

        /// <summary>
        /// Needs a selected item, which the right click in checkedListBox_lang_MouseDown provides.
        /// </summary>
        private void setSourceLangToolStripMenuItem_Click(object sender, EventArgs e)
        {
            var drv = checkedListBox_lang.SelectedItem as DataRowView;
            if (drv == null) return;

            if (MessageBox.Show(this, drv[labelColumn].ToString() + " 언어를 소스언어로 설정하시겠습니까?", "소스언어 변경", MessageBoxButtons.OKCancel) == DialogResult.OK)
            {
                // Load always flags one row as source and this handler moves the flag, so exactly
                // one flagged row is expected.
                DataRow beforeDR = dataview.Table.Rows.Cast<DataRow>().FirstOrDefault(x => Convert.ToBoolean(x[sourceColumn]));

                // 이전 선택한 소스 언어의 출발어, 체크 항목 해제
                if (beforeDR != null)
                {
                    // The old source row comes back into the view unticked.
                    beforeDR[checkedColumn] = false;
                    beforeDR[sourceColumn] = false;
                }
                else
                    throw new Exception();

                DataRow afterDR = dataview.Table.Rows.Find(drv[codeColumn].ToString());
                // 새로 선택한 언어를 출발어로 변경
                afterDR[checkedColumn] = false;
                afterDR[sourceColumn] = true;
                sourceCode = afterDR[codeColumn].ToString();
                dataview.Table.AcceptChanges();
                // 체크된 항목의 표시를 목록에 다시 반영
                checkedListBox_lang.ItemCheck -= checkedListBox_lang_ItemCheck;
                var items = checkedListBox_lang.Items.Cast<DataRowView>().ToList();
                for (int k = 0; k < items.Count; k++)
                {
                    if (Convert.ToBoolean(items[k][checkedColumn]))
                        checkedListBox_lang.SetItemChecked(k, true);
                }
                checkedListBox_lang.ItemCheck += checkedListBox_lang_ItemCheck;

                // Rewrites every visible tick from the table, including clearing ticks that the
                // loop above leaves alone.
                setSelectedCount();
            }
        }

        private void setSelectedCount()
        {
            // Ticked rows are counted over the whole table, while the total is only the rows in
            // the view; e.g. 2 ticked out of 10 visible shows "2 / 10" and sets the select-all box
            // to Indeterminate.
            int all = dataview.Table.Rows.Cast<DataRow>().Where(x => Convert.ToBoolean(x[checkedColumn])).Count();
            label_count.Text = "선택된 언어 : " + all + " / " + dataview.Count;

            // Detached so that setting the state does not tick or untick every visible row.
            checkBox_all.CheckedChanged -= checkBox_all_CheckedChanged;
            if (all == 0) checkBox_all.CheckState = CheckState.Unchecked;
            else if (all == dataview.Count) checkBox_all.CheckState = CheckState.Checked;
            else checkBox_all.CheckState = CheckState.Indeterminate;
            checkBox_all.CheckedChanged += checkBox_all_CheckedChanged;

            // Every change that resets the bound list ends here, so the visible ticks are
            // rewritten from the table with ItemCheck detached to avoid writing them back.
            checkedListBox_lang.ItemCheck -= checkedListBox_lang_ItemCheck;
            for (int i = 0; i < checkedListBox_lang.Items.Count; i++)
            {
                var v = checkedListBox_lang.Items[i] as DataRowView;
                bool v2 = Convert.ToBoolean(v[checkedColumn]);

                checkedListBox_lang.SetItemChecked(i, v2);
            }
            checkedListBox_lang.ItemCheck += checkedListBox_lang_ItemCheck;
        }
    }
}
