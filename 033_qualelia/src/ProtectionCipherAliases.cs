// Classes the client's files name that exist under other names.
// InspectraProtectedSaveAndLoad: the protection cipher of the shared library (039, internal, visible to
// qualelia.Client) and its kinds.
global using ProtectionCipher = cytaRio.Shared.CEncryption;
global using CipherKind = cytaRio.Shared.EncryptionType;
