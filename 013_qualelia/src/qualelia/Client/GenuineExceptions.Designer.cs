namespace qualelia.Client
{
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "15.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal class GenuineExceptions
    {
        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal GenuineExceptions()
        {
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                {
                    resourceMan = new global::System.Resources.ResourceManager("qualelia.Client.GenuineExceptions", typeof(GenuineExceptions).Assembly);
                }
                return resourceMan;
            }
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture
        {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        internal static string GenuineChannels_Exception_CanNotConnectToRemoteHost
        {
            get { return ResourceManager.GetString("GenuineChannels.Exception.CanNotConnectToRemoteHost", resourceCulture); }
        }

        internal static string GenuineChannels_Exception_Connect_CanNotResolveHostName
        {
            get { return ResourceManager.GetString("GenuineChannels.Exception.Connect.CanNotResolveHostName", resourceCulture); }
        }

        internal static string GenuineChannels_Exception_Connect_RemoteHostDoesNotRespond
        {
            get { return ResourceManager.GetString("GenuineChannels.Exception.Connect.RemoteHostDoesNotRespond", resourceCulture); }
        }

        internal static string GenuineChannels_Exception_Receive_ConnectionClosed
        {
            get { return ResourceManager.GetString("GenuineChannels.Exception.Receive.ConnectionClosed", resourceCulture); }
        }

        internal static string GenuineChannels_Exception_Receive_ConnectionClosedWithReason
        {
            get { return ResourceManager.GetString("GenuineChannels.Exception.Receive.ConnectionClosedWithReason", resourceCulture); }
        }

        internal static string GenuineChannels_Exception_Send_DestinationIsUnreachable
        {
            get { return ResourceManager.GetString("GenuineChannels.Exception.Send.DestinationIsUnreachable", resourceCulture); }
        }

        internal static string GenuineChannels_Exception_Send_NoSender
        {
            get { return ResourceManager.GetString("GenuineChannels.Exception.Send.NoSender", resourceCulture); }
        }

        internal static string GenuineChannels_Exception_Send_ServerDidNotReply
        {
            get { return ResourceManager.GetString("GenuineChannels.Exception.Send.ServerDidNotReply", resourceCulture); }
        }

        internal static string GenuineChannels_Exception_Send_Timeout
        {
            get { return ResourceManager.GetString("GenuineChannels.Exception.Send.Timeout", resourceCulture); }
        }

        internal static string GenuineChannels_Exception_Windows_CanNotCreateOrOpenNamedEvent
        {
            get { return ResourceManager.GetString("GenuineChannels.Exception.Windows.CanNotCreateOrOpenNamedEvent", resourceCulture); }
        }

        internal static string GenuineChannels_Exception_Windows_CanNotCreateOrOpenSharedMemory
        {
            get { return ResourceManager.GetString("GenuineChannels.Exception.Windows.CanNotCreateOrOpenSharedMemory", resourceCulture); }
        }

        internal static string GenuineChannels_Exception_Windows_NamedEventError
        {
            get { return ResourceManager.GetString("GenuineChannels.Exception.Windows.NamedEventError", resourceCulture); }
        }

        internal static string GenuineChannels_Exception_Windows_SharedMemoryError
        {
            get { return ResourceManager.GetString("GenuineChannels.Exception.Windows.SharedMemoryError", resourceCulture); }
        }
    }
}
