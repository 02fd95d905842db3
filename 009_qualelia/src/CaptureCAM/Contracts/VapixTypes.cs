namespace qualelia.CaptureCAM
{
    /// <summary>The VAPIX interface version a camera reports (2 until the camera says otherwise).</summary>
    public class CVapixVersion
    {
        public CVapixVersion() : this(2) { }

        public CVapixVersion(int number)
        {
            Number = number;
        }

        public int Number { get; set; }
    }

    public class StreamProfileResolution
    {
        public int Width { get; set; }
        public int Height { get; set; }
    }

    /// <summary>A stream profile stored in a camera (index, name and its parameters).</summary>
    public class StreamProfile
    {
        public int Index { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public StreamProfileResolution Resolution { get; set; }
        public int Compression { get; set; }
        public int Framerate { get; set; }
        public int GOP { get; set; }
        public string VideoCodec { get; set; }
    }
}
