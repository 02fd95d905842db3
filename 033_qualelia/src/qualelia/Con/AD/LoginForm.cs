/*
 * Supplies a login dialog for one server connection. The title shows the connection's address and
 * port, the user list is read from the server or from the connection, and AD support is found once
 * and then remembered.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using qualelia.User;
using qualelia.Client;
using qualelia.Client.Properties;

namespace qualelia.Con.AD
{
    class LoginForm : qualelia.User.Forms.Controls.UserLoginForm
    {
        private System.ComponentModel.IContainer components;

        IPdaServer2 m_server;
        ServerConnection m_client;

        /// <summary> 
        /// Die verwendeten Ressourcen bereinigen.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
			if( disposing )
			{
				if(components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
        }

		#region Vom Windows Form-Designer generierter Code
		/// <summary>
		/// Erforderliche Methode für die Designerunterstützung. 
		/// Der Inhalt der Methode kann nicht mit dem Code-Editor geändert werden.
		/// </summary>
		private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }
        #endregion

        public LoginForm(IPdaServer2 server, ServerConnection client, LoginInfo info)
            : base(info)
        {
            m_server = server;
            m_client = client;

            // The inherited Text is used as a format template. For example, address "srv" and port
            // 4000 put "srv:4000" in place of its placeholder.
            string description =  client.Address + ":" + client.Port.ToString();
            Text = string.Format(Text, description);

            pictureBox1.Image = Resources.LoginPicture;
        }

        /// <summary>
        /// A server object that supports IPdaServer6 is asked for names first. Without one, for
        /// example when the server argument is null, names come from the connection, but only while
        /// it is connected. Any error leaves the list empty.
        /// </summary>
        protected override void FillInUsers()
        {
            cbUser.Items.Clear();

            try
            {
                var server = m_server as IPdaServer6;
                if (server != null)
                {
                    string[] users = server.GetUserNames();
                    if (users != null)
                        cbUser.Items.AddRange(users);
                }
                else if (m_client.Connected)
                {
                    cytaRioUser[] users = m_client.GetUsers();
                    if (users != null)
                    {
                        cbUser.Items.AddRange(Array.ConvertAll(users, user => user.UserName));
                    }
                }
            }
            catch (Exception)
            {
                // use no users then
            }
        }

        bool m_adHelperAvailable = false;
        bool m_adHelperTested = false;

        /// <summary>
        /// The result is computed once per form. The tested flag is set before asking, so a failed
        /// query returns false and is not retried. When not connected and no IPdaServer7 is
        /// available, the feature list is null and AD counts as unsupported.
        /// </summary>
        protected override bool IsADSupported()
        {
            if (!m_adHelperTested)
            {
                m_adHelperTested = true;
                if (m_client.Connected)
                {
                    m_adHelperAvailable = m_client.SupportsFeature(Features.ADUsers);
                }
                else
                {
                    try
                    {
                        List<string> featureList = (m_server as IPdaServer7)?.GetSupportedFeatures();
                        m_adHelperAvailable = featureList != null && featureList.Contains(Features.ADUsers.Tag);
                    }
                    catch (Exception) { }
                }
            }
            return m_adHelperAvailable;
        }
    }
}
