namespace qualelia.Controls
{
    // Handlers of AsyncWorker's events (the obfuscated callers name them iomct, iomcu, iomcv);
    // AsyncWorker and its argument classes are in the tree, these three delegates were not.

    /// <summary>Handler of the worker's job, run on the worker thread.</summary>
    public delegate void WorkerDoWorkEventHandler(object sender, WorkerDoWorkEventArgs e);

    /// <summary>Handler of a progress report of the worker.</summary>
    public delegate void WorkerProgressEventHandler(object sender, WorkerProgressEventArgs e);

    /// <summary>Handler of the worker's completion.</summary>
    public delegate void WorkerCompletedEventHandler(object sender, WorkerCompletedEventArgs e);
}
