/*
 * Finds and drives controls in another window through UI Automation. FindByPath walks a path from
 * a root element, and the other helpers act on what it finds. FindControlByPath turns the found
 * element into a WinForms Control through its native handle. PerformValidation and CommitSelection
 * then use reflection to call non-public members on such controls.
 */
using System;
using System.Diagnostics;
using System.Windows.Automation;
using System.Windows.Forms;
using System.Reflection;

namespace LoanMonitorPopup
{
	class AutomationHelper
	{
		[DebuggerNonUserCode]
		[DebuggerHidden]
		public static AutomationElement FindByPath(AutomationElement root, string path)
		{
			if (root == null) return null;
			// A segment in square brackets matches the Name property and any other segment matches
			// the AutomationId, ignoring case and searching direct children only. For example,
			// "panel1/[Amount]" finds child panel1, then its child named Amount. Empty segments
			// are dropped, so an empty path returns root itself.
			string[] parts = path.Split(new string[] { "\\", "/" }, StringSplitOptions.RemoveEmptyEntries);
			AutomationElement current = root;
			foreach (string part in parts)
			{
				if (part.StartsWith("[") && part.EndsWith("]"))
				{
					string name = part.Substring(1, part.Length - 2);
					current = current.FindFirst(TreeScope.Children, new PropertyCondition(AutomationElement.NameProperty, name, PropertyConditionFlags.IgnoreCase));
				}
				else
				{
					current = current.FindFirst(TreeScope.Children, new PropertyCondition(AutomationElement.AutomationIdProperty, part, PropertyConditionFlags.IgnoreCase));
				}
				// A missing segment stops the walk at once with null.
				if (current == null)
				{
					return null;
				}
			}
			return current;
		}
		[DebuggerNonUserCode]
		[DebuggerHidden]
		public static Control FindControlByPath(AutomationElement root, string path)
		{
			if (root == null) return null;
			AutomationElement element = AutomationHelper.FindByPath(root, path);
			if (element == null) return null;
			// Control.FromHandle gives null when the handle does not belong to a WinForms control
			// in this process.
			return Control.FromHandle(new IntPtr(element.Current.NativeWindowHandle));
		}
		public static void SetValue(AutomationElement element, string value)
		{
			(element.GetCurrentPattern(ValuePattern.Pattern) as ValuePattern).SetValue(value);
		}
		public static void Invoke(AutomationElement element)
		{
			(element.GetCurrentPattern(InvokePattern.Pattern) as InvokePattern).Invoke();
		}
		public static void PerformValidation(Control control)
		{
			Type type = control.GetType();
			type.InvokeMember("PerformControlValidation", BindingFlags.Instance | BindingFlags.InvokeMethod | BindingFlags.NonPublic, null, control, new object[] { true });
		}
		public static void CommitSelection(ComboBox comboBox)
		{
			Type type = comboBox.GetType();
			object result = type.InvokeMember("OnSelectionChangeCommitted", BindingFlags.Instance | BindingFlags.InvokeMethod | BindingFlags.NonPublic, null, comboBox, new object[1]);
		}
		public static void CloseWindow(IntPtr handle)
		{
			AutomationElement element = AutomationElement.FromHandle(handle);
			object pattern = null;
			// A window without a WindowPattern is left open and no error is raised.
			if (element.TryGetCurrentPattern(WindowPattern.Pattern, out pattern))
			{
				WindowPattern windowPattern = (WindowPattern)pattern;
				windowPattern.Close();
			}
		}
	}
}
