/*
 * Provides a login dialog for one status server connection that fills the user list and reports
 * Active Directory support. For each query it chooses between the newer server interfaces and the
 * parent manager's own connection. The server and parent form given to the constructor are kept
 * for both overrides, and the AD answer is cached after the first query.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using qualelia.Client.Properties;
using qualelia.User.Forms.Controls;

namespace qualelia.Client
{
    class StatusLoginForm : UserLoginForm
    {
        #region constructor

        public StatusLoginForm(IPdaServer2 server, cytaRioServerManager parentForm, StatusLoginInfo loginInfo)
            : base(loginInfo)
        {
            this.server = server;
            this.parentForm = parentForm;
            var address = string.Concat(parentForm.IpAddress, @":", parentForm.PortNr);
            Text = string.Format(Text, address);
            pictureBox1.Image = Resources.img_login;
        }

        #endregion

        #region base methods

        protected override void FillInUsers()
        {
            // The list is cleared first, so a failure below leaves it empty or partly filled.
            cbUser.Items.Clear();
            try
            {
                // Servers implementing IPdaServer6 return the names directly. Other servers need a
                // live parent connection, and without one the list stays empty.
                if (server is IPdaServer6 server6)
                {
                    var userNames = server6.GetUserNames();
                    if (userNames != null)
                        cbUser.Items.AddRange(userNames);
                }
                else
                {
                    if (parentForm.Connected)
                    {
                        var users = parentForm.GetUsers();
                        if (users != null)
                            cbUser.Items.AddRange(users.Select(user => user.UserName).ToArray());
                    }
                }
            }
            catch (Exception)
            {
                
            }
        }

        protected override bool IsADSupported()
        {
            if (!adSupportChecked)
            {
                // The flag is set before the query, so the result is computed once. A query that
                // throws leaves adSupported false for the lifetime of the form.
                adSupportChecked = true;
                if (parentForm.Connected)
                    adSupported = parentForm.HaveFeature(Features.ADUsers);
                else
                {
                    // old analyzer, use IPdaServer7 to query features
                    try
                    {
                        // A server without IPdaServer7 yields null features, so AD support is
                        // reported as false.
                        var features = (server as IPdaServer7)?.GetSupportedFeatures();
                        adSupported = (features != null && features.Contains(Features.ADUsers.Tag));
                    }
                    catch (Exception)
                    {
                    }
                }
            }
            return adSupported;
        }

        #endregion

        private IPdaServer2 server;
        private cytaRioServerManager parentForm;
        private bool adSupported;
        private bool adSupportChecked;
    }
}
