using System;

namespace qualelia
{
	// The monitor's I/O manager proxy names three of the provider proxies differently from the
	// client's (Proxies/): same proxies under the monitor's names.

	/// <summary>The I/O data provider proxy (acquisition data).</summary>
	internal class AcqDataProviderProxy : IoDataProviderProxy
	{
		public AcqDataProviderProxy(IPdaServerProxy pdaServerProxyParam, IIoManager ioManagerParam, TimeSpan maxTimeInSubBuffer)
			: base(pdaServerProxyParam, ioManagerParam, maxTimeInSubBuffer)
		{
		}
	}

	internal class DatFileReaderProxy : PdaDatFileProviderProxy
	{
		public DatFileReaderProxy(IPdaServerProxy pdaServerProxyParam, IIoManager2 ioManagerParam)
			: base(pdaServerProxyParam, ioManagerParam)
		{
		}
	}

	internal class OpcUaDiagnoseProviderProxy : OpcUADiagnoseProviderProxy
	{
		public OpcUaDiagnoseProviderProxy(IPdaServerProxy pdaServerProxyParam, IIoManager2 ioManagerParam)
			: base(pdaServerProxyParam, ioManagerParam)
		{
		}
	}
}
