/*
 * Holds every setting one command button can carry, as public fields, and gives an independent
 * copy through Clone. The constructor gives each field a default, so a new command is a Pause
 * fired on release, with empty strings, a fresh ProcessInfo, port 9170, a normal window state and
 * the 4k display style. Settings controls such as CommandButtonActivate read these fields in
 * LoadSettings and write them back in SaveSettings, each working on the fields that belong to its
 * command kind.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using qualelia.Client.View.Plr.ViewObjects.CommandButton.CommandSettingsControl;
using System.Windows.Forms;

namespace qualelia.Client.View.Plr.ViewObjects.CommandButton
{
    class CommandButtonCommand
    {
        public CommandButtonType CommandType;
        public CommandButtonEvent CommandEvent;
        public String Layout;
        public ProcessInfo Application;
        public string CmdLineCommand;
        public string CmdLineParameters;
        /// <summary>
        /// Stays null until something assigns a list; Clone keeps it null when the source list is
        /// null or empty.
        /// </summary>
        public List<PlaceholderItem> PlaceHolders;
        public bool ShowPrintSetup;
        public string PrintTitle;
        public string CommandChannelID;
        public qualelia.View.Utility.DynValueTextSettings Value;
        public bool AllViews;
        public string ServerAddress;
        public int ServerPort;
        public string ServerUserName;
        public string ServerPassword;
        public string CultureCode;
        public FormWindowState WindowState;
        public qualelia.View.Utility.DisplayStyle DisplayStyle;

        public CommandButtonCommand()
        {
            CommandType = CommandButtonType.Pause;
            CommandEvent = CommandButtonEvent.OnRelease;
            Layout = string.Empty;
            CmdLineCommand = string.Empty;
            CmdLineParameters = string.Empty;
            PlaceHolders = null;
            Application = new ProcessInfo();
            ShowPrintSetup = false;
            PrintTitle = string.Empty;
            CommandChannelID = string.Empty;
            Value = new qualelia.View.Utility.DynValueTextSettings(0, string.Empty);
            AllViews = false;
            ServerAddress = string.Empty;
            ServerPort = 9170;
            ServerUserName = string.Empty;
            ServerPassword = string.Empty;
            CultureCode = string.Empty;
            WindowState = FormWindowState.Normal;
            DisplayStyle = qualelia.View.Utility.DisplayStyle.For4kDisplays;
        }
  
        /// <summary>
        /// Builds a new instance with the same field values. Strings and enum values carry over as
        /// they are, and Value goes through its own Clone. The placeholder list gets new
        /// PlaceholderItem objects built from the old ones, so edits to the copy's list or its
        /// items leave the source list alone. Application is assigned as a reference, so both
        /// objects share one ProcessInfo until one side assigns a new instance.
        /// </summary>
        public CommandButtonCommand Clone()
        {
            var copy = new CommandButtonCommand()
            {
                CommandType = this.CommandType,
                CommandEvent = this.CommandEvent,
                Layout = this.Layout,
                CmdLineCommand = this.CmdLineCommand,
                CmdLineParameters = this.CmdLineParameters,
                Application = this.Application,
                ShowPrintSetup = this.ShowPrintSetup,
                PrintTitle = this.PrintTitle,
                CommandChannelID = this.CommandChannelID,
                Value = this.Value.Clone(),
                AllViews = AllViews,
                ServerAddress = ServerAddress,
                ServerPort = ServerPort,
                ServerUserName = ServerUserName,
                ServerPassword = ServerPassword,
                CultureCode = CultureCode,
                WindowState = WindowState,
                DisplayStyle = DisplayStyle,
            };

            // An empty source list is not copied, so the copy keeps the null set by its
            // constructor and callers see null rather than an empty list.
            if (PlaceHolders != null && PlaceHolders.Count > 0)
            {
                copy.PlaceHolders = new List<PlaceholderItem>(PlaceHolders.Count);
                foreach (var ph in PlaceHolders)
                {
                    copy.PlaceHolders.Add(new PlaceholderItem(ph));
                }
            }

            return copy;
        }
    }
}
