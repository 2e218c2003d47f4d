/*
 * A popup that lists the loan fields recorded by a ValueTracker, with their initial and current
 * values and a BP Diff flag. LoadFields rebuilds the whole list. It runs from Load and again
 * whenever the Show All box changes. Unless the box is checked, it filters out fields whose value
 * came back to its start. It sorts by field name and looks up each description through the loan's
 * session. The column fit follows the same timer-debounced scheme as the changed-documents popup,
 * with BP Diff held at a fixed width.
 */
using EllieMae.Encompass.BusinessObjects;
using EllieMae.Encompass.BusinessObjects.DataObjects;
using EllieMae.Encompass.BusinessObjects.Loans;
using EllieMae.Encompass.Client;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using ExcelExport;
using LoanMonitorPopup;

namespace LoanMonitorPopup1
{
    public partial class FrmChangedFields : Form
    {
        /// <summary>
        /// Leaves changes null, so Load closes the form.
        /// </summary>
        public FrmChangedFields()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The loan is used only to look up field descriptions, and the tracker supplies the rows.
        /// </summary>
        public FrmChangedFields(EllieMae.Encompass.BusinessObjects.Loans.Loan loan, ValueTracker changes)
        {
            this.loan = loan;                      // current loan
            this.changes = changes;     // changes

            InitializeComponent();
        }

        private void FrmChangedFields_Load(object sender, EventArgs e)
        {
            try
            {
                // StartPosition is Manual, so this call alone decides where the window appears.
                PopupLayout.PositionPopup(this);
                
                if (changes == null)
                {
                    // form didn't open properly
                    Close();
                    return;
                }

                // add items 
                LoadFields();
            }
            catch (Exception ex)
            {
                Misc.showErrorAlert("Error: " + ex.Message);
            }
        }

        /// <summary>
        /// Clears and refills everything, including the total label. The checkbox handler relies on
        /// this, so toggling repeatedly leaves no stale rows.
        /// </summary>
        private void LoadFields()
        {
            // With the box cleared, fields whose initial and current values are equal are hidden;
            // checking it reloads the whole list.
            bool show = chkShowAll.Checked;

            // Sort fields

            List<ValueTracker.ValueEntry> list = new List<ValueTracker.ValueEntry>();

            foreach (string key in changes.Entries.Keys)
            {
                // add to list ?

                bool add = true;
                ValueTracker.ValueEntry fc = changes.Entries[key];

                if (!show)
                {
                    // A string comparison by value. Example: a field edited from "100" to "200"
                    // and back to "100" is hidden unless Show All is checked.
                    if (fc.InitialValue == fc.Value)
                    {
                        add = false;
                    }
                }

                if (add)
                {
                    list.Add(fc);
                }
            }

            // Sorting happens after filtering, so only the kept entries are ordered.
            list.Sort(ValueTracker.ValueEntry.CompareByFieldName);

            // Disposed in finally, as in the changed-documents popup, so a failed fill still
            // releases it.
            ListViewSelectionKeeper updater = new ListViewSelectionKeeper(this.lvChanges);
            try
            {
                lvChanges.Items.Clear();
                foreach (ValueTracker.ValueEntry item in list)
                {
                    string str = "";
                    // A modified entry shows "Y". Any other entry leaves the BP Diff cell blank.
                    if (item.WasModified == true) str = "Y";

                    // get FieldDescriptor

                    string strDescription = "";
                    try
                    {
                        // Field IDs with no descriptor, or lookups that fail, leave the
                        // description blank rather than stopping the load.
                        FieldDescriptor fd = loan.Session.Loans.FieldDescriptors[item.FieldName];
                        strDescription = fd.Description;
                    }
                    catch { }

                    // Column order must match the header order: ID, description, initial value,
                    // current value, and the BP Diff flag shown as Y.
                    ListViewItem lstItem = new ListViewItem(new string[] { item.FieldName, strDescription, item.InitialValue, item.Value, str });

                    int intNewIndex = lvChanges.Items.Count;
                    // The Tag is the row's zero-based position as text, taken before Add.
                    lstItem.Tag = intNewIndex.ToString();
                    Misc.setOddListViewColor(lstItem, lvChanges.Items.Count);

                    lvChanges.Items.Add(lstItem);
                }
            }
            finally { updater.Dispose(); }

            // Runs after every reload, because toggling the checkbox does not change the list size
            // and so raises no Resize.
            ResizeColumns();

            // Export is enabled only when the filter left at least one row.
            btnExport.Enabled = (lvChanges.Items.Count > 0);
            // Counts only rows shown after filtering, with thousands separators, as in 1,234
            // fields total.
            lblTotal.Text = lvChanges.Items.Count.ToString("#,0") + " fields total";
        }

