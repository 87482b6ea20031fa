using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;

namespace AST_Global.Forms
{
	public static class Functions
	{
		/// <summary>
		/// The form's desktop location moved so that the whole form lies inside the working area
		/// of the screen it is (mostly) on.
		/// </summary>
		public static Point Get_Into_Screen(Form form)
		{
			Rectangle area = Screen.FromRectangle(form.Bounds).WorkingArea;
			int x = Math.Max(area.Left, Math.Min(form.Left, area.Right - form.Width));
			int y = Math.Max(area.Top, Math.Min(form.Top, area.Bottom - form.Height));
			return new Point(x - area.Left, y - area.Top);
		}

		/// <summary>
		/// The first column fills the list's width, now and whenever the list is resized.
		/// </summary>
		public static void Set_ListView_FirstColumnHeader_filename_Width(ref ListView view)
		{
			ListView list = view;
			list.Columns[0].Width = list.ClientSize.Width;
			list.Resize += (s, e) => list.Columns[0].Width = list.ClientSize.Width;
		}

		/// <summary>
		/// Files dropped on each list are added as rows of file name, folder and full path, as its
		/// Tag says: "filter" the extensions taken, "textbox-empty" the hint shown while the list is
		/// empty, "text-header"/"text-empty" the texts restored then, "button-start" the button that
		/// takes the focus after a drop, "step-in-files" how many folder levels below a dropped
		/// folder are searched. A fixed drive's root is not searched. Delete removes the selected
		/// rows. Nothing changes while the list's worker is busy.
		/// </summary>
		public static void ListViewInitialize(List<ListView> lists, Dictionary<string, BackgroundWorker> workers, List<DriveInfo> drives)
		{
			foreach (ListView list in lists)
			{
				XElement tag = (XElement)list.Tag;
				BackgroundWorker worker = workers[tag.Attribute("name").Value];
				string[] filter = tag.Attribute("filter").Value.Split(',').Select(x => x.Trim().ToLower()).ToArray();
				int depth = (int?)tag.Attribute("step-in-files") ?? 0;
				Control hint = list.Parent.Controls[tag.Attribute("textbox-empty").Value];
				Control start = list.Parent.Controls[tag.Attribute("button-start").Value];

				Action refresh = () =>
				{
					hint.Visible = list.Items.Count == 0;
					hint.Text = tag.Attribute("text-empty").Value;
					list.Columns[0].Text = tag.Attribute("text-header").Value + (list.Items.Count == 0 ? "" : " (" + list.Items.Count + ")");
				};

				list.DragEnter += (s, e) => e.Effect = !worker.IsBusy && e.Data.GetDataPresent(DataFormats.FileDrop) ? DragDropEffects.Copy : DragDropEffects.None;
				list.DragDrop += (s, e) =>
				{
					if (worker.IsBusy || !(e.Data.GetData(DataFormats.FileDrop) is string[] paths)) return;
					var known = new HashSet<string>(list.Items.Cast<ListViewItem>().Select(x => x.SubItems[2].Text));
					var found = paths.SelectMany(path => Directory.Exists(path) ? FindFiles(path, depth, drives) : new[] { path });
					foreach (string file in found.Where(x => filter.Contains(Path.GetExtension(x).ToLower()) && known.Add(x)))
						list.Items.Add(new ListViewItem(new[] { Path.GetFileName(file), Path.GetDirectoryName(file), file }));
					refresh();
					start.Focus();
				};
				list.KeyDown += (s, e) =>
				{
					if (e.KeyCode != Keys.Delete || worker.IsBusy) return;
					list.SelectedItems.Cast<ListViewItem>().ToList().ForEach(x => list.Items.Remove(x));
					refresh();
				};
				refresh();
			}
		}

		private static IEnumerable<string> FindFiles(string folder, int depth, List<DriveInfo> drives)
		{
			if (drives.Any(d => string.Equals(d.RootDirectory.FullName.TrimEnd('\\', '/'), folder.TrimEnd('\\', '/'), StringComparison.OrdinalIgnoreCase)))
				return Enumerable.Empty<string>();
			IEnumerable<string> files = Directory.GetFiles(folder);
			if (depth > 0)
				files = files.Concat(Directory.GetDirectories(folder).SelectMany(x => FindFiles(x, depth - 1, drives)));
			return files;
		}
	}
}
