/*
 * Shows a live, colour-coded list of everything that happens to one open loan: field changes, log
 * entries added, changed or removed, milestones, saves, locks, folder moves, and form or tool
 * panels opening in the host window. FrmMainMonitor_Load subscribes to the loan, session and
 * loan-screen events and starts a timer that searches the host window for its work-area panel.
 * Every handler ends in LogItemToListView, which adds a row and picks its colours, and in Log,
 * which appends to a text file. Loan events can arrive off the UI thread, so the handlers that
 * touch the list first re-post themselves with BeginInvoke. Separate trackers count changed
 * fields, documents and conditions for the three links, and FrmMainMonitor_FormClosing removes
 * every subscription Load made.
 */
using System;
using System.Windows.Forms;
using EllieMae.Encompass.Automation;
using EllieMae.Encompass.BusinessObjects.Loans;
using EllieMae.Encompass.Client;
using EllieMae.Encompass.Collections;
using EllieMae.Encompass.BusinessObjects;
using EllieMae.Encompass.BusinessObjects.Loans.Logging;
using System.Collections.Generic;
using System.Drawing;
using ExcelExport;
using LoanMonitorPopup;

namespace LoanMonitorPopup1
{
    public partial class FrmMainMonitor : Form
    {
        #region fields

        /// <summary>
        /// The loan being watched; its events feed the list, and the field panel reads and writes
        /// its fields. The constructor that takes a loan sets it.
        /// </summary>
        EllieMae.Encompass.BusinessObjects.Loans.Loan EncLoan = null;

        /// <summary>
        /// Volatile because these flags can be set on an event thread and read on the UI thread.
        /// Each is reset by the next row LogItemToListView adds, so it colours only that one row.
        /// </summary>
        volatile bool pipelineMovedAlert = false;
        volatile bool bEncPostSave = false;

        /// <summary>
        /// Time of the last row added. LogItemToListView colours a row yellow when more than 300 ms
        /// have passed since this.
        /// </summary>
        DateTime dtLastSetTime = DateTime.MinValue;
        /// <summary>
        /// Static, so every monitor form shares one catalog and only the first form to load fills
        /// it.
        /// </summary>
        static FormFieldCatalog fieldDescr = null;
        /// <summary>
        /// Prior and new values per field. Its entry count is shown in linkFields.
        /// </summary>
        ValueTracker changedFields = new ValueTracker();
        /// <summary>
        /// Document changes and condition changes are kept apart. The counts of their records are
        /// shown in linkDocs and linkConds.
        /// </summary>
        ChangeTracker dLog_Docs = new ChangeTracker();
        ChangeTracker dLog_Conds = new ChangeTracker();

        /// <summary>
        /// Foreground window handles. tmrMoveChangeItem_Tick samples them every 500 ms, and
        /// pipelineForm_Move_Event reads the older of the two.
        /// </summary>
        IntPtr winhWnd = System.IntPtr.Zero;
        IntPtr prevHWnd = System.IntPtr.Zero;

        /// <summary>
        /// Kept so that FormClosing can remove the FormLoaded and FormUnloading handlers from the
        /// same screen object.
        /// </summary>
        LoansScreen screenLoan = null;      // Check for screen exit

        /// <summary>
        /// Found by the menu-check timer through UI Automation. currentTitlePanel is the one tool
        /// title label whose TextChanged event is hooked at any time.
        /// </summary>
        Panel pnlWorkArea = null;
        Control currentTitlePanel = null;

        /// <summary>
        /// Retry timer for finding pnlWorkArea, and the count of its attempts. Access goes through
        /// Monitor locks on this form because the timer fires on a thread-pool thread.
        /// </summary>
        System.Timers.Timer menuCheckTimer = null;
        int menuCheckCount = 0;

        /// <summary>
        /// True while a burst of field changes is under way with list painting suspended.
        /// dtDelayRestart is the earliest time a new change may restart the delay timer.
        /// </summary>
        bool loanOpening = false;
        DateTime dtDelayRestart = DateTime.MinValue;
        /// <summary>
        /// Folder the loan was last seen in. It is seeded at load and updated on every ToFolder
        /// event so that moves log "from" and "to".
        /// </summary>
        string pipelinePrevFolder = "";
        /// <summary>
        /// Suppresses logging of the first Locked event after the form opens. Any Locked or
        /// Unlocked event clears it.
        /// </summary>
        bool bFirstLock = true;

        /// <summary>
        /// Text log file writer. It is created in Load and closed in FormClosing.
        /// </summary>
        StatusData dLog = null;
        #endregion

        #region componenets
        /// <summary>
        /// Per-row data, stored in ListViewItem.Tag, so that hover and click can restore or re-mark
        /// a row's own colours. Color.Empty means the list's default colour.
        /// </summary>
        private class EncLogItem
        {
            public string fieldId = "";
            public string priorValue = "";
            public string newValue = "";
            public string fieldDescr = "";
            public Color foreColor = Color.Empty;
            public Color backColor = Color.Empty;
            /// <summary>
            /// Set once the row is clicked. Despite its name it marks a clicked row, which
            /// SetListViewItem then draws with a highlighted first cell.
            /// </summary>
            public bool mouseHover = false;
        }

        private System.ComponentModel.IContainer components = null;
        private LinkLabel linkConds;
        private LinkLabel linkDocs;
        private Label label1;
        private LinkLabel linkFields;
        public ListView lvChanges;
        private ColumnHeader hdr_field;
        private ColumnHeader hdr_priorValue;
        private ColumnHeader hdr_newValue;
        private Timer tmrDelayAfterFieldChange;
        private Timer tmrMoveChangeItem;
        private Button btnExcelExport;
        private Timer tmrResizeColumns;
        private Button btnClear;
        private LinkLabel linkLoanDebugger;
        private Label label2;
        private Label label3;
        private Button btnSaveField;
        private CtrlFieldID ctrlFieldID;
        private CtrlFieldID ctrlFieldValue;
        private SplitContainer splitContainer1;
        private ColumnHeader hdr_Updated;
        private Label lblFieldDescr;
        #endregion


        #region Form Stuff
        /// <summary>
        /// Leaves EncLoan null, so Load's first loan access throws and the catch there shows the
        /// error. Only the loan constructor turns on double buffering.
        /// </summary>
        public FrmMainMonitor()
        {
            InitializeComponent();
        }

