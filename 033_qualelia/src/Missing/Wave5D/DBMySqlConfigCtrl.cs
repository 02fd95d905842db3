using System;
using System.Windows.Forms;
using qualelia.DBCloud;
using qualelia.Server.Archiver;

namespace cytaRio.qualelia.PdaServer
{
    /// <summary>MySQL (and MariaDB) level of the data base level page (DBTimeLevelCtrl): the port besides the common fields, as the Oracle and PostgreSQL editors.</summary>
    public class DBMySqlConfigCtrl : DbServerConfigCtrl
    {
        private readonly NumericUpDown portBox = new NumericUpDown { Minimum = 0, Maximum = 65535, Value = 3306, Dock = DockStyle.Top };

        public DBMySqlConfigCtrl()
            : base("MySQL")
        {
            Controls.Add(portBox);
            portBox.BringToFront();
            Height += portBox.Height;
        }

        protected override void EditExtra(IDbSpecificConfiguration extra)
        {
            DbMysqlConfiguration my = extra as DbMysqlConfiguration;
            if (my == null)
                return;
            portBox.Value = Math.Max(portBox.Minimum, Math.Min(portBox.Maximum, my.Port));
        }

        protected override void StoreExtra(IDbSpecificConfiguration extra)
        {
            DbMysqlConfiguration my = extra as DbMysqlConfiguration;
            if (my == null)
                return;
            my.Port = (int)portBox.Value;
        }
    }
}
