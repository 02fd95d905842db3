/*
 * Batches signal writes from the view and sends them to the client's signal writer in groups. Each
 * write method parses the id, appends the value to one of three pending lists under a lock, and
 * arms a one-shot timer when the pending total goes from zero to one. About 100 ms later the timer
 * callback takes every pending value and passes them all in one call. Close disposes the timer and
 * drops the client reference.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using qualelia;
using qualelia.Client;
using qualelia.Client.Data;
using qualelia.Utility;
using cytaRio.Shared.Gui.Data;

namespace cytaRio.Client.View;

internal class ChannelDataWriter : IChannelDataWriter
{
	private ClientInstanceControl _ici;

	private object _lock;

	private List<Pair<SignalId, float>> _analogvalues;

	private List<Pair<SignalId, string>> _textvalues;

	private List<SignalId> _digitalvalues;

	private System.Threading.Timer _timer;

	public ChannelDataWriter(ClientInstanceControl ici)
	{
		_ici = ici;
		_lock = new object();
		_analogvalues = new List<Pair<SignalId, float>>();
		_textvalues = new List<Pair<SignalId, string>>();
		_digitalvalues = new List<SignalId>();
		_timer = new System.Threading.Timer(FlushPendingValues);
	}

	/// <summary>
	/// Returns 0 when the id does not parse, no writer exists, the value is not a float, or the
	/// call throws, so 0 cannot be told apart from a real zero.
	/// </summary>
	public float GetCurrentValue(string id)
	{
		SignalId s = default;
		if (PdaId.ParseSignalId(id, out s))
		{
			try
			{
				IPdaSignalWriter pdaSignalWriter = _ici._pdaWriter;
				if (pdaSignalWriter != null)
				{
					object ret2 = pdaSignalWriter.GetCurrentValue(s);
					if (ret2 is float)
					{
						return (float)ret2;
					}
				}
			}
			catch (Exception)
			{
			}
		}
		return 0f;
	}

	public void FlipDigitalChannel(string id)
	{
		SignalId s = default;
		if (PdaId.ParseSignalId(id, out s))
		{
			lock (_lock)
			{
				_digitalvalues.Add(s);
				// Only the first pending item arms the one-shot timer (due 100 ms, period -1 so it
				// fires once); later items within that window ride along with the same flush.
				if (_analogvalues.Count + _textvalues.Count + _digitalvalues.Count == 1)
				{
					_timer.Change(100, -1);
				}
			}
		}
	}

	public void WriteChannelValue(string id, float value)
	{
		SignalId s = default;
		if (PdaId.ParseSignalId(id, out s))
		{
			lock (_lock)
			{
				_analogvalues.Add(new Pair<SignalId, float>(s, value));
				if (_analogvalues.Count + _textvalues.Count + _digitalvalues.Count == 1)
				{
					_timer.Change(100, -1);
				}
			}
		}
	}

	public void WriteTextChannelValue(string id, string value)
	{
		SignalId s = default;
		if (PdaId.ParseSignalId(id, out s))
		{
			lock (_lock)
			{
				_textvalues.Add(new Pair<SignalId, string>(s, value));
				if (_analogvalues.Count + _textvalues.Count + _digitalvalues.Count == 1)
				{
					_timer.Change(100, -1);
				}
			}
		}
	}

	private void FlushPendingValues(object obj)
	{
		Pair<SignalId, float>[] analogarr;
		Pair<SignalId, string>[] textarr;
		SignalId[] digitalarr;
		// Lists are swapped out under the lock and written outside it, so callers are not blocked
		// by the writer; an item added after the swap re-arms the timer because the total restarts
		// from zero.
		lock (_lock)
		{
			analogarr = _analogvalues.ToArray();
			_analogvalues.Clear();
			textarr = _textvalues.ToArray();
			_textvalues.Clear();
			digitalarr = _digitalvalues.ToArray();
			_digitalvalues.Clear();
		}
		if (analogarr.Length + textarr.Length + digitalarr.Length <= 0)
		{
			return;
		}
		try
		{
			IPdaSignalWriter pdaSignalWriter = _ici._pdaWriter;
			if (pdaSignalWriter != null)
			{
				pdaSignalWriter.WriteSignalValues(analogarr, textarr, digitalarr);
			}
		}
		catch (Exception)
		{
		}
	}

	public void Close()
	{
		if (_timer != null)
		{
			_timer.Dispose();
			_timer = null;
		}
		_ici = null;
	}
}
