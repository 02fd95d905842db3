/*
 * Describes certificates as a tree. An ICertifiable item yields its child items and its own
 * certificate infos, and each info carries a thumbprint, a display name and the requirements its
 * certificate must meet.
 */
using System;
using System.Collections.Generic;

namespace qualelia.Certificates
{
	#region ICertifiable interface

	public interface ICertifiable
	{
		IEnumerable<ICertifiable> GetCertifiableChildItems();
		IEnumerable<ICertificateInfo> GetCertificateInfo();
	}
	#endregion

	#region certificate info and certificate display node

	[Flags]
	public enum CertificateRequirement
	{
		/// <summary>
		/// These are flag values that combine. Invalid is zero, with no bit set; for example, Valid
		/// | PrivateKey gives 3.
		/// </summary>
		Invalid = 0,
		Valid = 1,
		PrivateKey = 2,
		Trusted = 4,
		AuthenticationDude = 8,
		// the names the I/O manager's certificate box gives the same requirements
		RequireValid = Valid,
		RequireKey = PrivateKey,
		CurrentUser = Trusted,
		OPCAuthenticate = AuthenticationDude
	}

	public interface ICertificateInfo
	{
		string Thumbprint { get; set; }

		CertificateRequirement CertificateRequirements { get; }
		string DisplayName { get; }
	}

	public interface ICertificateInfoDisplayNode
	{
		string DisplayName { get; }
	}
	#endregion
}
