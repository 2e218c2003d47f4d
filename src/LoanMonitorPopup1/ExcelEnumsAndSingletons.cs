/*
 * Holds enums that put names to the numbers the COMWRAP.Excel interfaces pass in and out, and 84
 * empty sealed classes, Singleton01 to Singleton84, each with a static readonly field typed as
 * itself. ExcelWindowState types the WindowState properties of Application and Window, and
 * XlFixedFormatType is the first argument of ExportAsFixedFormat on Workbook and Worksheet. The
 * classes declare no constructors, initializers or instance members, so every one of their fields
 * starts out null.
 */
namespace LoanMonitorPopup1
{
	/// <summary>
	/// The members are fixed negative numbers, not 0, 1 and 2, so default(ExcelWindowState) is 0,
	/// which matches no named member, and Enum.IsDefined returns false for it.
	/// </summary>
	public enum ExcelWindowState : int
	{
		Normal = -4143,
		Minimized = -4140,
		Maximized = -4137
	}

	/// <summary>
	/// Excel's fixed-format export types, by their Excel numbers.
	/// </summary>
	public enum XlFixedFormatType : int
	{
		/// <summary>
		/// Because this member is 0, an unset field of this type reads as xlTypePDF.
		/// </summary>
		xlTypePDF = 0,
		xlTypeXPS = 1
	}

	/// <summary>
	/// With no declared constructor, the compiler supplies a public parameterless one, so any code
	/// in the assembly can call new Singleton01(). Without instance members, two instances differ
	/// only by reference.
	/// </summary>
	internal sealed class Singleton01
	{
		/// <summary>
		/// A static readonly field can be assigned only in its own initializer or a static
		/// constructor of this class. Neither exists, so reading Instance yields null.
		/// </summary>
		protected internal static readonly Singleton01 Instance;
	}

	internal sealed class Singleton02
	{
		/// <summary>
		/// In a sealed class no subclass can exist, so protected internal gives the same access as
		/// internal.
		/// </summary>
		protected internal static readonly Singleton02 Instance;
	}

	internal sealed class Singleton03
	{
		protected internal static readonly Singleton03 Instance;
	}

	internal sealed class Singleton04
	{
		protected internal static readonly Singleton04 Instance;
	}

	internal sealed class Singleton05
	{
		protected internal static readonly Singleton05 Instance;
	}

	internal sealed class Singleton06
	{
		protected internal static readonly Singleton06 Instance;
	}

	internal sealed class Singleton07
	{
		/// <summary>
		/// Plain internal gives code in this assembly the same access as the protected internal
		/// fields of the neighbouring classes.
		/// </summary>
		internal static readonly Singleton07 Instance;
	}

	internal sealed class Singleton08
	{
		internal static readonly Singleton08 Instance;
	}

	internal sealed class Singleton09
	{
		protected internal static readonly Singleton09 Instance;
	}

	internal sealed class Singleton10
	{
		protected internal static readonly Singleton10 Instance;
	}

	internal sealed class Singleton11
	{
		protected internal static readonly Singleton11 Instance;
	}

	internal sealed class Singleton12
	{
		protected internal static readonly Singleton12 Instance;
	}

	internal sealed class Singleton13
	{
		protected internal static readonly Singleton13 Instance;
	}

	internal sealed class Singleton14
	{
		internal static readonly Singleton14 Instance;
	}

	internal sealed class Singleton15
	{
		protected internal static readonly Singleton15 Instance;
	}

	internal sealed class Singleton16
	{
		internal static readonly Singleton16 Instance;
	}

	internal sealed class Singleton17
	{
		internal static readonly Singleton17 Instance;
	}

	internal sealed class Singleton18
	{
		internal static readonly Singleton18 Instance;
	}

	internal sealed class Singleton19
	{
		protected internal static readonly Singleton19 Instance;
	}

