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
		/// <param name="a"></param>
		public WaitCursor(
			Control a)
			: this (a, null)
		{
		}

		private Control m_control = null ;
		private Control m_control2 = null ;

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="a"></param>
		/// <param name="b"></param>
		public WaitCursor(
			Control a,
			Control b)
		{
			m_control = a;
			m_control2 = b;

			if ( a != null )
			{
				// Failures are swallowed because the control may already be disposed, and hiding
				// the wait cursor must never break the work being wrapped.
				try
				{
					a.Cursor = Cursors.WaitCursor;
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
