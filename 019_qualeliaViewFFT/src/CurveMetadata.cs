using System;

namespace qualelia.View.FFT
{
	/// <summary>
	/// Class containing possible interesting metadata.
	/// </summary>
	public class CurveMetadata
    {
        ///<summary>
        /// Index for the curve currently selected.
        ///</summary>
        public int Index;

        ///<summary>
        /// Unique ID of the curve currently selected.
        ///</summary>
        public Guid CurveId;

        ///<summary>
        /// Channel description of the curve currently selected.
        ///</summary>
        public string Description;

        ///<summary>
        /// Channel signal text of the curve currently selected.
        ///</summary>
        public string SignalText;

        ///<summary>
        /// Colorindex for the curve.
        ///</summary>
        public int ColorIndex;

        /// <summary>
        /// Number of samples.
        /// </summary>
        public int NumberOfSamples;

        /// <summary>
        /// Timebase in ms.
        /// </summary>
        public int TimeBaseData;

        /// <summary>
        /// Unit of the curve spectrum.
        /// </summary>
        public string SpectrumUnit;

        /// <summary>
        /// Unit of the underlying signal.
        /// </summary>
        public string InputUnit;

        /// <summary>
        /// Name of the underlying signal.
        /// </summary>
        public string SignalName;

        /// <summary>
        /// Comment1
        /// </summary>
        public string Comment1;

        /// <summary>
        /// Comment2
        /// </summary>
        public string Comment2;

        /// <summary>
        /// Name of the inspectra module this is linked to. Can be empty string.
        /// </summary>
        public string InSpectraModuleName;


        /// <summary>
        /// Every field keeps its default value until the caller sets it.
        /// </summary>
        public CurveMetadata()
        {
        }
    }
}
