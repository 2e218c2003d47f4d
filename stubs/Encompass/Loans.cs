// Stand-in for the Encompass SDK's loan (EllieMae.Encompass.BusinessObjects.Loans): the members
// LoanMonitorPopup1 calls, plus plain methods that do what an Encompass user does (set a field,
// add a log entry, complete a milestone, save, lock, move) and raise the same events.
using System;
using System.Collections.Generic;
using EllieMae.Encompass.BusinessObjects.Loans.Logging;
using EllieMae.Encompass.Client;
using EllieMae.Encompass.Collections;

namespace EllieMae.Encompass.BusinessObjects.Loans
{
    public class Loan
    {
        private readonly List<LoanLock> locks = new List<LoanLock>();

        public Loan(Session session, string guid, string loanFolder)
        {
            Session = session;
            Guid = guid;
            LoanFolder = loanFolder;
            Fields = new LoanFields(this);
            BorrowerPairs = new BorrowerPairs();
        }

        public Session Session { get; private set; }
        public string Guid { get; private set; }
        public string LoanFolder { get; private set; }
        public LoanFields Fields { get; private set; }
        public BorrowerPairs BorrowerPairs { get; private set; }

        /// <summary>The loan name is field 364.</summary>
        public string LoanName { get { return Fields["364"].FormattedValue; } }

        public event FieldChangeEventHandler FieldChange;
        public event LogEntryEventHandler LogEntryAdded;
        public event LogEntryEventHandler LogEntryChange;
        public event LogEntryEventHandler LogEntryRemoved;
        public event CancelableMilestoneEventHandler BeforeMilestoneCompleted;
        public event MilestoneEventHandler MilestoneCompleted;
        public event CancelableEventHandler BeforeCommit;
        public event PersistentObjectEventHandler Committed;

        public LoanLockList GetCurrentLocks() { return new LoanLockList(locks); }

        internal void OnFieldChange(string fieldID, string priorValue, string newValue)
        {
            if (FieldChange != null)
                FieldChange(this, new FieldChangeEventArgs(fieldID, priorValue, newValue));
        }

        public void AddLogEntry(LogEntry entry) { RaiseLogEvent(LogEntryAdded, entry); }

        public void ChangeLogEntry(LogEntry entry) { RaiseLogEvent(LogEntryChange, entry); }

        public void RemoveLogEntry(LogEntry entry) { RaiseLogEvent(LogEntryRemoved, entry); }

        private void RaiseLogEvent(LogEntryEventHandler handler, LogEntry entry)
        {
            if (handler != null)
                handler(this, new LogEntryEventArgs(entry));
        }

        /// <summary>Completes the milestone unless a BeforeMilestoneCompleted handler cancels it.</summary>
        public void CompleteMilestone(MilestoneEvent milestone)
        {
            CancelableMilestoneEventArgs before = new CancelableMilestoneEventArgs(milestone);
            if (BeforeMilestoneCompleted != null)
                BeforeMilestoneCompleted(this, before);
            if (before.Cancel)
                return;
            milestone.Completed = true;
            if (MilestoneCompleted != null)
                MilestoneCompleted(this, new MilestoneEventArgs(milestone));
        }

        /// <summary>Saves the loan unless a BeforeCommit handler cancels it.</summary>
        public void Commit()
        {
            // Nothing is stored in this stub: Commit only runs the BeforeCommit and Committed
            // handlers, whereas Encompass saves the loan to the server.
            CancelableEventArgs before = new CancelableEventArgs();
            if (BeforeCommit != null)
                BeforeCommit(this, before);
            if (before.Cancel)
                return;
            if (Committed != null)
                Committed(this, new PersistentObjectEventArgs());
        }

        public void Lock(string userID)
        {
            locks.Add(new LoanLock(userID));
            Session.LoanMonitor.Raise(LoanMonitorEventType.Locked, new LoanIdentity(Guid, LoanFolder));
        }

        public void Unlock(string userID)
        {
            locks.RemoveAll(l => l.LockedBy == userID);
            Session.LoanMonitor.Raise(LoanMonitorEventType.UnLocked, new LoanIdentity(Guid, LoanFolder));
        }

        public void MoveToFolder(string folder)
        {
            LoanFolder = folder;
            Session.LoanMonitor.Raise(LoanMonitorEventType.ToFolder, new LoanIdentity(Guid, LoanFolder));
        }
    }

    public class LoanFields
    {
        private readonly Loan loan;
        private readonly Dictionary<string, LoanField> fields = new Dictionary<string, LoanField>(StringComparer.OrdinalIgnoreCase);

        internal LoanFields(Loan loan) { this.loan = loan; }

