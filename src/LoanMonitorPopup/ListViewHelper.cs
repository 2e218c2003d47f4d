/*
 * Draws sort arrows in list view column headers through Win32 messages and provides comparisons
 * for sorting item text. SetSortIcon gets the header handle from the list view and then rewrites
 * one column's format flags. IsNumeric and CompareNumericPrefix are separate text helpers that
 * order text by its leading digits.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace LoanMonitorPopup
{
	class ListViewHelper
	{
		const int HeaderItemWidth = 1;
		const int HeaderItemHeight = 1;
		const int HeaderItemText = 2;
		const int HeaderItemFormat = 4;
		const int HeaderItemLParam = 8;
		const int HeaderItemBitmap = 16;
		const int HeaderItemImage = 32;
		const int HeaderItemDiSetItem = 64;
		const int HeaderItemOrder = 128;
		const int HeaderItemFilter = 256;
		const int HeaderFormatLeft = 0;
		const int HeaderFormatRight = 1;
		const int HeaderFormatCenter = 2;
		const int HeaderFormatJustifyMask = 3;
		const int HeaderFormatRtlReading = 4;
		const int HeaderFormatOwnerDraw = 0x8000;
		const int HeaderFormatString = 0x4000;
		const int HeaderFormatBitmap = 0x2000;
		const int HeaderFormatBitmapOnRight = 0x1000;
		const int HeaderFormatImage = 0x800;
		const int HeaderFormatSortUp = 0x400;
		const int HeaderFormatSortDown = 0x200;
		const int ListViewFirst = 0x1000;
		const int ListViewGetHeader = 0x101F;
		const int HeaderFirst = 0x1200;
		const int HeaderSetImageList = HeaderFirst + 8;
		const int HeaderGetImageList = HeaderFirst + 9;
		const int HeaderGetItem = HeaderFirst + 11;
		const int HeaderSetItem = HeaderFirst + 12;
		[DllImport("user32", EntryPoint = "SendMessage")]
		static extern IntPtr SendMessage(IntPtr handle, int message, IntPtr wParam, IntPtr lParam);
		[DllImport("user32", EntryPoint = "SendMessage")]
		static extern IntPtr SendMessage(IntPtr handle, int message, IntPtr wParam, ref HeaderItem lParam);
		/// <summary>
		/// Mirrors the native header item structure field for field. Only Mask and Format are
		/// filled here, and Mask limits the set-item message to the format field.
		/// </summary>
		[StructLayout(LayoutKind.Sequential)]
		struct HeaderItem
		{
			public int Mask;
			public int Cxy;
			[MarshalAs(UnmanagedType.LPTStr)]
			public string Text;
			public IntPtr Bitmap;
			public int TextMax;
			public int Format;
			public int LParam;
			public int Image;
			public int Order;
		}
		public static void SetSortIcon(ListView listView, int columnIndex, SortOrder order)
		{
			if (columnIndex < 0 || columnIndex >= listView.Columns.Count) return;
			// The get-header message returns the header child's handle, and the set-item message
			// below is sent to that handle.
			IntPtr header = SendMessage(listView.Handle, ListViewGetHeader, IntPtr.Zero, IntPtr.Zero);
			ColumnHeader column = listView.Columns[columnIndex];
			HeaderItem item = new HeaderItem();
			item.Mask = HeaderItemFormat;
			HorizontalAlignment alignment = column.TextAlign;
			// Left and centre columns keep the arrow on the right of the text, while right-aligned
			// columns omit that flag. Each branch rebuilds the whole format, so an order of None
			// clears any arrow set earlier.
			if (alignment == HorizontalAlignment.Left) { item.Format = HeaderFormatString | HeaderFormatBitmapOnRight | HeaderFormatLeft; }
			else if (alignment == HorizontalAlignment.Center) { item.Format = HeaderFormatString | HeaderFormatBitmapOnRight | HeaderFormatCenter; }
			else { item.Format = HeaderFormatString | HeaderFormatRight; }
			if (order == SortOrder.Ascending) { item.Format |= HeaderFormatSortUp; }
			else if (order == SortOrder.Descending) { item.Format |= HeaderFormatSortDown; }
			// wParam selects the column by index.
			SendMessage(header, HeaderSetItem, new IntPtr(columnIndex), ref item);
		}
		public static bool IsNumeric(string text)
		{
			// Only ASCII 0 to 9 count, so "-5", "1.5" and " 7" are not numeric, and null or empty
			// text gives false.
			if (text == null || text.Length < 1) return false;
			string value = text;
			for (int i = 0; i < value.Length; i++)
			{
				char ch = value[i];
				if (ch < '0' || ch > '9') return false;
			}
			return true;
		}
		/// <summary>
		/// Returns the run of digits at the start of the text; for example, "42abc" gives "42" and
		/// "abc" gives an empty string.
		/// </summary>
		static string LeadingDigits(string text)
		{
			StringBuilder builder = new StringBuilder();
			string value = text;
			for (int i = 0; i < value.Length; i++)
			{
				char ch = value[i];
				if (ch >= '0' && ch <= '9')
				{
					builder.Append(ch);
				}
				else
				{
					break;
				}
			}
			return builder.ToString();
		}
		public static int CompareNumericPrefix(string first, string second)
		{
			// A null on either side makes the two values compare as equal.
			if (first == null || second == null) return 0;
			string firstDigits = LeadingDigits(first);
			string secondDigits = LeadingDigits(second);
			// For example, "10 B" against "9 A" compares 10 with 9 and returns a positive value,
			// where a plain string compare would put "10 B" first. Equal prefixes return 0 without
			// looking at the rest, so "5a" equals "5b". A digit run too long for a long throws,
			// the exception is swallowed, and the final string compare decides.
			if (firstDigits.Length > 0 && secondDigits.Length > 0)
			{
				try
				{
					long firstNumber = long.Parse(firstDigits);
					long secondNumber = long.Parse(secondDigits);
					return firstNumber.CompareTo(secondNumber);
				}
				catch { }
			}
			else if (firstDigits.Length > 0 && secondDigits.Length <= 0) { return -1; }
			else if (firstDigits.Length <= 0 && secondDigits.Length > 0) { return 1; }
			// Reached when neither string starts with a digit or when parsing failed; the
			// comparison here is culture-sensitive.
			return string.Compare(first, second);
		}
	}
}
