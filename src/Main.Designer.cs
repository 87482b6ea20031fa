using System.Windows.Forms;
using System.Drawing;
using GrayIris.Utilities.UI.Controls;
using System.Collections.Generic;
using AST_Global.Forms;
using System;

namespace Trados_Sneaker
{

	public partial class Main
	{
		private System.ComponentModel.IContainer components = null;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		#region 코드

		private void InitializeComponent()
		{
			this.yaTabControl_function = new YaTabControl();
			this.tabPage_export = new YaTabPage();
			this.label_export_progress = new Label();
			this.progressBar_export = new ProgressBar();
			this.textBox_office_empty = new TextBox();
			this.button_export = new Button();
			this.listView_officefile = new ListView();
			this.columnHeader_officename = new ColumnHeader();
			this.button_cancel_export = new Button();
			this.tabPage_import = new YaTabPage();
			this.label_import_progress = new Label();
			this.progressBar_import = new ProgressBar();
			this.textBox_xml_empty = new TextBox();
			this.button_import = new Button();
			this.listView_xmlfile = new ListView();
			this.columnHeader_xmlName = new ColumnHeader();
			this.button_cancel_import = new Button();
			this.xlTabDrawer_main = new XlTabDrawer();
			this.button_lang = new Button();
			this.backgroundWorker_export = new System.ComponentModel.BackgroundWorker();
			this.backgroundWorker_import = new System.ComponentModel.BackgroundWorker();
			yaTabControl_function.SuspendLayout();
			tabPage_export.SuspendLayout();
			tabPage_import.SuspendLayout();
			this.SuspendLayout();
			// 
			// yaTabControl_function
			// 
			yaTabControl_function.ActiveColor = Color.AliceBlue;
			yaTabControl_function.BackColor = SystemColors.Control;
			yaTabControl_function.BorderColor = Color.FromArgb(169, 169, 169);
			yaTabControl_function.Controls.Add(this.tabPage_export);
			yaTabControl_function.Controls.Add(this.tabPage_import);
			yaTabControl_function.Dock = DockStyle.Fill;
			yaTabControl_function.ImageIndex = -1;
			yaTabControl_function.ImageList = null;
			yaTabControl_function.InactiveColor = SystemColors.Window;
			yaTabControl_function.Location = new Point(0, 0);
			yaTabControl_function.Name = "yaTabControl_function";
			yaTabControl_function.OverIndex = -1;
			yaTabControl_function.ScrollButtonStyle = YaScrollButtonStyle.Flat;
			yaTabControl_function.SelectedIndex = 0;
			yaTabControl_function.SelectedTab = tabPage_export;
			yaTabControl_function.Size = new Size(539, 401);
			yaTabControl_function.TabDock = DockStyle.Top;
			yaTabControl_function.TabDrawer = this.xlTabDrawer_main;
			yaTabControl_function.TabFont = new Font("굴림", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(129)));
			yaTabControl_function.TabIndex = 0;
			yaTabControl_function.Text = "test";
			yaTabControl_function.TabChanged += new System.EventHandler(this.YaTabControl_function_TabChanged);
			// 
			// tabPage_export
			// 
			this.tabPage_export.Controls.Add(this.label_export_progress);
			this.tabPage_export.Controls.Add(this.progressBar_export);
			this.tabPage_export.Controls.Add(this.textBox_office_empty);
			this.tabPage_export.Controls.Add(this.button_export);
			this.tabPage_export.Controls.Add(this.listView_officefile);
			this.tabPage_export.Controls.Add(this.button_cancel_export);
			this.tabPage_export.Dock = DockStyle.Fill;
			this.tabPage_export.ImageIndex = -1;
			this.tabPage_export.Location = new Point(4, 29);
			this.tabPage_export.Name = "tabPage_export";
			this.tabPage_export.Size = new Size(531, 368);
			this.tabPage_export.TabIndex = 0;
			this.tabPage_export.Text = "sdlxliff 추출";
			// 
			// label_export_progress
			// 
			this.label_export_progress.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			this.label_export_progress.AutoSize = true;
			this.label_export_progress.Location = new Point(300, 342);
			this.label_export_progress.Name = "label_export_progress";
			this.label_export_progress.Size = new Size(57, 12);
			this.label_export_progress.TabIndex = 4;
			this.label_export_progress.Text = "준비 중...";
			// 
			// progressBar_export
			// 
			this.progressBar_export.AccessibleRole = AccessibleRole.ProgressBar;
			this.progressBar_export.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.progressBar_export.Location = new Point(3, 337);
			this.progressBar_export.Name = "progressBar_export";
			this.progressBar_export.Size = new Size(280, 23);
			this.progressBar_export.TabIndex = 3;
			// 
			// textBox_office_empty
			// 
			this.textBox_office_empty.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.textBox_office_empty.BackColor = SystemColors.Window;
			this.textBox_office_empty.BorderStyle = BorderStyle.None;
			this.textBox_office_empty.Cursor = Cursors.Default;
			this.textBox_office_empty.Enabled = false;
			this.textBox_office_empty.ForeColor = SystemColors.ControlDarkDark;
			this.textBox_office_empty.Location = new Point(8, 151);
			this.textBox_office_empty.Multiline = true;
			this.textBox_office_empty.Name = "textBox_office_empty";
			this.textBox_office_empty.ReadOnly = true;
			this.textBox_office_empty.Size = new Size(515, 37);
			this.textBox_office_empty.TabIndex = 2;
			this.textBox_office_empty.Text = "ppt나 word, idml 파일을 드래그 해주세요";
			this.textBox_office_empty.TextAlign = HorizontalAlignment.Center;
			// 
			// button_export
			// 
			this.button_export.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
			this.button_export.Location = new Point(448, 337);
			this.button_export.Name = "button_export";
			this.button_export.Size = new Size(75, 23);
			this.button_export.TabIndex = 1;
			this.button_export.Text = "추출하기";
			this.button_export.UseVisualStyleBackColor = true;
			this.button_export.EnabledChanged += new System.EventHandler(this.Button_start_EnabledChanged);
			this.button_export.Click += new System.EventHandler(this.Button_start_Click);
			// 
			// listView_officefile
			// 
			this.listView_officefile.AllowDrop = true;
			this.listView_officefile.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left) | AnchorStyles.Right)));
			this.listView_officefile.Columns.AddRange(new ColumnHeader[] {
            this.columnHeader_officename});
			this.listView_officefile.FullRowSelect = true;
			this.listView_officefile.HideSelection = false;
			this.listView_officefile.Location = new Point(3, 3);
			this.listView_officefile.Name = "listView_officefile";
			this.listView_officefile.Size = new Size(525, 320);
			this.listView_officefile.TabIndex = 0;
			this.listView_officefile.UseCompatibleStateImageBehavior = false;
			this.listView_officefile.View = View.Details;
			// 
			// columnHeader_officename
			// 
			this.columnHeader_officename.Text = "파일 리스트";
			this.columnHeader_officename.Width = 460;
			// 
			// button_cancel_export
			// 
			this.button_cancel_export.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
			this.button_cancel_export.Location = new Point(367, 337);
			this.button_cancel_export.Name = "button_cancel_export";
			this.button_cancel_export.Size = new Size(75, 23);
			this.button_cancel_export.TabIndex = 5;
			this.button_cancel_export.Text = "취소하기";
			this.button_cancel_export.UseVisualStyleBackColor = true;
			this.button_cancel_export.Visible = false;
			this.button_cancel_export.Click += new System.EventHandler(this.Button_cancel_Click);
			// 
			// tabPage_import
			// 
			this.tabPage_import.Controls.Add(this.label_import_progress);
			this.tabPage_import.Controls.Add(this.progressBar_import);
			this.tabPage_import.Controls.Add(this.textBox_xml_empty);
			this.tabPage_import.Controls.Add(this.button_import);
			this.tabPage_import.Controls.Add(this.listView_xmlfile);
			this.tabPage_import.Controls.Add(this.button_cancel_import);
			this.tabPage_import.Dock = DockStyle.Fill;
			this.tabPage_import.ImageIndex = -1;
			this.tabPage_import.Location = new Point(4, 29);
			this.tabPage_import.Name = "tabPage_import";
			this.tabPage_import.Size = new Size(531, 368);
			this.tabPage_import.TabIndex = 1;
			this.tabPage_import.Text = "sdlxliff 입력";
			// 
			// label_import_progress
			// 
			this.label_import_progress.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			this.label_import_progress.AutoSize = true;
			this.label_import_progress.Location = new Point(300, 342);
			this.label_import_progress.Name = "label_import_progress";
			this.label_import_progress.Size = new Size(57, 12);
			this.label_import_progress.TabIndex = 5;
			this.label_import_progress.Text = "준비 중...";
			// 
			// progressBar_import
			// 
			this.progressBar_import.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.progressBar_import.Location = new Point(3, 337);
			this.progressBar_import.Name = "progressBar_import";
			this.progressBar_import.Size = new Size(280, 23);
			this.progressBar_import.TabIndex = 4;
			// 
			// textBox_xml_empty
			// 
			this.textBox_xml_empty.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.textBox_xml_empty.BackColor = SystemColors.Window;
			this.textBox_xml_empty.BorderStyle = BorderStyle.None;
			this.textBox_xml_empty.Cursor = Cursors.Default;
			this.textBox_xml_empty.Enabled = false;
			this.textBox_xml_empty.ForeColor = SystemColors.ControlDarkDark;
			this.textBox_xml_empty.Location = new Point(8, 151);
			this.textBox_xml_empty.Multiline = true;
			this.textBox_xml_empty.Name = "textBox_xml_empty";
			this.textBox_xml_empty.ReadOnly = true;
			this.textBox_xml_empty.Size = new Size(515, 37);
			this.textBox_xml_empty.TabIndex = 3;
			this.textBox_xml_empty.Text = "sdlxliff 파일을 드래그 해주세요";
			this.textBox_xml_empty.TextAlign = HorizontalAlignment.Center;
			// 
			// button_import
			// 
			this.button_import.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
			this.button_import.Location = new Point(448, 337);
			this.button_import.Name = "button_import";
			this.button_import.Size = new Size(75, 23);
			this.button_import.TabIndex = 2;
			this.button_import.Text = "입력하기";
			this.button_import.UseVisualStyleBackColor = true;
			this.button_import.EnabledChanged += new System.EventHandler(this.Button_start_EnabledChanged);
			this.button_import.Click += new System.EventHandler(this.Button_start_Click);
			// 
			// listView_xmlfile
			// 
			this.listView_xmlfile.AllowDrop = true;
			this.listView_xmlfile.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left) | AnchorStyles.Right)));
			this.listView_xmlfile.Columns.AddRange(new ColumnHeader[] {
            this.columnHeader_xmlName});
			this.listView_xmlfile.FullRowSelect = true;
			this.listView_xmlfile.HideSelection = false;
			this.listView_xmlfile.Location = new Point(3, 3);
			this.listView_xmlfile.Name = "listView_xmlfile";
			this.listView_xmlfile.Size = new Size(525, 320);
			this.listView_xmlfile.TabIndex = 1;
			this.listView_xmlfile.UseCompatibleStateImageBehavior = false;
			this.listView_xmlfile.View = View.Details;
			// 
			// columnHeader_xmlName
			// 
			this.columnHeader_xmlName.Text = "sdlxliff 파일 리스트";
			this.columnHeader_xmlName.Width = 500;
			// 
			// button_cancel_import
			// 
			this.button_cancel_import.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
			this.button_cancel_import.Location = new Point(367, 337);
			this.button_cancel_import.Name = "button_cancel_import";
			this.button_cancel_import.Size = new Size(75, 23);
			this.button_cancel_import.TabIndex = 6;
			this.button_cancel_import.Text = "취소하기";
			this.button_cancel_import.UseVisualStyleBackColor = true;
			this.button_cancel_import.Visible = false;
			this.button_cancel_import.Click += new System.EventHandler(this.Button_cancel_Click);
			// 
			// button_lang
			// 
			this.button_lang.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
			this.button_lang.Location = new Point(426, 3);
			this.button_lang.Name = "button_lang";
			this.button_lang.Size = new Size(109, 20);
			this.button_lang.TabIndex = 3;
			this.button_lang.Text = "언어 목록 보기";
			this.button_lang.UseVisualStyleBackColor = true;
			this.button_lang.Click += new System.EventHandler(this.Button_lang_Click);
			// 
			// backgroundWorker_export
			// 
			this.backgroundWorker_export.WorkerReportsProgress = true;
			this.backgroundWorker_export.WorkerSupportsCancellation = true;
			this.backgroundWorker_export.DoWork += new System.ComponentModel.DoWorkEventHandler(this.BackgroundWorker_DoWork);
			this.backgroundWorker_export.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.BackgroundWorker_ProgressChanged);
			this.backgroundWorker_export.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.BackgroundWorker_RunWorkerCompleted);
			// 
			// backgroundWorker_import
			// 
			this.backgroundWorker_import.WorkerReportsProgress = true;
			this.backgroundWorker_import.WorkerSupportsCancellation = true;
			this.backgroundWorker_import.DoWork += new System.ComponentModel.DoWorkEventHandler(this.BackgroundWorker_DoWork);
			this.backgroundWorker_import.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.BackgroundWorker_ProgressChanged);
			this.backgroundWorker_import.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.BackgroundWorker_RunWorkerCompleted);
			// 
			// Main
			// 
			AutoScaleDimensions = new SizeF(7F, 12F);
			AutoScaleMode = AutoScaleMode.Font;
			ClientSize = new Size(539, 401);
			this.Controls.Add(this.button_lang);
			this.Controls.Add(yaTabControl_function);
			this.DataBindings.Add(new System.Windows.Forms.Binding("Location", global::Trados_Sneaker.Properties.Settings.Default, "Location", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
			this.Location = global::Trados_Sneaker.Properties.Settings.Default.Location;
			this.MinimumSize = new Size(400, 420);
			this.Name = "Main";
			this.StartPosition = FormStartPosition.Manual;
			this.Text = "Trados Sneaker";
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Main_FormClosing);
			this.Load += new System.EventHandler(this.Main_Load);
			this.Shown += new System.EventHandler(this.Main_Shown);
			yaTabControl_function.ResumeLayout(false);
			tabPage_export.ResumeLayout(false);
			tabPage_export.PerformLayout();
			tabPage_import.ResumeLayout(false);
			tabPage_import.PerformLayout();
			this.ResumeLayout(false);

		}
		#endregion 코드

		private YaTabControl yaTabControl_function;
		private YaTabPage tabPage_export;
		private YaTabPage tabPage_import;
		private XlTabDrawer xlTabDrawer_main;
		private ListView listView_officefile;
		private ColumnHeader columnHeader_officename;
		private Button button_export;
		private Button button_import;
		private ListView listView_xmlfile;
		private ColumnHeader columnHeader_xmlName;
		private TextBox textBox_office_empty;
		private TextBox textBox_xml_empty;
		private Button button_lang;
		public System.ComponentModel.BackgroundWorker backgroundWorker_export;
		private ProgressBar progressBar_import;
		public System.ComponentModel.BackgroundWorker backgroundWorker_import;
		public Label label_export_progress;
		private ProgressBar progressBar_export;
		public Label label_import_progress;
		private Button button_cancel_export;
		private Button button_cancel_import;
	}
}
