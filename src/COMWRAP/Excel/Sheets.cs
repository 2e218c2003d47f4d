/*
 * Declares a C# view of the Excel object model as plain interfaces, with an Application reaching
 * its Workbooks, each Workbook its Sheets, each Sheets collection its Worksheets, each Worksheet
 * its Ranges, and each Range its Font and Interior. Window describes a view onto a workbook.
 * Callers walk this chain downward, and every interface below Application points back to it. Only
 * Sheets carries COM identity attributes. Application, Window, Workbook and Worksheet extend
 * IDisposable, so they can be released with using blocks; the other interfaces cannot.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;

namespace COMWRAP.Excel
{
	/// <summary>
	/// WindowState is typed with LoanMonitorPopup1.ExcelWindowState, so values exchanged are the
	/// fixed numbers declared there rather than 0-based ordinals.
	/// </summary>
	public interface Application : IDisposable
	{
		bool EnableSound { get; set; }

		bool EnableEvents { get; set; }

		bool Visible { get; set; }

		object CommandBars { get; }

		LoanMonitorPopup1.ExcelWindowState WindowState { get; set; }

		Workbooks Workbooks { get; }

		Worksheet ActiveSheet { get; }

		Window ActiveWindow { get; }

		Workbook ActiveWorkbook { get; }

		/// <summary>
		/// Quit is separate from Dispose, and nothing in the interface links them, so whether
		/// disposing also quits is left to the implementation.
		/// </summary>
		void Quit();
	}

	/// <summary>
	/// Most members are typed object, so reads hand back boxed values that the caller must cast;
	/// only Color and ColorIndex are plain int.
	/// </summary>
	public interface Font
	{
		Application Application { get; }

		object Background { get; set; }

		object Bold { get; set; }

		int Color { get; set; }

		int ColorIndex { get; set; }

		object FontStyle { get; set; }

		object Italic { get; set; }

		object Name { get; set; }

		object OutlineFont { get; set; }

		object Shadow { get; set; }

		object Size { get; set; }

		object Strikethrough { get; set; }

		object Underline { get; set; }
	}

	/// <summary>
	/// Gradient and Parent are read-only; all the colour and pattern members can be set.
	/// </summary>
	public interface Interior
	{
		Application Application { get; }

		int Color { get; set; }

		int ColorIndex { get; set; }

		object Gradient { get; }

		object InvertIfNegative { get; set; }

		object Parent { get; }

		object Pattern { get; set; }

		object PatternColor { get; set; }

		object PatternColorIndex { get; set; }

		object PatternThemeColor { get; set; }

		object PatternTintAndShade { get; set; }

		object ThemeColor { get; set; }

		object TintAndShade { get; set; }
	}

	/// <summary>
	/// Range is non-generic IEnumerable, so foreach yields object items that need a cast. Cells,
	/// Columns, Rows, EntireRow, EntireColumn and MergeArea all return Range, so navigation calls
	/// can be chained.
	/// </summary>
	public interface Range : IEnumerable
	{
		object AddIndent { get; set; }

		bool AllowEdit { get; }

		Application Application { get; }

		Range Cells { get; }

		int Column { get; }

		Range Columns { get; }

		int ColumnWidth { get; set; }

		int Count { get; }

		Range EntireColumn { get; }

		Range EntireRow { get; }

		Font Font { get; }

		int Height { get; }

		int HorizontalAlignment { get; set; }

		Interior Interior { get; }

		int Left { get; }

		Range MergeArea { get; }

		object MergeCells { get; set; }

		object NumberFormat { get; set; }

		int Row { get; }

		object RowHeight { get; set; }

		Range Rows { get; }

		object Text { get; }

		int Top { get; }

		object UseStandardHeight { get; set; }

		object UseStandardWidth { get; set; }

		object Value2 { get; set; }

		object VerticalAlignment { get; set; }

		int Width { get; }

		Worksheet Worksheet { get; }

		object WrapText { get; set; }

		/// <summary>
		/// Row and column indexes are typed object, and the result is itself a Range with the same
		/// members.
		/// </summary>
		Range this[object RowIndex, object ColumnIndex] { get; set; }

		object Activate();

		object AutoFit();

		object Clear();

		object ClearContents();

		object ClearFormats();

		object ClearOutline();

		object AddComment(object obj);

		/// <summary>
		/// get_Range and get_Characters are plain methods because a C# interface cannot declare a
		/// named property that takes arguments.
		/// </summary>
		Range get_Range(object Cell1, object Cell2);

		object get_Characters(object Start, object Length);
	}

	/// <summary>
	/// The Guid gives this interface a fixed COM identity, and the TypeLibType flags mark it as
	/// dual, dispatchable and non-extensible.
	/// </summary>
	[TypeLibType(TypeLibTypeFlags.FDispatchable | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDual)]
	[Guid("000208D7-0000-0000-C000-000000000046")]
	public interface Sheets
	{
		Application Application { get; }

		int Count { get; }

		/// <summary>
		/// get_Item and Add both return Worksheet rather than object, so callers receive a typed
		/// sheet.
		/// </summary>
		Worksheet get_Item(object Index);

		Worksheet Add(object Before, object After, object Count, object Type);

		void Select(object Replace);
	}

	public interface Window : IDisposable
	{
		Range ActiveCell { get; }

		object ActiveSheet { get; }

		Application Application { get; }

		object Caption { get; set; }

		bool DisplayFormulas { get; set; }

		bool DisplayGridlines { get; set; }

		bool DisplayHeadings { get; set; }

		bool DisplayHorizontalScrollBar { get; set; }

		bool DisplayOutline { get; set; }

		bool DisplayRuler { get; set; }

		bool DisplayVerticalScrollBar { get; set; }

		bool DisplayWhitespace { get; set; }

		bool DisplayWorkbookTabs { get; set; }

		bool DisplayZeros { get; set; }

		bool EnableResize { get; set; }

		bool FreezePanes { get; set; }

		int GridlineColor { get; set; }

		double Height { get; set; }

		int Index { get; }

		double Left { get; set; }

		Range RangeSelection { get; }

		double Top { get; set; }

		double UsableHeight { get; }

		double UsableWidth { get; }

		bool Visible { get; set; }

		Range VisibleRange { get; }

		double Width { get; set; }

		LoanMonitorPopup1.ExcelWindowState WindowState { get; set; }

		object Zoom { get; set; }

		/// <summary>
		/// Close here returns bool, while Workbook.Close returns nothing.
		/// </summary>
		bool Close(object SaveChanges, object Filename, object RouteWorkbook);
	}

	public interface Workbook : IDisposable
	{
		Application Application { get; }

		/// <summary>
		/// Sheets and Worksheets both use the Sheets interface, so code treats either collection
		/// the same way.
		/// </summary>
		Sheets Sheets { get; }

		Sheets Worksheets { get; }

		Worksheet ActiveSheet { get; }

		void Close(object SaveChanges, object Filename, object RouteWorkbook);

		string Name { get; }

		string Password { get; set; }

		bool Saved { get; set; }

		void Activate();

		Window NewWindow();

		void Save();

		void SaveCopyAs(object Filename);

		bool EnableAutoRecover { get; set; }

		/// <summary>
		/// Only the format type is strongly typed; the eight arguments after it are object.
		/// </summary>
		void ExportAsFixedFormat(LoanMonitorPopup1.XlFixedFormatType Type, object Filename, object Quality, object IncludeDocProperties, object IgnorePrintAreas, object From, object To, object OpenAfterPublish, object FixedFormatExtClassPtr);
	}

	public interface Workbooks
	{
		Application Application { get; }

		int Count { get; }

		object Parent { get; }

		Workbook Add(object Template);

		void Close();

		Workbook get_Item(object Index);

		/// <summary>
		/// Apart from the string file name, all fourteen further arguments are object, so each call
		/// must supply every one of them.
		/// </summary>
		Workbook Open(string Filename, object UpdateLinks, object ReadOnly, object Format, object Password, object WriteResPassword, object IgnoreReadOnlyRecommended, object Origin, object Delimiter, object Editable, object Notify, object Converter, object AddToMru, object Local, object CorruptLoad);
	}

	public interface Worksheet : IDisposable
	{
		Application Application { get; }

		Range Cells { get; }

		Range Columns { get; }

		bool DisplayAutomaticPageBreaks { get; set; }

		bool DisplayPageBreaks { get; set; }

		bool EnablePivotTable { get; set; }

		Range get_Range(object Cell1, object Cell2);

		int Index { get; }

		string Name { get; set; }

		Range Rows { get; }

		double StandardHeight { get; }

		double StandardWidth { get; set; }

		void Delete();

		object PivotTables(object Index);

		void ResetAllPageBreaks();

		/// <summary>
		/// The file name is a string, and the nine arguments after it are object.
		/// </summary>
		void SaveAs(string Filename, object FileFormat, object Password, object WriteResPassword, object ReadOnlyRecommended, object CreateBackup, object AddToMru, object TextCodepage, object TextVisualLayout, object Local);

		void SetBackgroundPicture(string Filename);

		void ExportAsFixedFormat(LoanMonitorPopup1.XlFixedFormatType Type, object Filename, object Quality, object IncludeDocProperties, object IgnorePrintAreas, object From, object To, object OpenAfterPublish, object FixedFormatExtClassPtr);
	}
}
