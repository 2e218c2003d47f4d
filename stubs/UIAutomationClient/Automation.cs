// Stand-in for UI Automation (System.Windows.Automation), which Mono lacks: the members
// LoanMonitorPopup1 calls, over the Windows Forms controls of this process. An element's
// AutomationId is its control's Name, its Name is the control's Text, its children are the
// control's Controls and its NativeWindowHandle is the control's Handle.
using System.Reflection;
using System.Windows.Forms;

namespace System.Windows.Automation
{
    /// <summary>
    /// Answers UI Automation calls from the Windows Forms controls of this process: an
    /// AutomationElement wraps one Control, a PropertyCondition compares a string read from it, and
    /// FindFirst looks only at its direct Controls.
    /// </summary>
    public enum TreeScope { Children = 2 }

    [Flags]
    public enum PropertyConditionFlags { None = 0, IgnoreCase = 1 }

    public class AutomationProperty
    {
        internal AutomationProperty(Func<Control, string> read) { Read = read; }

        internal Func<Control, string> Read { get; private set; }
    }

    public class AutomationPattern
    {
        internal AutomationPattern(Func<Control, object> create) { Create = create; }

        internal Func<Control, object> Create { get; private set; }
    }

    public abstract class Condition
    {
        internal abstract bool Matches(Control control);
    }

    public class PropertyCondition : Condition
    {
        private readonly AutomationProperty property;
        private readonly object value;
        private readonly PropertyConditionFlags flags;

        public PropertyCondition(AutomationProperty property, object value, PropertyConditionFlags flags)
        {
            this.property = property;
            this.value = value;
            this.flags = flags;
        }

        internal override bool Matches(Control control)
        {
            StringComparison comparison = (flags & PropertyConditionFlags.IgnoreCase) != 0 ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal;
            return string.Equals(property.Read(control), Convert.ToString(value), comparison);
        }
    }

    public class AutomationElement
    {
        public static readonly AutomationProperty NameProperty = new AutomationProperty(c => c.Text);
        public static readonly AutomationProperty AutomationIdProperty = new AutomationProperty(c => c.Name);

        private readonly Control control;

        private AutomationElement(Control control) { this.control = control; }

        /// <summary>The element of a window of this process; null when the handle is none of its controls.</summary>
        public static AutomationElement FromHandle(IntPtr hwnd)
        {
            Control control = Control.FromHandle(hwnd);
            return control == null ? null : new AutomationElement(control);
        }

        public AutomationElementInformation Current { get { return new AutomationElementInformation(control); } }

        /// <summary>The first child control that meets the condition.</summary>
        public AutomationElement FindFirst(TreeScope scope, Condition condition)
        {
            foreach (Control child in control.Controls)
            {
                if (condition.Matches(child))
                    return new AutomationElement(child);
            }
            return null;
        }

        public object GetCurrentPattern(AutomationPattern pattern)
        {
            object result;
            if (!TryGetCurrentPattern(pattern, out result))
                throw new InvalidOperationException("Unsupported pattern.");
            return result;
        }

        /// <summary>
        /// Every control gets a ValuePattern and an InvokePattern in this stub, so this fails only
        /// for WindowPattern on a control that is not a Form; in UI Automation it fails wherever
        /// the element does not support the pattern.
        /// </summary>
        public bool TryGetCurrentPattern(AutomationPattern pattern, out object patternObject)
        {
            patternObject = pattern.Create(control);
            return patternObject != null;
        }
    }

    public struct AutomationElementInformation
    {
        private readonly Control control;

        internal AutomationElementInformation(Control control) { this.control = control; }

        public int NativeWindowHandle { get { return control.Handle.ToInt32(); } }
    }

    /// <summary>Sets a control's text.</summary>
    public class ValuePattern
    {
        public static readonly AutomationPattern Pattern = new AutomationPattern(c => new ValuePattern(c));

        private readonly Control control;

        private ValuePattern(Control control) { this.control = control; }

        public void SetValue(string value) { control.Text = value; }
    }

    /// <summary>Clicks a control.</summary>
    public class InvokePattern
    {
        public static readonly AutomationPattern Pattern = new AutomationPattern(c => new InvokePattern(c));

        private readonly Control control;

        private InvokePattern(Control control) { this.control = control; }

        public void Invoke()
        {
            Button button = control as Button;
            if (button != null)
                button.PerformClick();
            else
                typeof(Control).GetMethod("OnClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(control, new object[] { EventArgs.Empty });
        }
    }

    /// <summary>Closes a form; other controls have no window pattern.</summary>
    public class WindowPattern
    {
        public static readonly AutomationPattern Pattern = new AutomationPattern(c => c is Form ? new WindowPattern((Form)c) : null);

        private readonly Form form;

        private WindowPattern(Form form) { this.form = form; }

        public void Close() { form.Close(); }
    }
}