	/// <summary>
	/// Singleton20 declares two fields of its own type. Each is assigned independently, so one
	/// being set says nothing about the other.
	/// </summary>
	internal sealed class Singleton20
	{
		protected internal static readonly Singleton20 Instance;

		/// <summary>
		/// Here the second field is the one marked plain internal.
		/// </summary>
		internal static readonly Singleton20 SecondInstance;
	}

	internal sealed class Singleton21
	{
		protected internal static readonly Singleton21 Instance;
	}

	internal sealed class Singleton22
	{
		protected internal static readonly Singleton22 Instance;
	}

	internal sealed class Singleton23
	{
		protected internal static readonly Singleton23 Instance;
	}

	internal sealed class Singleton24
	{
		protected internal static readonly Singleton24 Instance;
	}

	internal sealed class Singleton25
	{
		protected internal static readonly Singleton25 Instance;
	}

	/// <summary>
	/// Singleton26 follows the same pattern as the classes around it, and its Instance reads null.
	/// </summary>
	internal sealed class Singleton26
	{
		internal static readonly Singleton26 Instance;
	}

	internal sealed class Singleton27
	{
		protected internal static readonly Singleton27 Instance;
	}

	internal sealed class Singleton28
	{
		protected internal static readonly Singleton28 Instance;
	}

	internal sealed class Singleton29
	{
		protected internal static readonly Singleton29 Instance;
	}

	internal sealed class Singleton30
	{
		protected internal static readonly Singleton30 Instance;
	}

	internal sealed class Singleton31
	{
		protected internal static readonly Singleton31 Instance;
	}

	internal sealed class Singleton32
	{
		protected internal static readonly Singleton32 Instance;
	}

	internal sealed class Singleton33
	{
		protected internal static readonly Singleton33 Instance;
	}

	internal sealed class Singleton34
	{
		protected internal static readonly Singleton34 Instance;
	}

	internal sealed class Singleton35
	{
		protected internal static readonly Singleton35 Instance;
	}

	internal sealed class Singleton36
	{
		internal static readonly Singleton36 Instance;
	}

	internal sealed class Singleton37
	{
		internal static readonly Singleton37 Instance;
	}

	internal sealed class Singleton38
	{
		protected internal static readonly Singleton38 Instance;
	}

	internal sealed class Singleton39
	{
		internal static readonly Singleton39 Instance;
	}

	/// <summary>
	/// In Singleton40 the access modifiers are the reverse of Singleton20's, with Instance internal
	/// and SecondInstance protected internal.
	/// </summary>
	internal sealed class Singleton40
	{
		internal static readonly Singleton40 Instance;

		protected internal static readonly Singleton40 SecondInstance;
	}

	internal sealed class Singleton41
	{
		protected internal static readonly Singleton41 Instance;
	}

	internal sealed class Singleton42
	{
		internal static readonly Singleton42 Instance;
	}

	internal sealed class Singleton43
	{
		internal static readonly Singleton43 Instance;
	}

	internal sealed class Singleton44
	{
		protected internal static readonly Singleton44 Instance;
	}

	internal sealed class Singleton45
	{
		protected internal static readonly Singleton45 Instance;
	}

	internal sealed class Singleton46
	{
		protected internal static readonly Singleton46 Instance;
	}

	/// <summary>
	/// Nothing in this file reads or writes Instance, so its value depends entirely on code
	/// elsewhere.
	/// </summary>
	internal sealed class Singleton47
	{
		internal static readonly Singleton47 Instance;
	}

	internal sealed class Singleton48
	{
		protected internal static readonly Singleton48 Instance;
	}

	internal sealed class Singleton49
	{
		protected internal static readonly Singleton49 Instance;
	}

	internal sealed class Singleton50
	{
		protected internal static readonly Singleton50 Instance;
	}

	internal sealed class Singleton51
	{
		protected internal static readonly Singleton51 Instance;
	}

	internal sealed class Singleton52
	{
		protected internal static readonly Singleton52 Instance;
	}

