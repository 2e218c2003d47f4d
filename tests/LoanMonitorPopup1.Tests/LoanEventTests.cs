/*
 * Raises loan events on a monitored loan (field changes, log entries, milestones, saves, locks,
 * folder moves, form loads and work-area controls) and checks the rows, colours, counts and title
 * the monitor window shows. Field rows read as ID, old value, new value and form code; event rows
 * begin with two spaces.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using EllieMae.Encompass.Automation;
using EllieMae.Encompass.BusinessObjects.Loans;
using EllieMae.Encompass.BusinessObjects.Loans.Logging;
using Xunit;

namespace LoanMonitorPopup1.Tests
{
    public class LoanEventTests
    {
        [Fact]
        public void FieldChangeAddsARowWithItsFormCodeAndCountsTheField()
        {
            using (Monitor m = new Monitor())
            {
                m.Loan.Fields["4000"].Value = "Jane";
                // The fields link is checked only after the pause that follows the change.
                Assert.Equal(new[] { "4000|John|Jane|B" }, m.Rows);
                Ui.Pump(500);
                Assert.Equal("1 fields", m.Link("linkFields"));
            }
        }

        [Fact]
        public void FieldRowsFollowTheColourRules()
        {
            using (Monitor m = new Monitor())
            {
                // Each of these five fields gets its own colour and form code, which the row list
                // below pairs up; CALCREQUIRED has an empty code.
                m.Loan.Fields["36"].Value = "J";
                Assert.Equal(Color.FromArgb(220, 240, 255), m.LastBackColor);
                m.Loan.Fields["URLA.X1"].Value = "US";
                Assert.Equal(Color.FromArgb(200, 230, 255), m.LastBackColor);
                m.Loan.Fields["4000"].Value = "Jane";
                Assert.Equal(Color.FromArgb(210, 255, 230), m.LastBackColor);
                m.Loan.Fields["1172"].Value = "FHA";
                Assert.Equal(Color.FromArgb(255, 245, 235), m.LastBackColor);
                m.Loan.Fields["CALCREQUIRED"].Value = "Y";
                Assert.Equal(Color.FromArgb(255, 160, 210), m.LastBackColor);
                Assert.Equal(new[] { "36||J|O", "URLA.X1||US|N", "4000|John|Jane|B", "1172||FHA|u", "CALCREQUIRED||Y|" }, m.Rows);

                // Fields on no list: yellow after a pause, then grey on every other row.
                Ui.Pump(400);
                m.Loan.Fields["1401"].Value = "30 yr";
                m.Loan.Fields["364"].Value = "L200";
                // Items[5] is the 1401 row, the first one after the five above.
                Assert.Equal(Color.FromArgb(255, 255, 220), m.Window.lvChanges.Items[5].BackColor);
                Assert.Equal(Color.FromArgb(245, 245, 245), m.LastBackColor);
            }
        }

        [Fact]
        public void TitleFollowsLoanNameAndLastNameAndLongValuesAreCut()
        {
            using (Monitor m = new Monitor())
            {
                m.Loan.Fields["364"].Value = "L200";
                m.Loan.Fields["4002"].Value = new string('x', 150);
                // Field 364 gives the loan name and 4002 the last name; the title keeps all 150
                // characters, while the row's new value is cut to 100.
                Assert.Equal("LoanMon - L200 - " + new string('x', 150), m.Window.Text);
                Assert.Equal("4002|Smith|" + new string('x', 100) + "|B", m.LastRow);
            }
        }

        [Fact]
        public void LogEntriesAddRowsAndCountDocumentsAndConditions()
        {
            using (Monitor m = new Monitor())
            {
                TrackedDocument doc = new TrackedDocument { ID = "D1", Title = "Appraisal", Description = "Full appraisal" };
                m.Loan.AddLogEntry(doc);
                m.Loan.ChangeLogEntry(doc);
                m.Loan.RemoveLogEntry(new UnderwritingCondition { ID = "C1", Title = "Paystubs", Description = "Two months" });
                // Adding and then changing the same document gives two rows but counts one
                // document; a removed underwriting condition counts as one condition.
                Assert.Equal(new[] { "  Added|TrackedDocument|Appraisal|", "  Changed|TrackedDocument|Appraisal|", "  Removed|UnderwritingCondition|Paystubs|" }, m.Rows);
                Assert.Equal("1 docs", m.Link("linkDocs"));
                Assert.Equal("1 conds", m.Link("linkConds"));
            }
        }

        [Fact]
        public void LogEntriesAreDescribedShortlyByType()
        {
            using (Monitor m = new Monitor())
            {
                DateTime date = new DateTime(2026, 3, 4, 5, 6, 0);
                m.Loan.AddLogEntry(new Conversation { HeldWith = "Bank ", Comments = new string('c', 120) + " " });
                m.Loan.AddLogEntry(new MilestoneEvent { MilestoneName = "Processing", Completed = true });
                m.Loan.AddLogEntry(new MilestoneTask { Name = "Order", Description = "appraisal" });
                m.Loan.AddLogEntry(new Disclosure { Date = date, Sent = date, Received = null });
                m.Loan.AddLogEntry(new LockRequest { DateModifiedTOLocal = date, NewLockExpirationDateTime = "soon" });
                // A conversation shows HeldWith, a space and Comments, cut to 100 characters; a
                // milestone shows its name and Completed; a task its name and description; a
                // disclosure its date, its sent date and not rcvd for a null Received; a lock its
                // modified date and not exp for an expiration given as a string.
                Assert.Equal(new[] {
                    "  Added|Conversation|" + ("Bank  " + new string('c', 120)).Substring(0, 100) + "|",
                    "  Added|Milestone|Processing=True|",
                    "  Added|MilestoneTask|Order appraisal|",
                    "  Added|Disclosure|03/04/26 05:06 sent 03/04/26 not rcvd|",
                    "  Added|LockRequest|03/04/26 05:06 not exp|" }, m.Rows);
                // None of these entries counts as a document.
                Assert.Equal("0 docs", m.Link("linkDocs"));
            }
        }

        [Fact]
        public void MilestonesAndSavingAddRowsAndTheRowAfterASaveIsThinPink()
        {
            using (Monitor m = new Monitor())
            {
                m.Loan.CompleteMilestone(new MilestoneEvent { MilestoneName = "Processing" });
                m.Loan.Commit();
                m.Loan.Fields["1109"].Value = "1000";
                // Completing a milestone gives one row before, with Completed still False, and one
                // after; a commit gives Before Commit and Loan Saved, and the next field row then
                // takes a pale pink.
                Assert.Equal(new[] { "  Before MS|Processing|Completed=False|", "  MS Completed|Processing|Completed=True|",
                    "  Before Commit|||", "  Loan Saved|||", "1109||1000|B" }, m.Rows);
                Assert.Equal(Color.FromArgb(255, 230, 230), m.LastBackColor);
            }
        }

        [Fact]
        public void LocksAfterTheFirstListTheLockersAndOnlyThisLoanCounts()
        {
            using (Monitor m = new Monitor())
            {
                Loan other = new Loan(m.Session, "{B2}", "My Pipeline");
                m.Loan.Lock("ada");
                m.Loan.Lock("bob");
                m.Loan.Unlock("bob");
                other.Lock("carl");
                other.MoveToFolder("Archive");
                m.Loan.Lock("dan");
                m.Loan.MoveToFolder("Closed");
                m.Loan.MoveToFolder("Archive");
                // The first lock adds no row, and each later lock lists the current lockers, ada
                // and bob, then ada and dan after bob's unlock; events on the other loan add
                // nothing, and moves show the old and new folder.
                Assert.Equal(new[] { "  Loan Locked||2 users: ada bob|", "  Loan Unlocked|||", "  Loan Locked||2 users: ada dan|",
                    "  Loan Moved|My Pipeline|Closed|", "  Loan Moved|Closed|Archive|" }, m.Rows);
            }
        }

        [Fact]
        public void LoanFormsAreListedExceptKnownSections()
        {
            using (Monitor m = new Monitor())
            {
                LoansScreen screen = (LoansScreen)EncompassApplication.Screens[EncompassScreen.Loans];
                screen.LoadForm("Borrower Summary");
                screen.LoadForm("VOD");
                screen.LoadForm("State-Specific Information - CA");
                screen.UnloadForm("Borrower Summary");
                // VOD and the CA state form load without a row, and unloading adds one.
                Assert.Equal(new[] { "  Form|Load|Borrower Summary|", "  Form|Unload|Borrower Summary|" }, m.Rows);
            }
        }

        /// <summary>
        /// Builds a Panel with the given Name and children, so a test can build named control trees
        /// in the work area.
        /// </summary>
        static Control Nest(string name, params Control[] children)
        {
            Control control = new Panel();
            control.Name = name;
            control.Controls.AddRange(children);
            return control;
        }

        static Control Label(string name, string text)
        {
            return new Label { Name = name, Text = text };
        }

        [Fact]
        public void WorkAreaFormsAreListedAsTheyAreAdded()
        {
            using (Monitor m = new Monitor())
            {
                Ui.Pump(800);
                m.Work.Controls.Add(Nest("TabLinksControl", Nest("groupContainer1", Label("labelTitle", "Loan Summary"))));
                m.Work.Controls.Add(Nest("MilestoneWS", Nest("topPanel", Label("label1", "Started"))));
                // A ConversationWS with no children still gives a row, titled Conversation Log.
                m.Work.Controls.Add(Nest("ConversationWS"));
                Control title = Label("titleLbl", "Funding");
                m.Work.Controls.Add(Nest("panel1", Nest("titlePanel", title)));
                // The title is changed after the Add, and the row shows VOE rather than Funding.
                title.Text = "VOE";
                Assert.Equal(new[] { "  Tab Form||Loan Summary|", "  Milestone Form||Started|", "  Tool Form||Conversation Log|", "  Tool Form||VOE|" }, m.Rows);
            }
        }
    }
}
