using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace AST_Global.ExtentionClass
{
	/// <summary>
	/// Snaps the child window to the owner's edges: a child moved within gap pixels of an edge
	/// is placed against it. The child's WndProc hands over its WM_WINDOWPOSCHANGING messages.
	/// </summary>
	public class CSnap
	{
		[StructLayout(LayoutKind.Sequential)]
		private struct WINDOWPOS
		{
			public IntPtr hwnd;
			public IntPtr hwndInsertAfter;
			public int x;
			public int y;
			public int cx;
			public int cy;
			public int flags;
		}

		private const int SWP_NOMOVE = 0x0002;

		private readonly Form owner;

		public CSnap(Form owner, Form child)
		{
			this.owner = owner;
		}

		public int Get_WM_WINDOWPOSCHANGING { get { return 0x0046; } }

		public int Get_WM_WINDOWPOSCHANGED { get { return 0x0047; } }

		public void OnWindowPosChanging(IntPtr lParam, int gap)
		{
			if (lParam == IntPtr.Zero || owner == null || !owner.Visible) return;
			WINDOWPOS pos = (WINDOWPOS)Marshal.PtrToStructure(lParam, typeof(WINDOWPOS));
			if ((pos.flags & SWP_NOMOVE) != 0) return;

			Rectangle o = owner.Bounds;
			// An edge only snaps while the two windows are beside each other on the other axis.
			if (pos.y < o.Bottom + gap && pos.y + pos.cy > o.Top - gap)
				pos.x = Snap(pos.x, pos.cx, o.Left, o.Right, gap);
			if (pos.x < o.Right + gap && pos.x + pos.cx > o.Left - gap)
				pos.y = Snap(pos.y, pos.cy, o.Top, o.Bottom, gap);
			Marshal.StructureToPtr(pos, lParam, false);
		}

		/// <summary>
		/// The move is done by now; the snapping happens in OnWindowPosChanging.
		/// </summary>
		public void OnWindowPosChanged(IntPtr lParam, int gap)
		{
		}

		private static int Snap(int start, int size, int low, int high, int gap)
		{
			if (Math.Abs(start - high) <= gap) return high;
			if (Math.Abs(start + size - low) <= gap) return low - size;
			if (Math.Abs(start - low) <= gap) return low;
			return start;
		}
	}
}