        public FrmMainMonitor(Loan loan)
        {
            EncLoan = loan;

            InitializeComponent();

            // Rows are added very often, and double buffering makes the list paint through an
            // off-screen buffer.
            FrmMainMonitor.SetDoubleBuffered(lvChanges, true);
        }
        public static void SetDoubleBuffered(System.Windows.Forms.Control c, bool value)
        {
            // DoubleBuffered is a protected member of Control, so it can only be reached through
            // reflection with NonPublic | Instance.
            System.Reflection.PropertyInfo pi = c.GetType().GetProperty("DoubleBuffered", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
            pi.SetValue(c, value, null);
        }

        private void FrmMainMonitor_Load(object sender, EventArgs e)
        {
            try
            {
                this.SetTitleText();

                // The first form to load builds the shared catalog. Later forms reuse it.
                if (fieldDescr == null)
                {
                    fieldDescr = new FormFieldCatalog();
                    fieldDescr.LoadFieldSets();
                }

                dLog = new StatusData(@"C:\EncompassLog\LoanMonitor.txt");

                // Field IDs are read through EncLoan.Fields by their IDs. Trim removes the
                // trailing space when both values are blank.
                string text = EncLoan.LoanName + " " + EncLoan.Fields["4000"].FormattedValue + " " + EncLoan.Fields["4002"].FormattedValue;
                this.Log("Loan Opened: " + text.Trim() );

                // Seeds the "from" folder so that the first ToFolder event can log where the loan
                // came from.
                this.pipelinePrevFolder = EncLoan.LoanFolder;

                // Place the form at the bottom right of the pipeline's screen
                System.Windows.Forms.Screen screen = System.Windows.Forms.Screen.PrimaryScreen;
                if (LoanMonitor.pipelineForm != null)
                    screen = System.Windows.Forms.Screen.FromControl(LoanMonitor.pipelineForm);

                Rectangle workingArea = screen.WorkingArea;
                // The width is 85% of the working area, anchored to its bottom-right corner. On a
                // 1920-pixel-wide area the form is 1632 wide, with its left edge at Right - 1632;
                // the height keeps its designer value.
                this.Width = (int)(0.85 * workingArea.Width);
                this.Location = new Point(workingArea.Right - this.Width, workingArea.Bottom - this.Height);

                // Capture loan events 
                EncLoan.FieldChange += new FieldChangeEventHandler(this.myLoan_EncFieldChange_Event);
                // Each handler added here has a matching removal in FrmMainMonitor_FormClosing. A
                // handler added in one place must be removed in the other, or the loan keeps a
                // reference to a closed form.
                EncLoan.LogEntryAdded += new LogEntryEventHandler(this.myLoan_EncLogEntryAdded_Event);
                EncLoan.LogEntryChange += new LogEntryEventHandler(this.myLoan_EncLogEntryChanged_Event);
                EncLoan.LogEntryRemoved += new LogEntryEventHandler(this.myLoan_EncLogEntryDeleted_Event);
                EncLoan.BeforeMilestoneCompleted += new CancelableMilestoneEventHandler(this.myLoan_EncBeforeMilestoneComplete_Event);
                EncLoan.MilestoneCompleted += new MilestoneEventHandler(this.myLoan_EncMilestoneCompletedAdd_Event);
                EncLoan.BeforeCommit += new EllieMae.Encompass.BusinessObjects.Loans.CancelableEventHandler(this.myLoan_EncBeforesave_Event);
                EncLoan.Committed += new PersistentObjectEventHandler(this.myLoan_EncAftersave_Event);
                // This event is session-wide, not per loan, so loanMonitor_LoanMonitorEvent_Event
                // filters it by this loan's Guid.
                EncLoan.Session.LoanMonitor.LoanMonitorEvent += new LoanMonitorEventHandler(this.loanMonitor_LoanMonitorEvent_Event);
                
                try
                {
                    // The Loans screen may be missing or of another type. A failure here only logs
                    // an error row and leaves screenLoan null, so the form-load and form-unload
                    // rows are not shown.
                    screenLoan = (LoansScreen)EncompassApplication.Screens[EncompassScreen.Loans];
                    if (screenLoan != null)
                    {
                        screenLoan.FormLoaded += new FormChangeEventHandler(this.loanScreen_ScreenLoadEvent_Event);
                        screenLoan.FormUnloading += new FormChangeEventHandler(this.loanScreen_ScreenExitEvent_Event);
                    }
                }
                catch
                {
                    LogGUIEntry("  Error", "LoanScreen", "Can't Init", Color.Black);
                }

                // Fits the columns to the list and fills the three count links with their starting
                // totals.
                this.resizeColumnHeaders();
                this.GetChangedFormData();

                // Keep this form next to the pipeline form when it moves
                if (LoanMonitor.pipelineForm != null)
                    LoanMonitor.pipelineForm.Move += new EventHandler(this.pipelineForm_Move_Event);

                // The description label sits directly below the list, spans its width, and stays
                // hidden until a row is hovered. The designer layout for it is replaced here.
                this.lblFieldDescr.Location = new Point(this.lvChanges.Left, this.lvChanges.Bottom + 1);
                this.lblFieldDescr.Size = new Size(this.lvChanges.Width, this.ClientSize.Height - this.lvChanges.Bottom - 2);
                this.lblFieldDescr.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
                this.lblFieldDescr.Visible = false;
                this.lblFieldDescr.Text = "";

                // Starts the search for the host's work-area panel. Its child controls are only
                // watched once that search succeeds.
                this.InitMenus();
            }
            catch (Exception e1)
            {
                Misc.showErrorAlert("Error: " + e1.ToString());
            }
        }

        /// <summary>
        /// Undoes everything Load set up. Each step is wrapped in its own try so that one failure
        /// cannot stop the rest of the cleanup.
        /// </summary>
        private void FrmMainMonitor_FormClosing(object sender, FormClosingEventArgs e)
        {
            this.Log("Loan Closed " + EncLoan.LoanName);

            // LoanMonitor.pipelineForm outlives this form. Without this removal its Move event
            // would keep reaching a closed form.
            if (LoanMonitor.pipelineForm != null)
                LoanMonitor.pipelineForm.Move -= new EventHandler(this.pipelineForm_Move_Event);

            try
            {
                // Stops the three UI timers so that no tick runs against a form being closed.
                this.tmrMoveChangeItem.Enabled = false;
                this.tmrResizeColumns.Enabled = false;
                this.tmrDelayAfterFieldChange.Enabled = false;
            }
            catch
            {
            }

            // Stops and disposes the work-area search timer under the same lock its tick uses.
            this.CancelMenuCheckTimer();

            try
            {
                if (this.currentTitlePanel != null)
                    this.currentTitlePanel.TextChanged -= new EventHandler(this.new_Title_TextOrName_Event);
            }
            catch
            {
            }
            try
            {
                if (this.pnlWorkArea != null)
                    this.pnlWorkArea.ControlAdded -= new ControlEventHandler(this.pnlWorkArea_ControlAdded_Event);
            }
            catch
            {
            }
            try
            {
                if (screenLoan != null)
                {
                    screenLoan.FormLoaded -= new FormChangeEventHandler(this.loanScreen_ScreenLoadEvent_Event);
                    screenLoan.FormUnloading -= new FormChangeEventHandler(this.loanScreen_ScreenExitEvent_Event);
                }
            }
            catch
            {
            }
            try
            {
                EncLoan.FieldChange -= new FieldChangeEventHandler(this.myLoan_EncFieldChange_Event);
                EncLoan.LogEntryAdded -= new LogEntryEventHandler(this.myLoan_EncLogEntryAdded_Event);
                EncLoan.LogEntryChange -= new LogEntryEventHandler(this.myLoan_EncLogEntryChanged_Event);
                EncLoan.LogEntryRemoved -= new LogEntryEventHandler(this.myLoan_EncLogEntryDeleted_Event);
                EncLoan.BeforeMilestoneCompleted -= new CancelableMilestoneEventHandler(this.myLoan_EncBeforeMilestoneComplete_Event);
                EncLoan.MilestoneCompleted -= new MilestoneEventHandler(this.myLoan_EncMilestoneCompletedAdd_Event);
                EncLoan.BeforeCommit -= new EllieMae.Encompass.BusinessObjects.Loans.CancelableEventHandler(this.myLoan_EncBeforesave_Event);
                EncLoan.Committed -= new PersistentObjectEventHandler(this.myLoan_EncAftersave_Event);
                EncLoan.Session.LoanMonitor.LoanMonitorEvent -= new LoanMonitorEventHandler(this.loanMonitor_LoanMonitorEvent_Event);
            }
            catch
            {
            }
            try
            {
                // Closed last, after every event source is detached, so late events have nowhere
                // to write rows.
                dLog.Close();
            }
            catch
            {
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
       
        #endregion


        #region Resize column headers 
        /// <summary>
        /// Restarting the timer on every Resize means the columns are refitted once, one timer
        /// interval after the last resize. This avoids refitting on every step of a drag.
        /// </summary>
        private void lvChanges_Resize(object sender, EventArgs e)
        {
            this.tmrResizeColumns.Enabled = false;
            this.tmrResizeColumns.Enabled = true;
        }

        private void tmrResizeColumns_Tick(object sender, EventArgs e)
        {
            // One-shot: disabled before refitting so that it runs only once per burst of resizes.
            this.tmrResizeColumns.Enabled = false;
            this.resizeColumnHeaders();
        }

        /// <summary>
        /// Scales the field and prior-value columns to the list width, keeping the narrow "U"
        /// column fixed, and gives the rest to the new-value column. With the designer widths
        /// 93+100+100+24=317 and a list 344 wide, the factor is 320/293, about 1.092. That gives
        /// field 101, prior 109, and new 344-101-109-24=110.
        /// </summary>
        private void resizeColumnHeaders()
        {
            if (this.WindowState == FormWindowState.Minimized)
                return;

            // When the columns already add up to the list width nothing changes, so a refit that
            // is exact does not refit again.
            int total = this.hdr_field.Width + this.hdr_priorValue.Width + this.hdr_newValue.Width + this.hdr_Updated.Width;
            if (total != this.lvChanges.Width)
            {
                this.lvChanges.BeginUpdate();
                // Keeps the total from reaching zero so that the factor below stays finite in the
                // usual case.
                if (total < 10) total = 10;

                double factor = (1.0 * (this.lvChanges.Width - this.hdr_Updated.Width)) / (total - this.hdr_Updated.Width);
                int w = (int)(factor * this.hdr_field.Width);
                if (w < 20) w = 20;
                this.hdr_field.Width = w;

                w = (int)(factor * this.hdr_priorValue.Width);
                if (w < 20) w = 20;
                this.hdr_priorValue.Width = w;

                // The new value column takes whatever width is left, so the columns add up exactly
                // to the list width despite rounding; in a list too narrow for that it keeps 20
                // pixels, as the others do, and the columns run past the list's width.
                this.hdr_newValue.Width = Math.Max(20, this.lvChanges.Width - this.hdr_field.Width - this.hdr_priorValue.Width - this.hdr_Updated.Width);
                this.lvChanges.EndUpdate();
            }
        }
        #endregion

        #region Work area watching

        private void InitMenus()
        {
            bool lockTaken = false;
            try
            {
                // Locked because CancelMenuCheckTimer and the timer's own tick touch
                // menuCheckTimer from other threads. Monitor locks are reentrant, so the nested
                // cancel call does not block.
                System.Threading.Monitor.Enter(this, ref lockTaken);
                this.CancelMenuCheckTimer();
                // Any previous timer is cancelled first, so at most one search timer exists.
                this.menuCheckTimer = TimerUtil.InitTimer(LoanMonitor.pipelineForm, new TimerUtil.ElapsedHandler(this.MenuCheckTimer_Timer_Event));
            }
            finally
            {
                if (lockTaken) System.Threading.Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Turns the timer off and disposes it. Each step has its own try so that the field is
        /// always cleared to null afterwards.
        /// </summary>
        private void CancelMenuCheckTimer()
        {
            bool lockTaken = false;
            try
            {
                System.Threading.Monitor.Enter(this, ref lockTaken);
                if (this.menuCheckTimer != null)
                {
                    try
                    {
                        this.menuCheckTimer.Enabled = false;
                    }
                    catch
                    {
                    }
                    try
                    {
                        this.menuCheckTimer.Dispose();
                    }
                    catch
                    {
                    }
                    this.menuCheckTimer = null;
                }
            }
            finally
            {
                if (lockTaken) System.Threading.Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Runs on a System.Timers thread and tries to find the work-area panel through UI
        /// Automation. It gives up after 20 ticks and otherwise re-enables the timer for another
        /// try.
        /// </summary>
        private void MenuCheckTimer_Timer_Event(object sender, System.Timers.ElapsedEventArgs e)
        {
            bool lockTaken = false;
            try
            {
                System.Threading.Monitor.Enter(this, ref lockTaken);
                // The count is never reset, so a form gets 20 attempts in all, even if InitMenus
                // is called again.
                this.menuCheckCount++;
                if (this.menuCheckCount > 20)      // Quit trying after 20 attempts
                {
                    this.CancelMenuCheckTimer();
                    return;
                }
                try
                {
                    // Once the panel is found, later ticks skip the search. Success also cancels
                    // the timer, so this is normally the only path taken.
                    if (this.pnlWorkArea == null)        // Look for the loan work area panel
                    {
                        // Reads the host's window handle. A missing pipelineForm throws here and
                        // the catch below lets the next tick try again.
                        System.Windows.Automation.AutomationElement encompassElement = System.Windows.Automation.AutomationElement.FromHandle(LoanMonitor.pipelineForm.Handle);
                        this.pnlWorkArea = (Panel)AutomationHelper.FindControlByPath(encompassElement, "mainPanel/MainScreen/pnlMain/tabControl/[Loan]/LoanPage/rightPanel/workPanel");
                        if (this.pnlWorkArea != null)
                        {
                            // ControlAdded catches controls added later. The loop that follows
                            // catches controls already in the panel when it is found.
                            this.pnlWorkArea.ControlAdded += new ControlEventHandler(this.pnlWorkArea_ControlAdded_Event);

                            System.Collections.IEnumerator enumerator = this.pnlWorkArea.Controls.GetEnumerator();
                            while (enumerator.MoveNext())
                            {
                                Control encControl = (Control)enumerator.Current;
                                this.WatchControl(encControl);
                            }
                            // Cancelled inside the lock, so the re-enable below cannot revive it;
                            // the method returns first.
                            this.CancelMenuCheckTimer();
                            return;
                        }
                    }
                }
                catch
                {
                }
                // Re-enabled after each failed try, including one that threw, until the 20-attempt
                // limit is reached.
                if (this.menuCheckTimer != null)
                {
                    this.menuCheckTimer.Enabled = true;
                }
            }
            finally
            {
                if (lockTaken) System.Threading.Monitor.Exit(this);
            }
        }



        #endregion


        #region Utility
        /// <summary>
        /// Builds the caption as "LoanMon", " - " plus the loan name, and " - " plus the borrower
        /// text. For name "12345" with one borrower pair, the caption is "LoanMon - 12345 - "
        /// followed by field 4002's value.
        /// </summary>
        private void SetTitleText()
        {
            String title = EncLoan.LoanName.Trim();
            // A name of zero or one character gets no separator and is still appended, so an empty
            // name yields just "LoanMon".
            if (title.Length > 1)
                title = " - " + title;
            String bt = "";
            // With exactly one borrower pair the borrower text comes from field 4002. Otherwise it
            // is the last name of the first pair's borrower.
            if (EncLoan.BorrowerPairs.Count == 1)
            {
                bt = EncLoan.Fields["4002"].FormattedValue;
            }
            else
            {
                bt = EncLoan.BorrowerPairs[0].Borrower.LastName;
            }
            if (bt.Length > 0)
            {
                title = title + " - " + bt;
            }
            this.Text = "LoanMon" + title;
        }
        
        // After a burst of field changes, show the last item and refresh the list
        private void tmrDelayAfterFieldChange_Tick(object sender, EventArgs e)
        {
            // Fires once the field-change burst has paused. It resumes painting, scrolls to the
            // newest row, refits the columns and refreshes the counts.
            this.tmrDelayAfterFieldChange.Enabled = false;

            // Only acts when a burst opened with BeginUpdate, so each EndUpdate here matches that
            // single BeginUpdate.
            if (loanOpening)
            {
                loanOpening = false;
                lvChanges.Items[lvChanges.Items.Count - 1].EnsureVisible();
                lvChanges.EndUpdate();
                resizeColumnHeaders();
                GetChangedFormData();
            }
        }

        #endregion

        #region Capture loan events

        // Capture events from Encompass sources
        // - loan
        // - current tab on loan screen form
        // - current form displayed 

        // Field changed event
        private void myLoan_EncFieldChange_Event(object sender, FieldChangeEventArgs e)
        {
            // Invoking required because this event is being handled on a seperate thread
            if (this.InvokeRequired)
            {
                // Field changes can arrive on another thread. The whole handler is re-posted to
                // the UI thread, and a line is written to the text log each time.
                Log("Cross-thread");
                MethodInvoker method = delegate { myLoan_EncFieldChange_Event(sender, e); };
                this.BeginInvoke(method);
                return;
            }

            // The first change of a burst suspends list painting until
            // tmrDelayAfterFieldChange_Tick resumes it.
            if (!loanOpening)
            {
                loanOpening = true;
                lvChanges.BeginUpdate();
            }

            // The 300 ms timer is restarted at most once per 150 ms window. For changes at 0, 100
            // and 200 ms, the ones at 0 and 200 restart it, so the tick comes at 500 ms. A steady
            // stream keeps pushing it back.
            if (DateTime.Now > this.dtDelayRestart)
            {
                // These steps run before the null checks below, so even a malformed event extends
                // the current burst.
                this.dtDelayRestart = DateTime.Now.AddMilliseconds(0.5 * this.tmrDelayAfterFieldChange.Interval);
                this.tmrDelayAfterFieldChange.Enabled = false;
                this.tmrDelayAfterFieldChange.Enabled = true;
            }


            if (e == null)
            {
                Log("Error: Null Event");
                return;
            }
            if (e.FieldID == null)
            {
                Log("Error: Null FieldID");
                return;
            }

            // IDs are upper-cased and trimmed, so the same field always gets one key in
            // changedFields and matches the "CALCREQUIRED" check in LogItemToListView.
            string fieldName = e.FieldID.ToUpper().Trim();
            // Changes to these two fields refresh the window caption; 4002 is one of the fields
            // SetTitleText reads.
            if ((fieldName == "364") || (fieldName == "4002"))
                this.SetTitleText();

            // Null values become empty strings. Values longer than 100 characters keep their first
            // 100, both in the row and in the file log.
            string priorValue = e.PriorValue;
            if (priorValue == null)
                priorValue = "";
            // Truncate long values
            if (priorValue.Length > 100)
                priorValue = priorValue.Substring(0, 100);

            string newValue = e.NewValue;
            if (newValue == null)
                newValue = "";
            // Truncate long values
            if (newValue.Length > 100)
                newValue = newValue.Substring(0, 100);

            // The list's own back colour is passed as the text colour, which LogItemToListView
            // treats as "no override", so field rows use the default text colour.
            ListViewItem item = this.LogItemToListView(fieldName, priorValue, newValue, this.lvChanges.BackColor);

            Log(fieldName + "\t" + priorValue + "\t" + newValue);

            // Recorded here but counted in linkFields only at the end of the burst, when the tick
            // calls GetChangedFormData.
            changedFields.RecordValue(fieldName, priorValue, newValue);
        }


        // Capture Log entries - added
        private void myLoan_EncLogEntryAdded_Event(object sender, LogEntryEventArgs e)
        {
            // The description is built on the event's thread; LogGUIEntry and
            // LogEntryUpdateSummary each move to the UI thread themselves if needed.
            LogGUIEntry("  Added", e.LogEntry.EntryType.ToString(), LogEntryGetDescription(e.LogEntry), Color.Gray);
            LogEntryUpdateSummary(e.LogEntry, ChangeTracker.ChangeKind.Added);
        }

        // Capture Log entries - changed
        private void myLoan_EncLogEntryChanged_Event(object sender, LogEntryEventArgs e)
        {
            LogGUIEntry("  Changed", e.LogEntry.EntryType.ToString(), LogEntryGetDescription(e.LogEntry), Color.Gray);
            LogEntryUpdateSummary(e.LogEntry, ChangeTracker.ChangeKind.Changed);
        }

        // Capture Log entries - deleted
        private void myLoan_EncLogEntryDeleted_Event(object sender, LogEntryEventArgs e)
        {
            LogGUIEntry("  Removed", e.LogEntry.EntryType.ToString(), LogEntryGetDescription(e.LogEntry),  Color.Gray);
            LogEntryUpdateSummary(e.LogEntry, ChangeTracker.ChangeKind.Removed);
        }

        /// <summary>
        /// Sends tracked documents to dLog_Docs and the three condition types to dLog_Conds; other
        /// entry types only refresh the counts. The casts match the EntryType just tested.
        /// </summary>
        private void LogEntryUpdateSummary(EllieMae.Encompass.BusinessObjects.Loans.Logging.LogEntry logEntry, ChangeTracker.ChangeKind action)
        {
            // Log entry events can arrive on a separate thread, as field changes do; the summaries
            // and the counts are updated on the form's thread.
            if (this.InvokeRequired)
            {
                MethodInvoker method = delegate { LogEntryUpdateSummary(logEntry, action); };
                this.BeginInvoke(method);
                return;
            }

            // Only TrackedDocument entries count as documents; conversations, milestones and the
            // rest fall through.
            if ((logEntry.EntryType == LogEntryType.TrackedDocument))       // Tracked Document
            {
                TrackedDocument tracknDoc = (TrackedDocument)logEntry;
                dLog_Docs.TrackDocumentChange(tracknDoc,action);
            }
            else if (((logEntry.EntryType == LogEntryType.PreliminaryCondition) || (logEntry.EntryType == LogEntryType.UnderwritingCondition) || (logEntry.EntryType == LogEntryType.PostClosingCondition))) // Conditions
            {
                Condition condition = (Condition)logEntry;
                dLog_Conds.TrackConditionChange(condition, action);
            }

            this.GetChangedFormData();
        }

        // Before milestone completed
        private void myLoan_EncBeforeMilestoneComplete_Event(object sender, CancelableMilestoneEventArgs e)
        {
            // Milestone rows are green. The name goes in the prior-value column and the completed
            // flag in the new-value column.
            string eventMessage = "  Before MS";
            string roleName = e.Milestone.MilestoneName;
            string msCompleted = "Completed=" + e.Milestone.Completed.ToString();
            LogGUIEntry(eventMessage, roleName, msCompleted, Color.FromArgb(0, 160, 0));
        }

        // Milestone completed
        private void myLoan_EncMilestoneCompletedAdd_Event(object sender, MilestoneEventArgs e)
        {
            string eventMessage = "  MS Completed";
            string roleName = e.Milestone.MilestoneName;
            string msCompleted = "Completed=" + e.Milestone.Completed.ToString();
            LogGUIEntry(eventMessage, roleName, msCompleted, Color.FromArgb(0, 160, 0));
        }

        // Loan before save event
        private void myLoan_EncBeforesave_Event(object sender, EllieMae.Encompass.BusinessObjects.Loans.CancelableEventArgs e)
        {
            // Black text with empty value columns. The save that follows adds "Loan Saved" and
            // then marks the next row for the thin-pink colour.
            LogGUIEntry("  Before Commit", "", "", Color.Black);
        }

        // Loan after save event
        private void myLoan_EncAftersave_Event(object sender, EllieMae.Encompass.BusinessObjects.PersistentObjectEventArgs e)
        {
            this.LogGUIEntry("  Loan Saved", "", "", Color.Black);
            this.bEncPostSave = true;
        }


        // Loan Monitor events
        private void loanMonitor_LoanMonitorEvent_Event(object sender, EllieMae.Encompass.Client.LoanMonitorEventArgs e)
        {
            // Events for other loans in the session are ignored. The Guid comparison ignores case,
            // and an event without a LoanIdentity is dropped.
            if ((e.LoanIdentity != null) && String.Equals(this.EncLoan.Guid, e.LoanIdentity.Guid, StringComparison.OrdinalIgnoreCase))
            {
                if (e.MonitorType == LoanMonitorEventType.Locked)    // Lock
                {
                    if (bFirstLock)
                    {
                        // Do not log
                    }
                    else
                    {

                        // Log lock info

                        EllieMae.Encompass.Collections.LoanLockList locks = EncLoan.GetCurrentLocks();

                        // One lock shows its user. Several show a count then each user, for
                        // example "2 users: a b". With none the value stays empty.
                        string userName = "";
                        if (locks.Count == 1)
                        {
                            userName = locks[0].LockedBy;
                        }
                        else if (locks.Count > 1)
                        {
                            userName = locks.Count.ToString() + " users:";
                            System.Collections.IEnumerator lockIterator = locks.GetEnumerator();
                            while (lockIterator.MoveNext())
                            {
                                EllieMae.Encompass.BusinessObjects.Loans.LoanLock l = (EllieMae.Encompass.BusinessObjects.Loans.LoanLock)lockIterator.Current;

                                userName += " " + l.LockedBy;
                            }
                        }
                        LogGUIEntry("  Loan Locked", "", userName, Color.FromArgb(240, 0, 0));
                    }
                    // Cleared after every Locked event, so only the first one after opening is
                    // skipped.
                    this.bFirstLock = false;
                }
                else if (e.MonitorType == LoanMonitorEventType.UnLocked)    // UnLock
                {
                    // An Unlocked event also clears the flag, so a lock that follows it is always
                    // logged.
                    this.bFirstLock = false;
                    LogGUIEntry("  Loan Unlocked", "", "", Color.FromArgb(240, 0, 0));
                }
                else if (e.MonitorType == LoanMonitorEventType.ToFolder)   // Loan Moved
                {
                    // Logs the previous folder and the new one, then remembers the new one so that
                    // the next move reports from here.
                    LogGUIEntry("  Loan Moved", this.pipelinePrevFolder, e.LoanIdentity.LoanFolder, Color.FromArgb(240, 0, 0));
                    this.pipelinePrevFolder = e.LoanIdentity.LoanFolder;
                }
            }
        }


        // Screen Open Event - fires twice
        private void loanScreen_ScreenLoadEvent_Event(object sender, FormChangeEventArgs e)
        {
            // Events without a form or form name add no row. Names that ContactSections recognises
            // are skipped too, and only the rest appear in blue.
            if ((e != null) && (e.Form != null))
            {
                if (e.Form.Name !=  null)
                {
                    // Check if screen changed

                    if (!ContactSections.IsKnownSection(e.Form.Name))
                        LogGUIEntry("  Form", "Load", e.Form.Name, Color.FromArgb(40, 150, 255));
                }
            }
        }

        // Screen exit Event - fires twice
        private void loanScreen_ScreenExitEvent_Event(object sender, FormChangeEventArgs e)
        {
            // Same filter as the load handler, but unloads are drawn in orange.
            if ((e != null) && (e.Form != null))
            {
                if (e.Form.Name != null)
                {
                    if (!ContactSections.IsKnownSection(e.Form.Name))
                        LogGUIEntry("  Form", "Unload", e.Form.Name, Color.FromArgb(255, 100, 40));
                }
            }
        }


    

        // Work area control added - for capturing second tool form open/close                  
        private void pnlWorkArea_ControlAdded_Event(object sender, ControlEventArgs e)
        {
            // Runs on the UI thread, as a child control is added to the work area. Exceptions
            // become error rows instead of escaping into the host.
            try
            {
                WatchControl(e.Control);
            }
            catch (Exception ex1)
            {
                LogGUIEntry("  Error", "", ex1.ToString(), Color.Black);
            }
        }

        // When a new tab is opened or a tool tray is opened catch the event
        private void WatchControl(Control control)
        {
            // Sorts a new work-area child by its Name. "panel1" holds a tool form whose title is
            // read from its label, TabLinksControl is a tab, MilestoneWS is a milestone sheet, and
            // every other name is logged as a tool form under the name
            // ContactSections.ResolveSectionName gives it.
            try
            {
                // ControlCollection's string indexer returns null for a missing key. Missing title
                // controls therefore throw on the next lookup and leave an empty title.
                string name1 = control.Name;
                if (name1 != "panel1")      // Not a tool form transition
                {
                    if (name1 == "TabLinksControl")    // Regular tab added
                    {
                        string tabName = "";
                        try
                        {
                            Control ctrlTitle = control.Controls["groupContainer1"].Controls["labelTitle"];
                            tabName = ctrlTitle.Text;
                        }
                        catch
                        {
                        }

                        LogGUIEntry("  Tab Form", "", tabName, Color.Gray);
                    }
                    else if (name1 == "MilestoneWS")   // MilestoneWorkSheet
                    {
                        string eventMessage = "";
                        try
                        {
                            Control ctrlTitle = control.Controls["topPanel"].Controls["label1"];
                            eventMessage = ctrlTitle.Text;
                        }
                        catch
                        {
                        }
                        LogGUIEntry("  Milestone Form", "", eventMessage, Color.Gray);
                    }
                    else
                    {
                        string name = ContactSections.ResolveSectionName(name1);
                        LogGUIEntry("  Tool Form", "", name, Color.Gray);
                    }
                }
                else  // Is a tool form
                {
                    // A missing child along this path throws, and the outer catch turns that into
                    // an error row.
                    Control titleControl = this.pnlWorkArea.Controls["panel1"].Controls["titlePanel"].Controls["titleLbl"];
                    if (this.currentTitlePanel != titleControl)
                    {
                        if (titleControl != null)
                        {
                            string title = titleControl.Text;
                            if (ContactSections.IsKnownSection(title))
                            {
                                if (titleControl != this.currentTitlePanel)
                                {
                                    LogGUIEntry("  Tool Form", "", title, Color.Gray);
                                }
                            }
                            else
                            {
                                // Only one title label is watched at a time: the old TextChanged
                                // handler is removed before the new label is hooked. A known title
                                // is logged at once and not watched.
                                if (this.currentTitlePanel != null)
                                {
                                    this.currentTitlePanel.TextChanged -= new EventHandler(this.new_Title_TextOrName_Event);
                                    this.currentTitlePanel = null;
                                }
                                this.currentTitlePanel = titleControl;
                                this.currentTitlePanel.TextChanged += new EventHandler(new_Title_TextOrName_Event);
                            }
                        }
                    }

                }
            }
            catch (Exception ex1)
            {
                LogGUIEntry("  Error", "", ex1.ToString(), Color.Black);
            }
        }

        /// <summary>
        /// Runs when the watched tool title's text changes, and logs it only when ContactSections
        /// counts it as a verification section.
        /// </summary>
        private void new_Title_TextOrName_Event(object sender, EventArgs e)
        {
            try
            {
                string title = this.currentTitlePanel.Text;
                if (ContactSections.IsVerificationSection(title))
                {
                    LogGUIEntry("  Tool Form", "", title, Color.Gray);
                }
            }
            catch (Exception ex1)
            {
                LogGUIEntry("  Error", "", ex1.ToString(), Color.Black);
            }
        }

        #endregion

        #region Listview related

        // Do the actual adding - make sure we are on the foreground thread before calling 
        private ListViewItem LogItemToListView(String fieldName, String priorValue, String newValue, Color color)
        {
            // Adds one row and picks its colours. Text colour is set only when it differs from the
            // list back colour, and the first matching rule sets the background. The order is: a
            // pending moved alert (red), CALCREQUIRED (deep pink), a pending post-save flag (light
            // pink), catalog status "O", "N" or "B" (blues and green), any other status (orange),
            // a row after a 300 ms pause (yellow), then grey on every even row count.
            EncLogItem encLogItem = new EncLogItem();
            encLogItem.fieldId = fieldName;
            encLogItem.priorValue = priorValue;
            encLogItem.newValue = newValue;
            encLogItem.fieldDescr = "";
            if (fieldDescr != null)
                encLogItem.fieldDescr = fieldDescr.GetFieldStatus(fieldName);

            // Text color of events
            if ((lvChanges.BackColor != color))
            {
                encLogItem.foreColor = color; 
            }

            // Background color based on values
            if (this.pipelineMovedAlert)
            {
                // Each pending flag is consumed by the row that shows it, so one event colours
                // exactly one row.
                this.pipelineMovedAlert = false;
                encLogItem.backColor = Color.FromArgb(255, 0, 0);  // Red
            }
            else if (fieldName == "CALCREQUIRED")
            {
                encLogItem.backColor = Color.FromArgb(255, 160, 210);  // thick pink
            }
            else if (this.bEncPostSave)
            {
                this.bEncPostSave = false;
                encLogItem.backColor = Color.FromArgb(255, 230, 230);  // thin pink
            }
            else if (encLogItem.fieldDescr == "O")
            {
                encLogItem.backColor = Color.FromArgb(220, 240, 255);    // ltBlue 
            }
            else if (encLogItem.fieldDescr == "N")
            {
                encLogItem.backColor = Color.FromArgb(200, 230, 255);    // drBlue 
            }
            else if (encLogItem.fieldDescr == "B")
            {
                encLogItem.backColor = Color.FromArgb(210, 255, 230);    // green 
            }
            else if (encLogItem.fieldDescr.Length > 0)
            {
                encLogItem.backColor = Color.FromArgb(255, 245, 235);        // Orange
            }
            else if (DateTime.Now > this.dtLastSetTime.AddMilliseconds(300))  //  First change after a pause
            {
                encLogItem.backColor = Color.FromArgb(255, 255, 220);           // Yellow
            }
            else if (this.lvChanges.Items.Count % 2 == 0)
            {
                encLogItem.backColor = Color.FromArgb(245, 245, 245);        // Grey
            }

            // The catalog status fills the fourth column, "U". Event rows also get a status,
            // looked up under their event text.
            ListViewItem item = new ListViewItem(new string[] { encLogItem.fieldId, encLogItem.priorValue, encLogItem.newValue, encLogItem.fieldDescr });
            item.Tag = encLogItem;

            if (encLogItem.foreColor != Color.Empty)
                item.ForeColor = encLogItem.foreColor;
            if (encLogItem.backColor != Color.Empty)
                item.BackColor = encLogItem.backColor;

            lvChanges.Items.Add(item);

            // Stamped after the row is added, so the yellow "after a pause" test measures the gap
            // between rows.
            this.dtLastSetTime = DateTime.Now;
            return item;
        }

        // Mark the clicked item
        private void lvChanges_Click(object sender, EventArgs e)
        {
            // Clicking marks the row permanently. SetListViewItem then gives it a highlighted
            // first cell that survives hover and mouse-leave.
            if (lvChanges.SelectedItems.Count > 0)
            {
                ListViewItem item = lvChanges.SelectedItems[0];
                EncLogItem encLogItem = (EncLogItem)item.Tag;
                encLogItem.mouseHover = true;
                SetListViewItem(item);
            }
        }

        #endregion

        #region Logging

        // Log an observation
        private void LogGUIEntry(String fieldId, String priorValue, String newValue)
        {
            // Passing the list's back colour means no text-colour override in LogItemToListView.
            LogGUIEntry(fieldId, priorValue, newValue, this.lvChanges.BackColor);
        }

        // Log entry with a text color
        private void LogGUIEntry(String eventType, String field, String value, Color color)
        {
            // Re-posts itself to the UI thread when needed. The file line is written only on the
            // UI-thread pass, so a re-posted entry is logged once, after a "Cross-thread" line.
            if (this.InvokeRequired)
            {
                Log("Cross-thread");
                MethodInvoker method = delegate { LogGUIEntry(eventType, field, value, color); };
                this.BeginInvoke(method);
            }
            else
            {
                LogItemToListView(eventType, field, value, color);
                Log(eventType + "\t" + field + "\t" + value);
            }
        }


        // Create shorter descriptions for the Description of Log entry
        private string LogEntryGetDescription(EllieMae.Encompass.BusinessObjects.Loans.Logging.LogEntry logEntry)
        {
            // Builds a short description for each log entry type; unknown types give an empty
            // string. Any exception, including a failed cast, returns "error" so that the row is
            // still added.
            try
            {
                if (logEntry.EntryType == LogEntryType.Conversation)  // Conversation Log
                {
                    EllieMae.Encompass.BusinessObjects.Loans.Logging.Conversation logItem = (EllieMae.Encompass.BusinessObjects.Loans.Logging.Conversation)logEntry;
                    return (PopupLayout.TrimAndTruncate(logItem.HeldWith + " " + logItem.Comments));
                }
                else if (logEntry.EntryType == LogEntryType.TrackedDocument)          // Tracked Document
                {
                    EllieMae.Encompass.BusinessObjects.Loans.Logging.TrackedDocument logItem = (EllieMae.Encompass.BusinessObjects.Loans.Logging.TrackedDocument)logEntry;
                    return (PopupLayout.TrimAndTruncate(logItem.Title));
                }
                else if (logEntry.EntryType == LogEntryType.Milestone)        // Milestone
                {
                    EllieMae.Encompass.BusinessObjects.Loans.Logging.MilestoneEvent milestone = (EllieMae.Encompass.BusinessObjects.Loans.Logging.MilestoneEvent)logEntry;
                    return (PopupLayout.TrimAndTruncate(milestone.MilestoneName + "=" + milestone.Completed.ToString()));
                }
                else if (logEntry.EntryType == LogEntryType.MilestoneTask)     // Milestone Task
                {
                    EllieMae.Encompass.BusinessObjects.Loans.Logging.MilestoneTask milestoneTask = (EllieMae.Encompass.BusinessObjects.Loans.Logging.MilestoneTask)logEntry;
                    return (PopupLayout.TrimAndTruncate(milestoneTask.Name + " " + milestoneTask.Description));
                }
                else if ((logEntry.EntryType == LogEntryType.PreliminaryCondition))        // Preliminary Condition (preclosing)
                {
                    EllieMae.Encompass.BusinessObjects.Loans.Logging.PreliminaryCondition condition = (EllieMae.Encompass.BusinessObjects.Loans.Logging.PreliminaryCondition)logEntry;
                    return (PopupLayout.TrimAndTruncate(condition.Title));
                }
                else if ((logEntry.EntryType == LogEntryType.UnderwritingCondition))     // Underwriting condition  
                {
                    EllieMae.Encompass.BusinessObjects.Loans.Logging.UnderwritingCondition condition = (EllieMae.Encompass.BusinessObjects.Loans.Logging.UnderwritingCondition)logEntry;
                    return (PopupLayout.TrimAndTruncate(condition.Title));
                }
                else if ((logEntry.EntryType == LogEntryType.PostClosingCondition))  // Post closing condition
                {
                    EllieMae.Encompass.BusinessObjects.Loans.Logging.PostClosingCondition condition = (EllieMae.Encompass.BusinessObjects.Loans.Logging.PostClosingCondition)logEntry;
                    return (PopupLayout.TrimAndTruncate(condition.Title));
                }

                else if ((logEntry.EntryType == LogEntryType.Disclosure))        // Disclosure Tracking Log
                {
                    EllieMae.Encompass.BusinessObjects.Loans.Logging.Disclosure disclosure = (EllieMae.Encompass.BusinessObjects.Loans.Logging.Disclosure)logEntry;
                    // Disclosure rows show the entry date with time, then "sent" and "rcvd" dates.
                    // A missing date shows as "not sent" or "not rcvd".
                    return (disclosure.Date.ToString("MM/dd/yy HH:mm") + " " + GetLogDateStr("sent", disclosure.Sent) + " " + GetLogDateStr("rcvd", disclosure.Received));
                }

                else if ((logEntry.EntryType == LogEntryType.LockRequest))        // Lock Request
                {
                    EllieMae.Encompass.BusinessObjects.Loans.Logging.LockRequest request = (EllieMae.Encompass.BusinessObjects.Loans.Logging.LockRequest)logEntry;
                    // Lock requests show the local modified time and the new expiration as "exp"
                    // followed by the date, or "not exp".
                    return (request.DateModifiedTOLocal.ToString("MM/dd/yy HH:mm") + " " + GetLogDateStr("exp", request.NewLockExpirationDateTime));
                }

                else
                    return ("");
            }
            catch(Exception)
            {
                return ("error");
            }
        }

        /// <summary>
        /// Formats a boxed date as label plus MM/dd/yy. Null, or any value that does not unbox as
        /// DateTime, gives "not " plus the label.
        /// </summary>
        private static string GetLogDateStr(string label, object dateVal)
        {
            if (dateVal != null)
            {
                try
                {
                    DateTime date = (DateTime)dateVal;
                    return (label + " " + date.ToString("MM/dd/yy"));
                }
                catch
                {
                }
            }
            return ("not " + label);
        }

        // Log to the event file
        public void Log(string message)
        {
            try
            {
                // Each line is a millisecond timestamp, the managed thread ID and the message,
                // separated by tabs. The thread ID shows which events arrived off the UI thread.
                int threadId = System.Threading.Thread.CurrentThread.ManagedThreadId;
                // Any failure, such as a null dLog, is swallowed, so file logging never interrupts
                // event handling.
                dLog.Info(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff") + "\t" + threadId + "\t" + message + "\r\n");
            }
            catch
            {
            }
        }

        // Show the counts of changed fields, documents and conditions
        private void GetChangedFormData()
        {
            // "#,0" groups thousands, so 1234 shows as "1,234 fields". This runs on the UI thread,
            // at load, after each burst and after each log-entry summary.
            this.linkFields.Text = changedFields.Entries.Count.ToString("#,0") + " fields";
            this.linkDocs.Text = dLog_Docs.records.Count.ToString("#,0") + " docs";
            this.linkConds.Text = dLog_Conds.records.Count.ToString("#,0") + " conds";
        }

        /// <summary>
        /// Each link opens a modal dialog over the tracker this form keeps updating. The dialogs
        /// get the tracker objects themselves.
        /// </summary>
        private void linkFields_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            FrmChangedFields form = new FrmChangedFields(EncLoan, changedFields);
            form.ShowDialog(this);
        }

        private void linkDocs_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            FrmChangedDocsOrConds form = new FrmChangedDocsOrConds(dLog_Docs, "Changed Documents");
            form.ShowDialog(this);
        }

        private void linkConds_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            FrmChangedDocsOrConds form = new FrmChangedDocsOrConds(dLog_Conds, "Changed Conditions");
            form.ShowDialog(this);
        }

        #endregion


        #region Right-click menu options
        // Right-click menu option - Reset
        private void btnClear_Click(object sender, EventArgs e)
        {
            // Clearing removes only the rows. The field, document and condition trackers and their
            // counts are left as they are.
            DialogResult result = Misc.askYesNoQuestion("Clear list?");
            if (result == System.Windows.Forms.DialogResult.Yes)
            {
                this.lvChanges.Items.Clear();
                this.resizeColumnHeaders();
            }
        }

        // Export the list to Excel
        private void btnExcelExport_Click(object sender, EventArgs e)
        {
            // One width per column of the list, in column order.
            ListViewExporter.ExportListView(this.lvChanges, new int[] { 20, 40, 40, 5 });
        }

        #endregion

        #region Handling of multiple screens and pipeline form movement

        /// <summary>
        /// Compares the x position of the pipeline window with that of the window that was in front
        /// before the last sample. When they differ, it calls Misc.SetWindowPos on this form with
        /// zero coordinates and flags that keep its size and z-order. A minimized form is left
        /// alone.
        /// </summary>
        private void pipelineForm_Move_Event(object sender, EventArgs e)
        {
            if (this.WindowState != FormWindowState.Minimized)
            {
                if (LoanMonitor.pipelineForm != null)
                {
                    int locationPipeline = Misc.GetPipelinePosX();
                    int locationTool = Misc.GetPosX(prevHWnd);

                    if (locationPipeline != locationTool)
                    {
                        Misc.SetWindowPos(this.Handle, LoanMonitor.pipelineForm.Handle, 0, 0, 0, 0, Misc.SWP_NOOWNERZORDER | Misc.SWP_NOSIZE | Misc.SWP_NOZORDER);
                    }
                }
            }
        }


        // Capture winHwnd before the form moves so we know which was moved.
        private void tmrMoveChangeItem_Tick(object sender, EventArgs e)
        {
            // Every 500 ms the previous foreground handle is kept and a new one read, so prevHWnd
            // trails by one sample.
            prevHWnd = winhWnd;
            winhWnd = Misc.GetForegroundWindow();
        }

        #endregion

        #region Field Value Panel
        /// <summary>
        /// Shows the formatted value of the field ID entered. An unknown ID or any other exception
        /// puts the message into the value box and turns it red.
        /// </summary>
        private void ctrlFieldID_ItemChange_Event(object sender, EventArgs e)
        {
            try
            {
                string fieldId = ctrlFieldID.Value;
                ctrlFieldValue.Value = this.EncLoan.Fields[fieldId].FormattedValue;

                this.ctrlFieldValue.BoxColor = SystemColors.Window;
            }
            catch (Exception ex1)
            {
                this.ctrlFieldValue.Value = "ERROR: " + ex1.ToString();
                this.ctrlFieldValue.BoxColor = Color.FromArgb(240,0,0);
            }
        }

        private void btnSaveField_Click(object sender, EventArgs e)
        {
            try
            {
                string fieldId = ctrlFieldID.Value;
                string value = ctrlFieldValue.Value;
                // Writes the raw text to the field. If the loan rejects it, an alert is shown and
                // the loan is left as it was.
                this.EncLoan.Fields[fieldId].Value = value;
                
            }
            catch(Exception ex)
            {
                Misc.showErrorAlert("Cannot set value: " + ex.ToString());
            }
        }

        private void linkLoanDebugger_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            ProductPromoForm debugger = new ProductPromoForm();
            debugger.ShowDialog(this);
        }

        /// <summary>
        /// Copies the selected row's first column into the field ID box, which in turn can load its
        /// value. Event rows begin with two spaces, as in "  Added", so only rows naming a field
        /// are copied.
        /// </summary>
        private void lvChanges_MouseDown(object sender, MouseEventArgs e)
        {
            if (lvChanges.SelectedItems.Count > 0)
            {
                String newFieldID = lvChanges.SelectedItems[0].Text;
                if (!newFieldID.Contains(" "))
                {
                    ctrlFieldID.Value = lvChanges.SelectedItems[0].Text;
                }
            }

        }

        #endregion
        private void lvChanges_SelectedIndexChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// The row the mouse is over, so that its colour can be restored on leaving.
        /// </summary>
        ListViewItem mouseOverItem = null;
        // Entering mouse over list item 
        private void lvChangesMouseHover(object sender, ListViewItemMouseHoverEventArgs e)
        {
            // The description label takes the place of the debugger link while the mouse is over
            // the list. lvChanges_MouseLeave swaps them back.
            linkLoanDebugger.Visible = false;
            lblFieldDescr.Visible = true;

            // Hovering the same row again does nothing. Moving to a new row first restores the
            // previous one, then paints the new one in the label's yellow.
            if (e.Item != mouseOverItem)
            {
                mouseOverLeave();
                mouseOverItem = e.Item;
                mouseOverItem.BackColor = Color.FromArgb(255, 240, 100);
                string fld1 = e.Item.Text;

                string descr1 = "";
                try
                {
                    // The description comes from the session's field descriptors. Event rows and
                    // unknown IDs throw and leave the label blank.
                    FieldDescriptor fd1 = this.EncLoan.Session.Loans.FieldDescriptors[fld1];
                    descr1 = fd1.Format + " - " + fd1.Description;
                }
                catch
                {
                }

                lblFieldDescr.Text = descr1;
            }
        }


        // User moved away from list item - return backcolor to original
        private void lvChanges_MouseLeave(object sender, EventArgs e)
        {
            // Restores the link and the row's colour when the mouse leaves the list entirely.
            linkLoanDebugger.Visible = true;
            lblFieldDescr.Visible = false;

            mouseOverLeave();
        }

        /// <summary>
        /// A clicked row gets its marked style back. Any other row gets its stored background, or
        /// the list colour if it had none.
        /// </summary>
        private void mouseOverLeave()
        {
            if (mouseOverItem != null)
            {
                EncLogItem encLogItem = (EncLogItem)mouseOverItem.Tag;
                if (encLogItem.mouseHover)
                    SetListViewItem(mouseOverItem);
                else
                {
                    if (encLogItem.backColor == Color.Empty)
                        mouseOverItem.BackColor = lvChanges.BackColor;
                    else
                        mouseOverItem.BackColor = encLogItem.backColor;
                }
                mouseOverItem = null;
            }
        }

        // Reset the list item layout where mouse was previously hovering
        private void SetListViewItem(ListViewItem lvItem)
        {
            // Only clicked rows change. The first cell turns light salmon, while cells 1 and up
            // keep the row's stored background, or the list colour when none was stored.
            EncLogItem encLogItem = (EncLogItem)lvItem.Tag;
            if (encLogItem.mouseHover)
            {
                // Without this, ListView draws every cell in the item's colour and the per-cell
                // colours below would be ignored.
                lvItem.UseItemStyleForSubItems = false;
                lvItem.BackColor = Color.FromArgb(255, 220, 210);
                for (int j = 1; j < lvItem.SubItems.Count; j++)
                {
                    if (encLogItem.backColor != Color.Empty)
                        lvItem.SubItems[j].BackColor = encLogItem.backColor;
                    else
                        lvItem.SubItems[j].BackColor = this.lvChanges.BackColor;
                }
            }

        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Builds the controls and wires their events. The 300 ms field-change delay sets the 150
        /// ms restart window used in myLoan_EncFieldChange_Event, and tmrMoveChangeItem starts
        /// enabled at 500 ms. Load later moves and resizes lblFieldDescr and replaces the link
        /// texts, and the resize timer keeps the WinForms default interval.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmMainMonitor));
            this.linkConds = new System.Windows.Forms.LinkLabel();
            this.linkDocs = new System.Windows.Forms.LinkLabel();
            this.label1 = new System.Windows.Forms.Label();
            this.linkFields = new System.Windows.Forms.LinkLabel();
            this.lvChanges = new System.Windows.Forms.ListView();
            this.hdr_field = new System.Windows.Forms.ColumnHeader();
            this.hdr_priorValue = new System.Windows.Forms.ColumnHeader();
            this.hdr_newValue = new System.Windows.Forms.ColumnHeader();
            this.hdr_Updated = new System.Windows.Forms.ColumnHeader();
            this.tmrResizeColumns = new System.Windows.Forms.Timer(this.components);
            this.tmrDelayAfterFieldChange = new System.Windows.Forms.Timer(this.components);
            this.btnExcelExport = new System.Windows.Forms.Button();
            this.tmrMoveChangeItem = new System.Windows.Forms.Timer(this.components);
            this.btnClear = new System.Windows.Forms.Button();
            this.linkLoanDebugger = new System.Windows.Forms.LinkLabel();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.btnSaveField = new System.Windows.Forms.Button();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.lblFieldDescr = new System.Windows.Forms.Label();
            this.ctrlFieldID = new CtrlFieldID();
            this.ctrlFieldValue = new CtrlFieldID();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.SuspendLayout();
            // 
            // linkConds
            // 
            this.linkConds.AutoSize = true;
            this.linkConds.LinkColor = System.Drawing.Color.FromArgb(16, 73, 175);
            this.linkConds.Location = new System.Drawing.Point(182, 25);
            this.linkConds.Name = "linkConds";
            this.linkConds.Size = new System.Drawing.Size(57, 13);
            this.linkConds.TabIndex = 5;
            this.linkConds.TabStop = true;
            this.linkConds.Text = "123 conds";
            this.linkConds.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkConds_LinkClicked);
            // 
            // linkDocs
            // 
            this.linkDocs.AutoSize = true;
            this.linkDocs.LinkColor = System.Drawing.Color.FromArgb(16, 73, 175);
            this.linkDocs.Location = new System.Drawing.Point(125, 25);
            this.linkDocs.Name = "linkDocs";
            this.linkDocs.Size = new System.Drawing.Size(51, 13);
            this.linkDocs.TabIndex = 4;
            this.linkDocs.TabStop = true;
            this.linkDocs.Text = "123 docs";
            this.linkDocs.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkDocs_LinkClicked);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(1, 25);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(53, 13);
            this.label1.TabIndex = 2;
            this.label1.Text = "Changed:";
            // 
            // linkFields
            // 
            this.linkFields.AutoSize = true;
            this.linkFields.LinkColor = System.Drawing.Color.FromArgb(16, 73, 175);
            this.linkFields.Location = new System.Drawing.Point(58, 25);
            this.linkFields.Name = "linkFields";
            this.linkFields.Size = new System.Drawing.Size(61, 13);
            this.linkFields.TabIndex = 3;
            this.linkFields.TabStop = true;
            this.linkFields.Text = "1,234 fields";
            this.linkFields.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkFields_LinkClicked);
            // 
            // lvChanges
            // 
            this.lvChanges.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.lvChanges.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.hdr_field,
            this.hdr_priorValue,
            this.hdr_newValue,
            this.hdr_Updated});
            this.lvChanges.FullRowSelect = true;
            this.lvChanges.GridLines = true;
            this.lvChanges.Location = new System.Drawing.Point(0, 43);
            this.lvChanges.Name = "lvChanges";
            this.lvChanges.Size = new System.Drawing.Size(344, 446);
            this.lvChanges.TabIndex = 0;
            this.lvChanges.UseCompatibleStateImageBehavior = false;
            this.lvChanges.View = System.Windows.Forms.View.Details;
            this.lvChanges.ItemMouseHover += new System.Windows.Forms.ListViewItemMouseHoverEventHandler(this.lvChangesMouseHover);
            this.lvChanges.Click += new System.EventHandler(this.lvChanges_Click);
            this.lvChanges.MouseDown += new System.Windows.Forms.MouseEventHandler(this.lvChanges_MouseDown);
            this.lvChanges.MouseLeave += new System.EventHandler(this.lvChanges_MouseLeave);
            this.lvChanges.SelectedIndexChanged += new System.EventHandler(this.lvChanges_SelectedIndexChanged);
            this.lvChanges.Resize += new System.EventHandler(this.lvChanges_Resize);
            // 
            // hdr_field
            // 
            this.hdr_field.Text = "Field / Event";
            this.hdr_field.Width = 93;
            // 
            // hdr_priorValue
            // 
            this.hdr_priorValue.Text = "Prior Value";
            this.hdr_priorValue.Width = 100;
            // 
            // hdr_newValue
            // 
            this.hdr_newValue.Text = "New Value";
            this.hdr_newValue.Width = 100;
            // 
            // hdr_Updated
            // 
            this.hdr_Updated.Text = "U";
            this.hdr_Updated.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.hdr_Updated.Width = 24;
            // 
            // tmrResizeColumns
            // 
            this.tmrResizeColumns.Tick += new System.EventHandler(this.tmrResizeColumns_Tick);
            // 
            // tmrDelayAfterFieldChange
            // 
            this.tmrDelayAfterFieldChange.Interval = 300;
            this.tmrDelayAfterFieldChange.Tick += new System.EventHandler(this.tmrDelayAfterFieldChange_Tick);
            // 
            // btnExcelExport
            // 
            this.btnExcelExport.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.btnExcelExport.FlatAppearance.BorderSize = 0;
            this.btnExcelExport.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnExcelExport.Image = ((System.Drawing.Image)(resources.GetObject("btnExcelExport.Image")));
            this.btnExcelExport.Location = new System.Drawing.Point(324, 23);
            this.btnExcelExport.Margin = new System.Windows.Forms.Padding(0);
            this.btnExcelExport.Name = "btnExcelExport";
            this.btnExcelExport.Padding = new System.Windows.Forms.Padding(0, 0, 1, 1);
            this.btnExcelExport.Size = new System.Drawing.Size(18, 18);
            this.btnExcelExport.TabIndex = 7;
            this.btnExcelExport.UseVisualStyleBackColor = true;
            this.btnExcelExport.Click += new System.EventHandler(this.btnExcelExport_Click);
            // 
            // tmrMoveChangeItem
            // 
            this.tmrMoveChangeItem.Enabled = true;
            this.tmrMoveChangeItem.Interval = 500;
            this.tmrMoveChangeItem.Tick += new System.EventHandler(this.tmrMoveChangeItem_Tick);
            // 
            // btnClear
            // 
            this.btnClear.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.btnClear.FlatAppearance.BorderSize = 0;
            this.btnClear.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnClear.Image = ((System.Drawing.Image)(resources.GetObject("btnClear.Image")));
            this.btnClear.Location = new System.Drawing.Point(304, 23);
            this.btnClear.Margin = new System.Windows.Forms.Padding(0);
            this.btnClear.Name = "btnClear";
            this.btnClear.Padding = new System.Windows.Forms.Padding(0, 0, 1, 1);
            this.btnClear.Size = new System.Drawing.Size(18, 18);
            this.btnClear.TabIndex = 6;
            this.btnClear.UseVisualStyleBackColor = true;
            this.btnClear.Click += new System.EventHandler(this.btnClear_Click);
            // 
            // linkLoanDebugger
            // 
            this.linkLoanDebugger.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.linkLoanDebugger.AutoSize = true;
            this.linkLoanDebugger.LinkColor = System.Drawing.Color.FromArgb(16, 73, 175);
            this.linkLoanDebugger.Location = new System.Drawing.Point(0, 492);
            this.linkLoanDebugger.Name = "linkLoanDebugger";
            this.linkLoanDebugger.Size = new System.Drawing.Size(285, 13);
            this.linkLoanDebugger.TabIndex = 8;
            this.linkLoanDebugger.TabStop = true;
            this.linkLoanDebugger.Text = "See Field Trigger Execution Sequence with LoanDebugger";
            this.linkLoanDebugger.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLoanDebugger_LinkClicked);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(1, 3);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(46, 13);
            this.label2.TabIndex = 0;
            this.label2.Text = "Field ID:";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(1, 3);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(37, 13);
            this.label3.TabIndex = 0;
            this.label3.Text = "Value:";
            // 
            // btnSaveField
            // 
            this.btnSaveField.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.btnSaveField.FlatAppearance.BorderSize = 0;
            this.btnSaveField.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnSaveField.Image = ((System.Drawing.Image)(resources.GetObject("btnSaveField.Image")));
            this.btnSaveField.Location = new System.Drawing.Point(152, 1);
            this.btnSaveField.Margin = new System.Windows.Forms.Padding(0);
            this.btnSaveField.Name = "btnSaveField";
            this.btnSaveField.Padding = new System.Windows.Forms.Padding(0, 0, 1, 1);
            this.btnSaveField.Size = new System.Drawing.Size(18, 18);
            this.btnSaveField.TabIndex = 2;
            this.btnSaveField.UseVisualStyleBackColor = true;
            this.btnSaveField.Click += new System.EventHandler(this.btnSaveField_Click);
            // 
            // splitContainer1
            // 
            this.splitContainer1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.splitContainer1.Location = new System.Drawing.Point(0, 1);
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.ctrlFieldID);
            this.splitContainer1.Panel1.Controls.Add(this.label2);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.ctrlFieldValue);
            this.splitContainer1.Panel2.Controls.Add(this.btnSaveField);
            this.splitContainer1.Panel2.Controls.Add(this.label3);
            this.splitContainer1.Size = new System.Drawing.Size(344, 20);
            this.splitContainer1.SplitterDistance = 167;
            this.splitContainer1.TabIndex = 1;
            this.splitContainer1.TabStop = false;
            // 
            // lblFieldDescr
            // 
            this.lblFieldDescr.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.lblFieldDescr.AutoEllipsis = true;
            this.lblFieldDescr.BackColor = System.Drawing.Color.FromArgb(255, 240, 100);
            this.lblFieldDescr.Location = new System.Drawing.Point(250, 492);
            this.lblFieldDescr.Name = "lblFieldDescr";
            this.lblFieldDescr.Size = new System.Drawing.Size(67, 13);
            this.lblFieldDescr.TabIndex = 9;
            this.lblFieldDescr.Text = "lblFieldDescr";
            this.lblFieldDescr.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // ctrlFieldID
            // 
            this.ctrlFieldID.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.ctrlFieldID.BoxColor = System.Drawing.SystemColors.Window;
            this.ctrlFieldID.Location = new System.Drawing.Point(48, 1);
            this.ctrlFieldID.Name = "ctrlFieldID";
            this.ctrlFieldID.Size = new System.Drawing.Size(118, 18);
            this.ctrlFieldID.SpacerBottom = 3;
            this.ctrlFieldID.SpacerTop = 2;
            this.ctrlFieldID.TabIndex = 1;
            this.ctrlFieldID.Value = "";
            this.ctrlFieldID.ValueChanged += new System.EventHandler(this.ctrlFieldID_ItemChange_Event);
            // 
            // ctrlFieldValue
            // 
            this.ctrlFieldValue.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.ctrlFieldValue.BoxColor = System.Drawing.SystemColors.Window;
            this.ctrlFieldValue.Location = new System.Drawing.Point(40, 1);
            this.ctrlFieldValue.Name = "ctrlFieldValue";
            this.ctrlFieldValue.Size = new System.Drawing.Size(109, 18);
            this.ctrlFieldValue.SpacerBottom = 3;
            this.ctrlFieldValue.SpacerTop = 2;
            this.ctrlFieldValue.TabIndex = 1;
            this.ctrlFieldValue.Value = "";
            // 
            // FrmMainMonitor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(344, 508);
            this.Controls.Add(this.lblFieldDescr);
            this.Controls.Add(this.splitContainer1);
            this.Controls.Add(this.linkLoanDebugger);
            this.Controls.Add(this.btnClear);
            this.Controls.Add(this.btnExcelExport);
            this.Controls.Add(this.lvChanges);
            this.Controls.Add(this.linkConds);
            this.Controls.Add(this.linkDocs);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.linkFields);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "FrmMainMonitor";
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "Loan Monitor";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FrmMainMonitor_FormClosing);
            this.Load += new System.EventHandler(this.FrmMainMonitor_Load);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel1.PerformLayout();
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.Panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
