using System.Windows.Forms;

namespace AST_Global.Forms
{
	/// <summary>
	/// Asks for a folder with the Windows Forms folder dialog; Folder holds the choice.
	/// </summary>
	public class OpenFolderDialog
	{
		public string title = null;
		public string Folder { get; private set; }

		public DialogResult ShowDialog()
		{
			using (var dialog = new FolderBrowserDialog { Description = title })
			{
				DialogResult result = dialog.ShowDialog();
				Folder = dialog.SelectedPath;
				return result;
			}
		}
	}
}
