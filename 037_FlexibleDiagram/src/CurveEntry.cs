/*
 * Describes one data entry of a signal: an ID, a label and a relative position, which CurveData
 * uses to order signal values. CurveEntryPQU adds a phase signal ID, a harmonic number, an enabled
 * flag and a custom limit. Its constructors that take no custom limit store -1.0, and its copy
 * constructors take the ID, harmonic and enabled flag from an existing entry while using a new
 * position and label.
 */
using System;

namespace FlexibleDiagram
{
    /// <summary>
    /// This class defines the content of single data entries of a signal.
    /// </summary>
    class CurveEntry
    {
        private string signalID;
        private double signalRelativePosition;
        private string signalLabel;

        public CurveEntry()
        {
            // The default entry has empty ID and label and position 0.0, which sorts it among any
            // other entries at 0.
            signalID = String.Empty;
            signalRelativePosition = 0.0;
            signalLabel = String.Empty;
        }

        public CurveEntry(string newID, double newPosition, string label)
        {
            signalID = newID;
            signalRelativePosition = newPosition;
            signalLabel = label;
        }

        public string SignalId
        {
            get { return signalID; }
            set { signalID = value; }
        }
        public double SignalRelativePosition
        {
            get { return signalRelativePosition; }
            set { signalRelativePosition = value; }
        }
        public string Label
        {
            get { return signalLabel; }
            set { signalLabel = value; }
        }
    }

    class CurveEntryPQU : CurveEntry
    {
        private string signalIdPhase;
        private int harmonic;
        private bool bEnabled;
        private double customLimit;

        /// <summary>
        /// Here customLimit stays at the field default 0.0, not -1.0 as in the constructors that
        /// omit a limit. Harmonic is 0, Enabled is false and SignalIdPhase is null.
        /// </summary>
        public CurveEntryPQU() : base()
        {
        }

        // Constructors
        public CurveEntryPQU(string newID, double newPosition, string label,double customLimit)
            : base(newID, newPosition, label)
        {
            this.customLimit = customLimit;
        }

        // Constructors
        public CurveEntryPQU(string newID, double newPosition, string label)
            : base(newID, newPosition, label)
        {
            // -1.0 is the value stored when no custom limit is passed.
            this.customLimit = -1.0;
        }

        // Constructors Copy
        public CurveEntryPQU(CurveEntryPQU oldPQUEntry, double newPosition, string label,double customLimit)
            : base(oldPQUEntry.SignalId, newPosition, label)
        {
            // Only the SignalId, harmonic and Enabled are carried over. SignalIdPhase is not
            // copied and stays null.
            harmonic = oldPQUEntry.harmonic;
            this.bEnabled = oldPQUEntry.Enabled;
            this.customLimit = customLimit;
        }

        // Constructors Copy
        public CurveEntryPQU(CurveEntryPQU oldPQUEntry, double newPosition, string label)
            : base(oldPQUEntry.SignalId, newPosition, label)
        {
            // Copies the same members as the other copy constructor but stores -1.0 as the custom
            // limit.
            harmonic = oldPQUEntry.harmonic;
            this.bEnabled = oldPQUEntry.Enabled;
            this.customLimit = -1.0;
        }

        public string SignalIdPhase
        {
            get { return signalIdPhase; }
            set { signalIdPhase = value; }
        }
        public int Harmonic
        {
            get { return harmonic; }
            set { harmonic = value; }
        }
        public bool Enabled
        {
            get { return bEnabled; }
            set { bEnabled = value; }
        }
        public double CustomLimit
        {
            get { return customLimit; }
            set { customLimit = value; }
        }
    }
}
