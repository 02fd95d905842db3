/*
 * Describes the Inspectra channel of one module and owns the result buffer behind it. The id is
 * built from the module number and parsed back for the module number and display name. Buffer
 * capacity follows Seconds at four values per second, but a new Seconds value only takes effect
 * when clearBuffer or setInvalidAndAdaptBuffer creates a new buffer. Data wraps the live buffer,
 * while CloneData copies it.
 */
using qualelia.Client.Data;
using cytaRio.Shared.Gui.Data;
using cytaRio.Shared.Inspectra;

namespace cytaRio.Client.View;

internal partial class InspectraChannelInfo : IChannelInfo, IInspectraChannelInfo2, IInspectraChannelInfo, IChannelInfo2, IChannel
{
	public int priorityFactor = 1;

	private ResultBuffer<InspectraResult> _data;

	private bool _valid;

	private static int DefaultBufferSize = 12;

	private static int ValuesPerSecond = 4;

	/// <summary>
	/// MaxSeconds is at least 100, so the capacity limit is at least 400 results.
	/// </summary>
	private static int MaxSeconds = System.Math.Max(BufferSettings.MaxBufferSeconds, 100);

	private static int MaxBufferSize = MaxSeconds * ValuesPerSecond;

	private int _bufferSize;

	public string _id;

	private double _seconds;

	public InspectraChannelInfo(int modnr)
	{
		_id = PdaId.CreateInspectraId(modnr);
		_data = new ResultBuffer<InspectraResult>(DefaultBufferSize);
		_bufferSize = DefaultBufferSize;
	}

	public double Seconds
	{
		set
		{
			_seconds = value;
		}
		get
		{
			return _seconds;
		}
	}

	/// <summary>
	/// Non-positive seconds give the default of 12; otherwise seconds times four, truncated and
	/// clamped to at least 2 and at most MaxBufferSize, so 2.5 s gives 10 and 0.3 s gives 2.
	/// </summary>
	public static int ComputeBufferSize(double seconds)
	{
		if (seconds <= 0.0)
		{
			return DefaultBufferSize;
		}
		int num = (int)(seconds * (double)ValuesPerSecond);
		if (num > MaxBufferSize)
		{
			num = MaxBufferSize;
		}
		else if (num < 2)
		{
			num = 2;
		}
		return num;
	}

	public void clearBuffer()
	{
		if (_data != null)
		{
			_data.Clear();
		}
		_bufferSize = ComputeBufferSize(_seconds);
		_data = new ResultBuffer<InspectraResult>(_bufferSize);
	}

	public int getModuleId()
	{
		PdaId.ParseInspectraId(_id, out var modnr);
		return modnr;
	}

	public IInspectraChannelData GetInspectraData()
	{
		if (_data != null)
		{
			return new InspectraChannelData(_data);
		}
		return null;
	}

	public IInspectraChannelData CloneInspectraData()
	{
		if (_data != null)
		{
			return new InspectraChannelData(_data.Clone() as ResultBuffer<InspectraResult>);
		}
		return null;
	}

	/// <summary>
	/// Always marks the channel invalid; activating allocates a buffer only when none exists, and
	/// deactivating drops it so Data and CloneData return null.
	/// </summary>
	public void setInvalidAndAdaptBuffer(bool activateBuffer)
	{
		Valid = false;
		if (activateBuffer && _data == null)
		{
			_bufferSize = ComputeBufferSize(_seconds);
			_data = new ResultBuffer<InspectraResult>(_bufferSize);
		}
		else if (!activateBuffer && _data != null)
		{
			_data = null;
		}
	}

	public string Id => _id;

	public IChannel Channel => this;

	public bool Valid
	{
		get
		{
			return _valid;
		}
		set
		{
			_valid = value;
		}
	}

	public IChannelData Data => GetInspectraData();

	public IChannelData CloneData()
	{
		return CloneInspectraData();
	}

	public int ProviderId => 0;

	public string IdString => _id;

	public string Name
	{
		get
		{
			if (PdaId.ParseInspectraId(_id, out var modnr))
			{
				return global::qualelia.Client.ClientResources.ibaix + " " + modnr;
			}
			return "-";
		}
	}

	public string Unit => "";

	public bool Digital => false;

	public bool IsText => false;

	public int ImageIndex => 166;

	public int Timebase => -1;

	public long TimebaseL => -1L;

	public string Comment1 => "";

	public string Comment2 => "";

	public int DataType => 5;
}