	internal sealed class Singleton53
	{
		protected internal static readonly Singleton53 Instance;
	}

	internal sealed class Singleton54
	{
		protected internal static readonly Singleton54 Instance;
	}

	internal sealed class Singleton55
	{
		protected internal static readonly Singleton55 Instance;
	}

	internal sealed class Singleton56
	{
		internal static readonly Singleton56 Instance;
	}

	internal sealed class Singleton57
	{
		protected internal static readonly Singleton57 Instance;
	}

	internal sealed class Singleton58
	{
		protected internal static readonly Singleton58 Instance;
	}

	internal sealed class Singleton59
	{
		protected internal static readonly Singleton59 Instance;
	}

	internal sealed class Singleton60
	{
		internal static readonly Singleton60 Instance;
	}

	/// <summary>
	/// Singleton61 has two fields, laid out like Singleton40: Instance is internal and
	/// SecondInstance is protected internal. Both are null here.
	/// </summary>
	internal sealed class Singleton61
	{
		internal static readonly Singleton61 Instance;

		protected internal static readonly Singleton61 SecondInstance;
	}

	internal sealed class Singleton62
	{
		protected internal static readonly Singleton62 Instance;
	}

	internal sealed class Singleton63
	{
		protected internal static readonly Singleton63 Instance;
	}

	internal sealed class Singleton64
	{
		internal static readonly Singleton64 Instance;
	}

	internal sealed class Singleton65
	{
		protected internal static readonly Singleton65 Instance;
	}

	/// <summary>
	/// Singleton66 is the fourth and last class with a SecondInstance, after Singleton20,
	/// Singleton40 and Singleton61.
	/// </summary>
	internal sealed class Singleton66
	{
		internal static readonly Singleton66 Instance;

		protected internal static readonly Singleton66 SecondInstance;
	}

	internal sealed class Singleton67
	{
		protected internal static readonly Singleton67 Instance;
	}

	internal sealed class Singleton68
	{
		internal static readonly Singleton68 Instance;
	}

	internal sealed class Singleton69
	{
		protected internal static readonly Singleton69 Instance;
	}

	internal sealed class Singleton70
	{
		protected internal static readonly Singleton70 Instance;
	}

	internal sealed class Singleton71
	{
		internal static readonly Singleton71 Instance;
	}

	internal sealed class Singleton72
	{
		protected internal static readonly Singleton72 Instance;
	}

	internal sealed class Singleton73
	{
		protected internal static readonly Singleton73 Instance;
	}

	internal sealed class Singleton74
	{
		protected internal static readonly Singleton74 Instance;
	}

	internal sealed class Singleton75
	{
		internal static readonly Singleton75 Instance;
	}

	internal sealed class Singleton76
	{
		protected internal static readonly Singleton76 Instance;
	}

	internal sealed class Singleton77
	{
		protected internal static readonly Singleton77 Instance;
	}

	internal sealed class Singleton78
	{
		internal static readonly Singleton78 Instance;
	}

	internal sealed class Singleton79
	{
		protected internal static readonly Singleton79 Instance;
	}

	internal sealed class Singleton80
	{
		protected internal static readonly Singleton80 Instance;
	}

	internal sealed class Singleton81
	{
		protected internal static readonly Singleton81 Instance;
	}

	internal sealed class Singleton82
	{
		protected internal static readonly Singleton82 Instance;
	}

	internal sealed class Singleton83
	{
		internal static readonly Singleton83 Instance;
	}

	/// <summary>
	/// Singleton84 closes the numbered run, and every number from 01 to 84 appears exactly once.
	/// </summary>
	internal sealed class Singleton84
	{
		/// <summary>
		/// Because this field is readonly, giving it a value means adding an initializer or static
		/// constructor inside this class; outside code cannot assign it.
		/// </summary>
		internal static readonly Singleton84 Instance;
	}
}