        /// <summary>Only fields the session describes exist; any other ID throws.</summary>
        public LoanField this[string fieldID]
        {
            get
            {
                FieldDescriptor descriptor = loan.Session.Loans.FieldDescriptors[fieldID];
                LoanField field;
                if (!fields.TryGetValue(descriptor.FieldID, out field))
                {
                    field = new LoanField(loan, descriptor.FieldID);
                    fields.Add(descriptor.FieldID, field);
                }
                return field;
            }
        }
    }

    public class LoanField
    {
        private readonly Loan loan;
        private string value = "";

        internal LoanField(Loan loan, string fieldID)
        {
            this.loan = loan;
            ID = fieldID;
        }

        public string ID { get; private set; }

        /// <summary>Setting a new value raises the loan's FieldChange event.</summary>
        public object Value
        {
            get { return value; }
            set
            {
                string newValue = value == null ? "" : value.ToString();
                if (newValue == this.value)
                    return;
                string priorValue = this.value;
                this.value = newValue;
                loan.OnFieldChange(ID, priorValue, newValue);
            }
        }

        /// <summary>
        /// Returns the stored text unchanged in this stub, ignoring the descriptor's Format,
        /// whereas Encompass formats the value according to its field type.
        /// </summary>
        public string FormattedValue { get { return value; } }
    }

    public class FieldDescriptor
    {
        public FieldDescriptor(string fieldID, string description, string format)
        {
            FieldID = fieldID;
            Description = description;
            Format = format;
        }

        public string FieldID { get; private set; }
        public string Description { get; private set; }
        public string Format { get; private set; }
    }

    public class FieldDescriptors
    {
        private readonly Dictionary<string, FieldDescriptor> descriptors = new Dictionary<string, FieldDescriptor>(StringComparer.OrdinalIgnoreCase);

        public void Add(string fieldID, string description, string format)
        {
            descriptors[fieldID] = new FieldDescriptor(fieldID, description, format);
        }

        public FieldDescriptor this[string fieldID]
        {
            get
            {
                FieldDescriptor descriptor;
                if (fieldID == null || !descriptors.TryGetValue(fieldID, out descriptor))
                    throw new ArgumentException("Invalid field ID '" + fieldID + "'");
                return descriptor;
            }
        }
    }

    public class Borrower
    {
        public Borrower(string lastName) { LastName = lastName; }

        public string LastName { get; private set; }
    }

    public class BorrowerPair
    {
        public BorrowerPair(Borrower borrower) { Borrower = borrower; }

        public Borrower Borrower { get; private set; }
    }

    public class BorrowerPairs
    {
        private readonly List<BorrowerPair> pairs = new List<BorrowerPair>();

        public void Add(BorrowerPair pair) { pairs.Add(pair); }

        public int Count { get { return pairs.Count; } }

        public BorrowerPair this[int index] { get { return pairs[index]; } }
    }

    public class LoanLock
    {
        public LoanLock(string lockedBy) { LockedBy = lockedBy; }

        public string LockedBy { get; private set; }
    }

    public class LoanIdentity
    {
        public LoanIdentity(string guid, string loanFolder)
        {
            Guid = guid;
            LoanFolder = loanFolder;
        }

        public string Guid { get; private set; }
        public string LoanFolder { get; private set; }
    }

    public class FieldChangeEventArgs : EventArgs
    {
        public FieldChangeEventArgs(string fieldID, string priorValue, string newValue)
        {
            FieldID = fieldID;
            PriorValue = priorValue;
            NewValue = newValue;
        }

        public string FieldID { get; private set; }
        public string PriorValue { get; private set; }
        public string NewValue { get; private set; }
    }

    public delegate void FieldChangeEventHandler(object sender, FieldChangeEventArgs e);

    public class CancelableEventArgs : EventArgs
    {
        public bool Cancel { get; set; }
    }

    public delegate void CancelableEventHandler(object sender, CancelableEventArgs e);

    public class MilestoneEventArgs : EventArgs
    {
        public MilestoneEventArgs(MilestoneEvent milestone) { Milestone = milestone; }

        public MilestoneEvent Milestone { get; private set; }
    }

    public delegate void MilestoneEventHandler(object sender, MilestoneEventArgs e);

    public class CancelableMilestoneEventArgs : MilestoneEventArgs
    {
        public CancelableMilestoneEventArgs(MilestoneEvent milestone) : base(milestone) { }

        public bool Cancel { get; set; }
    }

    public delegate void CancelableMilestoneEventHandler(object sender, CancelableMilestoneEventArgs e);

    public class LogEntryEventArgs : EventArgs
    {
        public LogEntryEventArgs(LogEntry logEntry) { LogEntry = logEntry; }

        public LogEntry LogEntry { get; private set; }
    }

    public delegate void LogEntryEventHandler(object sender, LogEntryEventArgs e);
}
