using EllieMae.Encompass.BusinessObjects.Loans;
using System.Windows.Forms;
using ExcelExport;

namespace LoanMonitorPopup1
{
    public partial class FrmChangedFields : Form
    {
        private EllieMae.Encompass.BusinessObjects.Loans.Loan loan = null;   // current loan
        private ValueTracker changes = null;  // fields that changed
        private ListView lvChanges;
        private ColumnHeader colFieldId;
        private ColumnHeader colInitialValue;
        private ColumnHeader colCurrentValue;
        private ColumnHeader colBpDiff;
        private Button btnExport;
        private Button btnClose;
        private System.Windows.Forms.Timer tmrResize;  // for pause between resizes
        private System.Windows.Forms.ColumnHeader colDescription;
        private System.Windows.Forms.CheckBox chkShowAll;
        private System.Windows.Forms.Label lblTotal;
        private System.ComponentModel.IContainer components = null;
    }
}
