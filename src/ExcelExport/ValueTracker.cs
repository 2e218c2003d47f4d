/*
 * Keeps one entry per field name holding the first prior value seen, the latest value and a
 * modified flag. RecordValue creates the entry the first time it sees a field. On later calls it
 * flags the entry whenever the reported prior value differs from the value stored by the previous
 * call.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Imaging;
using System.Windows.Forms;
using EllieMae.Encompass.BusinessObjects;
using EllieMae.Encompass.BusinessObjects.Loans;
using EllieMae.Encompass.BusinessObjects.Loans.Logging;
using EllieMae.Encompass.Collections;
using EllieMae.Encompass.Reporting;
using LPA = EllieMae.Encompass.BusinessObjects.Loans.Logging;

namespace ExcelExport
{
	public class ValueTracker
	{
		public Dictionary<string, ValueEntry> Entries = new Dictionary<string, ValueEntry>();

		public ValueTracker()
		{
		}


		public void RecordValue(string fieldName, string priorValue, string newValue)
		{
			if (this.Entries.ContainsKey(fieldName)) {
				ValueEntry existing = this.Entries[fieldName];
				// For example, recording ("A","1","2") and then ("A","3","4") sets WasModified,
				// keeps InitialValue "1" and stores "4". If the second call were ("A","2","5")
				// instead, no flag would be set.
				if (!string.Equals(existing.Value, priorValue)) {
					existing.WasModified = true;
				}
				existing.Value = newValue;
			} else {
				ValueEntry entry = new ValueEntry();
				entry.FieldName = fieldName;
				entry.InitialValue = priorValue;
				entry.Value = newValue;
				this.Entries.Add(fieldName, entry);
			}
		}
		public class ValueEntry
		{
			public string FieldName = "";
			public string InitialValue = "";
			public string Value = "";
			public bool WasModified = false;

			public ValueEntry()
			{
			}

			/// <summary>
			/// Null entries or null names compare as equal. Otherwise the comparison is ordinal, so
			/// "Z" sorts before "a".
			/// </summary>
			public static int CompareByFieldName(ValueTracker.ValueEntry first, ValueTracker.ValueEntry second)
			{
				if (first == null || second == null) return 0;
				else if (((first.FieldName == null)) || ((second.FieldName == null))) return 0;
				else return string.CompareOrdinal(first.FieldName, second.FieldName);
			}
		}
	}
}
