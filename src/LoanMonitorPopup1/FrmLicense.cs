/*
 * Shows a dialog where the user enters, checks and saves a product license key for the current
 * session. The constructor reads the stored key and client ID from the session. The Load handler
 * puts that key into the text box, and every change to the box runs the text-changed check. That
 * check decodes the key, shows a coloured status line, and turns the trial, reminder and extension
 * links on or off. The Save button validates the key and stores it through LicenseManager. Trial
 * and reminder requests open a request dialog and copy any returned key back into the box.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace LoanMonitorPopup1
{
	internal class FrmLicense : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label lblLicenseExpires;
		private HorizLine horizLine4;
		private System.Windows.Forms.LinkLabel linkPurchase;
		private System.Windows.Forms.Label lblPurchase;
		private System.Windows.Forms.LinkLabel linkTrial;
		private System.Windows.Forms.Label lblTrial;
		private System.Windows.Forms.LinkLabel linkForgot;
		private System.Windows.Forms.Label lblForgot;
		private System.Windows.Forms.TextBox txtLicenseKey;
		private System.Windows.Forms.Label lblLicenseKey;
		private System.Windows.Forms.Button btnSave;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.LinkLabel linkAbout;

        #region private Session Session
		/// <summary>
		/// Session the key is read for and saved to; every LicenseManager call and the window title
		/// depend on it.
		/// </summary>
		private EllieMae.Encompass.Client.Session Session = null;
        #endregion

        #region private string License_Key = ""
        /// <summary>
        /// Last key accepted by the text-changed check or returned by a request dialog; it is
        /// passed to the About dialog.
        /// </summary>
        private string License_Key = "";
		#endregion
        #region private string ClientID = ""
        private string ClientID = "";
		#endregion

        #region private bool NoKeyAtStart = false
        // true if no license key was stored when the form was loaded
        private bool NoKeyAtStart = false;
		#endregion

		#region private bool IsKeyValid = false
        // true if key is good
        private bool IsKeyValid = false;
        #endregion

		#region private System.ComponentModel.IContainer components;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		#endregion

		#region public FrmLicense()
		public FrmLicense()
		{
          	InitializeComponent();
		}
		#endregion

		#region public FrmLicense(EllieMae.Encompass.Client.Session sn)
		public FrmLicense(EllieMae.Encompass.Client.Session sn)
		{
            Session = sn;
            // These fields must be set before the Load handler runs, because Load copies
            // License_Key into the text box.
            License_Key = LicenseManager.GetLicenseKey(Session);
            ClientID = Session.ClientID;
			InitializeComponent();
		}
		#endregion

		#region private void FrmLicense_Load(object sender, System.EventArgs e)
		private void FrmLicense_Load(object sender, System.EventArgs e)
		{
            FrmLicense_Load();
		}
		#endregion
		#region private void FrmLicense_Load()
		private void FrmLicense_Load()
		{
            // A session with a local license file gets a red label so the user can tell it apart
            // from a normal key.
            if (LicenseManager.HasLocalLicense(Session)) {
                lblLicenseKey.Text = "Local License Key:";
                lblLicenseKey.ForeColor = Color.FromArgb(220, 0, 0);
            }
            this.Text = "LoanMonitorPopup1 License Key - " + Session.ClientID;

			// Adjusts the trial wording set in the layout code; the replace does nothing if the
			// label text no longer contains that phrase.
			this.lblTrial.Text = this.lblTrial.Text.Replace("7-day", "30" + "-day");

			this.linkAbout.Text = this.linkAbout.Text.Replace("DYNAMIC", "LoanMonitorPopup1");
			// Setting the text fires txtKey_TextChanged, so the status line and link states are
			// computed straight away from the stored key.
			this.txtLicenseKey.Text = License_Key;

			// Records an empty stored key; btnCancel_Click uses this to save a newly entered valid
			// key instead of discarding it.
			this.NoKeyAtStart = this.License_Key.Length < 1;
		}
		#endregion

		#region public void ClearLicenseDate()
		/// <summary>
		/// Moves the trial, reminder and key controls down and hides the extension row, rearranging
		/// the dialog for a user with no license date. Each call shifts the controls again, so it
		/// should be called once.
		/// </summary>
		public void ClearLicenseDate() {
			this.txtLicenseKey.Top += 2;

			this.lblTrial.Text = "- to get a full license key";
			this.lblTrial.Top += 10;
			this.linkTrial.Top += 10;
			this.lblForgot.Top += 16;
			this.linkForgot.Top += 16;

			this.lblPurchase.Visible = false;
			this.linkPurchase.Visible = false;
        }
		#endregion

		#region private void setLicenseDate(string text, System.Drawing.Color color, bool showTrial, bool showPurchase)
		/// <summary>
		/// Shows the status text in the given colour. The showTrial flag covers both the trial row
		/// and the forgotten-key row, and showPurchase covers the extension row.
		/// </summary>
		private void setLicenseDate(string text, System.Drawing.Color color, bool showTrial, bool showPurchase)
		{
			this.lblLicenseExpires.Visible = true;
			this.lblLicenseExpires.Text = text;
			this.lblLicenseExpires.ForeColor = color;

			this.lblTrial.Enabled = showTrial;
			this.linkTrial.Enabled = showTrial;
			this.lblForgot.Enabled = showTrial;
			this.linkForgot.Enabled = showTrial;
			this.lblPurchase.Enabled = showPurchase;
			this.linkPurchase.Enabled = showPurchase;
		}
		#endregion

		#region private void txtKey_TextChanged(object sender, System.EventArgs e)
		private void txtKey_TextChanged(object sender, System.EventArgs e) {
            try {
                // The flag is cleared first, so any early return below leaves the key marked
                // invalid.
                this.IsKeyValid = false;
			
                // "local" in any letter case is a request for a local license file, not a key to
                // decode. Save handles it, so both link rows are disabled here.
                if (this.txtLicenseKey.Text.ToUpper() == "LOCAL") {
                    setLicenseDate("local license key will be required", Color.Red, false, false);
                    return;
                }

                // Length is measured before trimming. For example, "ABC" is rejected here with the
                // trial links enabled and never reaches the decoder.
                if (this.txtLicenseKey.Text.Length < 16) {
                    setLicenseDate("trial or full license key is required", Color.Red, true, false);
                    return;
                }

                string clientID, prodID;
                DateTime expDate;  
                string message = LicenseKeyDecoder.DecodeLicenseKey(this.txtLicenseKey.Text.Trim(), 1, 1, out clientID, out prodID, out expDate);
                // A null client or product ID from the decoder means the key could not be read.
                if (clientID == null || prodID == null) {
                    setLicenseDate("invalid license key", Color.Red, true, true);
                    return;
                }

                // A null session client ID skips the client match, so the key is accepted for any
                // client.
                if (this.ClientID != null) {
                    if (string.Equals(this.ClientID, clientID) == false) {
                        setLicenseDate("license key for a different client", Color.Red, true, true);
                        return;
                    }
                }
                if (prodID != "LM1") {
                    setLicenseDate("license key for a different product", Color.Red, true, true);
                    return;
                }

                // An expired key is still kept in License_Key, but IsKeyValid stays false, so
                // Close will not auto-save it. Only the extension link is enabled.
                if (expDate < DateTime.Now) {
                    setLicenseDate("license expired " + expDate.ToString("MM/dd/yyyy"), Color.Red, false, true);
                    this.License_Key = this.txtLicenseKey.Text.Trim();
                    return;
                }

                TimeSpan ts = expDate - DateTime.Now;
                // A key expiring within 300 days is valid but shown in red. For example, 45.7 days
                // left is truncated by the int cast to "license expires in 45 days".
                if (ts.TotalDays < 300) {
                    this.IsKeyValid = true;
                    int days = (int) ts.TotalDays;
                    setLicenseDate("license expires in " + days.ToString() + " days", Color.Red, false, true);
                    this.License_Key = this.txtLicenseKey.Text.Trim();
                    return;
                }

                // valid license
                this.IsKeyValid = true;
                setLicenseDate("Full License", Color.Green, false, false);
                this.License_Key = this.txtLicenseKey.Text.Trim();
                return;
            }
            catch {
                // Any exception from decoding or comparing is shown as an invalid key, with every
                // link disabled.
                setLicenseDate("invalid license key", Color.Red, false, false);
                return;
            }
		}
		#endregion

		#region private void linkTrial_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		private void linkTrial_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e) {
            string s = null;
            // The wait cursor stays for the whole modal request dialog and is released even if an
            // exception is thrown.
            using (new WaitCursor(this, this.linkTrial))
            {
                try {
                    LicenseRequest frm = new LicenseRequest(this.Session);
                    frm.OrderDetail = "Trial";
                    FrmLicenseRequest frmlic = new FrmLicenseRequest(frm);
                    if (frmlic.ShowDialog(this) == DialogResult.OK) {
                        // The key is read only when the request dialog returns OK; otherwise s
                        // stays null and the text box is left as it is.
                        s = frm.LicenseKey;
                    }
                }
                catch (Exception ex) {
                    Misc.showErrorAlert("ERROR: " + ex.ToString());
                }
            }

            if (s != null) {
                // Setting the text re-runs the text-changed check on the returned key.
                this.txtLicenseKey.Text = s;
                this.License_Key = s;
            }
		}
		#endregion

		#region private void linkForgot_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		private void linkForgot_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e) {
            string s = null;
            using (new WaitCursor(this, this.linkForgot))
            {
                try {
                    LicenseRequest frm = new LicenseRequest(this.Session);
                    // Same flow as the trial request, except the order detail asks for a reminder
                    // of an existing key.
                    frm.OrderDetail = "Reminder";
                    FrmLicenseRequest frmlic = new FrmLicenseRequest(frm);
                    if (frmlic.ShowDialog(this) == DialogResult.OK) {
                        s = frm.LicenseKey;
                    }
                }
                catch (Exception ex) {
                    Misc.showErrorAlert("ERROR: " + ex.ToString());
                }
            }

            if (s != null) {
				this.txtLicenseKey.Text = s;
                this.License_Key = s;
			}
		}
		#endregion

		#region private void linkAbout_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		private void linkAbout_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e) {
            FrmAbout frm = new FrmAbout(this.License_Key);
            DialogResult result = frm.ShowDialog(this);
		}
		#endregion

		#region private void linkPayment_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		private void linkPayment_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e) {
            // The trimmed key is encoded and added to the query string, and the URL is opened with
            // the system's default handler.
            Process.Start("https://www.license-vendor.example/Payments/LicenseExtension?Key=" + Misc.encodeString(this.txtLicenseKey.Text.Trim()));
        }
		#endregion

		#region private void btnCancel_Click(object sender, System.EventArgs e)
		private void btnCancel_Click(object sender, System.EventArgs e) {
			// When the form opened with no stored key and a valid key has since been entered,
			// Close saves it instead of cancelling. This also runs for the Esc key, since
			// btnCancel is the form's CancelButton.
			if (this.NoKeyAtStart && this.IsKeyValid)
				this.btnSave_Click((object)null, (System.EventArgs)null);
			else
				this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
		}
		#endregion

		#region private void btnSave_Click(object sender, System.EventArgs e)
		private void btnSave_Click(object sender, System.EventArgs e) {
            try {
                using (new WaitCursor(this, this.btnSave)) {
                    string s = this.txtLicenseKey.Text.Trim();
                    // "LOCAL" is stored as the key, and the local license file is created if it
                    // does not exist yet.
                    if (string.Equals(s, "LOCAL", StringComparison.OrdinalIgnoreCase)) {
                        // update local file
                        LicenseManager.ioSetLicenseKey(this.Session, s);
                        string localPath = LicenseManager.GetLocalLicensePath(this.Session);
                        if (File.Exists(localPath) == false) {
                            try {
                                // create file
                                string directoryPath = Path.GetDirectoryName(localPath);
                                if (Directory.Exists(directoryPath) == false)
                                    Directory.CreateDirectory(directoryPath);
                                Misc.writeFile(localPath, "");
                                // After the empty file is created, the form reloads with a prompt
                                // as the key. The method returns without closing, so the user can
                                // then enter the local key.
                                this.License_Key = "Enter Local License Key";
                                this.FrmLicense_Load();
                                return;
                            }
                            catch (Exception ex) {
                                throw new Exception("Cannot create file: " + localPath + "\r\n\r\n" + ex.ToString());
                            }
                        }
                    }

                    // validate license key
                    string message = LicenseManager.ValidateLicenseKey(this.Session, s);
                    if (message != null) {
                        Misc.showErrorAlert(message);
                        return;
                    }

                    LicenseManager.SetLicenseKey(this.Session, s);
                    // Setting DialogResult closes the modal dialog with OK only after the key has
                    // been stored.
                    this.DialogResult = DialogResult.OK;
                }
            }
            catch (Exception ex) {
                Misc.showErrorAlert("Error: " + ex.ToString());
            }
        }
        #endregion

        #region protected override void Dispose(bool disposing)
        /// <summary>
        /// Disposes the designer's component container along with the form.
        /// </summary>
        protected override void Dispose(bool disposing) {
			if (disposing && this.components != null)
				this.components.Dispose();

            base.Dispose(disposing);
		}
		#endregion

		#region private void InitializeComponent()
		/// <summary>
		/// Builds the controls and their layout. The sample key text is set before the TextChanged
		/// handler is attached, so it is never validated; Load replaces it with the stored key.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmLicense));
			this.lblLicenseExpires = new System.Windows.Forms.Label();
			this.linkPurchase = new System.Windows.Forms.LinkLabel();
			this.lblPurchase = new System.Windows.Forms.Label();
			this.linkTrial = new System.Windows.Forms.LinkLabel();
			this.lblTrial = new System.Windows.Forms.Label();
			this.linkForgot = new System.Windows.Forms.LinkLabel();
			this.lblForgot = new System.Windows.Forms.Label();
			this.txtLicenseKey = new System.Windows.Forms.TextBox();
			this.lblLicenseKey = new System.Windows.Forms.Label();
			this.btnSave = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.linkAbout = new System.Windows.Forms.LinkLabel();
			this.horizLine4 = new HorizLine();
			this.SuspendLayout();
			// 
			// lblLicenseExpires
			// 
			this.lblLicenseExpires.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.lblLicenseExpires.Location = new System.Drawing.Point(209, 8);
			this.lblLicenseExpires.Name = "lblLicenseExpires";
			this.lblLicenseExpires.Size = new System.Drawing.Size(245, 16);
			this.lblLicenseExpires.TabIndex = 1;
			this.lblLicenseExpires.Text = "License Expires ##/##/####";
			this.lblLicenseExpires.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.lblLicenseExpires.Visible = false;
			// 
			// linkPurchase
			// 
			this.linkPurchase.AutoSize = true;
			this.linkPurchase.Location = new System.Drawing.Point(217, 115);
			this.linkPurchase.Name = "linkPurchase";
			this.linkPurchase.Size = new System.Drawing.Size(174, 14);
			this.linkPurchase.TabIndex = 8;
			this.linkPurchase.TabStop = true;
			this.linkPurchase.Text = "click here for license extension";
			this.linkPurchase.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkPayment_LinkClicked);
			// 
			// lblPurchase
			// 
			this.lblPurchase.AutoSize = true;
			this.lblPurchase.Location = new System.Drawing.Point(11, 115);
			this.lblPurchase.Name = "lblPurchase";
			this.lblPurchase.Size = new System.Drawing.Size(185, 14);
			this.lblPurchase.TabIndex = 7;
			this.lblPurchase.Text = "- to continue using this product:";
			// 
			// linkTrial
			// 
			this.linkTrial.AutoSize = true;
			this.linkTrial.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.linkTrial.Location = new System.Drawing.Point(217, 67);
			this.linkTrial.Name = "linkTrial";
			this.linkTrial.Size = new System.Drawing.Size(115, 14);
			this.linkTrial.TabIndex = 4;
			this.linkTrial.TabStop = true;
			this.linkTrial.Text = "click here to start";
			this.linkTrial.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkTrial_LinkClicked);
			// 
			// lblTrial
			// 
			this.lblTrial.AutoSize = true;
            this.lblTrial.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblTrial.Location = new System.Drawing.Point(11, 67);
			this.lblTrial.Name = "lblTrial";
			this.lblTrial.Size = new System.Drawing.Size(144, 14);
			this.lblTrial.TabIndex = 3;
			this.lblTrial.Text = "- for a free 7-day trial:";
			// 
			// linkForgot
			// 
			this.linkForgot.AutoSize = true;
			this.linkForgot.Location = new System.Drawing.Point(217, 91);
			this.linkForgot.Name = "linkForgot";
			this.linkForgot.Size = new System.Drawing.Size(131, 14);
			this.linkForgot.TabIndex = 6;
			this.linkForgot.TabStop = true;
			this.linkForgot.Text = "click here to retrieve it";
			this.linkForgot.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkForgot_LinkClicked);
			// 
			// lblForgot
			// 
			this.lblForgot.AutoSize = true;
			this.lblForgot.Location = new System.Drawing.Point(11, 91);
			this.lblForgot.Name = "lblForgot";
			this.lblForgot.Size = new System.Drawing.Size(178, 14);
			this.lblForgot.TabIndex = 5;
			this.lblForgot.Text = "- if you forgot your license key:";
			// 
			// txtLicenseKey
			// 
			this.txtLicenseKey.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
            this.txtLicenseKey.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.txtLicenseKey.Location = new System.Drawing.Point(9, 32);
			this.txtLicenseKey.MaxLength = 200;
			this.txtLicenseKey.Name = "txtLicenseKey";
			this.txtLicenseKey.Size = new System.Drawing.Size(444, 22);
			this.txtLicenseKey.TabIndex = 2;
			this.txtLicenseKey.Text = "12345678-12345678-12345678-12345678";
			this.txtLicenseKey.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.txtLicenseKey.TextChanged += new System.EventHandler(this.txtKey_TextChanged);
			// 
			// lblLicenseKey
			// 
			this.lblLicenseKey.Location = new System.Drawing.Point(8, 8);
			this.lblLicenseKey.Name = "lblLicenseKey";
			this.lblLicenseKey.Size = new System.Drawing.Size(181, 16);
			this.lblLicenseKey.TabIndex = 0;
			this.lblLicenseKey.Text = "License Key:";
			this.lblLicenseKey.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// btnSave
			// 
			this.btnSave.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnSave.BackColor = System.Drawing.SystemColors.Control;
			this.btnSave.Location = new System.Drawing.Point(268, 154);
			this.btnSave.Name = "btnSave";
			this.btnSave.Size = new System.Drawing.Size(90, 27);
			this.btnSave.TabIndex = 11;
			this.btnSave.Text = "Save";
			this.btnSave.UseVisualStyleBackColor = false;
			this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnCancel.BackColor = System.Drawing.SystemColors.Control;
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(364, 154);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(90, 27);
			this.btnCancel.TabIndex = 12;
			this.btnCancel.Text = "Close";
			this.btnCancel.UseVisualStyleBackColor = false;
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// linkAbout
			// 
			this.linkAbout.AutoSize = true;
			this.linkAbout.Location = new System.Drawing.Point(9, 160);
			this.linkAbout.Name = "linkAbout";
			this.linkAbout.Size = new System.Drawing.Size(97, 14);
			this.linkAbout.TabIndex = 10;
			this.linkAbout.TabStop = true;
			this.linkAbout.Text = "About DYNAMIC";
			this.linkAbout.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkAbout_LinkClicked);
			// 
			// horizLine4
			// 
			this.horizLine4.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.horizLine4.Location = new System.Drawing.Point(5, 143);
			this.horizLine4.Name = "horizLine4";
			this.horizLine4.Size = new System.Drawing.Size(452, 2);
			this.horizLine4.TabIndex = 9;
			this.horizLine4.TabStop = false;
			// 
			// FrmLicense
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 14F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(461, 187);
			this.Controls.Add(this.linkAbout);
			this.Controls.Add(this.lblLicenseExpires);
			this.Controls.Add(this.horizLine4);
			this.Controls.Add(this.linkPurchase);
			this.Controls.Add(this.lblPurchase);
			this.Controls.Add(this.linkTrial);
			this.Controls.Add(this.lblTrial);
			this.Controls.Add(this.linkForgot);
			this.Controls.Add(this.lblForgot);
			this.Controls.Add(this.txtLicenseKey);
			this.Controls.Add(this.lblLicenseKey);
			this.Controls.Add(this.btnSave);
			this.Controls.Add(this.btnCancel);
            this.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FrmLicense";
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "DYNAMIC";
			this.Load += new System.EventHandler(this.FrmLicense_Load);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

	}
}
