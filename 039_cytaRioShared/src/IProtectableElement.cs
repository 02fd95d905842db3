/*
 * An item with a lock state, a name, a protection type and a Guid identity.
 */
using System;

namespace cytaRio.Shared
{
	public interface IProtectableElement
	{
		bool Unlocked { get; set; }
		string Name { get; }
		ProtectionElementType ProtectionType { get; }
		Guid Identifier { get; set; }
	}
}
