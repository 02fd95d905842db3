/*
 * Lets a component register an element that can be placed under protection.
 */
namespace cytaRio.Shared
{
	public interface IProtectableElementsManager
	{
		void AddProtectableElement(IProtectableElement element);
	}
}
