/*
 * Pairs a certificate's requirements and thumbprint with the display node that supplies its shown
 * name.
 */
using System;

namespace qualelia.Certificates
{
	[Serializable]
	public sealed class CertificateInfo : ICertificateInfo
	{
		public CertificateInfo(ICertificateInfoDisplayNode displayNode, CertificateRequirement requirements)
		{
			this.displayNode = displayNode;
			this.CertificateRequirements = requirements;
		}
		
		/// <summary>
		/// Excluded from serialization, so a deserialized copy has no display node, and DisplayName
		/// can't be read from it.
		/// </summary>
		[NonSerialized]
		readonly ICertificateInfoDisplayNode displayNode;
		public string Thumbprint { get; set; }
		public CertificateRequirement CertificateRequirements { get; }
		
		public string DisplayName => displayNode.DisplayName;
		public ICertificateInfoDisplayNode DisplayNode => displayNode;
	}
}
