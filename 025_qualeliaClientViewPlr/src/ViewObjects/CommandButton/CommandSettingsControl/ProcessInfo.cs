/*
 * Identifies a target window by its title and, when built from a running process, by that
 * process's id. ToString returns the title, which the combo box shows and which
 * CommandButtonActivate compares against the typed text.
 */
using System;

namespace qualelia.Client.View.Plr.ViewObjects.CommandButton.CommandSettingsControl
{
    class ProcessInfo
    {
        private string windowTitle;
        private int procId;

        public ProcessInfo()
        {
        }

        /// <summary>
        /// Leaves the process id at 0; used when only a typed title is known.
        /// </summary>
        public ProcessInfo(string windowTitle)
        {
            this.windowTitle = windowTitle;
        }

        public ProcessInfo(System.Diagnostics.Process proc)
        {
            // A null process is rejected here, before any of its properties are read.
            if (proc == null)
                throw new Exception("Invalid input arguments");
            windowTitle = proc.MainWindowTitle;
            procId = proc.Id;
        }

        public string WindowTitle
        {
            get { return windowTitle; }
            set
            {
                windowTitle = value;
            }
        }

        public int ProcessId
        {
            get { return procId; }
            set
            {
                procId = value;
            }
        }

        public override string ToString()
        {
            return windowTitle;
        }
    }
}
