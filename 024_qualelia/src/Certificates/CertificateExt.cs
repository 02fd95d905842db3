/*
 * Collects the certificates of a certifiable item and all its descendants depth first: each item's
 * own certificates come before those of its children, which are gathered by calling
 * GetCertification recursively.
 */
using System.Collections.Generic;
using System.Linq;

#pragma warning disable CA1050, CA2002, IDE0079, VSTHRD003
namespace qualelia.Certificates
{
	public static class CertificateExt
	{
		public static IEnumerable<ICertificateInfo> GetCertification(this ICertifiable certifiable)
		{
			return certifiable.GetCertificateInfo()
							  .Concat(
									certifiable.GetOffspringCertificateInfo()
							   );
		}

		private static IEnumerable<ICertificateInfo> GetOffspringCertificateInfo(this ICertifiable certifiable)
		{
			// LINQ defers this, so the tree is walked only when the result is enumerated.
			return certifiable.GetCertifiableChildItems()
							  .SelectMany(ctable => ctable.GetCertification());
		}
	}
}
#pragma warning restore CA1050, CA2002, IDE0079, VSTHRD003
