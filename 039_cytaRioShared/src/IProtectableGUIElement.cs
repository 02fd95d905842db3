/*
 * A control that wraps a protectable element and can be locked and unlocked.
 */
namespace cytaRio.Shared
{
	public interface IProtectableGUIElement
	{
		IProtectableElement ProtectableElement { get; }

		bool Locked { get; }

		void Lock();

		void Unlock();
	}
}
