/*
 * Looks up an element's protection scheme and reassigns an element to the scheme with a given
 * Guid.
 */
using System;

namespace cytaRio.Shared
{
	public interface IProtectionScheme
	{
		CProtectionScheme GetProtectionScheme(IProtectableElement protectableElement);
		void ReplaceProtectableElement(IProtectableElement e, Guid schemeIdentifier);
	}
}
