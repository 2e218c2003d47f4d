/*
 * Holds two static lookup tables that the static constructor fills once: a list of known section
 * names and a map from internal form names to display names. IsKnownSection matches a name against
 * the list while ignoring case, and it also accepts any name that begins with "State-Specific
 * Information -". ResolveSectionName translates an internal name through the alias map and returns
 * it unchanged when the map has no entry. Some aliases resolve to names that are not in the list;
 * for example "TQLServices" becomes "TQL Services", which IsKnownSection rejects.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using StructLayoutAttribute = System.Runtime.InteropServices.StructLayoutAttribute;

namespace ExcelExport
{
	public class ContactSections
	{

		/// <summary>
		/// Both tables are public and mutable, so other code can change them after the static
		/// constructor runs.
		/// </summary>
		public static List<string> SectionNames;
		public static Dictionary<string, string> SectionAliases;

		static ContactSections()
		{
			SectionNames = new List<string>();

			SectionAliases = new Dictionary<string, string>();

			SectionNames = new List<string>();
			SectionNames.Add("File Contacts");
			SectionNames.Add("Business Contacts");
			SectionNames.Add("Conversation Log");
			SectionNames.Add("Tasks");
			SectionNames.Add("AUS Tracking");
			SectionNames.Add("Disclosure Tracking");
			SectionNames.Add("Employment Status Verification Timeline");
			SectionNames.Add("Funding Worksheet");
			SectionNames.Add("Funding Balancing Worksheet");
			SectionNames.Add("Broker Check Calculation");
			SectionNames.Add("Secondary Registration / Snapshot List");
			SectionNames.Add("Interim Servicing Worksheet");
			SectionNames.Add("Audit Trail");
			SectionNames.Add("1003 Page 4");
			SectionNames.Add("Affiliated Business Arrangements");
			SectionNames.Add("ATR/QM Management");
			SectionNames.Add("Borrower Information - Vesting");
			SectionNames.Add("Custom Fields");
			SectionNames.Add("FHA Management");
			SectionNames.Add("HMDA Information");
			SectionNames.Add("Home Counseling Providers");
			SectionNames.Add("MLDS - CA GFE");
			SectionNames.Add("Request for Copy of Tax Return");
			SectionNames.Add("Settlement Service Provider List");
			SectionNames.Add("State-Specific Disclosure Information");
			// The list lookup treats the asterisk literally, not as a wildcard; IsKnownSection
			// covers this family with its prefix check instead.
			SectionNames.Add("State-Specific Information - *");
			SectionNames.Add("ULDD");
			SectionNames.Add("USDA Management");
			SectionNames.Add("VA Management");
			SectionNames.Add("VOD");
			SectionNames.Add("VOE");
			SectionNames.Add("VOL");
			SectionNames.Add("VOM");
			SectionNames.Add("VOR");

			SectionAliases = new Dictionary<string, string>();
			// Add throws on a duplicate key, which would make the static constructor fail and
			// leave the type unusable.
			SectionAliases.Add("ConversationWS", "Conversation Log");
			SectionAliases.Add("MilestoneTaskListControl", "Tasks");
			SectionAliases.Add("AUSTrackingTool", "AUS Tracking");
			SectionAliases.Add("DisclosureTrackingWS", "Disclosure Tracking");
			SectionAliases.Add("TQLServices", "TQL Services");
			SectionAliases.Add("VerificationTool", "Verification Tool");
			SectionAliases.Add("LoanLockTool", "Lock Tool");
			SectionAliases.Add("ServicingDetailsWorksheet", "Interim Servicing Worksheet");
			SectionAliases.Add("AuditTrail", "Audit Trail");
			SectionAliases.Add("AffiliatedBusinessArrangementForm", "Affiliated Business Arrangements");
			SectionAliases.Add("HomeCounselingProviderForm", "Home Counseling Providers");
			SectionAliases.Add("SettlementServiceForm", "Settlement Service Provider List");
		}

		public ContactSections()
		{
		}

		/// <summary>
		/// A null formName throws at StartsWith. The prefix check is case-sensitive, while the list
		/// check ignores case, so "vod" is accepted but "state-specific information - TX" is not.
		/// </summary>
		public static bool IsKnownSection(string formName)
		{
			//Check if the form name starts with "State-Specific Information -".
			if (formName.StartsWith("State-Specific Information -")) {
				return true;
			}

			foreach (string s in SectionNames) {
				if (string.Equals(s, formName, StringComparison.OrdinalIgnoreCase)) {
					return true;
				}
			}
			return false;
		}

		public static string ResolveSectionName(string formName)
		{
			// The lookup is case-sensitive: "AuditTrail" becomes "Audit Trail", but "auditTrail"
			// comes back unchanged. A null formName throws.
			if (SectionAliases.ContainsKey(formName)) {
				return SectionAliases[formName];
			} else {
				return formName;
			}
		}

		/// <summary>
		/// True if this is a VOD, VOE, VOR, VOL or VOM.
		/// </summary>
		/// <param name="formName">The form name.</param>
		/// <returns>true if this is a VOD, VOE, VOR, VOL or VOM</returns>
		public static bool IsVerificationSection(string formName)
		{
			// string.Equals compares ordinally and with case, so "vod" returns false here even
			// though IsKnownSection accepts it.
			if (string.Equals(formName, "VOD") || string.Equals(formName, "VOE") || string.Equals(formName, "VOL") || string.Equals(formName, "VOM") || string.Equals(formName, "VOR")) {
				return true;
			} else {
				return false;
			}
		}
	}
}
