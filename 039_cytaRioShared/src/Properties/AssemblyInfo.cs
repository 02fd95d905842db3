using System.Runtime.CompilerServices;

// View.FFT (part 019) uses the internal DoubleEx/SingleEx helpers.
[assembly: InternalsVisibleTo("View.FFT")]
// cytaRio.QuadaRo (part 035) uses the internal LocalizedPropertyAttribute/LocalizedPropertyDescriptor.
[assembly: InternalsVisibleTo("cytaRio.QuadaRo")]
// The client (part 033) protects its Inspectra calculation profiles with the internal CEncryption.
[assembly: InternalsVisibleTo("qualelia.Client")]
