/*
 * Shared test helpers. NewSession installs a session with the field descriptors loans need and
 * clears the licence key field, and NewLoan fills a loan on that session. NewMainWindow builds the
 * main window's control tree and stores it as LoanMonitor.pipelineForm, which OpenMonitor then
 * uses as owner, so these calls run in that order. Pump drives the message loop so events, timers
 * and layout take effect, and WithDialogs answers modal dialogs from timer ticks. Monitor runs
 * that whole sequence for one test and tears it down.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;
using EllieMae.Encompass.Automation;
using EllieMae.Encompass.BusinessObjects.Loans;
using EllieMae.Encompass.BusinessObjects.Users;
using EllieMae.Encompass.Client;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace LoanMonitorPopup1.Tests
{
    /// <summary>What the tests share: Encompass's part (session, loan, main window) and modal dialogs answered from a timer.</summary>
    static class Ui
    {
        /// <summary>
        /// Tests create this file empty to turn logging on and delete it to turn logging off.
        /// </summary>
        public const string LogFile = "C:\\EncompassLog\\LoanMonitor.txt";

        public static Session NewSession(bool admin = true)
        {
            // The users differ in their last constructor argument, admin or loan officer, which
            // decides whether a bad key prompts for a new one.
            User user = admin ? new User("admin", "Ada", "Admin", "ada@lender.test", "Admin") : new User("lo1", "Lou", "Officer", "lou@lender.test", "Loan Officer");
            Session session = new Session("3011234567", user, "Lender Inc");
            // Each triple is a field id, a description and a type, registered on the session
            // before any loan is made on it.
            foreach (string[] f in new[] {
                new[] { "364", "Loan Number", "STRING" }, new[] { "4000", "Borrower First Name", "STRING" },
                new[] { "4002", "Borrower Last Name", "STRING" }, new[] { "36", "Borrower First Name (1003)", "STRING" },
                new[] { "URLA.X1", "Borrower Citizenship", "STRING" }, new[] { "1172", "Loan Type", "STRING" },
                new[] { "1109", "Loan Amount", "DECIMAL_2" }, new[] { "1401", "Loan Program", "STRING" }, new[] { "CALCREQUIRED", "Calculation Required", "YN" } })
                session.Loans.FieldDescriptors.Add(f[0], f[1], f[2]);
            EncompassApplication.Session = session;
            // The field is cleared so that a value an earlier test left in this static field does
            // not carry into this session.
            LicenseManager._GetLicense1Key = null;
            return session;
        }

        public static Loan NewLoan(Session session, string guid = "{A1}")
        {
            Loan loan = new Loan(session, guid, "My Pipeline");
            loan.BorrowerPairs.Add(new BorrowerPair(new Borrower("Smith")));
            // These values give the loan number and borrower name seen in window titles and log
            // rows; field 4000 is the one tests change.
            loan.Fields["364"].Value = "L100";
            loan.Fields["4000"].Value = "John";
            loan.Fields["4002"].Value = "Smith";
            return loan;
        }

        /// <summary>A main window holding the loan work area where Encompass has it.</summary>
        public static Form NewMainWindow(out Panel workPanel)
        {
            Form main = new Form();
            main.Text = "Encompass";
            Control parent = main;
            // Each Add returns the child, which becomes the next parent, giving a single nested
            // chain down to workPanel under the loan tab.
            foreach (string name in new[] { "mainPanel", "MainScreen", "pnlMain" })
                parent = Add(parent, new Panel(), name, "");
            TabControl tabs = (TabControl)Add(parent, new TabControl(), "tabControl", "");
            parent = Add(tabs, new TabPage(), "loanTab", "Loan");
            parent = Add(parent, new Panel(), "LoanPage", "");
            parent = Add(parent, new Panel(), "rightPanel", "");
            workPanel = (Panel)Add(parent, new Panel(), "workPanel", "");
            // The form is shown and pumped so it has a handle and is laid out before it is stored
            // as the owner of monitor windows.
            main.Show();
            Pump();
            LoanMonitor.pipelineForm = main;
            return main;
        }

        static Control Add(Control parent, Control child, string name, string text)
        {
            child.Name = name;
            child.Text = text;
            parent.Controls.Add(child);
            return child;
        }

        /// <summary>Creates the monitor window for the open loan as LoanMonitor.OnLoanOpened does.</summary>
        public static FrmMainMonitor OpenMonitor(Loan loan)
        {
            // Opening the loan first makes it EncompassApplication.CurrentLoan, the loan the
            // window is built on.
            EncompassApplication.OpenLoan(loan);
            FrmMainMonitor w = new FrmMainMonitor(EncompassApplication.CurrentLoan);
            w.Show(LoanMonitor.pipelineForm);
            Pump();
            return w;
        }

        /// <summary>The rows of a list, each as its cells joined by '|'.</summary>
        public static List<string> Rows(ListView list)
        {
            List<string> rows = new List<string>();
            foreach (ListViewItem item in list.Items)
            {
                List<string> cells = new List<string>();
                foreach (ListViewItem.ListViewSubItem cell in item.SubItems)
                    cells.Add(cell.Text);
                rows.Add(string.Join("|", cells));
            }
            return rows;
        }

        public static void Pump(int milliseconds = 50)
        {
            // DoEvents runs at least once, even for zero milliseconds, with 5 ms sleeps between
            // passes until the time is up.
            DateTime end = DateTime.Now.AddMilliseconds(milliseconds);
            do
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(5);
            } while (DateTime.Now < end);
        }

        public static T Get<T>(object target, string field)
        {
            // If no instance field has the name, GetField returns null and the call throws
            // NullReferenceException; tests read event backing fields this way.
            return (T)target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(target);
        }

        public static object Call(object target, string method, params object[] args)
        {
            // Only non-public instance methods are searched, and an exception thrown inside
            // arrives wrapped in TargetInvocationException.
            return target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(target, args);
        }

        /// <summary>The text of a message box, or the title of any other dialog.</summary>
        public static string TextOf(Form dialog)
        {
            // A form with a non-public msgbox_text field is treated as a message box, and that
            // field's text is returned.
            FieldInfo text = dialog.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic);
            return text != null ? (string)text.GetValue(dialog) : dialog.Text;
        }

        /// <summary>
        /// Runs action; each modal dialog it opens goes, in order, to the next handler, which must
        /// close it (a handler's DialogResult closes a message box). Returns the dialogs' texts.
        /// </summary>
        public static List<string> WithDialogs(Action action, params Func<Form, DialogResult>[] handlers)
        {
            List<string> seen = new List<string>();
            // Forms open before the action are remembered, so only dialogs the action opens get
            // answered.
            HashSet<Form> known = new HashSet<Form>();
            foreach (Form f in Application.OpenForms)
                known.Add(f);
            int next = 0;
            // This is a Windows Forms timer, so its ticks run on the UI thread inside the modal
            // dialog's own message loop while action is blocked.
            Timer timer = new Timer();
            timer.Interval = 100;
            timer.Tick += delegate
            {
                foreach (Form f in Application.OpenForms)
                {
                    // Only visible modal forms not seen before count, and the break handles at
                    // most one of them per 100 ms tick.
                    if (known.Contains(f) || !f.Visible || !f.Modal)
                        continue;
                    known.Add(f);
                    seen.Add(TextOf(f));
                    // Handlers are used in order, and once they run out a dialog gets Cancel: with
                    // Yes, Cancel, No the first three dialogs get those and a fourth gets Cancel.
                    DialogResult result = next < handlers.Length ? handlers[next++](f) : DialogResult.Cancel;
                    // A result of None leaves closing the dialog to the handler itself.
                    if (result != DialogResult.None)
                        f.DialogResult = result;
                    break;
                }
            };
            timer.Start();
            try
            {
                action();
            }
            finally
            {
                // The timer is stopped in finally, so an action that throws does not leave it
                // answering later dialogs.
                timer.Stop();
                timer.Dispose();
            }
            return seen;
        }

        public static DialogResult Ok(Form f) { return DialogResult.OK; }
        public static DialogResult Yes(Form f) { return DialogResult.Yes; }
        public static DialogResult No(Form f) { return DialogResult.No; }
        public static DialogResult Cancel(Form f) { return DialogResult.Cancel; }

        public static int MonitorWindows()
        {
            int count = 0;
            foreach (Form f in Application.OpenForms)
                if (f is FrmMainMonitor)
                    count++;
            return count;
        }
    }

    /// <summary>A monitor window open on a loan, behind the licence check, as LoanMonitor.OnLoanOpened makes it.</summary>
    sealed class Monitor : IDisposable
    {
        public readonly Session Session;
        public readonly Loan Loan;
        public readonly Form Main;
        public readonly Panel Work;
        public readonly FrmMainMonitor Window;

        public Monitor(bool logFile = true)
        {
            // Whether the log file exists is what switches logging, so it is emptied or removed
            // before anything opens.
            if (logFile)
                System.IO.File.WriteAllText(Ui.LogFile, "");
            else
                System.IO.File.Delete(Ui.LogFile);
            Session = Ui.NewSession();
            Loan = Ui.NewLoan(Session);
            Main = Ui.NewMainWindow(out Work);
            // This needs Main first, because OpenMonitor shows the window with
            // LoanMonitor.pipelineForm as owner.
            Window = Ui.OpenMonitor(Loan);
        }

        /// <summary>
        /// Rows is rebuilt from the list on every read, and LastRow and LastBackColor throw when
        /// the list is empty.
        /// </summary>
        public List<string> Rows { get { return Ui.Rows(Window.lvChanges); } }
        public string LastRow { get { return Rows[Rows.Count - 1]; } }
        public System.Drawing.Color LastBackColor { get { return Window.lvChanges.Items[Window.lvChanges.Items.Count - 1].BackColor; } }
        public string Link(string name) { return Ui.Get<LinkLabel>(Window, name).Text; }

        public void Dispose()
        {
            // Close is skipped once the window is disposed, and the final pump lets both closes be
            // processed before the next test.
            if (!Window.IsDisposed)
                Window.Close();
            Main.Close();
            Ui.Pump();
        }
    }
}
