using System;
using System.Windows.Forms ;

namespace LoanMonitorPopup1
{
	/// <summary>
	/// Summary description for WaitCursor.
	/// </summary>
	internal class WaitCursor : IDisposable
	{
		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="control"></param>
		public WaitCursor(
			Control control)
			: this (control, null)
		{
		}

		private Control m_control = null ;
		private Control m_control2 = null ;

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="control"></param>
		/// <param name="hideControl"></param>
		public WaitCursor(
			Control control,
			Control hideControl)
		{
			m_control = control;
			m_control2 = hideControl;

			if ( control != null )
			{
				// Failures are swallowed because the control may already be disposed, and hiding
				// the wait cursor must never break the work being wrapped.
				try
				{
					control.Cursor = Cursors.WaitCursor;
				}
				catch
				{
				}
			}

			if ( m_control2 != null )
			{
				try
				{
					m_control2.Visible = false;
					// Update forces an immediate repaint, so the control disappears before the
					// long operation blocks the message loop.
					m_control2.Update();
				}
				catch
				{
				}
			}
		}

		/// <summary>
		/// Keep the second control hidden when disposed.
		/// </summary>
		public void keepHidden(
			)
		{
			// Clearing the reference stops Dispose from making the control visible again.
			m_control2 = null;
		}

		/// <summary>
		/// Summary description for WaitCursor.
		/// </summary>
		public void Dispose(
			)
		{
			if ( m_control != null )
			{
				// Reset the cursor
				try
				{
					m_control.Cursor = Cursors.Default;
				}
				catch
				{
				}

				// Nulling each field makes a second Dispose call do nothing.
				m_control = null;
			}

			if ( m_control2 != null )
			{
				try
				{
					m_control2.Visible = true;
				}
				catch
				{
				}
				m_control2 = null;
			}
		}
	}
}
