namespace Trados_Sneaker
{
    partial class SelectLanguage
    {
        /// <summary>
        /// 필수 디자이너 변수입니다.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 사용 중인 모든 리소스를 정리합니다.
        /// </summary>
        /// <param name="disposing">관리되는 리소스를 삭제해야 하면 true이고, 그렇지 않으면 false입니다.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// 디자이너 지원에 필요한 메서드입니다. 
        /// 이 메서드의 내용을 코드 편집기로 수정하지 마세요.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SelectLanguage));
            this.checkedListBox_lang = new System.Windows.Forms.CheckedListBox();
            this.contextMenuStrip_lang = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.setSourceLangToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.editToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.addToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.deleteToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.textBox_search = new System.Windows.Forms.TextBox();
            this.checkBox_all = new System.Windows.Forms.CheckBox();
            this.label_count = new System.Windows.Forms.Label();
            this.toolStrip_code_save = new System.Windows.Forms.ToolStrip();
            this.toolStripSplitButton_code_save = new System.Windows.Forms.ToolStripSplitButton();
            this.saveListToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.contextMenuStrip_lang.SuspendLayout();
            this.toolStrip_code_save.SuspendLayout();
            this.SuspendLayout();
            // 
            // checkedListBox_lang
            // 
            this.checkedListBox_lang.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.checkedListBox_lang.CheckOnClick = true;
            this.checkedListBox_lang.ContextMenuStrip = this.contextMenuStrip_lang;
            this.checkedListBox_lang.FormattingEnabled = true;
            this.checkedListBox_lang.Location = new System.Drawing.Point(0, 45);
            this.checkedListBox_lang.Name = "checkedListBox_lang";
            this.checkedListBox_lang.Size = new System.Drawing.Size(284, 356);
            this.checkedListBox_lang.TabIndex = 0;
            this.checkedListBox_lang.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.checkedListBox_lang_ItemCheck);
            this.checkedListBox_lang.DoubleClick += new System.EventHandler(this.checkedListBox_lang_DoubleClick);
            this.checkedListBox_lang.MouseDown += new System.Windows.Forms.MouseEventHandler(this.checkedListBox_lang_MouseDown);
            // 
            // contextMenuStrip_lang
            // 
            this.contextMenuStrip_lang.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.setSourceLangToolStripMenuItem,
            this.editToolStripMenuItem,
            this.toolStripSeparator2,
            this.addToolStripMenuItem,
            this.deleteToolStripMenuItem});
            this.contextMenuStrip_lang.Name = "contextMenuStrip_lang";
            this.contextMenuStrip_lang.Size = new System.Drawing.Size(155, 98);
            // 
            // setSourceLangToolStripMenuItem
            // 
            this.setSourceLangToolStripMenuItem.Name = "setSourceLangToolStripMenuItem";
            this.setSourceLangToolStripMenuItem.Size = new System.Drawing.Size(154, 22);
            this.setSourceLangToolStripMenuItem.Text = "소스 언어 지정";
            this.setSourceLangToolStripMenuItem.Click += new System.EventHandler(this.setSourceLangToolStripMenuItem_Click);
            // 
            // editToolStripMenuItem
            // 
            this.editToolStripMenuItem.Name = "editToolStripMenuItem";
            this.editToolStripMenuItem.Size = new System.Drawing.Size(154, 22);
            this.editToolStripMenuItem.Text = "수정";
            this.editToolStripMenuItem.Click += new System.EventHandler(this.editToolStripMenuItem_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(151, 6);
            // 
            // addToolStripMenuItem
            // 
            this.addToolStripMenuItem.Name = "addToolStripMenuItem";
            this.addToolStripMenuItem.Size = new System.Drawing.Size(154, 22);
            this.addToolStripMenuItem.Text = "추가";
            this.addToolStripMenuItem.Click += new System.EventHandler(this.addToolStripMenuItem_Click);
            // 
            // deleteToolStripMenuItem
            // 
            this.deleteToolStripMenuItem.Name = "deleteToolStripMenuItem";
            this.deleteToolStripMenuItem.Size = new System.Drawing.Size(154, 22);
            this.deleteToolStripMenuItem.Text = "삭제";
            this.deleteToolStripMenuItem.Click += new System.EventHandler(this.deleteToolStripMenuItem_Click);
            // 
            // textBox_search
            // 
            this.textBox_search.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.textBox_search.Location = new System.Drawing.Point(0, 3);
            this.textBox_search.Name = "textBox_search";
            this.textBox_search.Size = new System.Drawing.Size(206, 21);
            this.textBox_search.TabIndex = 1;
            this.textBox_search.TextChanged += new System.EventHandler(this.textBox_search_TextChanged);
            // 
            // checkBox_all
            // 
            this.checkBox_all.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.checkBox_all.AutoSize = true;
            this.checkBox_all.Location = new System.Drawing.Point(212, 6);
            this.checkBox_all.Name = "checkBox_all";
            this.checkBox_all.Size = new System.Drawing.Size(76, 16);
            this.checkBox_all.TabIndex = 2;
            this.checkBox_all.Text = "전체 선택";
            this.checkBox_all.UseVisualStyleBackColor = true;
            this.checkBox_all.CheckedChanged += new System.EventHandler(this.checkBox_all_CheckedChanged);
            // 
            // label_count
            // 
            this.label_count.AutoSize = true;
            this.label_count.Location = new System.Drawing.Point(0, 27);
            this.label_count.Name = "label_count";
            this.label_count.Size = new System.Drawing.Size(77, 12);
            this.label_count.TabIndex = 3;
            this.label_count.Text = "선택된 언어 :";
            // 
            // toolStrip_code_save
            // 
            this.toolStrip_code_save.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.toolStrip_code_save.AutoSize = false;
            this.toolStrip_code_save.Dock = System.Windows.Forms.DockStyle.None;
            this.toolStrip_code_save.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip_code_save.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripSplitButton_code_save});
            this.toolStrip_code_save.Location = new System.Drawing.Point(204, 24);
            this.toolStrip_code_save.Name = "toolStrip_code_save";
            this.toolStrip_code_save.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            this.toolStrip_code_save.Size = new System.Drawing.Size(109, 21);
            this.toolStrip_code_save.TabIndex = 5;
            this.toolStrip_code_save.Text = "옵션";
            // 
            // toolStripSplitButton_code_save
            // 
            this.toolStripSplitButton_code_save.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripSplitButton_code_save.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.saveListToolStripMenuItem,
            this.toolStripSeparator1});
            this.toolStripSplitButton_code_save.Image = ((System.Drawing.Image)(resources.GetObject("toolStripSplitButton_code_save.Image")));
            this.toolStripSplitButton_code_save.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripSplitButton_code_save.Name = "toolStripSplitButton_code_save";
            this.toolStripSplitButton_code_save.Size = new System.Drawing.Size(75, 18);
            this.toolStripSplitButton_code_save.Text = "선호 목록";
            this.toolStripSplitButton_code_save.ButtonClick += new System.EventHandler(this.toolStripSplitButton_code_save_ButtonClick);
            // 
            // saveListToolStripMenuItem
            // 
            this.saveListToolStripMenuItem.Name = "saveListToolStripMenuItem";
            this.saveListToolStripMenuItem.Size = new System.Drawing.Size(178, 22);
            this.saveListToolStripMenuItem.Text = "현재 언어목록 저장";
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(175, 6);
            // 
            // SelectLanguage
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(284, 401);
            this.Controls.Add(this.toolStrip_code_save);
            this.Controls.Add(this.label_count);
            this.Controls.Add(this.checkBox_all);
            this.Controls.Add(this.textBox_search);
            this.Controls.Add(this.checkedListBox_lang);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SelectLanguage";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "언어 선택";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.SelectLanguage_FormClosing);
            this.Load += new System.EventHandler(this.SelectLanguage_Load);
            this.Shown += new System.EventHandler(this.SelectLanguage_Shown);
            this.contextMenuStrip_lang.ResumeLayout(false);
            this.toolStrip_code_save.ResumeLayout(false);
            this.toolStrip_code_save.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.CheckedListBox checkedListBox_lang;
        private System.Windows.Forms.TextBox textBox_search;
        private System.Windows.Forms.CheckBox checkBox_all;
        private System.Windows.Forms.Label label_count;

        private System.Windows.Forms.ToolStrip toolStrip_code_save;
        private System.Windows.Forms.ToolStripSplitButton toolStripSplitButton_code_save;
        private System.Windows.Forms.ToolStripMenuItem saveListToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip_lang;
        private System.Windows.Forms.ToolStripMenuItem editToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripMenuItem deleteToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem addToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem setSourceLangToolStripMenuItem;
    }
}
