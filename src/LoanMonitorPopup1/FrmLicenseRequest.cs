/*
 * A licence request dialog built in code. It shows the request type and client, lets the user edit
 * the company, name and email, and lists the administrators. Send trims the edits and stores them
 * back into the request. It copies the request onto a CV object, with administrator keys joined by
 * semicolons, and calls the licence service. A non-empty key in the reply is trimmed into the
 * request and ends the dialog with OK. Any failure, including an empty reply, shows an alert and
 * leaves the form open for another try.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using A;

namespace LoanMonitorPopup1
{
	/// <summary>
	/// Trial or licence key reminder request. Send asks the licence server; a key in its reply goes
	/// into the request and the form closes with OK.
	/// </summary>
	internal class FrmLicenseRequest : System.Windows.Forms.Form
	{
		/// <summary>
		/// The caller's object is updated in place, so the edits and the key reach the caller
		/// through it rather than through the form.
		/// </summary>
		private LicenseRequest request = null;
		private System.Windows.Forms.Label lblRequest;
		private System.Windows.Forms.Label lblCompany;
		private System.Windows.Forms.TextBox txtCompany;
		private System.Windows.Forms.Label lblUserName;
		private System.Windows.Forms.TextBox txtUserName;
		private System.Windows.Forms.Label lblUserEmail;
		private System.Windows.Forms.TextBox txtUserEmail;
		private System.Windows.Forms.Label lblAdmins;
		private System.Windows.Forms.ListBox lstAdmins;
		private System.Windows.Forms.Button btnSend;
		private System.Windows.Forms.Button btnCancel;

		public FrmLicenseRequest(LicenseRequest request)
		{
			this.request = request;

			this.lblRequest = new System.Windows.Forms.Label();
			this.lblCompany = new System.Windows.Forms.Label();
			this.txtCompany = new System.Windows.Forms.TextBox();
			this.lblUserName = new System.Windows.Forms.Label();
			this.txtUserName = new System.Windows.Forms.TextBox();
			this.lblUserEmail = new System.Windows.Forms.Label();
			this.txtUserEmail = new System.Windows.Forms.TextBox();
			this.lblAdmins = new System.Windows.Forms.Label();
			this.lstAdmins = new System.Windows.Forms.ListBox();
			this.btnSend = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();

			this.lblRequest.SetBounds(12, 12, 440, 18);
			// The header line is set once, from the request as it is when the form is built.
			this.lblRequest.Text = request.OrderDetail + " request for client " + request.ClientID;
			this.lblCompany.SetBounds(12, 40, 100, 18);
			this.lblCompany.Text = "Company:";
			this.txtCompany.SetBounds(120, 38, 332, 22);
			this.txtCompany.Text = request.CompanyName;
			this.lblUserName.SetBounds(12, 68, 100, 18);
			this.lblUserName.Text = "Your name:";
			this.txtUserName.SetBounds(120, 66, 332, 22);
			this.txtUserName.Text = request.UserName;
			this.lblUserEmail.SetBounds(12, 96, 100, 18);
			this.lblUserEmail.Text = "Your email:";
			this.txtUserEmail.SetBounds(120, 94, 332, 22);
			this.txtUserEmail.Text = request.UserEmail;
			this.lblAdmins.SetBounds(12, 124, 100, 18);
			this.lblAdmins.Text = "Admins:";
			this.lstAdmins.SetBounds(120, 122, 332, 60);
			// The list only displays names and emails. What is sent are the keys of Admins, not
			// these strings.
			foreach (LicenseRequest.AdminInfo admin in request.Admins.Values) {
				this.lstAdmins.Items.Add(admin.FullName + " <" + admin.Email + ">");
			}
			this.btnSend.SetBounds(266, 194, 90, 27);
			this.btnSend.Text = "Send";
			this.btnSend.Click += new System.EventHandler(this.btnSend_Click);
			this.btnCancel.SetBounds(362, 194, 90, 27);
			this.btnCancel.Text = "Cancel";
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;

			this.ClientSize = new System.Drawing.Size(464, 233);
			this.Controls.AddRange(new Control[] { this.lblRequest, this.lblCompany, this.txtCompany, this.lblUserName, this.txtUserName,
				this.lblUserEmail, this.txtUserEmail, this.lblAdmins, this.lstAdmins, this.btnSend, this.btnCancel });
			// Enter triggers Send. Send sets no DialogResult on the button, so the form closes
			// only after a successful reply.
			this.AcceptButton = this.btnSend;
			this.CancelButton = this.btnCancel;
			this.Font = new System.Drawing.Font("Tahoma", 9F);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "LoanMonitorPopup1 License Request";
		}

		private void btnSend_Click(object sender, System.EventArgs e) {
			// The using block disposes the WaitCursor when the handler ends, whether the send
			// succeeds or fails.
			using (new WaitCursor(this, this.btnSend)) {
				try {
					// The trimmed edits are stored before the call, so they stay in the request
					// even if the send fails.
					this.request.CompanyName = this.txtCompany.Text.Trim();
					this.request.UserName = this.txtUserName.Text.Trim();
					this.request.UserEmail = this.txtUserEmail.Text.Trim();

					CV cv = new CV();
					cv.OrderDetail = this.request.OrderDetail;
					cv.ClientID = this.request.ClientID;
					cv.CompanyName = this.request.CompanyName;
					cv.UserName = this.request.UserName;
					cv.UserEmail = this.request.UserEmail;
					// Example: admin keys "a" and "b" are sent as "a;b". No admins give an empty
					// string.
					cv.Admins = string.Join(";", new System.Collections.Generic.List<string>(this.request.Admins.Keys).ToArray());

					GetLicense1Client client = LicenseManager.GetLicense1PortClient();
					try {
						SV reply = client.RequestResponse(cv);
						// A missing reply and an empty key are both turned into an exception, so
						// they reach the same alert as a failed call.
						if (reply == null || string.IsNullOrEmpty(reply.LicenseKey))
							throw new Exception("No license key was returned.");
						this.request.LicenseKey = reply.LicenseKey.Trim();
					}
					finally {
						// Abort runs whether the call returned or threw, so the client is never
						// left open after this block.
						client.Abort();
					}
					// Setting DialogResult on a modal form closes it, and the caller sees OK only
					// once LicenseKey has been set.
					this.DialogResult = System.Windows.Forms.DialogResult.OK;
				}
				catch (Exception ex) {
					// As in Misc.showExceptionAlert, the inner exception tells the cause (the server cannot
					// be reached).
					Exception cause = ex.InnerException != null ? ex.InnerException : ex;
					// The form stays open after the alert, so the user can change the details and
					// send again.
					Misc.showErrorAlert("Cannot send the license request: " + cause.Message);
				}
			}
		}
	}
}
