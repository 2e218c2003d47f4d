using System;
using System.Drawing;
using System.Windows.Forms;

namespace LoanMonitorPopup1
{
	/// <summary>
	/// Etched horizontal line, 2 pixels high, that separates parts of a dialog.
	/// </summary>
	internal class HorizLine : Control
	{
		public HorizLine()
		{
			SetStyle(ControlStyles.Selectable, false);
		}

		protected override void OnPaint(
			PaintEventArgs e )
		{
			base.OnPaint(e);
			ControlPaint.DrawBorder3D(e.Graphics, 0, 0, Width, 2, Border3DStyle.Etched, Border3DSide.Top);
		}
	}
}
