// Stand-in for Belikov.GenuineChannels' security sessions: the parameters under which remote calls are made.
using System;
using System.Collections.Generic;
using Belikov.GenuineChannels.Connection;

namespace Belikov.GenuineChannels.Security
{
    [Flags]
    public enum SecuritySessionAttributes
    {
        None = 0,
    }

    /// <summary>
    /// Names a security context and how long a call made in it may take (zero, negative or MinValue: no limit).
    /// The stand-in does not encrypt and keeps one connection per host (the TCP channel's pool), so the
    /// connection type, connection name, inactivity time and remote user are accepted but change nothing.
    /// </summary>
    [Serializable]
    public class SecuritySessionParameters
    {
        public SecuritySessionParameters(string name)
            : this(name, SecuritySessionAttributes.None, TimeSpan.Zero)
        {
        }

        public SecuritySessionParameters(string name, SecuritySessionAttributes attributes, TimeSpan timeout)
        {
            Name = name;
            Timeout = timeout;
        }

        public SecuritySessionParameters(string name, SecuritySessionAttributes attributes, TimeSpan timeout,
            GenuineConnectionType connectionType, string connectionName, TimeSpan closeAfterInactivity, string remoteTransportUser)
            : this(name, attributes, timeout)
        {
        }

        public string Name { get; private set; }

        internal TimeSpan Timeout { get; private set; }
    }

    /// <summary>Makes its parameters the current security context of the thread until disposed.</summary>
    public class SecurityContextKeeper : IDisposable
    {
        private bool m_disposed;

        public SecurityContextKeeper(SecuritySessionParameters parameters)
        {
            SecuritySessionServices.Push(parameters);
        }

        public void Dispose()
        {
            if (m_disposed)
                return;
            m_disposed = true;
            SecuritySessionServices.Pop();
        }
    }

    public static class SecuritySessionServices
    {
        public static readonly SecuritySessionParameters DefaultContext = new SecuritySessionParameters("/Default");

        [ThreadStatic]
        private static Stack<SecuritySessionParameters> t_contexts;

        /// <summary>The innermost keeper's parameters on this thread, or null.</summary>
        internal static SecuritySessionParameters Current
        {
            get { return t_contexts != null && t_contexts.Count > 0 ? t_contexts.Peek() : null; }
        }

        internal static void Push(SecuritySessionParameters parameters)
        {
            if (t_contexts == null)
                t_contexts = new Stack<SecuritySessionParameters>();
            t_contexts.Push(parameters);
        }

        internal static void Pop()
        {
            if (t_contexts != null && t_contexts.Count > 0)
                t_contexts.Pop();
        }
    }

    /// <summary>Gives a channel the security context of calls made outside any keeper.</summary>
    public interface ISetSecuritySession
    {
        SecuritySessionParameters SecuritySessionParameters { get; set; }
    }

    /// <summary>Establishes the keys of a security session; the stand-in carries calls unencrypted.</summary>
    public interface IKeyProvider
    {
    }

    public class KeyProvider_SelfEstablishingSymmetric : IKeyProvider
    {
    }

    public interface IKeyStore
    {
        void SetKey(string name, IKeyProvider provider);
    }

    internal class KeyStore : IKeyStore
    {
        private readonly Dictionary<string, IKeyProvider> m_keys = new Dictionary<string, IKeyProvider>();

        public void SetKey(string name, IKeyProvider provider)
        {
            lock (m_keys)
                m_keys[name] = provider;
        }
    }
}
