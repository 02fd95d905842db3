using System;
using System.ComponentModel;
using System.Windows.Forms;
using qualelia.Logging;

namespace qualelia.Admin
{
	/// <summary>
	/// A server's event history as the event log control shows it: the events the server kept, the
	/// ones it logs from now on, and clearing the kept ones.
	/// </summary>
	public interface IEventHistory
	{
		qualeliaEventCollection GetEventHistory();
		void ClearEventHistory();
		event MessageLoggedHandler MessageLogged;
	}

	/// <summary>
	/// The rows of the event log grid (Type, Time, Description, Source of each event): a copy of the
	/// source's history that follows the events the source logs. Logged events arrive on a remoting
	/// thread and are added on the thread of the owning control.
	/// </summary>
	public class CEventHistory : BindingList<qualeliaEvent>
	{
		readonly Control m_owner;
		IEventHistory m_source;

		/// <summary>Raised when the rows were refilled from a new source.</summary>
		public event EventHandler SourceChanged;

		public CEventHistory(Control owner)
		{
			m_owner = owner;
		}

		/// <summary>The history shown; null empties the rows.</summary>
		public IEventHistory Source
		{
			get { return m_source; }
			set
			{
				if (m_source != null)
					m_source.MessageLogged -= OnMessageLogged;
				m_source = value;

				RaiseListChangedEvents = false;
				ClearItems();
				if (m_source != null)
				{
					try
					{
						qualeliaEventCollection history = m_source.GetEventHistory();
						if (history != null)
							foreach (qualeliaEvent ev in history)
								Add(ev);
						m_source.MessageLogged += OnMessageLogged;
					}
					catch (Exception ex)
					{
						// A source that cannot be read leaves the rows empty.
						qualeliaLogger.DebugFormat("Error reading the event history: {0}", ex.Message);
					}
				}
				RaiseListChangedEvents = true;
				ResetBindings();

				SourceChanged?.Invoke(this, EventArgs.Empty);
			}
		}

		void OnMessageLogged(string src, MessageLoggedEventArgs e)
		{
			if (e == null || e.Event == null || m_owner.IsDisposed)
				return;
			if (m_owner.InvokeRequired)
			{
				if (m_owner.IsHandleCreated)
					m_owner.BeginInvoke(new Action(() => Add(e.Event)));
			}
			else
				Add(e.Event);
		}
	}
}
