// The joystick manager of the client (qualelia/Client/JoystickViewManager.cs) steers these views.
namespace qualelia.Client.View
{
	/// <summary>
	/// A view that can be steered by the joystick; the client's joystick manager keeps one such view
	/// active at a time. fromLast tells a view entered backwards to start at its last element.
	/// </summary>
	public interface IJoystickView
	{
		bool SupportsJoystick { get; }
		bool JoystickActive { get; }
		void SetJoystickActive(bool active, bool fromLast);
	}
}
