/*
 * A bordered single-value edit box. The inner borderless TextBox holds the text and raises
 * ValueChanged with this control as sender. The spacer values set where the text sits between the
 * top and bottom edges. BoxColor paints the box and the control with one color, so the area around
 * the text matches the text itself.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace LoanMonitorPopup1
{
	/// <summary>
	/// Bordered text box of the field value panel; the text sits between the top and bottom
	/// spacers.
	/// </summary>
	internal class CtrlFieldID : UserControl
	{
		private TextBox txtValue;
		/// <summary>
		/// Spacers are in pixels, from the client area's top and bottom edges.
		/// </summary>
		private int spacerTop = 0;
		private int spacerBottom = 0;

		/// <summary>
		/// Raised when the text changes.
		/// </summary>
		public event EventHandler ValueChanged;

		public CtrlFieldID()
		{
			this.txtValue = new TextBox();
			this.txtValue.BorderStyle = BorderStyle.None;
			this.txtValue.TextChanged += new EventHandler(this.txtValue_TextChanged);
			this.BorderStyle = BorderStyle.FixedSingle;
			this.Controls.Add(this.txtValue);
		}

		public string Value
		{
			get { return this.txtValue.Text; }
			set { this.txtValue.Text = value; }
		}

		public Color BoxColor
		{
			get { return this.txtValue.BackColor; }
			set
			{
				this.txtValue.BackColor = value;
				this.BackColor = value;
			}
		}

		public int SpacerTop
		{
			get { return this.spacerTop; }
			set
			{
				this.spacerTop = value;
				// PerformLayout calls OnLayout at once, so the new gap is applied without waiting
				// for a resize.
				this.PerformLayout();
			}
		}

		public int SpacerBottom
		{
			get { return this.spacerBottom; }
			set
			{
				this.spacerBottom = value;
				this.PerformLayout();
			}
		}

		protected override void OnLayout(
			LayoutEventArgs e )
		{
			base.OnLayout(e);
			// The text is inset 2 pixels on each side. Example: a 100x24 client area with spacers
			// 4 and 2 gives bounds (2, 4, 96, 18).
			this.txtValue.SetBounds(2, this.spacerTop, this.ClientSize.Width - 4, this.ClientSize.Height - this.spacerTop - this.spacerBottom);
		}

		private void txtValue_TextChanged(
			object		sender,
			EventArgs	e )
		{
			// Forwards the inner box's event with this control as sender. With no subscribers,
			// nothing is raised.
			if ( this.ValueChanged != null )
				this.ValueChanged(this, e);
		}
	}
}
