// The FobD link page iomaim is in the namespace qualelia, which its callers (ioMME.cs) do not import.
global using iomaim = qualelia.iomaim;
