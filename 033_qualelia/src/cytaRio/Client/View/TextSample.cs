/*
 * Time and text value pair stored in a text channel's circular buffer.
 */
namespace cytaRio.Client.View;

internal class TextSample
{
	public long _time;

	public string _value;

	public TextSample(long time, string value)
	{
		_time = time;
		_value = value;
	}
}
