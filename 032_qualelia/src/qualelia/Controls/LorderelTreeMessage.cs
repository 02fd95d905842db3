namespace qualelia.Controls
{
    /// <summary>The state image of an interface node of the module tree.</summary>
    public enum LorderelTreeMessage
    {
        /// <summary>Not configured, or a dummy device: the state is not known.</summary>
        LorderelInterfaceUnknown,
        /// <summary>The interface may be used and its data transferred.</summary>
        LorderelInterfaceOk,
        /// <summary>The interface may be used, but not for transfer.</summary>
        LorderelInterfaceNoTransfer,
        /// <summary>The interface may not be used.</summary>
        LorderelInterfaceKO,
    }
}
