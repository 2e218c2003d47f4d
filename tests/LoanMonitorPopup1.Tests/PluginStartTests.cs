using System.IO;
using System.Windows.Forms;
using EllieMae.Encompass.Automation;
using Xunit;

namespace LoanMonitorPopup1.Tests
{
    public class PluginStartTests
    {
        [Fact]
        public void WithoutLogFileThePluginRegistersNoLoanHandlers()
        {
            File.Delete(Ui.LogFile);
            Panel work;
            using (Form main = Ui.NewMainWindow(out work))
            {
                main.Activate();
                Ui.Pump();
                int before = Application.OpenForms.Count;
                new EncompassPlugin();
                EncompassApplication.OpenLoan(Ui.NewLoan(Ui.NewSession()));
                Ui.Pump();
                Assert.Equal(before, Application.OpenForms.Count);
            }
        }
    }
}
