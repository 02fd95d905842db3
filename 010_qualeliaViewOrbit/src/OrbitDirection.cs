namespace qualelia.View.Orbit
{
    /// <summary>Turning direction of an orbit, drawn as the arrow on the orbit.</summary>
    internal enum OrbitDirection
    {
        Clockwise,
        CounterClockwise
    }
}
