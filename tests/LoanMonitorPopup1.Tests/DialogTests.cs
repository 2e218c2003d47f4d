/*
 * Opens the changed-fields and changed-documents dialogs from the monitor window and checks their
 * rows, totals and column widths, tests ValueTracker and ChangeTracker directly, and checks the
 * export button's message and the product page image.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using EllieMae.Encompass.BusinessObjects.Loans.Logging;
using ExcelExport;
using Xunit;

namespace LoanMonitorPopup1.Tests
{
    public class DialogTests
    {
        /// <summary>
        /// Field 4000 goes from its starting value John to Jane and back to John, while 36 goes
        /// from empty to J; only 36 ends away from where it started, so the default list has one
        /// row, and ticking chkShowAll adds 4000, giving 2 fields total.
        /// </summary>
        [Fact]
        public void ChangedFieldsDialogListsChangedFieldsAndShowsAllOnRequest()
        {
            using (Monitor m = new Monitor())
            {
                m.Loan.Fields["4000"].Value = "Jane";
                m.Loan.Fields["4000"].Value = "John";
                m.Loan.Fields["36"].Value = "J";
                List<string> rows = null, all = null;
                string total = null;
                // The callback reads the same ListView before and after ticking chkShowAll, then
                // closes the dialog through btnClose itself.
                Ui.WithDialogs(() => Ui.Call(m.Window, "linkFields_LinkClicked", null, null), f =>
                {
                    ListView list = Ui.Get<ListView>(f, "lvChanges");
                    rows = Ui.Rows(list);
                    Ui.Get<CheckBox>(f, "chkShowAll").Checked = true;
                    all = Ui.Rows(list);
                    total = Ui.Get<Label>(f, "lblTotal").Text;
                    Ui.Get<Button>(f, "btnClose").PerformClick();
                    return DialogResult.None;
                });
                Assert.Equal(new[] { "36|Borrower First Name (1003)||J|" }, rows);
                Assert.Equal(new[] { "36|Borrower First Name (1003)||J|", "4000|Borrower First Name|John|John|" }, all);
                Assert.Equal("2 fields total", total);
            }
        }

        [Fact]
        public void ValueTrackerFlagsAPriorValueThatDiffersFromTheLastOne()
        {
            // RecordValue takes the field ID, the prior value and the new value. The second call's
            // prior Jane matches the last new value, so nothing is flagged; the third call's prior
            // Mary differs from Jo, so WasModified turns true, while InitialValue keeps the first
            // prior John and Value takes the latest Ann.
            ValueTracker tracker = new ValueTracker();
            tracker.RecordValue("4000", "John", "Jane");
            tracker.RecordValue("4000", "Jane", "Jo");
            Assert.False(tracker.Entries["4000"].WasModified);
            tracker.RecordValue("4000", "Mary", "Ann");
            Assert.True(tracker.Entries["4000"].WasModified);
            Assert.Equal("John", tracker.Entries["4000"].InitialValue);
            Assert.Equal("Ann", tracker.Entries["4000"].Value);
        }

        [Fact]
        public void ChangedDocumentsDialogListsEachDocumentWithItsChanges()
        {
            using (Monitor m = new Monitor())
            {
                // The document is added and then changed, so it gives one row whose last column
                // lists both changes; the preliminary condition added after it must not appear in
                // this dialog.
                TrackedDocument doc = new TrackedDocument { ID = "D1", Title = "Appraisal", Description = "Full appraisal" };
                m.Loan.AddLogEntry(doc);
                m.Loan.ChangeLogEntry(doc);
                m.Loan.AddLogEntry(new PreliminaryCondition { ID = "C1", Title = "Paystubs", Description = "Two months" });
                string title = null;
                List<string> rows = null;
                int titleWidth = 0, descriptionWidth = 0;
                Ui.WithDialogs(() => Ui.Call(m.Window, "linkDocs_LinkClicked", null, null), f =>
                {
                    title = f.Text;
                    rows = Ui.Rows(Ui.Get<ListView>(f, "lvChanges"));
                    // A resize keeps Changes and shares the rest between Title and Description as before.
                    ColumnHeader titleColumn = Ui.Get<ColumnHeader>(f, "colTitle"), descriptionColumn = Ui.Get<ColumnHeader>(f, "colDescription");
                    // Both columns start at 200, so after ResizeColumns they may differ only by a
                    // rounding pixel, with Description one wider at most and never narrower.
                    titleColumn.Width = descriptionColumn.Width = 200;
                    Ui.Call(f, "ResizeColumns");
                    titleWidth = titleColumn.Width;
                    descriptionWidth = descriptionColumn.Width;
                    return DialogResult.Cancel;
                });
                Assert.Equal("Changed Documents", title);
                Assert.Equal(new[] { "Appraisal|Full appraisal|Added Changed" }, rows);
                Assert.InRange(descriptionWidth - titleWidth, 0, 1);
            }
        }

        [Fact]
        public void ChangeTrackerMergesIdsAndKeepsEveryFlag()
        {
            ChangeTracker tracker = new ChangeTracker();
            // An ID with a leading space and the same ID in lower case must land on one record, so
            // matching ignores surrounding spaces and case; the record takes the later title and
            // keeps both the Added and Removed flags.
            tracker.TrackConditionChange(new PostClosingCondition { ID = " C1", Title = "Note", Description = "" }, ChangeTracker.ChangeKind.Added);
            tracker.TrackConditionChange(new PostClosingCondition { ID = "c1", Title = "Final note", Description = "Signed" }, ChangeTracker.ChangeKind.Removed);
            ChangeTracker.ChangeRecord record = Assert.Single(tracker.records.Values);
            Assert.Equal("Final note", record.Title);
            Assert.Equal("Added Removed", record.DescribeChanges());
        }

        [Fact]
        public void ExportShowsTheExportersErrorWithoutExcel()
        {
            using (Monitor m = new Monitor())
            {
                m.Loan.Fields["4000"].Value = "Jane";
                // Field 4000 is changed so there is something to export; exactly one message is
                // expected, and it must start with Error: followed by a space.
                List<string> seen = Ui.WithDialogs(Ui.Get<Button>(m.Window, "btnExcelExport").PerformClick, Ui.Ok);
                Assert.Single(seen);
                Assert.StartsWith("Error: ", seen[0]);
            }
        }

        [Fact]
        public void ProductPageShowsTheProductImage()
        {
            using (Monitor m = new Monitor())
            {
                Size size = Size.Empty;
                Ui.WithDialogs(() => Ui.Call(m.Window, "linkLoanDebugger_LinkClicked", null, null), f =>
                {
                    size = Ui.Get<PictureBox>(f, "picProducts").Image.Size;
                    return DialogResult.Cancel;
                });
                // The image loaded for the product page must be 1060 by 574 pixels.
                Assert.Equal(new Size(1060, 574), size);
            }
        }
    }
}
