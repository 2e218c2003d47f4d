/*
 * Exports the contents of a WinForms ListView to a new Excel worksheet through ComObjectProxy's
 * COM proxies. ExportListView pairs each column's header text with a caller-supplied width, and
 * ExportWithErrorHandling turns any failure into a message box. ExportToExcel starts Excel hidden
 * and sets column widths, bold headers and alignment. It then writes the headers and every row's
 * subitem texts as text in one range assignment. Excel is shown at the end even after an error,
 * and every tracked COM reference is released afterwards.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Reflection;

namespace ExcelExport
{
   internal class ListViewExporter
   {
      /// <summary>
      /// Column settings matched by position to the ListView's columns.
      /// </summary>
      internal class ExportColumns
      {
         public System.Collections.Generic.List<ListViewExporter.ExportColumns.ColumnInfo> columns = new System.Collections.Generic.List<ListViewExporter.ExportColumns.ColumnInfo>();
         internal class ColumnInfo
         {
            public string Header = "";
            /// <summary>
            /// Holds the value ExportToExcel passes to SetColumnWidth; ExportListView fills it from
            /// columnWidths.
            /// </summary>
            public int Index = 0;
            /// <summary>
            /// 'C' and 'R' give centred and right alignment; any other value leaves the column's
            /// alignment as it is.
            /// </summary>
            public char Alignment = 'L';
         }

         public ExportColumns()
         {
         }
         public void AddColumn(string header, int index, char alignment)
         {
            ColumnInfo column = new ColumnInfo();
            column.Header = header;
            column.Index = index;
            column.Alignment = alignment;
            columns.Add(column);
         }

      }


      public ListViewExporter()
      {
   
      }

      /// <summary>
      /// columnWidths needs at least as many entries as the ListView has columns, or indexing
      /// throws; every column is left-aligned.
      /// </summary>
      public static void ExportListView(ListView listView, int[] columnWidths)
      {
         ListViewExporter.ExportColumns exportColumns = new ListViewExporter.ExportColumns();
         for (int i = 0; i < listView.Columns.Count; i++)
         {
            exportColumns.AddColumn(listView.Columns[i].Text, columnWidths[i], 'L');
         }
         ListViewExporter.ExportWithErrorHandling(listView, exportColumns);
      }

      public static void ExportWithErrorHandling(ListView listView, ListViewExporter.ExportColumns exportColumns)
      {
         try
         {
            ListViewExporter.ExportToExcel(listView, exportColumns);
         }
         catch (System.Exception ex)
         {
            // A message containing this COM error code is reported as Excel not being installed.
            // Otherwise the inner exception's message is preferred, since failures of late-bound
            // calls through InvokeMember arrive wrapped in TargetInvocationException.
            if (ex.Message.Contains("0x800401F3"))
            {
               string message = "Please install Microsoft Office Excel 2010 or higher.";
               MessageBox.Show(message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
            else
            {
               string msg = "Error: " + ex.Message;
               if (ex.InnerException != null)
               {
                  msg = "Error: " + ex.InnerException.Message;
               }
               MessageBox.Show(msg, "Error", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }

         }
      }
      private static void ExportToExcel(ListView listView, ListViewExporter.ExportColumns exportColumns)
      {
         // Mismatched counts are rejected before Excel is started.
         if (exportColumns.columns.Count != listView.Columns.Count)
            throw new System.Exception("Generate Excel - different number of LV columns vs Params: " + listView.Columns.Count + " vs " + exportColumns.columns.Count);

         // With this set, Dispose on single proxies releases nothing, and all references are
         // released together by ReleaseAllTracked in the last finally block.
         ComObjectProxy.comReleaseEnabled = true;
         COMWRAP.Excel.Application excel = (COMWRAP.Excel.Application)ComObjectProxy.CreateProxy("Excel.Application", typeof(COMWRAP.Excel.Application));
         try
         {
            excel.EnableSound = false;
            excel.EnableEvents = false;

            excel.Visible = false;
            try
            {
               COMWRAP.Excel.Workbook workbook = excel.Workbooks.Add(Type.Missing);
               try
               {
                  workbook.EnableAutoRecover = false;
                  COMWRAP.Excel.Worksheet worksheet = workbook.ActiveSheet as COMWRAP.Excel.Worksheet;

                  // Worksheet rows and columns are 1-based, so list column i is sheet column i +
                  // 1, and the headers sit in row 1.
                  for (int i = 0; i < exportColumns.columns.Count; i++)
                  {
                     ExportColumns.ColumnInfo column = exportColumns.columns[i];
                     ExcelFormatting.SetColumnWidth(worksheet, i + 1, column.Index);
                     ExcelFormatting.SetBold(worksheet, 1, i + 1, true);
                     if (column.Alignment == 'C')
                        ExcelFormatting.SetHorizontalAlignment(worksheet, i + 1, XlConstants.xlCenter);
                     else if (column.Alignment == 'R')
                        ExcelFormatting.SetHorizontalAlignment(worksheet, i + 1, XlConstants.xlRight);
                  }

                  // One extra row for the headers. Example: three columns and five items give
                  // rowCount 6 and the range A1:C6.
                  int rowCount = listView.Items.Count + 1;

                  string lastColumn = ListViewExporter.GetColumnLetter(listView.Columns.Count);
                  COMWRAP.Excel.Range range = worksheet.get_Range("A1:" + lastColumn + rowCount, Type.Missing);
                  range.VerticalAlignment = XlConstants.xlTop;

                  // Every item needs at least as many subitems as there are columns, or
                  // SubItems[col] throws.
                  string[,] values = new string[rowCount, listView.Columns.Count];

                  for (int i = 0; i < exportColumns.columns.Count; i++)
                  {
                     // The leading apostrophe makes Excel store each value as text instead of
                     // converting numbers or dates.
                     values.SetValue("'" + exportColumns.columns[i].Header, 0, i);
                  }

                  for (int row = 1; row < rowCount; row++)
                  {
                     System.Windows.Forms.ListViewItem item = listView.Items[row - 1];

                     for (int col = 0; col < listView.Columns.Count; col++)
                     {
                        values.SetValue("'" + item.SubItems[col].Text, row, col);
                     }
                  }

                  // One Value2 assignment fills the whole range instead of one COM call per cell.
                  range.Value2 = values;

               }
               catch (System.Exception ex)
               {
                  throw ex;
               }
               finally
               {
                  if (workbook != null)
                     ((IDisposable)workbook).Dispose();
               }

            }
            finally
            {
               // Runs even when filling fails, so Excel is always made visible, ending in the
               // normal window state.
               excel.WindowState = LoanMonitorPopup1.ExcelWindowState.Normal;
               excel.Visible = true;
               excel.WindowState = LoanMonitorPopup1.ExcelWindowState.Minimized;
               excel.WindowState = LoanMonitorPopup1.ExcelWindowState.Normal;
            }

         }
         finally
         {
            if (excel != null)
               ((IDisposable)excel).Dispose();
            // Also after a failure, so no tracked object is left holding Excel.
            ComObjectProxy.ReleaseAllTracked();
         }

      }

      /// <summary>
      /// Converts a 1-based column number to letters in bijective base 26. Example: 28 becomes 27,
      /// whose remainder 1 gives 'B'; then 27 / 26 - 1 = 0 gives 'A', and -1 ends the loop, so the
      /// result is "AB". An input of 26 gives "Z".
      /// </summary>
      private static string GetColumnLetter(int columnNumber)
      {
         if (columnNumber == 1)
         {
            return "A";
         }
         else
         {
            string letters = "";
            int alphabetLength = 26;
            columnNumber--;
            while (columnNumber >= 0)
            {
               int remainder = columnNumber % alphabetLength;
               char letter = (char)(65 + remainder);
               letters = "" + letter + letters;
               columnNumber = (columnNumber / alphabetLength) - 1;
            }
            return letters;
         }
      }
   }
}
