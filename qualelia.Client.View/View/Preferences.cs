using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace qualelia.Client.View
{
    /// <summary>The preference pages a plug-in adds to the client's preferences dialog.</summary>
    public interface IViewPreferences : IDisposable
    {
        List<IViewPreferencesNode> Nodes { get; }
        void LoadPreferences();
        void SavePreferences();
    }

    /// <summary>One node of the preferences tree with the control shown for it.</summary>
    public interface IViewPreferencesNode
    {
        string NodeName { get; }
        Image NodeImage { get; }
        List<IViewPreferencesNode> Nodes { get; }
        Control PreferencesControl { get; }
    }
}
