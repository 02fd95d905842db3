using qualelia.Client.IoManager.Protection;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using cytaRio.Shared;

namespace qualelia.Client.IoManager
{
    /// <summary>
    /// Form asking a user to input the passwords for one or several protection schemes. 
    /// </summary>
    /// <remarks>
    /// Upon returning DialogResult.OK, the passwords where all verified against their respective hashed passwords 
    /// and are guaranteed to be correct.
    /// </remarks>
    internal partial class ProtectionUnprotectForm : Form
    {
        #region protected fields

        protected List<SchemeWithPassword> m_listSchemes;

        #endregion

        #region private fields

        private bool m_firstTimeActivated = false;

        #endregion

        #region ctor

        /// <summary>
        /// Standard constructor
        /// </summary>
        /// <param name="schemes">List of protection schemes the user needs to provide passwords for</param>
        internal ProtectionUnprotectForm(List<CProtectionScheme> schemes)
        {
            InitializeComponent();

            repositoryItemTextEdit2.UseSystemPasswordChar = true;

            //create a list of SchemeWithPassword objects from the given list of schemes
            m_listSchemes = new List<SchemeWithPassword>();
            for (int i = 0; i < schemes.Count; i++)
            {
                m_listSchemes.Add(new SchemeWithPassword(schemes[i]));
            }

            //and set that list as datasource of the grid
            gridControlElements.DataSource = m_listSchemes;
        }

        #endregion

        #region overrides

        /// <summary>
        /// Computing the required form height onActivate and resize dynamically.
        /// </summary>
        protected override void OnActivated(EventArgs e)
        {
            if (!m_firstTimeActivated)
            {
                int heightRequired = calcRequiredGridHeight();

                int gridHeight = gridControlElements.Height;

                int deltaHeight = heightRequired - gridHeight;

                Height = Math.Max(0, Height + deltaHeight);

                //set focus on password, and immediately activate the text edit on it
                if (gridViewElements.IsDataRow(0))
                {
                    gridViewElements.FocusedRowHandle = 0;
                    gridViewElements.FocusedColumn = colPass;
                    gridViewElements.ShowEditor();
                }

                m_firstTimeActivated = true;
            }
            base.OnActivated(e);
        }

        /// <summary>
        /// Calculates the required viewInfo Height of the grid.
        /// </summary>
        /// <returns>Required height of grid</returns>
        private int calcRequiredGridHeight()
        {
            return (gridViewElements.GetViewInfo() as DevExpress.XtraGrid.Views.Grid.ViewInfo.GridViewInfo).CalcRealViewHeight(gridViewElements.ViewRect, true);
        }

        #endregion

        #region private event handlers

        #region Button (Ok, Cancel)

        /// <summary>
        /// The OK button was pressed.
        /// </summary>
        private void buttonOk_Click(object sender, EventArgs e)
        {
            eventOk();
        }

        /// <summary>
        /// The Cancel button was pressed. 
        /// </summary>
        private void buttonCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Abort;
            Close();
        }

        #endregion Button 

        #region KeyPress

        /// <summary>
        /// A key was pressed. If the key was a newline/ enter, then the data was verified and ok was pressed.
        /// </summary>
        private void gridElements_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == '\r')
            {
                eventOk();
                e.Handled = true;
            }
        }

        #endregion KeyPress

        #endregion

        #region private methods

        /// <summary>
        /// Verifies the passwords and informs the user when they are incorrect.
        /// </summary>
        private void eventOk()
        {
            //check passwords
            for (int i = 0; i < m_listSchemes.Count; i++)
            {
                SchemeWithPassword schemePass = m_listSchemes[i];
                if (schemePass != null)
                {
                    CProtectionScheme c = schemePass.Scheme;
                    if (c == null)
                    {
                        return;
                    }

                    CPasswordHasher hasher = CPasswordHasher.GetHasher(ProtectionHashType.SHA256);
                    byte[] hashedPass = hasher.HashPassword(schemePass.Password);
                    if (!c.ProtectionInfo.CheckPassword(hashedPass))
                    {
                        MessageBox.Show(this, string.Format(IOManagerResources.iomasg, c.Name), IOManagerResources.iomars, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }
                }
            }

            DialogResult = DialogResult.OK;
            Close();
        }

        #endregion
    }
}
