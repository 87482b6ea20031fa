using System;
using System.Windows.Forms;

namespace Trados_Sneaker
{
	static class Program
	{
		[STAThread]
		static void Main()
		{
			Application.EnableVisualStyles();
			Application.SetCompatibleTextRenderingDefault(false);
			// Main closes itself in its constructor when xsls\lang-code.xml can't be read.
			var main = new Main();
			if (!main.IsDisposed)
				Application.Run(main);
		}
	}
}
