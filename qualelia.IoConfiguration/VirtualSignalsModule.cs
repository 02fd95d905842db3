using System;

namespace qualelia.IoConfiguration
{
    /// <summary>
    /// A virtual module (the module table's FLAG_VIRTUAL types: calculation and user defined modules): the
    /// number of its analog and digital signals is a setting of its General grid (IVariableNrSignalsModule,
    /// the module page reacts to NrAnalogSignals/NrDigitalSignals); more adds empty signals, fewer drops the last.
    /// </summary>
    public class VirtualSignalsModule : iocalv, IVariableNrSignalsModule
    {
        public int NrAnalogSignals
        {
            get { return iocj(iocahb.All, true).Length; }
            set
            {
                iocals link = SignalLink();
                link.iocag = Resize(link, link.iocag, value, NewAnalogSignal);
            }
        }

        public int NrDigitalSignals
        {
            get { return iocl(iocahb.Digital, true).Length; }
            set
            {
                iocals link = SignalLink();
                link.iocah = Resize(link, link.iocah, value, () => new iocbao { Digital = true });
            }
        }

        /// <summary>A new analog signal of the module (a lookup module's signals have a key signal).</summary>
        protected virtual iocbap NewAnalogSignal() => new iocbap();

        /// <summary>The link that holds the signals; made when the module has none.</summary>
        private iocals SignalLink()
        {
            if (Links.Length == 0)
                Links = new[] { new iocals { ioca = this, iocc = iocahb.Input, iocd = iojn } };
            return Links[0];
        }

        private static T[] Resize<T>(iocals link, T[] signals, int count, Func<T> create) where T : iocbao
        {
            T[] result = new T[Math.Max(0, count)];
            for (int i = 0; i < result.Length; i++)
            {
                result[i] = i < signals.Length ? signals[i] : create();
                result[i].Link = link;
                result[i].SignalNr = i;
            }
            return result;
        }
    }
}
