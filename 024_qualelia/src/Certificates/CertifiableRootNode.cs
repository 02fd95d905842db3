/*
 * Groups certifiable items under a parent that has no certificates of its own, so a walk over it
 * yields only the certificates of its children.
 */
using System.Collections.Generic;
using System.Linq;

namespace qualelia.Certificates
{
	public class CertifiableRootNode : ICertifiable
	{
		private readonly ICertifiable[] nodes;
		public CertifiableRootNode(params ICertifiable[] nodes)
		{
			this.nodes = nodes;
		}
		public IEnumerable<ICertifiable> GetCertifiableChildItems()
		{
			return this.nodes.AsEnumerable();
		}

		public IEnumerable<ICertificateInfo> GetCertificateInfo()
		{
			return Enumerable.Empty<ICertificateInfo>();
		}
	}
}
