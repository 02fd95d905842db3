/*
 * A settings object holding one backup file name. VisitAll passes the field by reference under the
 * key "FileName", so a visitor can both read it and assign it.
 */
using qualelia.View.Utility.SettingSupport;

namespace qualelia.Client.View.Plr.Designer.Toolbox.Library
{
    public class BackupFileName : Settings
    {
        private string fileName;
        public string FileName
        {
            get { return fileName;}
            set { this.fileName = value; }
        }

        public override void VisitAll(Visitor visitor)
        {
            visitor.Visit("FileName", ref fileName);
        }
    }
}
