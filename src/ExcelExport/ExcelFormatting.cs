using System;

namespace ExcelExport
{
	/// <summary>
	/// Excel's numbers for the alignments the exporter sets.
	/// </summary>
	internal class XlConstants
	{
		public const int xlCenter = -4108;
		public const int xlRight = -4152;
		public const int xlTop = -4160;
	}

	/// <summary>
	/// Column and cell formatting of a worksheet through the COMWRAP interfaces; columns and rows
	/// are 1-based as in Excel.
	/// </summary>
	internal class ExcelFormatting
	{
		public static void SetColumnWidth(COMWRAP.Excel.Worksheet worksheet, int column, int width)
		{
			worksheet.Cells[1, column].EntireColumn.ColumnWidth = width;
		}

		public static void SetBold(COMWRAP.Excel.Worksheet worksheet, int row, int column, bool bold)
		{
			worksheet.Cells[row, column].Font.Bold = bold;
		}

		public static void SetHorizontalAlignment(COMWRAP.Excel.Worksheet worksheet, int column, int alignment)
		{
			worksheet.Cells[1, column].EntireColumn.HorizontalAlignment = alignment;
		}
	}
}
