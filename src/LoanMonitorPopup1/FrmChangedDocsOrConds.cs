/*
 * A popup that lists tracked document or condition changes from a ChangeTracker and can export
 * them. Load copies the tracker's records into a list, sorts it by title and fills three columns:
 * Title, Details and the change summary. It then fits the columns to the list width. Later resizes
 * go through a restartable timer, so columns are refitted once the resizing stops. The window
 * title comes from the constructor, and the designer text "DYNAMIC" is replaced in Load.
 */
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
    public partial class FrmChangedDocsOrConds : Form
    {
        /// <summary>
        /// Read only in Load; a null value makes Load close the form.
        /// </summary>
        private ChangeTracker changes = null;     // object of changes
        private string title = "";
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// This constructor leaves changes null, so the form closes as soon as it loads.
        /// </summary>
        public FrmChangedDocsOrConds()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The fields are stored before InitializeComponent and are read only later, in Load.
        /// </summary>
        public FrmChangedDocsOrConds(ChangeTracker changes, string title)
        {
            this.changes = changes;      // changes
            this.title = title;

            InitializeComponent();
        }

        private void FrmChangedDocsOrConds_Load(object sender, EventArgs e)
        {
            try
            {
                Text = title;
                // Placement is done before the null check, so even a form that closes at once has
                // been positioned.
                PopupLayout.PositionPopup(this);

                if (changes == null)
                {
                    // form didn't open properly
                    Close();
                    return;
                }

                // add items 

                List<ChangeTracker.ChangeRecord> list = new List<ChangeTracker.ChangeRecord>();

                // Each record is read through its key, so every key in records yields exactly one
                // row.
                foreach (string key in changes.records.Keys)
                {
                    ChangeTracker.ChangeRecord change = changes.records[key];
                    list.Add(change);
                }

                // Items come from a keyed collection whose order is not relied on; sorting fixes
                // the row order.
                list.Sort(ChangeTracker.ChangeRecord.CompareByTitle);

                // The keeper is created before the list is cleared and disposed in the finally
                // block, so its disposal runs even if filling the list throws.
                ListViewSelectionKeeper updater = new ListViewSelectionKeeper(this.lvChanges);

                try
                {
                    lvChanges.Items.Clear();

                    foreach (ChangeTracker.ChangeRecord change in list)
                    {
                        // The cell order Title, Details, change summary matches the column headers
                        // Title, Description, Changes.
                        ListViewItem item = new ListViewItem(new string[] { change.Title, change.Details, change.DescribeChanges() });

                        int intNewIndex = lvChanges.Items.Count;
                        // Tag holds the row's insertion position as text, taken before Add, so the
                        // first row is "0".
                        item.Tag = intNewIndex.ToString();
                        // Gets the same pre-Add index that goes into Tag.
                        Misc.setOddListViewColor(item, lvChanges.Items.Count);

                        lvChanges.Items.Add(item);
                    }
                }
                finally { updater.Dispose(); }

                // Fits the columns to the current list width once the rows are in, without waiting
                // for a Resize event.
                ResizeColumns();

                // An empty tracker leaves Export disabled, so an empty sheet is never exported.
                btnExport.Enabled = (lvChanges.Items.Count > 0);
            }
            catch (Exception ex)
            {
                // Any failure during loading is shown in an alert, and the form stays open with
                // whatever rows were added.
                Misc.showErrorAlert("Error: " + ex.Message);
            }
        }

        /// <summary>
        /// Restarting the timer delays resizing until resize events stop for one interval, so
        /// dragging does not reflow columns on each step.
        /// </summary>
        private void lvChanges_Resize(object sender, EventArgs e)
        {
            tmrResize.Enabled = false;
            tmrResize.Enabled = true;
        }

        private void tmrResize_Tick(object sender, EventArgs e)
        {
            // Turning the timer off makes each restart fire only once.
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

            int totalWidth = colTitle.Width + colDescription.Width + colChanges.Width;
            int listWidth = lvChanges.Size.Width;   // width for listview
            // Changes keeps its width and is removed from both totals; Title is scaled and
            // Description takes the rest. Example: list 788, columns 300+300+140=740 gives ratio
            // 648/600, Title 324 and Description 324.
            if (totalWidth != listWidth)
            {
                // BeginUpdate and EndUpdate enclose the width changes, so the list repaints once.
                // Both calls sit inside the same branch, so they always pair.
                lvChanges.BeginUpdate();
                totalWidth -= colChanges.Width;
                listWidth -= colChanges.Width;

                // Floor on the divisor, so zero or near-zero column widths cannot blow up the
                // ratio.
                if (totalWidth < 10) totalWidth = 10;  // prevent divide by zero

                double ratio = (1.0 * listWidth) / totalWidth;
                int w = (int)(ratio * colTitle.Width);
                // Keeps Title visible when the list becomes very narrow.
                if (w < 20) w = 20;
                colTitle.Width = w;

                // Description absorbs the rounding loss left by the int cast on Title.
                colDescription.Width = Math.Max(20, listWidth - colTitle.Width);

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
            // The array holds one entry per list column, in column order.
            ListViewExporter.ExportListView(lvChanges, new int[] { 40, 50, 25 });
        }

        /// <summary>
        /// components owns tmrResize, so disposing it also disposes the timer.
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
        /// The timer is created in the components container with its default interval. The Resize
        /// and Tick handlers are wired here, so the debounce in lvChanges_Resize depends on both.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmChangedDocsOrConds));

            this.btnClose = new System.Windows.Forms.Button();
            this.btnExport = new System.Windows.Forms.Button();
            this.lvChanges = new System.Windows.Forms.ListView();
            this.colTitle = new System.Windows.Forms.ColumnHeader();
            this.colDescription = new System.Windows.Forms.ColumnHeader();
            this.colChanges = new System.Windows.Forms.ColumnHeader();
            this.tmrResize = new System.Windows.Forms.Timer(components); // for pause between resizes

            this.SuspendLayout();

            this.btnClose.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.btnClose.Location = new System.Drawing.Point(698, 538);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(92, 26);
            this.btnClose.TabIndex = 2;
            this.btnClose.Text = "Close";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);

            this.btnExport.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.btnExport.Image = ((System.Drawing.Image)(resources.GetObject("btnExport.Image")));
            this.btnExport.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnExport.Location = new System.Drawing.Point(600, 538);
            this.btnExport.Name = "btnExport";
            this.btnExport.Padding = new System.Windows.Forms.Padding(2, 0, 0, 0);
            this.btnExport.Size = new System.Drawing.Size(92, 26);
            this.btnExport.TabIndex = 1;
            this.btnExport.Text = "   Export";
            this.btnExport.UseVisualStyleBackColor = true;
            this.btnExport.Click += new System.EventHandler(this.btnExport_Click);

            this.lvChanges.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            
            this.lvChanges.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colTitle,
            this.colDescription,
            this.colChanges});
            this.lvChanges.FullRowSelect = true;
            this.lvChanges.GridLines = true;
            this.lvChanges.Location = new System.Drawing.Point(2, 2);
            this.lvChanges.Name = "lvChanges";
            this.lvChanges.Size = new System.Drawing.Size(788, 533);
            this.lvChanges.TabIndex = 0;
            this.lvChanges.UseCompatibleStateImageBehavior = false;
            this.lvChanges.View = System.Windows.Forms.View.Details;
            this.lvChanges.Resize += new System.EventHandler(this.lvChanges_Resize);

            this.colTitle.Text = "Title";
            this.colTitle.Width = 300;

            this.colDescription.Text = "Description";
            this.colDescription.Width = 300;

            this.colChanges.Text = "Changes";
            this.colChanges.Width = 140;

            this.tmrResize.Tick += new System.EventHandler(this.tmrResize_Tick);

            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(792, 566);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.btnExport);
            this.Controls.Add(this.lvChanges);
            this.Font = new System.Drawing.Font("Arial", 8.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.Name = "FrmChangedDocsOrConds";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "DYNAMIC";
            this.Load += new System.EventHandler(this.FrmChangedDocsOrConds_Load);

            this.ResumeLayout(false);
        }
    }
}
