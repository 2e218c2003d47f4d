/*
 * Checks the loan monitor window end to end. It must open titled for the loan at the bottom right
 * of the main window's screen, write each change row to the log file only while that file exists,
 * and move with the main window. When the loan closes it must close and remove every handler it
 * added. Each test pumps messages after acting, because the window and the log react through the
 * message loop.
 */
using System;
using System.Drawing;
using System.IO;
using System.Runtime.Serialization;
using System.Windows.Forms;
using EllieMae.Encompass.Automation;
using EllieMae.Encompass.BusinessObjects.Loans;
using Xunit;

namespace LoanMonitorPopup1.Tests
{
    public class MonitorWindowTests
    {
        [Fact]
        public void OpensForTheLoanAtTheBottomRightOfTheMainWindowsScreen()
        {
            File.WriteAllText(Ui.LogFile, "");
            Panel work;
            using (Form main = Ui.NewMainWindow(out work))
            {
                Loan loan = Ui.NewLoan(Ui.NewSession());
                EncompassApplication.OpenLoan(loan);
                FrmMainMonitor w = new FrmMainMonitor(loan);
                Rectangle placed = Rectangle.Empty;
                // The bounds are captured in Load, so the size and place the window picks as it
                // opens are what get checked, not where it may move later.
                w.Load += delegate { placed = w.Bounds; };
                w.Show(main);
                Ui.Pump(400);
                Rectangle area = System.Windows.Forms.Screen.FromControl(main).WorkingArea;
                Assert.Equal("LoanMon - L100 - Smith", w.Text);
                // The width is 85% of the working area, truncated: a 1920-pixel-wide area gives
                // 1632.
                Assert.Equal((int)(0.85 * area.Width), placed.Width);
                Assert.Equal(new Point(area.Right - placed.Width, area.Bottom - placed.Height), placed.Location);
                Assert.Contains("\tLoan Opened: L100 John Smith", File.ReadAllText(Ui.LogFile));
                w.Close();
            }
        }

        [Fact]
        public void LogFileGetsEveryRowWhileItExists()
        {
            using (Monitor m = new Monitor())
            {
                m.Loan.Fields["4000"].Value = "Jane";
                m.Loan.Commit();
                Ui.Pump(400);
                string[] lines = File.ReadAllLines(Ui.LogFile);
                // Each log line starts with a 23-character timestamp, a tab at index 23, a number
                // and a tab. Searching for a tab from index 24 finds the one after the number, so
                // only the remaining columns are compared.
                Assert.Equal(new[] { "Loan Opened: L100 John Smith", "4000\tJohn\tJane", "  Before Commit\t\t", "  Loan Saved\t\t" },
                    Array.ConvertAll(lines, l => l.Substring(l.IndexOf('\t', 24) + 1)));
                Assert.Matches(@"^\d{4}-\d\d-\d\d \d\d:\d\d:\d\d\.\d{3}\t\d+\t", lines[0]);
            }
            using (Monitor m = new Monitor(logFile: false))
            {
                m.Loan.Fields["4000"].Value = "Jane";
                Ui.Pump(400);
                // With the log file deleted, a field change must not create it again.
                Assert.False(File.Exists(Ui.LogFile));
            }
        }

        [Fact]
        public void FollowsTheMainWindowWhenItMoves()
        {
            using (Monitor m = new Monitor())
            {
                Misc.SetWindowPos(m.Window.Handle, IntPtr.Zero, 300, 200, 0, 0, Misc.SWP_NOSIZE);
                // frame is how far the X that Misc.GetPosX reports lies from the 300 passed to
                // SetWindowPos.
                int frame = Misc.GetPosX(m.Window.Handle) - 300;
                m.Main.Location = new Point(m.Main.Left + 40, m.Main.Top);
                Ui.Pump(200);
                Assert.Equal(frame, Misc.GetPosX(m.Window.Handle));
            }
        }

        [Fact]
        public void LoanClosedClosesTheWindowAndRemovesEveryHandler()
        {
            File.WriteAllText(Ui.LogFile, "");
            Panel work;
            using (Form main = Ui.NewMainWindow(out work))
            {
                Loan loan = Ui.NewLoan(Ui.NewSession());
                // The object is made without running any constructor, so only the two handlers
                // invoked below act on the loan.
                LoanMonitor s = (LoanMonitor)FormatterServices.GetUninitializedObject(typeof(LoanMonitor));
                EncompassApplication.OpenLoan(loan);
                Ui.Call(s, "OnLoanOpened", null, EventArgs.Empty);
                Ui.Pump();
                Assert.Equal(1, Ui.MonitorWindows());
                Ui.Call(s, "OnLoanClosing", null, EventArgs.Empty);
                Ui.Pump(400);
                Assert.Equal(0, Ui.MonitorWindows());
                // Event backing fields are read by reflection, and null means every subscriber was
                // removed.
                foreach (string name in new[] { "FieldChange", "LogEntryAdded", "LogEntryChange", "LogEntryRemoved", "BeforeMilestoneCompleted", "MilestoneCompleted", "BeforeCommit", "Committed" })
                    Assert.Null(Ui.Get<Delegate>(loan, name));
                Assert.Null(Ui.Get<Delegate>(loan.Session.LoanMonitor, "LoanMonitorEvent"));
                Assert.EndsWith("\tLoan Closed L100\r\n", File.ReadAllText(Ui.LogFile));
            }
        }
    }
}
