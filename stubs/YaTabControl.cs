// Stand-in for GrayIris.Utilities.UI.Controls (YaTabControl), an owner-drawn tab control, on the
// Windows Forms tab control. TabChanged is raised whenever SelectedIndex or SelectedTab is set,
// even to the tab already selected, and when the user picks a tab.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace GrayIris.Utilities.UI.Controls
{
	public enum YaScrollButtonStyle { Flat }

	public class XlTabDrawer
	{
	}

	public class YaTabPage : TabPage
	{
	}

	public class YaTabControl : TabControl
	{
		public event EventHandler TabChanged;

		public Color ActiveColor { get; set; }
		public Color BorderColor { get; set; }
		public Color InactiveColor { get; set; }
		public int ImageIndex { get; set; }
		public int OverIndex { get; set; }
		public YaScrollButtonStyle ScrollButtonStyle { get; set; }
		public DockStyle TabDock { get; set; }
		public XlTabDrawer TabDrawer { get; set; }
		public Font TabFont { get; set; }

		public new int SelectedIndex
		{
			get => base.SelectedIndex;
			set
			{
				if (base.SelectedIndex == value) TabChanged?.Invoke(this, EventArgs.Empty);
				else base.SelectedIndex = value;
			}
		}

		public new TabPage SelectedTab
		{
			get => base.SelectedTab;
			set => SelectedIndex = TabPages.IndexOf(value);
		}

		protected override void OnSelectedIndexChanged(EventArgs e)
		{
			base.OnSelectedIndexChanged(e);
			TabChanged?.Invoke(this, e);
		}
	}
}
