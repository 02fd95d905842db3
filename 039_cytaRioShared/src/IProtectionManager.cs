using System;
using System.Collections.Generic;

namespace cytaRio.Shared
{
	/// <summary>
	/// Interface to the class that manages the protection of profiles.
	/// </summary>
	public interface IProtectionManager
	{
		/// <summary>
		/// Resets the profile protection to "no protection".
		/// </summary>
		void ClearProtection();

		/// <summary>
		/// Get the protection scheme for a protectable element.
		/// </summary>
		/// <remarks>
		/// If no protection scheme for the selected element could be found the
		/// function will return the default scheme.
		/// </remarks>
		/// <param name="protectableElement"></param>
		/// <returns></returns>
		CProtectionScheme GetProtectionScheme(IProtectableElement protectableElement);
		/// <summary>
		/// Adding a protectable element to the protected elements.
		/// </summary>
		/// <param name="protectableElement"></param>
		/// <param name="protectionScheme"></param>
		void AddProtectedElement(IProtectableElement protectableElement, CProtectionScheme protectionScheme);
		/// <summary>
		/// Removing a protectable element from the list of protected elements.
		/// </summary>
		/// <param name="protectableElement"></param>
		/// <returns></returns>
		bool RemoveProtectedElement(IProtectableElement protectableElement);
		/// <summary>
		/// Will check whether a protectable element will be protected.
		/// </summary>
		/// <param name="protectableElement"></param>
		/// <returns></returns>
		bool IsProtected(IProtectableElement protectableElement);
		/// <summary>
		/// Gets the protected element with the specified id.
		/// </summary>
		/// <param name="identifier"></param>
		/// <returns></returns>
		IProtectableElement GetProtectableElement(Guid identifier);
		/// <summary>
		/// Adds a new protection scheme to the list of protection schemes.
		/// </summary>
		/// <param name="scheme"></param>
		void AddProtectionScheme(CProtectionScheme scheme);
		/// <summary>
		/// Return the list of protection schemes.
		/// </summary>
		/// <returns></returns>
		List<CProtectionScheme> GetProtectionSchemes();
		/// <summary>
		/// Gets the protection scheme with the specified identifier.
		/// </summary>
		/// <param name="schemeId"></param>
		/// <returns></returns>
		CProtectionScheme GetProtectionScheme(string schemeId);

		/// <summary>
		/// Returns a dictionary that assigns to each protected element the corresponding
		/// protection scheme.
		/// </summary>
		Dictionary<IProtectableElement, CProtectionScheme> GetProtectedElements();
		/// <summary>
		/// Returns a clone of the protected elements dictionary.
		/// </summary>
		Dictionary<IProtectableElement, CProtectionScheme> CloneProtectedElements();
	}
}
