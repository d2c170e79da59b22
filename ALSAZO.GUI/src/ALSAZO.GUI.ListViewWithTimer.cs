using System;
using System.Windows.Forms;

namespace ALSAZO.GUI
{
	/// <summary>
	/// Summary description for ALSAZO.GUI.ListViewWithTimer.
	/// </summary>
	internal class ListViewWithTimer : ListView
	{
	
		private bool selindexchanging;
		
		private Timer indextimer;

		/// <summary>
		/// Constructor 
		/// </summary>
		public ListViewWithTimer()
		{
			indextimer = new Timer();
			indextimer.Tick+= new System.EventHandler(Indextimer_Tick);
			// A Windows Forms timer ticks on the UI thread, so Tick never overlaps a selection
			// event.
			indextimer.Interval = 50;
		}


		/// <summary>
		/// Raises the <see cref="E:System.Windows.Forms.ListView.SelectedIndexChanged"></see> event.
		/// </summary>
		/// <param name="e">An <see cref="T:System.EventArgs"></see> that contains the event data. </param>
		protected override void OnSelectedIndexChanged(EventArgs e)
		{
			// The first change to an empty selection is held back 50 ms. While it waits, later
			// changes, empty or not, pass through at once. The held event fires on Tick whatever
			// the selection is by then.
			if(!selindexchanging && SelectedItems.Count==0)
			{
				indextimer.Start();
				selindexchanging=true;
				return;
			}
			base.OnSelectedIndexChanged(e);
		}

		/// <summary>
		/// Idle event - waits for time to pass and signals that selected index is stable. Useful when programmatically iterating
		/// over indexes
		/// </summary>
		/// <param name="sender">Sender</param>
		/// <param name="e">Args</param>
		private void Indextimer_Tick(object sender,EventArgs e)
		{
			// Stopping first makes the held event fire once. Clearing the flag lets the next empty
			// selection be held again.
			indextimer.Stop();
			selindexchanging=false;
			// pass event
			base.OnSelectedIndexChanged(e);
		}
	}
}
