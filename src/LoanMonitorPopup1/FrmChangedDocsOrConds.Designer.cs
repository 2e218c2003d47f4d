using EllieMae.Encompass.BusinessObjects.Loans;
using System.Windows.Forms;

namespace LoanMonitorPopup1
{
    public partial class FrmChangedDocsOrConds : Form
    {
        private Button btnClose;
        private Button btnExport;
        private ListView lvChanges;
        private ColumnHeader colTitle;
        private ColumnHeader colDescription;
        private ColumnHeader colChanges;
        private System.Windows.Forms.Timer tmrResize;  // for pause between resizes
    }
}
