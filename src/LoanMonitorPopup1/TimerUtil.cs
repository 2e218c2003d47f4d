using System;
using System.Windows.Forms;

namespace LoanMonitorPopup1
{
	/// <summary>
	/// One-shot timers whose handler runs on a control's thread.
	/// </summary>
	internal class TimerUtil
	{
		/// <summary>
		/// Handler of the timer's Elapsed event.
		/// </summary>
		public delegate void ElapsedHandler(object sender, System.Timers.ElapsedEventArgs e);

		/// <summary>
		/// Start a timer that fires once after 500 ms on the control's thread; the handler re-arms
		/// it by enabling it again.
		/// </summary>
		/// <param name="control"></param>
		/// <param name="handler"></param>
		/// <returns></returns>
		public static System.Timers.Timer InitTimer(
			Control			control,
			ElapsedHandler	handler )
		{
			System.Timers.Timer timer = new System.Timers.Timer(500);
			timer.AutoReset = false;
			timer.SynchronizingObject = control;
			timer.Elapsed += new System.Timers.ElapsedEventHandler(handler);
			timer.Enabled = true;
			return timer;
		}
	}
}
