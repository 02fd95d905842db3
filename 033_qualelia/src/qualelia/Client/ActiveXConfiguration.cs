/*
 * A serializable set of public display and behaviour flags plus an identifier string. The
 * parameterless constructor gives every field its starting value.
 */
using System;

namespace qualelia.Client
{
    [Serializable]
    public class ActiveXConfiguration
    {
        public bool ShowToolbars;
        public bool ShowActiveXToolbar;
        public bool ShowLayoutToolbar;
        public bool ShowTabs;
        public bool AutoSaveLayout;
        public String Guid;
        public bool DisableLayoutChange;
        public bool DisableInteraction;
        public bool DisableMessageboxes;
        public bool ShowClientDisconnect;

        public ActiveXConfiguration()
        {
            ShowToolbars = true;
            ShowActiveXToolbar = true;
            ShowLayoutToolbar = true;
            ShowTabs = true;
            AutoSaveLayout = true;
            // Each new instance gets a fresh random GUID string, so two default-built
            // configurations in practice never share an identifier.
            Guid = System.Guid.NewGuid().ToString();
            DisableLayoutChange = false;
            DisableInteraction = false;
            // Unlike the other Disable flags, this one starts true.
            DisableMessageboxes = true;
            ShowClientDisconnect = false;
        }
    }
}
