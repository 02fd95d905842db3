using System;
using System.Xml;
using qualelia.View.Utility;

namespace qualelia.View.FFT
{
    /// <summary>
    /// abstract class for tables, is a passive object inside a slave manager
    /// </summary>
    /// <remarks>when making a new subclass be sure to implement a new tablesettings class and implement the methods of the abstract TableManager class</remarks>
    public abstract class TableManager
    {
        /// <summary>
        /// Subclasses are expected to set this field and control; the base constructor leaves both
        /// null.
        /// </summary>
        protected TableSettings tableSettings;
        protected CustomPrintControlBase printControl;
        protected SlaveGraphManager slaveManager;

        protected CustomPrintControlChild control;

        public abstract void RefreshVariableData();

        /// <summary>
        /// printControl is stored, but the control returned by TableControl is not set here.
        /// </summary>
        public TableManager(CustomPrintControlChild printControl, SlaveGraphManager slaveManager) {
            this.printControl = printControl;
            this.slaveManager = slaveManager;
        }

        /// <summary>
        /// gets the control with the real table
        /// </summary>
        public CustomPrintControlChild TableControl
        {
            get
            {
                return control;
            }
        }

        /// <summary>
        /// gets the required height of this table in pixel
        /// </summary>
        public abstract int GetRequiredTableHeight();

        public abstract void ClearTable(Guid curveId);

        public abstract void ClearTable();

        public abstract void SaveToXml(XmlTextWriter xmlOut);

        public abstract TableSettings CreateSettings();

        public abstract void ApplySettings(TableSettings tableSettings);
    }
}
