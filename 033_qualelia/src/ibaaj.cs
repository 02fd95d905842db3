using System.Collections.Generic;
using System.Windows.Forms;
using qualelia.Client;

/// <summary>
/// The client instances of this process (the ClientInstanceControls on its open forms) and the automatic
/// reconnect of their server connections.
/// </summary>
internal static class ibaaj
{
    public static readonly Instances ibaa = new Instances();

    internal sealed class Instances
    {

        /// <summary>Set when a connection was dropped on purpose (timeout) rather than lost.</summary>
        public bool ibal { get; set; }

        /// <summary>The client instances on the open forms, each with its server connection and its name.</summary>
        public ibaah[] bbu()
        {
            var instances = new List<ibaah>();
            foreach (Form form in Application.OpenForms)
                Collect(form, instances);
            return instances.ToArray();
        }

        private static void Collect(Control parent, List<ibaah> instances)
        {
            foreach (Control control in parent.Controls)
            {
                ClientInstanceControl instance = control as ClientInstanceControl;
                if (instance != null)
                    instances.Add(new ibaah(instance.ibaa, instance.Name, instance.ServerInteractionFacade?.DataStore));
                else
                    Collect(control, instances);
            }
        }

        /// <summary>Stops the automatic reconnect until ibae.</summary>
        public void ibad()
        {
            ReconnectManager.Instance.Suspend();
        }

        /// <summary>Starts the automatic reconnect again.</summary>
        public void ibae()
        {
            ReconnectManager.Instance.Resume();
        }

        /// <summary>At the end of the program: no more reconnects, the server connections left are closed.</summary>
        public void ibaa()
        {
            ServerShareService.Instance.AutoReconnect = false;
            ServerShareService.Instance.UpdateMonitoring();
            ServerShareService.Instance.RemoveUnusedServers();
        }
    }
}
