namespace qualelia.Controls
{
    // The handler that the panel's designer names for its configure button (btConfigPcPg).
    public partial class PCCPConfigControl
    {
        /// <summary>
        /// Would start the PG/PC interface configuration (watched through m_PgConfig/PgConfig_Exited); the
        /// button is only enabled when the window can do that (iomjp.hasDecrypter), which it never can here.
        /// </summary>
        private void btConfigPcPg_Click(object sender, System.EventArgs e)
        {
        }
    }
}
