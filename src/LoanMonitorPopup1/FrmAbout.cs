/*
 * A fixed-size modal dialog that shows the product name, the version from Misc.getVersion and the
 * licence key passed in. The key is shown as given. All controls are placed with absolute bounds
 * in the constructor, with no designer file. Close is both the form's CancelButton and a Cancel
 * DialogResult button, so Escape or a click on Close ends the dialog when it is shown with
 * ShowDialog.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace LoanMonitorPopup1
{
	/// <summary>
	/// Product name, version and licence key.
	/// </summary>
	internal class FrmAbout : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label lblProduct;
		private System.Windows.Forms.Label lblVersion;
		private System.Windows.Forms.Label lblLicenseKey;
		private System.Windows.Forms.Button btnClose;

		public FrmAbout(string licenseKey)
		{
			this.lblProduct = new System.Windows.Forms.Label();
			this.lblVersion = new System.Windows.Forms.Label();
			this.lblLicenseKey = new System.Windows.Forms.Label();
			this.btnClose = new System.Windows.Forms.Button();

			this.lblProduct.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Bold);
			this.lblProduct.SetBounds(12, 12, 400, 22);
			this.lblProduct.Text = "LoanMonitorPopup1";
			this.lblVersion.SetBounds(12, 40, 400, 18);
			// The version text is read once, when the form is built.
			this.lblVersion.Text = "Version " + Misc.getVersion();
			this.lblLicenseKey.SetBounds(12, 62, 400, 18);
			this.lblLicenseKey.Text = "License Key: " + licenseKey;
			this.btnClose.SetBounds(322, 92, 90, 27);
			this.btnClose.Text = "Close";
			// A button with a DialogResult closes a modal form without a Click handler.
			this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;

			this.ClientSize = new System.Drawing.Size(424, 131);
			this.Controls.AddRange(new Control[] { this.lblProduct, this.lblVersion, this.lblLicenseKey, this.btnClose });
			this.CancelButton = this.btnClose;
			this.Font = new System.Drawing.Font("Tahoma", 9F);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "About LoanMonitorPopup1";
		}
	}
}
