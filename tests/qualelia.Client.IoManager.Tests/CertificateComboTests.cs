/*
 * Binds a certificate combo box to a configuration context and a connection, then checks the list
 * and the selection it builds. Context hands the box a Provider whose DoCommandEx records the
 * command and answers with the given certificate list. Info holds the thumbprint and requirements
 * the box filters and selects by. Two embedded certificates differ in HasPrivateKey, so the
 * RequireKey filter decides which one is shown.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography.X509Certificates;
using System.Windows.Forms;
using qualelia;
using qualelia.Certificates;
using qualelia.Client;
using Xunit;

public class CertificateComboTests
{
    // The certificate box lists the server's certificates that meet the connection's requirements
    // (here: valid now, with a private key) between "no certificate" and the create/manager entries,
    // and selects the one whose thumbprint the connection holds.
    [Fact]
    public void BoxListsTheServersCertificatesThatMeetTheRequirements()
    {
        // The certificate is built from DER bytes; its Thumbprint later ties the list entry to the
        // Info.
        var good = new X509Certificate2(Convert.FromBase64String(Good));
        var context = new Context(new List<CCertificate>
        {
            new CCertificate { Certificate = new X509Certificate2(Convert.FromBase64String(NoKey)), HasPrivateKey = false },
            new CCertificate { Certificate = good, HasPrivateKey = true },
        });
        // Both flags are set, so a certificate has to be valid now and carry a private key. The
        // selection is found by the thumbprint of the good certificate.
        var info = new Info { Thumbprint = good.Thumbprint, CertificateRequirements = CertificateRequirement.RequireValid | CertificateRequirement.RequireKey };
        using (var form = new Form())
        {
            var place = new ComboBox();
            form.Controls.Add(place);
            // The placeholder sits in a form's controls before ReplaceComboBox receives it. Only
            // the returned box is bound and checked.
            var box = CertificateComboBox.ReplaceComboBox(place);
            box.Bind(context, info);

            // Provider keeps only the last command, so this shows the final request the box made
            // through the context.
            Assert.Equal(DiagCommandType.GetCertificates, context.Provider.Command);
            // Four items are one "no certificate" entry, the good certificate and the two create
            // and manager entries. The NoKey certificate fails RequireKey and is left out.
            Assert.Equal(4, box.Items.Count);
            Assert.Equal(1, box.SelectedIndex);
            Assert.StartsWith("good (", box.Items[1].ToString());
            // Selecting the matching entry must not rewrite the connection's thumbprint.
            Assert.Equal(good.Thumbprint, info.Thumbprint);
        }
    }

    // self-signed, made for this test with openssl (CN=good and CN=nokey, valid for 100 years)
    const string Good = "MIIBdzCCASGgAwIBAgIUfM+ukO9Zcg1OT4aP6Z1RcmXHYIIwDQYJKoZIhvcNAQELBQAwDzENMAsGA1UEAwwEZ29vZDAgFw0yNjEyMTMxOTE0NTlaGA8yMTI2MTExOTE5MTQ1OVowDzENMAsGA1UEAwwEZ29vZDBcMA0GCSqGSIb3DQEBAQUAA0sAMEgCQQCvL6fv81JO4bAGF9NhOg4nS+tDq8NiGkfskUrcHOYVSq5v/goW1xGHa3BC6yw55iOtiAa6rmD7rxXXT9t+g3K/AgMBAAGjUzBRMB0GA1UdDgQWBBSvrmRhYlI6m/kHUhSMTs8TzMWntDAfBgNVHSMEGDAWgBSvrmRhYlI6m/kHUhSMTs8TzMWntDAPBgNVHRMBAf8EBTADAQH/MA0GCSqGSIb3DQEBCwUAA0EAm1OpFXGO/GC0VzquHtpZMG2D5mdnofClrN8VBt3EAeUjal2pRo8u4qBjJR2ldPInWlwUsON20WbRXG7r97hCDg==";
    /// <summary>
    /// This certificate goes in with HasPrivateKey false, the case the key requirement has to drop.
    /// </summary>
    const string NoKey = "MIIBeTCCASOgAwIBAgIUb3R+ahJ7ArQYYKIOwiyNM7RSlsQwDQYJKoZIhvcNAQELBQAwEDEOMAwGA1UEAwwFbm9rZXkwIBcNMjYxMjEzMTkxNDU5WhgPMjEyNjExMTkxOTE0NTlaMBAxDjAMBgNVBAMMBW5va2V5MFwwDQYJKoZIhvcNAQEBBQADSwAwSAJBALxs6nOnODU6NrYeM4iW9W8RJCldgFbH7nDZDJLSs/cw2H0ahUZ1yIrgQ3aVIKEw0REGS02ZbCa+hBPl3FgTresCAwEAAaNTMFEwHQYDVR0OBBYEFIyINtF6JhdJwJRkZK+7PGzQfDK5MB8GA1UdIwQYMBaAFIyINtF6JhdJwJRkZK+7PGzQfDK5MA8GA1UdEwEB/wQFMAMBAf8wDQYJKoZIhvcNAQELBQADQQAWXfU1u/5VPhCaw48z4O5LQEZE3TGZ6LWL7vVLvOZw0G4890HgqZicrbEL1J48rPXccyKVHClIsSINAGvOsLFA";

    class Info : ICertificateInfo
    {
        public string Thumbprint { get; set; }
        public CertificateRequirement CertificateRequirements { get; set; }
        public string DisplayName => "connection";
    }

    /// <summary>
    /// Neither read-only nor locked, with no owner window. Every GetDiagnoseProvider call returns
    /// the same Provider, so the test can inspect what it received.
    /// </summary>
    class Context : ConfigurationContext
    {
        public readonly Provider Provider = new Provider();
        /// <summary>
        /// The parameter is typed object, so the list reaches Provider.Answer as it is.
        /// </summary>
        public Context(object certificates) { Provider.Answer = certificates; }
        public override bool IsReadOnly => false;
        public override bool IsLocked => false;
        public override IWin32Window Owner => null;
        public override void ShowCertificateManager() { }
        public override IDiagnoseProvider3 GetDiagnoseProvider() => Provider;
    }

    class Provider : IDiagnoseProvider3
    {
        public object Answer;
        public DiagCommandType Command;
        /// <summary>
        /// Whatever the command, this returns Answer and overwrites Command. Every other member
        /// returns a default and records nothing.
        /// </summary>
        public object DoCommandEx(DiagCommandType command, object commandArgs) { Command = command; return Answer; }
        public bool DoCommand(DiagCommandType command, object commandArgs) { return false; }
        public byte[] ReadMemory(int id, int offset, int size) { return null; }
        public void WriteMemory(int id, int offset, byte[] data) { }
        public string GetLastDriverError() { return ""; }
        public void ResetProcessor(int id) { }
        public int UpdateTime { get; set; }
        public void ClearRequests() { }
        public int SetRequests(DiagnoseRequest[] requests, int updateTime) { return 0; }
        public void Advise(IDiagnoseEventHandler eventHandler) { }
        public void Unadvise(IDiagnoseEventHandler eventHandler) { }
    }
}
