/*
 * Wraps an IoConfiguration CSignal as an IChannel, passing most signal properties through and
 * picking the displayed name from SdkServer.SignalNameMode. Create is the factory: it returns a
 * CameraChannel, a ScaledChannel or a plain Channel depending on the runtime type of the signal.
 * When the mode selects a non-empty comment, Name and that comment property swap values, so the
 * signal's own name stays reachable through the comment slot.
 */
using qualelia.IoConfiguration;

namespace qualelia.Client.Data
{
    internal class Channel : IChannel
    {
        protected qualelia.IoConfiguration.CSignal Signal;

        protected string _idString;

        public Channel(CSignal signal)
        {
            Signal = signal;
            // The id is computed once here, and IdString returns this cached value.
            _idString = cytaRio.Shared.Gui.Data.PdaId.CreateId(signal);
        }


        static public Channel Create(CSignal signal)
        {
            // Camera is tested before scaled, so a signal that matched both types would become a
            // CameraChannel.
            if (signal is CCameraSignal cs)
            {
                return new CameraChannel(cs);
            }
            else if (signal is CScaledSignal ss)
            {
                return new ScaledChannel(ss);
            }
            else
                return new Channel(signal);
        }

        public string IdString => _idString;

        public string Name
        {
            get
            {
                // For example, in Comment1 mode with Comment1 "Pressure", Name returns "Pressure".
                // If Comment1 is null or empty, Name falls back to Signal.Name.
                if (SdkServer.SignalNameMode == qualelia.IoConfiguration.SignalNameMode.Comment1 && !string.IsNullOrEmpty(Signal.Comment1))
                    return Signal.Comment1;
                else if (SdkServer.SignalNameMode == qualelia.IoConfiguration.SignalNameMode.Comment2 && !string.IsNullOrEmpty(Signal.Comment2))
                    return Signal.Comment2;
                else
                    return Signal.Name;
            }
        }

        public string Unit => Signal.Unit;

        public bool Digital => Signal.Digital;

        public bool IsText => Signal.IsText;

        public int ImageIndex => Signal.ImageIndex;

        public int Timebase => Signal.Timebase;

        public long TimebaseL => (long)Signal.Timebase;

        public string Comment1 
        {
            get
            {
                // This mirrors Name: in Comment1 mode with a non-empty Comment1, this property
                // returns Signal.Name so that the name is still shown somewhere.
                if (SdkServer.SignalNameMode == qualelia.IoConfiguration.SignalNameMode.Comment1 && !string.IsNullOrEmpty(Signal.Comment1))
                    return Signal.Name;
                else
                    return Signal.Comment1;
            }
        }

        public string Comment2 
        {
            get
            {
                if (SdkServer.SignalNameMode == qualelia.IoConfiguration.SignalNameMode.Comment2 && !string.IsNullOrEmpty(Signal.Comment2))
                    return Signal.Name;
                else
                    return Signal.Comment2;
            }
        }

        public virtual int DataType
        {
            get
            {
                // Codes are 0 for analog, 1 for digital and 2 for text. Digital is tested first,
                // so a signal flagged both digital and text yields 1.
                if (Signal.Digital)
                    return 1;
                else if (Signal.IsText)
                    return 2;
                return 0;
            }
        }

        public int StringLength => Signal.DataType.GetStringLength();
    }

    internal class ScaledChannel : Channel, IScaledChannel
    {
        public ScaledChannel(CSignal signal) :
            base(signal)
        {
        }

        public double Min
        {
            get
            {
                // Fallback range of -10000..10000 when the wrapped signal is not a CScaledSignal,
                // which the public constructor permits.
                if (Signal is CScaledSignal s)
                    return s.Min;
                return -10000;
            }
        }

        public double Max
        {
            get
            {
                if (Signal is CScaledSignal s)
                    return s.Max;
                return 10000;
            }
        }
    }
}
