/*
 * Declares the callbacks that check a plain or hashed password and report a ProtectionProblem, an
 * internal list of encryption categories, and two interfaces that ask for confirmation before data
 * is exported without protection.
 */
using System.Collections.Generic;


using System.Xml.Serialization;

using qualelia.Utility;
using System.Windows.Forms;

namespace cytaRio.Shared
{
    public delegate ProtectionProblem CheckHashedPassword(byte[] hashedPassword);

    public delegate ProtectionProblem CheckPassword(string password);

    internal enum EncryptionType
    {
        IoXml,
        IoElements,
        DongleInfo,
        /// <summary>
        /// Inspectra below is declared with View's underlying value, so the two cannot be told
        /// apart at runtime and a switch cannot list both as cases.
        /// </summary>
        View,
        // the client's Inspectra calculation profiles are protected as view data
        Inspectra = View
    }

    internal interface IConfirmExportToTextWithoutProtection
    {
        ProtectionProblem GetPasswordConfirmation(CProtectionInfo scheme, List<IProtectableElement> elements);
        ProtectionProblem GetPasswordConfirmation(CProtectionInfo scheme);
    }

    public interface IConfirmExportWithoutProtection
    {
        DialogResult GetPasswordConfirmation(CProtectionScheme scheme, List<IProtectableElement> elements);
        DialogResult GetPasswordConfirmation(CProtectionScheme scheme);
    }
}
