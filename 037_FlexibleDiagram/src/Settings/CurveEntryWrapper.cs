/*
 * Wraps a CurveEntry and adds an availability flag and an optional table of limits indexed by
 * harmonic. The PQU-specific members (Enabled, SignalIdPhase, Harmonic, CustomLimit) work only
 * when the entry is a CurveEntryPQU. For other entries, their getters return fixed defaults and
 * their setters do nothing. Null entries are handled by giving defaults for the signal id,
 * position and label.
 */
using System;

using System.Xml.Serialization;
using cytaRio.Shared.PQU;

namespace FlexibleDiagram.Settings
{
	/// <summary>
	/// Encapsulates a CurveEntry and contains information if a curve colour is available.
	/// </summary>
	internal class CurveEntryWrapper
	{
        /// <summary>
        /// Starts as true, so EnabledForView follows Enabled until Available is cleared.
        /// </summary>
        private bool bAvailable = true;
        private double[] limits;
        private CurveEntry curveEntry;

        /// <summary>
        /// Initializes a new instance of the CurveEntryWrapper class.
        /// </summary>
        public CurveEntryWrapper()
        {
            // The parameterless constructor always has an entry but no limits, so Limit returns
            // -1.
            CurveEntry = new CurveEntry();
        }

        /// <summary>
        /// Initializes a new instance of the CurveEntryWrapper class.
        /// </summary>
        /// <param name="curveEntry"></param>
        public CurveEntryWrapper(CurveEntry curveEntry, double[] limits)
        {
            CurveEntry = curveEntry;
            this.limits = limits;
        }

        public CurveEntryWrapper(CurveEntry curveEntry)
        {
            CurveEntry = curveEntry;
            this.limits = null;
        }

        public double[] Limits
        {
            get { return limits; }
            set { limits = value; }
        }

        public CurveEntry CurveEntry
        {
            get { return curveEntry; }
            set { curveEntry = value; }
        }

        /// <summary>
        /// A non-PQU or null entry always counts as enabled, and setting this property then has no
        /// effect.
        /// </summary>
        public bool Enabled
        {
            get 
            {
                if (curveEntry is CurveEntryPQU)
                    return (curveEntry as CurveEntryPQU).Enabled;
                return true;
            }
            set
            {
                if (curveEntry is CurveEntryPQU)
                    (curveEntry as CurveEntryPQU).Enabled = value;
            }
        }

        /// <summary>
        /// While the wrapper is unavailable, writes are ignored, so the stored Enabled state
        /// survives and reappears once Available is set again.
        /// </summary>
        public bool EnabledForView
        {
            get { return Enabled && Available; }
            set
            {
                if (Available)
                    Enabled = value;
            }
        }

        public string SignalId
        {
            get
            {
                if (curveEntry == null)
                    return String.Empty;
                return curveEntry.SignalId;
            }
            set
            {
                if (curveEntry != null)
                    curveEntry.SignalId = value;
            }
        }

        public string SignalIdPhase
        {
            get
            {
                if (curveEntry is CurveEntryPQU && (curveEntry as CurveEntryPQU) != null)
                    return (curveEntry as CurveEntryPQU).SignalIdPhase;
                return string.Empty;
            }
            set
            {
                if (curveEntry is CurveEntryPQU && (curveEntry as CurveEntryPQU) != null)
                    (curveEntry as CurveEntryPQU).SignalIdPhase = value;
            }
        }

        public double SignalRelativePosition
        {
            get
            {
                // Returns -1 when there is no entry.
                if (curveEntry == null)
                    return -1;
                return curveEntry.SignalRelativePosition;
            }
            set
            {
                curveEntry.SignalRelativePosition = value;
            }
        }

        public string Label
        {
            get
            {
                // Without an entry, the label is the THD resource string.
                if (curveEntry == null)
                    return Properties.Resources.THD;
                return curveEntry.Label;
            }
            set
            {
                if (curveEntry != null)
                    curveEntry.Label = value;
            }
        }

        public int Harmonic
        {
            get
            {
                // Gives -1 for a null or non-PQU entry, since the is test fails for both.
                if (!(curveEntry is CurveEntryPQU))
                    return -1;
                return (curveEntry as CurveEntryPQU).Harmonic;
            }
        }

        public double Limit
        {
            get
            {
                // The harmonic is used directly as an index into limits. With three limits,
                // harmonic 2 returns limits[2], while harmonic 5, a negative harmonic or a null
                // table returns -1.
                if (Harmonic < 0 || limits == null || Harmonic >= limits.Length)
                    return -1;
                return limits[Harmonic];
            }
        }

        /// <summary>
        /// A stored value of -1 means no custom limit. The getter reports any negative stored value
        /// as 0, and the setter stores every value of 0 or less as -1. For example, setting 0
        /// stores -1 and reads back as 0, while setting 4.5 reads back as 4.5.
        /// </summary>
        public double CustomLimit
        {
            get
            {
                if (!(curveEntry is CurveEntryPQU))
                    return 0;
                if ((curveEntry as CurveEntryPQU).CustomLimit < 0)
                    return 0;
                return (curveEntry as CurveEntryPQU).CustomLimit;
            }
            set
            {
                if (!(curveEntry is CurveEntryPQU))
                    return;
                if (value <= 0)
                    (curveEntry as CurveEntryPQU).CustomLimit = -1;
                else
                    (curveEntry as CurveEntryPQU).CustomLimit = value;
            }
        }

        public PQUVoltageLevel VoltageLevel { get; set; }

        public bool Available
        {
            get { return bAvailable; }
            set { bAvailable = value; }
        }
	}

}