        /// <summary>
        /// Restarting the timer delays resizing until resize events stop for one interval, so
        /// dragging does not reflow columns on each step.
        /// </summary>
        private void lvChanges_Resize(object sender, EventArgs e)
        {
            // Disabling and re-enabling restarts the interval, so only the last of a burst of
            // resizes reaches the Tick handler.
            tmrResize.Enabled = false;
            tmrResize.Enabled = true;
        }

        private void tmrResize_Tick(object sender, EventArgs e)
        {
            // Stops the timer first, so one pause gives exactly one resize.
            tmrResize.Enabled = false;  // turn off
            ResizeColumns();
        }

        private void ResizeColumns()
        {
            // A minimized window reports a tiny list width, which would squash every column to its
            // 20 pixel minimum.
            if (WindowState == FormWindowState.Minimized)
            {
                return;
            }

            int totalWidth = colFieldId.Width + colDescription.Width + colInitialValue.Width + colCurrentValue.Width + colBpDiff.Width;
            int listWidth = lvChanges.Size.Width;   // width for listview
            // BP Diff keeps its width and is removed from both totals before scaling. ID, Initial
            // and Current scale by the same ratio, and Description takes what is left.
            if (totalWidth != listWidth)
            {
                lvChanges.BeginUpdate();
                // BP Diff sets no width in the designer, so its default width is what is held
                // fixed here.
                totalWidth -= colBpDiff.Width;
                listWidth -= colBpDiff.Width;

                // Floor on the divisor, so zero or near-zero column widths cannot blow up the
                // ratio.
                if (totalWidth < 10) totalWidth = 10;  // prevent divide by zero

                // Example: list 788 with BP Diff at 60 gives totals 690 and 728, a ratio of about
                // 1.055, and 158 pixels each for ID, Initial and Current. Description gets 728 -
                // 474 = 254.
                double ratio = (1.0 * listWidth) / totalWidth;
                int w = (int)(ratio * colFieldId.Width);
                // Each column keeps at least 20 pixels, Description too, so in a very narrow list
                // the columns can run past its width.
                if (w < 20) w = 20;
                colFieldId.Width = w;

                w = (int)(ratio * colInitialValue.Width);
                if (w < 20) w = 20;
                colInitialValue.Width = w;

                w = (int)(ratio * colCurrentValue.Width);
                if (w < 20) w = 20;
                colCurrentValue.Width = w;

                // Description is set last, from the already rounded widths, so the scaled columns
                // plus Description fill the space left beside BP Diff.
                colDescription.Width = Math.Max(20, listWidth - colFieldId.Width - colInitialValue.Width - colCurrentValue.Width);

                lvChanges.EndUpdate();
            }
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            Close();
        }

        // Export the list to Excel
        private void btnExport_Click(object sender, EventArgs e)
        {
            // Five entries, one for each of the five list columns in order.
            ListViewExporter.ExportListView(lvChanges, new int[] { 20, 40, 30, 30, 8 });
        }

        /// <summary>
        /// Reloads from the tracker rather than filtering the existing rows, so hidden entries come
        /// back when the box is checked.
        /// </summary>
        private void chkShowAll_CheckedChanged(object sender, EventArgs e)
        {
            LoadFields();
        }

        /// <summary>
        /// Disposing components also disposes tmrResize, which was created in that container.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// lblTotal's designer text is only a placeholder, which LoadFields overwrites. chkShowAll
        /// starts unchecked, so the first load hides fields whose values are unchanged.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmChangedFields));

