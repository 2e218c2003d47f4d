// Stand-in for the Encompass SDK's loan log entries (EllieMae.Encompass.BusinessObjects.Loans.Logging):
// the entry types and members LoanMonitorPopup1 reads.
using System;

namespace EllieMae.Encompass.BusinessObjects.Loans.Logging
{
    /// <summary>
    /// Each entry class passes its own LogEntryType to the base constructor, so EntryType is fixed
    /// at creation; TrackedDocument and the Condition subclasses start with a fresh GUID string as
    /// ID unless an initializer sets one.
    /// </summary>
    public enum LogEntryType
    {
        Conversation,
        TrackedDocument,
        Milestone,
        MilestoneTask,
        PreliminaryCondition,
        UnderwritingCondition,
        PostClosingCondition,
        Disclosure,
        LockRequest
    }

    public abstract class LogEntry
    {
        protected LogEntry(LogEntryType entryType) { EntryType = entryType; }

        public LogEntryType EntryType { get; private set; }
    }

    public class Conversation : LogEntry
    {
        public Conversation() : base(LogEntryType.Conversation) { }

        public string HeldWith { get; set; }
        public string Comments { get; set; }
    }

    public class TrackedDocument : LogEntry
    {
        public TrackedDocument() : base(LogEntryType.TrackedDocument) { }

        public string ID { get; set; } = Guid.NewGuid().ToString();
        public string Title { get; set; }
        public string Description { get; set; }
    }

    public class MilestoneEvent : LogEntry
    {
        public MilestoneEvent() : base(LogEntryType.Milestone) { }

        public string MilestoneName { get; set; }
        public bool Completed { get; set; }
    }

    public class MilestoneTask : LogEntry
    {
        public MilestoneTask() : base(LogEntryType.MilestoneTask) { }

        public string Name { get; set; }
        public string Description { get; set; }
    }

    public abstract class Condition : LogEntry
    {
        protected Condition(LogEntryType entryType) : base(entryType) { }

        public string ID { get; set; } = Guid.NewGuid().ToString();
        public string Title { get; set; }
        public string Description { get; set; }
    }

    public class PreliminaryCondition : Condition
    {
        public PreliminaryCondition() : base(LogEntryType.PreliminaryCondition) { }
    }

    public class UnderwritingCondition : Condition
    {
        public UnderwritingCondition() : base(LogEntryType.UnderwritingCondition) { }
    }

    public class PostClosingCondition : Condition
    {
        public PostClosingCondition() : base(LogEntryType.PostClosingCondition) { }
    }

    public class Disclosure : LogEntry
    {
        public Disclosure() : base(LogEntryType.Disclosure) { }

        public DateTime Date { get; set; }
        public object Sent { get; set; }
        public object Received { get; set; }
    }

    public class LockRequest : LogEntry
    {
        public LockRequest() : base(LogEntryType.LockRequest) { }

        public DateTime DateModifiedTOLocal { get; set; }
        public object NewLockExpirationDateTime { get; set; }
    }
}
