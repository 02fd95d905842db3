// Classes the core group's files name that exist under other names.
// InspectraProtectedSaveAndLoad: the protection cipher of the shared library (039, internal, visible to
// qualelia.Client) and its kinds. /work/h/check.sh's diagnostic compile does not name its assembly
// qualelia.Client and so reports these as inaccessible (CS0122); the real build accepts them.
global using ProtectionCipher = cytaRio.Shared.CEncryption;
global using CipherKind = cytaRio.Shared.EncryptionType;
