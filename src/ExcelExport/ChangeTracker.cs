/*
 * Collects one ChangeRecord per document or condition, keyed by its trimmed and lowercased ID, so
 * that repeated events for the same item merge into a single record. Each Track call creates the
 * record the first time it sees the key. It then overwrites the title and details with the latest
 * values and sets the flag for the change kind. Nothing here clears a flag, so a record ends up
 * with every kind it has seen.
 */
using System;
using System.Collections.Generic;
using EllieMae.Encompass.BusinessObjects.Loans.Logging;

namespace ExcelExport
{
	public class ChangeTracker
	{
		public Dictionary<string, ChangeRecord> records = new Dictionary<string, ChangeRecord>();

		public ChangeTracker()
		{
		}

		public void TrackDocumentChange(TrackedDocument document, ChangeKind kind)
		{
			// Trimming and lowercasing make " Doc1" and "doc1" share one record; a null ID throws
			// here.
			string key = document.ID.Trim().ToLower();
			ChangeRecord record = null;
			if (this.records.ContainsKey(key))
			{
				record = this.records[key];
			}
			else
			{
				record = new ChangeRecord();
				record.Key = key;
				this.records.Add(key, record);
			}
			// Title and details always come from the latest event and replace earlier ones.
			record.Title = document.Title;
			record.Details = document.Description;
			record.MarkChange(kind);
		}

		public void TrackConditionChange(Condition condition, ChangeKind kind)
		{
			// Conditions use the same dictionary and keying as documents, so a condition and a
			// document with equal IDs share one record.
			string key = condition.ID.Trim().ToLower();
			ChangeRecord record = null;
			if (this.records.ContainsKey(key))
			{
				record = this.records[key];
			}
			else
			{
				record = new ChangeRecord();
				record.Key = key;
				this.records.Add(key, record);
			}
			record.Title = condition.Title;
			record.Details = condition.Description;
			record.MarkChange(kind);
		}

		public enum ChangeKind
		{
			/// <summary>
			/// Added starts at 1, so Changed is 2 and Removed is 3; a value of 0 matches no case in
			/// MarkChange.
			/// </summary>
			Added = 1,
			Changed,
			Removed
		}

		public class ChangeRecord
		{
			public string Key = "";

			public string Title = "";

			public string Details = "";

			public bool Added = false;

			public bool Changed = false;

			public bool Removed = false;

			public ChangeRecord()
			{
			}

			/// <summary>
			/// Each call sets at most one flag; a value outside the three kinds leaves all flags
			/// unchanged.
			/// </summary>
			public void MarkChange(ChangeTracker.ChangeKind kind)
			{
				switch (kind)
				{
				case ChangeTracker.ChangeKind.Added:
					this.Added = true;
					break;
				case ChangeTracker.ChangeKind.Changed:
					this.Changed = true;
					break;
				case ChangeTracker.ChangeKind.Removed:
					this.Removed = true;
					break;
				}
			}

			public static int CompareByTitle(ChangeTracker.ChangeRecord first, ChangeTracker.ChangeRecord second)
			{
				// A null record or a null title compares as equal to anything, returning 0.
				if (first == null || second == null) return 0;
				else if (((first.Title == null)) || ((second.Title == null))) return 0;
				else return  string.CompareOrdinal(first.Title, second.Title);
			}

			public string DescribeChanges()
			{
				// Flags appear in a fixed order: Added with Removed gives "Added Removed", and no
				// flags gives an empty string.
				string text = "";
				if (this.Added) text += "Added ";
				if (this.Changed) text += "Changed ";
				if (this.Removed) text += "Removed ";
				text = text.Trim();
				return text;
			}
		}
	}
}
