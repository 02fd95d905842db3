using qualelia.Client.Data;
using cytaRio.Client.View;
using cytaRio.Shared.Gui.Data;
using TextChannelData = cytaRio.Client.View.TextChannelData;

/// <summary>
/// A text (technostring) channel of the data store (ibafi.GetOrCreateTextChannel), id "{t:name}".
/// ibaa counts the users of the channel: it starts at 1 and the store drops the channel when the
/// count falls to 0. The texts received for it are kept in a TextChannelData.
/// </summary>
internal class ibaep : IChannelInfo2, ITextChannelInfo3, IChannel
{
	/// <summary>Number of texts kept per channel; older ones are dropped.</summary>
	const int Capacity = 1000;

	readonly string id;
	readonly TextChannelData data;
	bool valid = true;

	/// <summary>Reference count (see class summary).</summary>
	public int ibaa = 1;

	public ibaep(string id)
	{
		this.id = id;
		data = new TextChannelData(new CircularBuffer<TextSample>(Capacity));
	}

	public string Id => id;

	public IChannel Channel => this;

	public bool Valid
	{
		get { return valid; }
		set { valid = value; }
	}

	/// <summary>A text channel has no numeric data; its texts come through GetTextData.</summary>
	public IChannelData Data => null;

	public IChannelData CloneData()
	{
		return null;
	}

	public int ProviderId => 0;

	public bool IsTextChannel => true;

	/// <summary>No length limit is known for a technostring.</summary>
	public int MaxLength => -1;

	public ITextChannelData GetTextData()
	{
		return data;
	}

	public ITextChannelData CloneTextData()
	{
		TextChannelData copy = new TextChannelData(new CircularBuffer<TextSample>(Capacity));
		ITextChannelDataIterator it = data.Read(new TimeRange(long.MinValue, long.MaxValue));
		for (; it != null && !it.IsEob(); it.Next())
			copy.AddValue(it.CurrentX, it.CurrentValue);
		return copy;
	}

	public string IdString => id;

	/// <summary>The technostring's name, the text between "{t:" and "}".</summary>
	public string Name
	{
		get
		{
			string name;
			return PdaId.ParseTextId(id, out name) ? name : id;
		}
	}

	/// <summary>No signal of the I/O configuration stands behind the channel: no icon, no data type.</summary>
	public string Unit => "";

	public bool Digital => false;

	public bool IsText => true;

	public int ImageIndex => -1;

	public int Timebase => -1;

	public long TimebaseL => -1L;

	public string Comment1 => "";

	public string Comment2 => "";

	public int DataType => -1;
}