            this.lvChanges = new System.Windows.Forms.ListView();
            this.colFieldId = new System.Windows.Forms.ColumnHeader();
            this.colDescription = new System.Windows.Forms.ColumnHeader();
            this.colInitialValue = new System.Windows.Forms.ColumnHeader();
            this.colCurrentValue = new System.Windows.Forms.ColumnHeader();
            this.colBpDiff = new System.Windows.Forms.ColumnHeader();
            this.btnExport = new System.Windows.Forms.Button();
            this.btnClose = new System.Windows.Forms.Button();
            this.tmrResize = new System.Windows.Forms.Timer(components); // for pause between resizes
            this.chkShowAll = new System.Windows.Forms.CheckBox();
            this.lblTotal = new System.Windows.Forms.Label();

            this.SuspendLayout();

            this.lvChanges.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.lvChanges.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colFieldId,
            this.colDescription,
            this.colInitialValue,
            this.colCurrentValue,
            this.colBpDiff});
            this.lvChanges.FullRowSelect = true;
            this.lvChanges.GridLines = true;
            this.lvChanges.Location = new System.Drawing.Point(2, 2);
            this.lvChanges.Name = "lvChanges";
            this.lvChanges.Size = new System.Drawing.Size(788, 533);
            this.lvChanges.TabIndex = 0;
            this.lvChanges.UseCompatibleStateImageBehavior = false;
            this.lvChanges.View = System.Windows.Forms.View.Details;
            this.lvChanges.Resize += new System.EventHandler(this.lvChanges_Resize);

            this.colFieldId.Text = "Field ID";
            this.colFieldId.Width = 150;
            this.colDescription.Text = "Description";
            this.colDescription.Width = 240;
            this.colInitialValue.Text = "Initial Value";
            this.colInitialValue.Width = 150;
            this.colCurrentValue.Text = "Current Value";
            this.colCurrentValue.Width = 150;
            this.colBpDiff.Text = "BP Diff";
            this.colBpDiff.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;

            this.btnExport.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.btnExport.Image = ((System.Drawing.Image)(resources.GetObject("btnExport.Image")));
            this.btnExport.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnExport.Location = new System.Drawing.Point(600, 538);
            this.btnExport.Name = "btnExport";
            this.btnExport.Padding = new System.Windows.Forms.Padding(2, 0, 0, 0);
            this.btnExport.Size = new System.Drawing.Size(92, 26);
            this.btnExport.TabIndex = 3;
            this.btnExport.Text = "   Export";
            this.btnExport.UseVisualStyleBackColor = true;
            this.btnExport.Click += new System.EventHandler(this.btnExport_Click);

            this.btnClose.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.btnClose.Location = new System.Drawing.Point(698, 538);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(92, 26);
            this.btnClose.TabIndex = 4;
            this.btnClose.Text = "Close";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            
            this.tmrResize.Tick += new System.EventHandler(this.tmrResize_Tick);
            
            this.chkShowAll.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.chkShowAll.AutoSize = true;
            this.chkShowAll.Location = new System.Drawing.Point(3, 542);
            this.chkShowAll.Name = "chkShowAll";
            this.chkShowAll.Size = new System.Drawing.Size(337, 19);
            this.chkShowAll.TabIndex = 1;
            this.chkShowAll.Text = "Show all fields that changed even if Initial = Current Value";
            this.chkShowAll.UseVisualStyleBackColor = true;
            this.chkShowAll.CheckedChanged += new System.EventHandler(this.chkShowAll_CheckedChanged);

            this.lblTotal.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.lblTotal.Location = new System.Drawing.Point(487, 542);
            this.lblTotal.Name = "lblTotal";
            this.lblTotal.Size = new System.Drawing.Size(105, 18);
            this.lblTotal.TabIndex = 2;
            this.lblTotal.Text = "123 fields total";
            this.lblTotal.TextAlign = System.Drawing.ContentAlignment.MiddleRight;

            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(792, 566);
            this.Controls.Add(this.lblTotal);
            this.Controls.Add(this.chkShowAll);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.btnExport);
            this.Controls.Add(this.lvChanges);
            this.Font = new System.Drawing.Font("Arial", 8.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.Name = "FrmChangedFields";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "Changed Fields";
            this.Load += new System.EventHandler(this.FrmChangedFields_Load);

            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
