using System;
using System.Collections.Generic;
using qualelia;

namespace qualelia.IoConfiguration
{
    /// <summary>
    /// Argument of the GocatorConnect diagnose command (the Gocator module page's connection test): the sensors to
    /// connect to, whether their settings are left as they are (SensorReadOnly) and the callback the server reports
    /// to. It travels to the server, so it is serializable.
    /// </summary>
    [Serializable]
    public class CGocatorConnectionArgs
    {
        public CGocatorConnectionArgs(List<CGocatorSensor> sensors, bool sensorReadOnly, IQualeliaCallback callback)
        {
            Sensors = sensors;
            SensorReadOnly = sensorReadOnly;
            Callback = callback;
        }

        public List<CGocatorSensor> Sensors { get; }

        public bool SensorReadOnly { get; }

        public IQualeliaCallback Callback { get; }
    }

    /// <summary>
    /// Argument of the GocatorGetProfile diagnose command: besides the connection's, whether the sensors are aligned
    /// first (Align) and the X resolution in micrometres the profiles are sampled with.
    /// </summary>
    [Serializable]
    public class CGocatorGetProfileArgs : CGocatorConnectionArgs
    {
        public CGocatorGetProfileArgs(List<CGocatorSensor> sensors, bool sensorReadOnly, IQualeliaCallback callback, bool align, int resolution)
            : base(sensors, sensorReadOnly, callback)
        {
            Align = align;
            Resolution = resolution;
        }

        public bool Align { get; }

        public int Resolution { get; }
    }

    /// <summary>A profile a sensor sent: its values (Data), the first point's X (XOffset) and the X step (XResolution), and the sensor's settings (Config).</summary>
    [Serializable]
    public class CGocatorProfileData
    {
        public CGocatorSensor Config { get; set; }

        public float[] Data { get; set; }

        public double XOffset { get; set; }

        public int XResolution { get; set; }
    }

    /// <summary>The state a sensor reports: its address and whether it is aligned (null: unknown).</summary>
    [Serializable]
    public class GocatorSensorState
    {
        public string IPAddress { get; set; }

        public bool? AlignmentState { get; set; }
    }
}
