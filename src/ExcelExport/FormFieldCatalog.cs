using System;
using System.Collections.Generic;
using System.Linq;

namespace ExcelExport
{
    /// <summary>
    /// Sorts field IDs into four non-overlapping sets: on both the 1003 and the URLA forms, only on
    /// the 1003, only on the URLA, and only on the XLS list.
    /// </summary>
    internal class FormFieldCatalog
    {
        #region Member Variables

        /// <summary>
        /// All four sets stay null until LoadFieldSets has run. GetFieldStatus reports that as "?".
        /// </summary>
        private HashSet<string> fieldsInBoth = null;

        private HashSet<string> fieldsOnlyIn1003 = null;

        private HashSet<string> fieldsOnlyInUrla = null;

        private HashSet<string> fieldsOnlyInXls = null;

        #endregion

        #region Constructors

        public FormFieldCatalog()
        {
        }
        #endregion

        #region Public methods

        public void LoadFieldSets()
        {
            // fields1003 is the union of the three 1003 pages and fieldsUrla the union of the four URLA
            // parts.
            // Both must be complete before the comparisons below.
            HashSet<string> fields1003 = LoadFormFields("EncompassForm_1003Page1.txt");

            //Add the fields list from the page 2.
            AddAllFields(fields1003, LoadFormFields("EncompassForm_1003Page2.txt"));
            //Add the fields list from the page 3.
            AddAllFields(fields1003, LoadFormFields("EncompassForm_1003Page3.txt"));

            HashSet<string> fieldsUrla = LoadFormFields("EncompassForm_1003URLAPart1.txt");

            //Add the fields list from the part 2.
            AddAllFields(fieldsUrla, LoadFormFields("EncompassForm_1003URLAPart2.txt"));
            //Add the fields list from the part 3.
            AddAllFields(fieldsUrla, LoadFormFields("EncompassForm_1003URLAPart3.txt"));
            //Add the fields list from the part 4.
            AddAllFields(fieldsUrla, LoadFormFields("EncompassForm_1003URLAPart4.txt"));

            //This is the list of fields from the XLS form.
            HashSet<string> fieldsXls = LoadFieldList("Encompass_URLA2020_XLS.txt");

            //Both the 1003 and the URLA.
            this.fieldsInBoth = new HashSet<string>();
            //Only in the 1003.
            this.fieldsOnlyIn1003 = new HashSet<string>();
            //Only in the URLA.
            this.fieldsOnlyInUrla = new HashSet<string>();
            //Only in the XLS.
            this.fieldsOnlyInXls = new HashSet<string>();

            foreach (string s in fields1003) {
                if (fieldsUrla.Contains(s)) {
                    fieldsInBoth.Add(s);
                } else {
                    fieldsOnlyIn1003.Add(s);
                }
            }

            foreach (string s in fieldsUrla) {
                if (!fields1003.Contains(s)) {
                    this.fieldsOnlyInUrla.Add(s);
                }
            }

            // XLS fields found on either form are already covered by the first three sets, so only
            // the rest are kept here.
            foreach (string s in fieldsXls) {
                if (!fields1003.Contains(s)) {
                    if (!fieldsUrla.Contains(s)) {
                        this.fieldsOnlyInXls.Add(s);
                    }
                }
            }
        }


        /// <summary>
        /// Returns a code that tells in which form field lists the field appears.
        /// </summary>
        /// <param name="fieldId">The field ID.</param>
        /// <returns>"B"=In both the 1003 and the URLA. "O"=Only on the 1003. "N"=Only on the URLA. "u"=Only on the XLS. "?"=The field lists were not loaded.</returns>
        public string GetFieldStatus(string fieldId)
        {
            // If a resource fails to load, LoadFieldSets throws before all sets are assigned, so
            // this still returns "?".
            if (this.fieldsInBoth == null || this.fieldsOnlyIn1003 == null || this.fieldsOnlyInUrla == null || this.fieldsOnlyInXls == null) {
                return "?";
            }

            // The four sets never share an ID, so the order of these checks does not change the
            // result.
            if (this.fieldsInBoth.Contains(fieldId)) {
                //Both the 1003 and the URLA.
                return "B";
            }

            if (this.fieldsOnlyIn1003.Contains(fieldId)) {
                //Only in the 1003.
                return "O";
            }

            if (this.fieldsOnlyInUrla.Contains(fieldId)) {
                //Only in the URLA.
                return "N";
            }

            if (this.fieldsOnlyInXls.Contains(fieldId)) {
                //Only in the XLS.
                return "u";
            }
            // An ID in none of the lists gives an empty string, not "?". Callers must pass IDs in
            // upper case to match the form sets.
            return "";
        }

        private static HashSet<string> LoadFormFields(string resourceName)
        {
            string text = ReadResourceText(resourceName);
            HashSet<string> fields = new HashSet<string>();
            // Splitting on "\r" and "\n" separately, with empty entries removed, keeps CRLF files
            // from producing blank lines.
            string[] lines = text.Split(new string[] {"\r", "\n"}, StringSplitOptions.RemoveEmptyEntries);
            foreach (string line in lines) {
                int index = line.IndexOf("FIELD: ");
                // The marker must start within the first 10 characters. This skips lines that only
                // mention it further in.
                if (index >= 0 && index <= 10) {
                    // 7 is the length of "FIELD: ". For "  FIELD: 4000\tFirst Name", the result is
                    // "4000".
                    string fieldId = line.Substring(index + 7);
                    int tabIndex = fieldId.IndexOf('\t');
                    if (tabIndex > 0) {
                        fieldId = fieldId.Substring(0, tabIndex);
                    }
                    fieldId = fieldId.ToUpper().Trim();
                    if (!fields.Contains(fieldId)) {
                        fields.Add(fieldId);
                    }
                }
            }
            return fields;
        }

        private static HashSet<string> LoadFieldList(string resourceName)
        {
            string text = ReadResourceText(resourceName);
            HashSet<string> fields = new HashSet<string>();
            string[] lines = text.Split(new string[] {"\r", "\n"}, StringSplitOptions.RemoveEmptyEntries);
            foreach (string line in lines) {
                // Entries are kept as written, with no upper-casing, so they compare
                // case-sensitively with the upper-cased form sets.
                string trimmed = line.Trim();
                if (trimmed.Length > 0) {
                    if (!fields.Contains(trimmed)) {
                        fields.Add(trimmed);
                    }
                }
            }
            return fields;
        }
        #endregion

        #region Internal methods

        private static string ReadResourceText(string resourceName)
        {
            // Every resource must be embedded under this prefix. A missing name yields a null
            // stream, and the StreamReader then throws ArgumentNullException.
            string fullName = "LoanMonitorPopup1.URLA2020." + resourceName;
            System.Reflection.Assembly assembly = System.Reflection.Assembly.GetExecutingAssembly();
            using (System.IO.Stream stream = assembly.GetManifestResourceStream(fullName))
            {
                using (System.IO.StreamReader reader = new System.IO.StreamReader(stream))
                {
                    return reader.ReadToEnd();
                }
            }
        }

        /// <summary>
        /// Empty strings are skipped. The target set is changed in place.
        /// </summary>
        protected static void AddAllFields(HashSet<string> target, HashSet<string> source)
        {
            foreach (string field in source)
            {
                if (field.Length > 0)
                {
					if(!target.Contains(field)) {
                        target.Add(field);
                    }
                }
            }
        }

        #endregion
    }
}
