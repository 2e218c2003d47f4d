/*
 * Records a list view's selection and focus by item text and restores them when disposed, so code
 * that rebuilds the items can run inside a using block. The constructor captures the first
 * selected item, the items on either side of it, the focused item and the item after that. Dispose
 * looks those texts up again among the current items, so restoring works even when every item has
 * been replaced.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Collections;

namespace LoanMonitorPopup
{
	class ListViewSelectionKeeper : IDisposable
	{
		ListView listView = null;
		string selectedText = null;
		string previousText = null;
		string nextText = null;
		string focusedText = null;
		string afterFocusedText = null;
		public ListViewSelectionKeeper(ListView listView) { this.Capture(listView); }
		public void Dispose() { this.Restore(); }
		void Capture(ListView listView)
		{
			this.listView = listView;
			selectedText = null;
			previousText = null;
			nextText = null;
			// Any exception is swallowed and leaves the fields set so far, so Restore may work
			// with partial data.
			try
			{
				if (listView.SelectedItems.Count > 0)
				{
					selectedText = listView.SelectedItems[0].Text;
					int index = listView.SelectedItems[0].Index;
					// A neighbour is recorded only if it exists: the first item has no previous
					// text and the last has no next text.
					if (index > 0)
					{
						previousText = listView.Items[index - 1].Text;
					}
					if (index < listView.Items.Count - 1)
					{
						nextText = listView.Items[index + 1].Text;
					}
				}
				if (listView.FocusedItem != null)
				{
					focusedText = listView.FocusedItem.Text;
					int focusedIndex = listView.FocusedItem.Index;
					if (focusedIndex < listView.Items.Count - 1)
					{
						afterFocusedText = listView.Items[focusedIndex + 1].Text;
					}
				}
			}
			catch (Exception) { }
		}
		void Restore()
		{
			bool selected = false;
			// Falls back first to the item after the old selection and then to the one before it,
			// stopping at the first match. Nothing is deselected first.
			if (!selected && selectedText != null) { selected = this.SelectItem(selectedText); }
			if (!selected && nextText != null) { selected = this.SelectItem(nextText); }
			if (!selected && previousText != null) { selected = this.SelectItem(previousText); }
			bool focused = false;
			// This step runs after selection, so a matched focus text overrides the focus that
			// SelectItem set.
			if (!focused && focusedText != null) { focused = this.FocusItem(focusedText); }
			if (!focused && afterFocusedText != null) { focused = this.FocusItem(afterFocusedText); }
		}
		/// <summary>
		/// Matches the whole text and ignores case, so "12" does not match "123"; the first match in
		/// list order is selected, focused and scrolled into view.
		/// </summary>
		bool SelectItem(string text)
		{
			if (text != null)
			{
				IEnumerator enumerator = listView.Items.GetEnumerator();
				try
				{
					while (enumerator.MoveNext())
					{
						ListViewItem item = (ListViewItem)enumerator.Current;
						if (string.Equals(item.Text, text, StringComparison.CurrentCultureIgnoreCase))
						{
							item.Selected = true;
							item.Focused = true;
							item.EnsureVisible();
							return true;
						}
					}
				}
				finally
				{
					IDisposable disposable = enumerator as IDisposable;
					if (disposable != null) disposable.Dispose();
				}
			}
			return false;
		}
		bool FocusItem(string text)
		{
			if (text != null)
			{
				IEnumerator enumerator = listView.Items.GetEnumerator();
				try
				{
					while (enumerator.MoveNext())
					{
						ListViewItem item = (ListViewItem)enumerator.Current;
						if (string.Equals(item.Text, text, StringComparison.CurrentCultureIgnoreCase))
						{
							// Errors while setting focus are ignored, and the item still counts as
							// found.
							try { listView.FocusedItem = item; }
							catch { }
							return true;
						}
					}
				}
				finally
				{
					IDisposable disposable = enumerator as IDisposable;
					if (disposable != null) disposable.Dispose();
				}
			}
			return false;
		}
	}
}
