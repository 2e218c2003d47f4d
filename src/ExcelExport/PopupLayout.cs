/*
 * Static helpers for popup windows. They cut text to at most 100 characters, place an owned popup
 * beside its owner's change list, and load bitmaps embedded in the assembly under the
 * "LoanMonitorPopup1." prefix.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Reflection;
using LoanMonitorPopup1;

namespace ExcelExport
{
	internal class PopupLayout
	{
		public PopupLayout()
		{
		}

		public static string TrimAndTruncate(string text)
		{
			text = text.Trim();
			// For example, 150 characters left after trimming return only the first 100; a null
			// text throws at Trim.
			if (text.Length > 100) {
				return text.Substring(0, 100);
			} else {
				return text;
			}
		}

		/// <summary>
		/// Only an owned popup is moved. The owner must be a FrmMainMonitor, and its lvChanges list
		/// sets the vertical span.
		/// </summary>
		public static void PositionPopup(Form popup)
		{
			if (popup.Owner != null) {
				// The cast throws if the owner is any other form type.
				FrmMainMonitor w = (FrmMainMonitor)popup.Owner;
				Screen s = Screen.FromControl(popup.Owner);
				Rectangle r = s.WorkingArea;
				Point topLeft = w.PointToScreen(w.lvChanges.Location);
				Point location = w.lvChanges.Location;
				Point bottomRight = w.PointToScreen(new Point(location.X + w.lvChanges.Width, location.Y + w.lvChanges.Height));

				// Keeps the bottom two pixels above the working area. For example, a list from
				// Y=200 to Y=1100 with the working area ending at 1040 gives a bottom of 1038 and
				// a height of 839.
				if (bottomRight.Y > r.Bottom) bottomRight.Y = r.Bottom - 2;
				popup.Height = bottomRight.Y - topLeft.Y + 1;
				// Centres the popup on the owner, then shifts it to fit the working area. The
				// right-edge shift runs last, so a popup wider than the screen ends up aligned to
				// the right edge.
				int left = popup.Owner.Left + popup.Owner.Width / 2 - popup.Width / 2;
				if (left < r.Left) left = r.Left;
				int right = left + popup.Width;
				if (right > r.Right) left = r.Right - popup.Width;
				popup.Left = left;
				popup.Top = topLeft.Y;
			}
		}

		public static Bitmap LoadEmbeddedBitmap(string resourceName)
		{
			System.IO.Stream sImgData = null;
			try {
				// An exception and a missing resource both lead to null; new Bitmap can still
				// throw if the data is not a valid image.
				sImgData = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream(string.Concat("LoanMonitorPopup1.", resourceName));
			} catch (Exception) {
			}
			if (sImgData == null) {
				return null;
			} else {
				return new Bitmap(sImgData);
			}
		}
	}
}
