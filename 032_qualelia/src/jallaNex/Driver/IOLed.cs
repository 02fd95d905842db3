namespace JallaNex.Driver
{
    /// <summary>A driver page that shows status LEDs.</summary>
    public interface IOLed
    {
        void ResetLeds();
    }
}
