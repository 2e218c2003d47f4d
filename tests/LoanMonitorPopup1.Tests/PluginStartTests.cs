/*
 * Checks how the plug-in starts under each licence and window condition. It constructs the plug-in
 * while a timer answers its modal dialogs, then compares the texts of the dialogs it showed. After
 * each start a loan is opened and no monitor window may appear.
 */
using System.IO;
using System.Text;
using System.Windows.Forms;
using EllieMae.Encompass.Automation;
using EllieMae.Encompass.Client;
using Xunit;

namespace LoanMonitorPopup1.Tests
{
    public class PluginStartTests
    {
        /// <summary>Constructs the plug-in as Encompass does, with the main window active; returns the dialogs it showed.</summary>
        static string[] StartPlugin(Session session, params System.Func<Form, DialogResult>[] answers)
        {
            Panel work;
            using (Form main = Ui.NewMainWindow(out work))
            {
                // Activating the main window and pumping makes it Form.ActiveForm by the time the
                // plug-in's constructor runs.
                main.Activate();
                Ui.Pump();
                string[] seen = Ui.WithDialogs(() => new EncompassPlugin(), answers).ToArray();
                EncompassApplication.OpenLoan(Ui.NewLoan(session));
                Ui.Pump();
                Assert.Equal(0, Ui.MonitorWindows());
                EncompassApplication.CloseLoan();
                return seen;
            }
        }

        [Fact]
        public void WithoutLogFileThePluginRegistersNoLoanHandlers()
        {
            File.Delete(Ui.LogFile);
            Assert.Empty(StartPlugin(Ui.NewSession()));
        }

        [Fact]
        public void WithoutAnActiveMainWindowItShowsAnError()
        {
            // As a precondition no form is active, so the plug-in finds no main window; Ok closes
            // the error box.
            Assert.Null(Form.ActiveForm);
            string[] seen = Ui.WithDialogs(() => new EncompassPlugin(), Ui.Ok).ToArray();
            Assert.Equal(new[] { "LoanMonitorPopup1 cannot start.  Cannot resolve main Encompass Window.  Please contact IT Support." }, seen);
        }

        [Fact]
        public void StoredKeyLocalWithoutLocalKeyFileStartsNothingSilently()
        {
            File.WriteAllText(Ui.LogFile, "");
            Session session = Ui.NewSession();
            File.Delete(LicenseManager.GetLocalLicensePath(session));
            // The stored key is the text "LOCAL" while the local licence file is gone, and the
            // plug-in must stop without any dialog.
            session.DataExchange.SaveCustomDataObject("LoanMonitorPopup1LicenseKey.txt", new EllieMae.Encompass.BusinessObjects.DataObject(Encoding.UTF8.GetBytes("LOCAL")));
            Assert.Empty(StartPlugin(session));
        }

        [Fact]
        public void AnAdminIsAskedForANewKeyAndTheCheckRunsAgainAfterTheDialog()
        {
            File.WriteAllText(Ui.LogFile, "");
            string question = "LoanMonitorPopup1 cannot start.\r\n\r\nInvalid license key\r\n\r\nEnter new license key?";
            // Yes answers the first question and opens the key dialog, and Cancel closes it. The
            // repeated question shows the check ran again, and No ends it.
            string[] seen = StartPlugin(Ui.NewSession(), Ui.Yes, Ui.Cancel, Ui.No);
            Assert.Equal(new[] { question, "LoanMonitorPopup1 License Key - 3011234567", question }, seen);
        }

        [Fact]
        public void AnyoneElseWithABadKeyIsNotAsked()
        {
            File.WriteAllText(Ui.LogFile, "");
            // A non-admin user with the same invalid key sees no question at all.
            Assert.Empty(StartPlugin(Ui.NewSession(admin: false)));
        }
    }
}
