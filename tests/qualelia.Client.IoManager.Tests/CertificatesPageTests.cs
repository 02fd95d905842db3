/*
 * Opens the certificates page on an IOManagerData that has one certificate and one local
 * connection naming it, then checks the server calls and the resulting "used by" text. Provider
 * returns the certificate list for GetCertificateList and a fixed path for any other command,
 * recording every command and argument in order. Store is the local configuration: a single
 * certificate info whose thumbprint matches the certificate.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography.X509Certificates;
using System.Windows.Forms;
using qualelia;
using qualelia.Certificates;
using qualelia.Client;
using Xunit;

public class CertificatesPageTests
{
    // The certificates page lists the server's certificates; each one's "used by" joins the
    // connections of the local configuration that name it with the paths the server reports.
    [Fact]
    public void PageListsTheServersCertificatesWithTheirUsers()
    {
        var certificate = new CCertificate { Certificate = new X509Certificate2(Convert.FromBase64String(Good)), Trusted = true };
        var data = new Data(certificate);
        // The page is created without loading anything; the server calls are made at
        // OnPageSelected below.
        using (var page = new CertificatesControl("opcua", data))
        {
            page.OnPageSelected(null);

            // Exactly two calls are expected, in this order: first the list, then the used-by
            // query for its one certificate.
            Assert.Equal(new[] { DiagCommandType.GetCertificateList, DiagCommandType.GetCertificateUsedByPath }, data.Provider.Commands.ToArray());
            // The used-by argument is the thumbprint followed by "|IO".
            Assert.Equal(certificate.Certificate.Thumbprint + "|IO", data.Provider.Args[1]);
            // The local user's DisplayName and the path the server returns are joined with CRLF.
            Assert.Equal("OPC UA client\r\nD:\\server\\client.xml", certificate.UsedBy);
        }
    }

    // self-signed, made for this test with openssl (CN=good, valid for 100 years)
    const string Good = "MIIBdzCCASGgAwIBAgIUfM+ukO9Zcg1OT4aP6Z1RcmXHYIIwDQYJKoZIhvcNAQELBQAwDzENMAsGA1UEAwwEZ29vZDAgFw0yNjEyMTMxOTE0NTlaGA8yMTI2MTExOTE5MTQ1OVowDzENMAsGA1UEAwwEZ29vZDBcMA0GCSqGSIb3DQEBAQUAA0sAMEgCQQCvL6fv81JO4bAGF9NhOg4nS+tDq8NiGkfskUrcHOYVSq5v/goW1xGHa3BC6yw55iOtiAa6rmD7rxXXT9t+g3K/AgMBAAGjUzBRMB0GA1UdDgQWBBSvrmRhYlI6m/kHUhSMTs8TzMWntDAfBgNVHSMEGDAWgBSvrmRhYlI6m/kHUhSMTs8TzMWntDAPBgNVHRMBAf8EBTADAQH/MA0GCSqGSIb3DQEBCwUAA0EAm1OpFXGO/GC0VzquHtpZMG2D5mdnofClrN8VBt3EAeUjal2pRo8u4qBjJR2ldPInWlwUsON20WbRXG7r97hCDg==";

    class Data : IOManagerData
    {
        public readonly Provider Provider = new Provider();
        readonly Store store;
        /// <summary>
        /// The store gets the certificate's own thumbprint, which makes the local connection a user
        /// of that certificate.
        /// </summary>
        public Data(CCertificate certificate)
        {
            Provider.Certificates = new List<CCertificate> { certificate };
            store = new Store { Thumbprint = certificate.Certificate.Thumbprint };
        }
        public override bool IsReadOnly => false;
        /// <summary>
        /// The same Store is returned on every call, so the page sees one fixed local
        /// configuration.
        /// </summary>
        public override ICertifiable GetCertificateStore() => store;
        public override IDiagnoseProvider3 RetrieveDiagProvider() => Provider;
        public override bool IsOPCUA => true;
        public override bool OPCUA => true;
        public override IWin32Window MainForm => null;
        public override IPdaServerManager2 ServerManager => null;
        public override string HostName => "localhost";
        public override void SetButtonOffsets() { }
        public override void OpenUsedByFile(string path) { }
    }

    /// <summary>
    /// Has no child items and yields itself as its only certificate info. The local configuration
    /// therefore holds exactly one connection, named "OPC UA client".
    /// </summary>
    class Store : ICertifiable, ICertificateInfo
    {
        public string Thumbprint { get; set; }
        public CertificateRequirement CertificateRequirements => CertificateRequirement.Invalid;
        public string DisplayName => "OPC UA client";
        public IEnumerable<ICertifiable> GetCertifiableChildItems() { yield break; }
        public IEnumerable<ICertificateInfo> GetCertificateInfo() { yield return this; }
    }

    class Provider : IDiagnoseProvider3
    {
        public List<CCertificate> Certificates;
        public readonly List<DiagCommandType> Commands = new List<DiagCommandType>();
        public readonly List<object> Args = new List<object>();
        /// <summary>
        /// Unlike the combo test's provider, this one keeps every call, so both the order and the
        /// arguments can be checked.
        /// </summary>
        public object DoCommandEx(DiagCommandType command, object commandArgs)
        {
            Commands.Add(command);
            Args.Add(commandArgs);
            // The cast to object gives both branches of the conditional one type. A List and a
            // string have no common type, so the expression would not compile without it.
            return command == DiagCommandType.GetCertificateList ? (object)Certificates : "D:\\server\\client.xml";
        }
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
