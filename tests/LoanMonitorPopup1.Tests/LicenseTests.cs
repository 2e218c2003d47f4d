/*
 * Checks the license dialog: how its status follows a typed key, what Save stores, the trial
 * request, the about box and the purchase link, together with the URL encoding helpers.
 */
using System;
using System.IO;
using System.Windows.Forms;
using EllieMae.Encompass.Client;
using Xunit;

namespace LoanMonitorPopup1.Tests
{
    public class LicenseTests
    {
        static FrmLicense ShowLicenseDialog(Session session)
        {
            // The static LicenseManager._GetLicense1Key is set to null before each form is built,
            // so no value left by an earlier test reaches the new dialog.
            LicenseManager._GetLicense1Key = null;
            FrmLicense form = new FrmLicense(session);
            form.Show();
            Ui.Pump();
            return form;
        }

        static string Status(FrmLicense form, string key)
        {
            // The status label is read right after setting the text, so it must update while the
            // key is typed, not only on Save.
            Ui.Get<TextBox>(form, "txtLicenseKey").Text = key;
            return Ui.Get<Label>(form, "lblLicenseExpires").Text;
        }

        [Fact]
        public void DialogShowsClientAndFollowsTheTypedKey()
        {
            using (FrmLicense form = ShowLicenseDialog(Ui.NewSession()))
            {
                Assert.Equal("LoanMonitorPopup1 License Key - 3011234567", form.Text);
                // Lower-case local asks for a local key, ten digits ask for a trial or full key,
                // and 32 hex characters are checked and rejected.
                Assert.Equal("local license key will be required", Status(form, "local"));
                Assert.Equal("trial or full license key is required", Status(form, "0123456789"));
                Assert.Equal("invalid license key", Status(form, "0123456789ABCDEF0123456789ABCDEF"));
            }
        }

        [Fact]
        public void SaveValidatesAKeyAndStoresLocal()
        {
            Session session = Ui.NewSession();
            string localPath = LicenseManager.GetLocalLicensePath(session);
            // The local license file is deleted before and after, so it is Save that has to create
            // it.
            File.Delete(localPath);
            using (FrmLicense form = ShowLicenseDialog(session))
            {
                Button save = Ui.Get<Button>(form, "btnSave");
                Ui.Get<TextBox>(form, "txtLicenseKey").Text = "0123456789ABCDEF0123456789ABCDEF";
                // A rejected key shows one message and stores no custom data object; LOCAL is then
                // stored as UTF-8 text and also written to the local file.
                Assert.Equal(new[] { "Invalid license key" }, Ui.WithDialogs(save.PerformClick, Ui.Ok));
                Assert.Null(session.DataExchange.GetCustomDataObject("LoanMonitorPopup1LicenseKey.txt"));

                Ui.Get<TextBox>(form, "txtLicenseKey").Text = "LOCAL";
                save.PerformClick();
                Assert.Equal("LOCAL", System.Text.Encoding.UTF8.GetString(session.DataExchange.GetCustomDataObject("LoanMonitorPopup1LicenseKey.txt").Data));
                Assert.True(File.Exists(localPath));
                Assert.Equal("Local License Key:", Ui.Get<Label>(form, "lblLicenseKey").Text);
            }
            File.Delete(localPath);
        }

        [Fact]
        public void TrialRequestShowsTheSessionAndReportsTheUnreachableServer()
        {
            using (FrmLicense form = ShowLicenseDialog(Ui.NewSession()))
            {
                Form request = null;
                string admins = null;
                // The first callback keeps the request form, reads its first admin and queues a
                // click on btnSend with BeginInvoke, so the click runs after the callback returns;
                // the second sets the request form's DialogResult to Cancel so it closes, and
                // seen[1] must hold the send error.
                var seen = Ui.WithDialogs(() => Ui.Call(form, "linkTrial_LinkClicked", null, null),
                    f => { request = f; admins = (string)Ui.Get<ListBox>(f, "lstAdmins").Items[0]; f.BeginInvoke((Action)Ui.Get<Button>(f, "btnSend").PerformClick); return DialogResult.None; },
                    f => { request.DialogResult = DialogResult.Cancel; return DialogResult.OK; });
                Assert.Equal("Trial request for client 3011234567", Ui.Get<Label>(request, "lblRequest").Text);
                Assert.Equal("Lender Inc", Ui.Get<TextBox>(request, "txtCompany").Text);
                Assert.Equal("Ada Admin <ada@lender.test>", admins);
                Assert.StartsWith("Cannot send the license request: ", seen[1]);
                // The failed request leaves the key box empty.
                Assert.Equal("", Ui.Get<TextBox>(form, "txtLicenseKey").Text);
            }
        }

        [Fact]
        public void AboutShowsProductVersionAndKey()
        {
            using (FrmLicense form = ShowLicenseDialog(Ui.NewSession()))
            {
                Ui.Get<TextBox>(form, "txtLicenseKey").Text = "LOCAL";
                string version = null, key = null;
                Ui.WithDialogs(() => Ui.Call(form, "linkAbout_LinkClicked", null, null),
                    f => { version = Ui.Get<Label>(f, "lblVersion").Text; key = Ui.Get<Label>(f, "lblLicenseKey").Text; return DialogResult.Cancel; });
                Assert.Equal("Version " + typeof(Misc).Assembly.GetName().Version, version);
                // The typed LOCAL key does not appear in the about box.
                Assert.Equal("License Key: ", key);
            }
        }

        [Fact]
        public void ExtensionLinkOpensTheExtensionPageForATypedKey()
        {
            using (FrmLicense form = ShowLicenseDialog(Ui.NewSession()))
            {
                Assert.False(Ui.Get<LinkLabel>(form, "linkPurchase").Enabled);
                Status(form, "0123456789ABCDEF0123456789ABCDEF");
                Assert.True(Ui.Get<LinkLabel>(form, "linkPurchase").Enabled);
                // No browser here: Process.Start is reached and finds nothing to open the page with.
                var error = Assert.Throws<System.Reflection.TargetInvocationException>(() => Ui.Call(form, "linkPayment_LinkClicked", null, null));
                Assert.IsType<System.ComponentModel.Win32Exception>(error.InnerException);
                // Spaces become +, while + and & are percent-encoded; decoding brings back a
                // non-ASCII character unchanged.
                Assert.Equal("a+b%2Bc%26", Misc.encodeString("a b+c&"));
                Assert.Equal("5 \u20AC", Misc.decodeString(Misc.encodeString("5 \u20AC")));
            }
        }
    }
}
