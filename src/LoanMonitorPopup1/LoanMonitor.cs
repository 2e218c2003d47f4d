/*
 * The plugin's constructor creates a LoanMonitor, which takes the active window as the owner for
 * its dialogs and, only when a log file exists at a fixed path, checks the license before
 * subscribing to loan open and close events. Each opened loan gets a FrmMainMonitor shown over
 * that window, and closing the loan closes and disposes the form held in the watcher field. If the
 * license is invalid, users with the admin persona can enter a new key and the check runs again.
 */
using EllieMae.Encompass.Automation;
using EllieMae.Encompass.BusinessObjects.Loans.Logging;
using EllieMae.Encompass.Client;
using EllieMae.Encompass.ComponentModel;
using System;
using System.Linq;

namespace LoanMonitorPopup1
{
    [EllieMae.Encompass.ComponentModel.Plugin]
    public class EncompassPlugin
    {
        private LoanMonitor monitor = null;

        public EncompassPlugin()
        {
            monitor = new LoanMonitor();
        }
    }
}

// ---------------------------------------------------------

namespace LoanMonitorPopup1
{
    public class LoanMonitor
    {
        private FrmMainMonitor watcher = null;

        public LoanMonitor()
        {
            // The active form is read only once, here; if none is active now, the monitor stops
            // and never subscribes to loan events.
            pipelineForm = System.Windows.Forms.Form.ActiveForm;

            if (pipelineForm == null)
            {
                Misc.showErrorAlert("LoanMonitorPopup1 cannot start.  Cannot resolve main Encompass Window.  Please contact IT Support.");
                return;
            }

            // check for log file
            if (LogFileExists())
            {
                Start();
            }
        }

        public static System.Windows.Forms.Form pipelineForm = null;  // Window messages display from

        private void Start()
        {
            Session session = EncompassApplication.Session;
            string server = LicenseManager.GetLicenseKey(session);

            // A key equal to "LOCAL" in any letter case ends startup with no validation and no
            // event subscription.
            if (string.Equals(server, "LOCAL", StringComparison.OrdinalIgnoreCase))
            {
                return;
            }

            // A null result means the key is valid; any other value is the message shown to the
            // user.
            string licenseError = LicenseManager.ValidateLicenseKey(session, server);

            // license is valid
            if (licenseError == null)
            {
                EncompassApplication.LoanOpened += new EventHandler(OnLoanOpened);
                EncompassApplication.LoanClosing += new EventHandler(OnLoanClosing);
                return;
            }

            if (LicenseRequest.HasPersona(EncompassApplication.Session.UserInfo, "admin"))
            {
                System.Windows.Forms.DialogResult result = Misc.askYesNoQuestion(
                    "LoanMonitorPopup1 cannot start.\r\n\r\n" +
                    licenseError +
                    "\r\n\r\nEnter new license key?");

                if (result == System.Windows.Forms.DialogResult.Yes)
                {
                    FrmLicense licenseInput = new FrmLicense(EncompassApplication.Session);
                    licenseInput.ShowDialog(pipelineForm);
                    // The recursive call repeats the question after each attempt until the key
                    // validates or the user answers No.
                    Start(); // redo check after input key
                }
            }
        }

        private bool LogFileExists()
        {
            return (System.IO.File.Exists("C:\\EncompassLog\\LoanMonitor.txt"));
        }

        private void OnLoanOpened(object sender, EventArgs e)
        {
            // The log file is checked again on every open, so deleting it stops new popups while
            // the handlers stay subscribed.
            if (LogFileExists())
            {
                if (EncompassApplication.CurrentLoan != null)
                {
                    watcher = new FrmMainMonitor(EncompassApplication.CurrentLoan);
                    watcher.Show(pipelineForm);
                }
            }
        }

        private void OnLoanClosing(object sender, EventArgs e)
        {
            // release watcher when the loan closes
            if (watcher != null)
            {
                // Errors from Close and Dispose are swallowed, so the reference is always cleared.
                try { watcher.Close(); } catch { }
                try { watcher.Dispose(); } catch { }
                watcher = null;
            }
        }
    }
}
