/*
 * An IKeepAlive is passed to IPdaServer.Connect, and IsAlive answers whether that party still
 * lives.
 */
namespace qualelia
{
	public interface IKeepAlive
	{
		bool IsAlive();
	}
}
