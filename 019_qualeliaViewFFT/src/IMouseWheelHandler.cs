/*
 * Declares a single-method contract that receives a mouse wheel delta.
 */
namespace qualelia.View.FFT
{
    public interface IMouseWheelHandler
    {
        void HandleMouseWheel(int delta);
    }
}
