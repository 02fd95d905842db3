// The signal of the I/O configuration that a signal grid's cell edits name (SignalValueEventArgs) is the server's qualelia.IoSignal.
global using qualeliaSignal = qualelia.IoSignal;
