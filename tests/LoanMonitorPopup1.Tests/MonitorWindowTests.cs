using System.IO;
using System.Windows.Forms;
using EllieMae.Encompass.BusinessObjects.Loans;
using Xunit;

namespace LoanMonitorPopup1.Tests
{
    public class MonitorWindowTests
    {
        [Fact]
        public void OpensForTheLoanWithItsTitle()
        {
            File.WriteAllText(Ui.LogFile, "");
            Panel work;
            using (Form main = Ui.NewMainWindow(out work))
            {
                A.W w = Ui.OpenMonitor(Ui.NewLoan(Ui.NewSession()));
                Assert.Equal("LoanMon - L100 - Smith", w.Text);
                System.Console.WriteLine(w.Width + " " + w.Location + " " + Screen.FromControl(main).WorkingArea);
                new System.Diagnostics.Process { StartInfo = { FileName = "xwd", Arguments = "-root -out /tmp/s.xwd", UseShellExecute = false } }.Start().ToString();
                Ui.Pump(1500);
                w.Close();
            }
        }
    }
}
