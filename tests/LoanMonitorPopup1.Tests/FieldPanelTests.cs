/*
 * Checks the field panel of the monitor window, where an ID box drives a value box and Save writes
 * the value back, along with clearing the changes list and the hover and click colouring of its
 * rows.
 */
using System.Drawing;
using System.Windows.Forms;
using Xunit;

namespace LoanMonitorPopup1.Tests
{
    public class FieldPanelTests
    {
        [Fact]
        public void FieldBoxShowsTheValueOrAnErrorAndSaveSetsTheField()
        {
            using (Monitor m = new Monitor())
            {
                CtrlFieldID id = Ui.Get<CtrlFieldID>(m.Window, "ctrlFieldID");
                CtrlFieldID value = Ui.Get<CtrlFieldID>(m.Window, "ctrlFieldValue");
                // An unknown ID puts an ERROR: text and a red box colour into the value box; a
                // known ID such as 4002 shows its value Smith on the normal window colour.
                id.Value = "NOPE";
                Assert.StartsWith("ERROR: ", value.Value);
                Assert.Equal(Color.FromArgb(240, 0, 0), value.BoxColor);
                id.Value = "4002";
                Assert.Equal("Smith", value.Value);
                Assert.Equal(SystemColors.Window, value.BoxColor);

                value.Value = "Jones";
                // Saving Jones into 4002 changes the loan field itself, and the row that follows
                // shows Smith as the old value.
                Ui.Get<Button>(m.Window, "btnSaveField").PerformClick();
                Assert.Equal("Jones", m.Loan.Fields["4002"].FormattedValue);
                Assert.Equal(new[] { "4002|Smith|Jones|B" }, m.Rows);
            }
        }

        [Fact]
        public void ClearAsksAndEmptiesTheListButKeepsTheCounts()
        {
            using (Monitor m = new Monitor())
            {
                m.Loan.Fields["4000"].Value = "Jane";
                Ui.Pump(500);
                Button clear = Ui.Get<Button>(m.Window, "btnClear");
                // Answering No keeps the row; answering Yes empties the list, yet the fields link
                // still reads 1 fields.
                Assert.Equal(new[] { "Clear list?" }, Ui.WithDialogs(clear.PerformClick, Ui.No));
                Assert.Single(m.Rows);
                Ui.WithDialogs(clear.PerformClick, Ui.Yes);
                Assert.Empty(m.Rows);
                Assert.Equal("1 fields", m.Link("linkFields"));
            }
        }

        [Fact]
        public void HoverShowsFieldFormatAndDescriptionAndAClickMarksTheRow()
        {
            using (Monitor m = new Monitor())
            {
                m.Loan.Fields["4000"].Value = "Jane";
                // Commit adds rows that are not fields, so Items[1] is a second row to hover that
                // has no field description.
                m.Loan.Commit();
                ListViewItem field = m.Window.lvChanges.Items[0];
                Label descr = Ui.Get<Label>(m.Window, "lblFieldDescr");
                Ui.Call(m.Window, "lvChangesMouseHover", null, new ListViewItemMouseHoverEventArgs(field));
                Assert.Equal("STRING - Borrower First Name", descr.Text);
                Assert.Equal(Color.FromArgb(255, 240, 100), field.BackColor);
                Ui.Call(m.Window, "lvChangesMouseHover", null, new ListViewItemMouseHoverEventArgs(m.Window.lvChanges.Items[1]));
                Assert.Equal("", descr.Text);
                Assert.Equal(Color.FromArgb(210, 255, 230), field.BackColor);

                field.Selected = true;
                Ui.Call(m.Window, "lvChanges_Click", null, null);
                Assert.Equal(Color.FromArgb(255, 220, 210), field.BackColor);
                // The click colours the selected row, but its second column keeps the green it had
                // before.
                Assert.Equal(Color.FromArgb(210, 255, 230), field.SubItems[1].BackColor);
                Ui.Call(m.Window, "lvChanges_MouseLeave", null, null);
                Assert.False(descr.Visible);
            }
        }
    }
}
