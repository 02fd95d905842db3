using qualelia.Client.IoManager.Protection;
using cytaRio.Shared;
using System;

namespace qualelia.Client.IoManager.Protection
{
    /// <summary>
    /// Object that combines a protection scheme with the entered password
    /// Is used externally as a datasource for a grid
    /// </summary>
    /// <remarks>
    /// Immutable object, save the password. Cannot change the scheme after construction.
    /// </remarks>
    internal class SchemeWithPassword
    {
        #region private fields

        private CProtectionScheme scheme;
        private string password;                //password unencrypted

        #endregion

        #region ctor 

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="scheme">Protection scheme</param>
        internal SchemeWithPassword(CProtectionScheme scheme)
        {
            this.scheme = scheme;
            password = string.Empty;
        }

        #endregion

        #region public properties

        /// <summary>
        /// Gets the protection scheme of this entry
        /// </summary>
        internal CProtectionScheme Scheme
        {
            get { return scheme; }
        }

        /// <summary>
        /// Gets the version of the protection scheme
        /// </summary>
        public string SchemeVersion
        {
            get { return scheme.Identifier.GetVersionString(); }
        }

        /// <summary>
        /// Gets the GUID of the protection scheme
        /// </summary>
        public string SchemeId
        {
            get { return scheme.Identifier.GetIdString(); }
        }

        /// <summary>
        /// Gets the name of the scheme
        /// </summary>
        public string SchemeName
        {
            get { return scheme.Name; }
        }

        /// <summary>
        /// Gets or sets the unencrypted password. 
        /// </summary>
        public string Password
        {
            get { return password; }
            set { password = value; }
        }

        #endregion
    }
}
