/*
 * A dialog showing an embedded product image, two link labels and a Close button. On load it
 * resizes the window so that the picture box matches the image's pixel size. Clicking the image
 * opens one of six addresses, chosen by the horizontal band that was clicked. Clicking a link
 * opens its displayed text. All addresses are passed to Process.Start.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows.Forms;
using System.Drawing;

namespace ExcelExport
{
	public class ProductPromoForm : Form
	{
#region " UI "

		private PictureBox picProducts;
		private Label labelPowerTools;
		private Label labelHomePage;
		private Button btnCancel;
		private LinkLabel linkHomePage;
		private LinkLabel linkPowerTools;

#region " Internals "
		/// <summary>
		/// Kept in a field so that Dispose can release the bitmap along with the form's components.
		/// </summary>
		private Bitmap productImage = null;
#endregion

#region " Properties/Designer "
		//Required by the Windows Form Designer.
		private System.ComponentModel.IContainer components = null;
#endregion

#region " Events "

#region " Dispose "
		//Form overrides dispose to clean up the component list.
		[DebuggerNonUserCode()]
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null) {
				components.Dispose();
			}
			if (disposing && productImage != null) {
				productImage.Dispose();
			}
			base.Dispose(disposing);
		}
#endregion

#region " Designer Generated Code "

		//NOTE: The following procedure is required by the Windows Form Designer
		//It can be modified using the Windows Form Designer.  
		//Do not modify it using the code editor.
		[DebuggerStepThrough()]
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ProductPromoForm));
			this.picProducts = new System.Windows.Forms.PictureBox();
			this.labelPowerTools = new System.Windows.Forms.Label();
			this.labelHomePage = new System.Windows.Forms.Label();
			this.btnCancel = new System.Windows.Forms.Button();
			this.linkHomePage = new System.Windows.Forms.LinkLabel();
			this.linkPowerTools = new System.Windows.Forms.LinkLabel();
			((System.ComponentModel.ISupportInitialize)(this.picProducts)).BeginInit();
			this.SuspendLayout();
			// 
			// pic1
			// 
			this.picProducts.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.picProducts.Location = new System.Drawing.Point(6, 5);
			this.picProducts.Name = "pic1";
			this.picProducts.Size = new System.Drawing.Size(1060, 574);
			this.picProducts.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.picProducts.TabIndex = 0;
			this.picProducts.TabStop = false;
			this.picProducts.Click += new System.EventHandler(this.PictureBox_Click);
			this.picProducts.MouseClick += new System.Windows.Forms.MouseEventHandler(this.PictureBox_MouseClick);
			// 
			// label2
			// 
			this.labelPowerTools.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.labelPowerTools.AutoSize = true;
			this.labelPowerTools.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.labelPowerTools.Location = new System.Drawing.Point(8, 583);
			this.labelPowerTools.Name = "label2";
			this.labelPowerTools.Size = new System.Drawing.Size(174, 14);
			this.labelPowerTools.TabIndex = 0;
			this.labelPowerTools.Text = "Partner PowerTools:";
			// 
			// label5
			// 
			this.labelHomePage.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.labelHomePage.AutoSize = true;
			this.labelHomePage.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.labelHomePage.Location = new System.Drawing.Point(8, 603);
			this.labelHomePage.Name = "label5";
			this.labelHomePage.Size = new System.Drawing.Size(167, 14);
			this.labelHomePage.TabIndex = 2;
			this.labelHomePage.Text = "Loan Monitor Home Page:";
			// 
			// btnCancel
			// 
			this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnCancel.BackColor = System.Drawing.SystemColors.ButtonFace;
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(956, 592);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(110, 27);
			this.btnCancel.TabIndex = 4;
			this.btnCancel.Text = "Close";
			this.btnCancel.UseVisualStyleBackColor = false;
			this.btnCancel.Click += new System.EventHandler(this.CloseButton_Click);
			// 
			// linkBelroRen
			// 
			this.linkHomePage.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.linkHomePage.AutoSize = true;
			this.linkHomePage.Location = new System.Drawing.Point(191, 603);
			this.linkHomePage.Name = "linkBelroRen";
			this.linkHomePage.Size = new System.Drawing.Size(310, 14);
			this.linkHomePage.TabIndex = 3;
			this.linkHomePage.TabStop = true;
			this.linkHomePage.Text = "https://www.tools-vendor.example/Products/LoanMonitor1";
			this.linkHomePage.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.LinkHomePage_LinkClicked);
			// 
			// linkLTK
			// 
			this.linkPowerTools.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.linkPowerTools.AutoSize = true;
			this.linkPowerTools.Location = new System.Drawing.Point(191, 583);
			this.linkPowerTools.Name = "linkLTK";
			this.linkPowerTools.Size = new System.Drawing.Size(255, 14);
			this.linkPowerTools.TabIndex = 1;
			this.linkPowerTools.TabStop = true;
			this.linkPowerTools.Text = "https://www.partner-vendor.example/PowerTools";
			this.linkPowerTools.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.LinkPowerTools_LinkClicked);
			// 
			// FrmWorkFaster
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 14F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.White;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(1072, 624);
			this.Controls.Add(this.linkPowerTools);
			this.Controls.Add(this.linkHomePage);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.labelHomePage);
			this.Controls.Add(this.labelPowerTools);
			this.Controls.Add(this.picProducts);
			this.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "FrmWorkFaster";
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Work 10x Faster With These Tools";
			this.Load += new System.EventHandler(this.ProductPromoForm_Load);
			((System.ComponentModel.ISupportInitialize)(this.picProducts)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
#endregion

#endregion

#endregion

#region " Loading "

		public ProductPromoForm()
		{
			this.InitializeComponent();
		}

		private void ProductPromoForm_Load(System.Object sender, System.EventArgs e)
		{
			try {
				// If the resource is missing, this returns null and the next line throws. The
				// empty catch swallows that error, so the form keeps its designer size and shows
				// no image.
				this.productImage = PopupLayout.LoadEmbeddedBitmap("All_Product_Lines_1060x574.png");

				// The picture box is anchored on all four sides, so changing the window by these
				// deltas makes the box exactly the image's size. An image of the designer size,
				// 1060x574, gives deltas of zero.
				int widthDelta = this.productImage.Width - this.picProducts.Width;
				int heightDelta = this.productImage.Height - this.picProducts.Height;

				this.Width = this.Width + widthDelta;
				this.Height = this.Height + heightDelta;

				// The image is assigned only after resizing succeeds.
				this.picProducts.Image = this.productImage;
			} catch (Exception) {
			}
		}
#endregion

#region " Event Handlers "

		private void PictureBox_Click(System.Object sender, System.EventArgs e)
		{

		}

		//Clicked on the image.
		private void PictureBox_MouseClick(System.Object sender, System.Windows.Forms.MouseEventArgs e)
		{
			string[] productUrls = new string[] {
				"https://www.tools-vendor.example/Products/CodeWizard",
				"https://www.tools-vendor.example/Products/BizRuleAnalyzer",
				"https://www.tools-vendor.example/Products/LoanMonitor1",
				"https://www.tools-vendor.example/Products/LoanDebugger2",
				"https://www.tools-vendor.example/Products/FormDebugger",
				"https://www.tools-vendor.example/Products/FieldExplorer"
			};
			// Splits the box height into six equal bands. With a height of 574, a click at Y=300
			// gives 6*300/574 = 3.13, which is index 3, the fourth address. The clamp catches a Y
			// equal to the height, which would give 6.
			int index = (int)Math.Floor(1d * productUrls.Length * e.Y / this.picProducts.Height);
			if (index >= productUrls.Length) index = productUrls.Length - 1;
			this.OpenUrl(productUrls[index]);
		}

		private void OpenUrl(string url)
		{
			Process process = System.Diagnostics.Process.Start(url);
		}

		private void PhoneLink_LinkClicked(System.Object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			this.CallLink(sender);
		}

		private void SecondPhoneLink_LinkClicked(System.Object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			this.CallLink(sender);
		}


		private void EmailLink_LinkClicked(System.Object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			this.EmailLink(sender);
		}

		private void SecondEmailLink_LinkClicked(System.Object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			this.EmailLink(sender);
		}

		private void LinkPowerTools_LinkClicked(System.Object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			// Both link handlers pass their own LinkLabel instead of sender, so OpenLink always
			// receives a LinkLabel.
			this.OpenLink(this.linkPowerTools);
		}

		private void LinkHomePage_LinkClicked(System.Object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			this.OpenLink(this.linkHomePage);
		}

		private void OpenLink(System.Object sender)
		{
			// The sender must be a LinkLabel, and its displayed text is used as the address.
			LinkLabel link = (LinkLabel)sender;
			Process process = System.Diagnostics.Process.Start(link.Text);
		}

		private void CallLink(System.Object sender)
		{
			LinkLabel link = (LinkLabel)sender;
			// Prefixes the link text with "tel:", so "555-0100" becomes "tel:555-0100".
			Process process = System.Diagnostics.Process.Start("tel:" + link.Text);
		}

		private void EmailLink(System.Object sender)
		{
			LinkLabel link = (LinkLabel)sender;
			// Appends a fixed subject and body as query parameters after a "mailto:" built from
			// the link text; the spaces in them are passed as written.
			Process process = System.Diagnostics.Process.Start("mailto:" + link.Text + "?subject=Encompass Tools&body=Please tell me more about CodeWizard, BizRuleAnalyzer, LoanDebugger and FormDebugger.");
		}

		private void CloseButton_Click(System.Object sender, System.EventArgs e)
		{
			// Pressing Esc also reaches this handler, because btnCancel is the form's
			// CancelButton.
			this.Close();
		}
#endregion


	}
}
