/*
 * Holds the data that is saved for one designer view, and maps its fields to named settings for
 * the shared settings visitor. Only the fields named in VisitAll, plus the backup file list, go
 * through that visitor.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using qualelia.Client.View.Plr.Designer.Toolbox.Library;
using qualelia.View.Utility;

namespace qualelia.Client.View.Plr.Designer.Serialization
{
    [Serializable]
    public class SerializedControl : qualelia.View.Utility.SettingSupport.Settings
    {
        public string ViewType;
        public string Name;

        public Point Location;
        public int ChildIndex;
        public Size Size;
        public Size AdornerSize;
        public string PanelId;
        public string Configuration;
        public string DynamicConfiguration;

        /// <summary>
        /// DynamicConfiguration is stored under the key "DynamicSettings". ChildIndex, AdornerSize
        /// and PanelId are not visited, so they do not pass through this visitor.
        /// </summary>
        public override void VisitAll(qualelia.View.Utility.SettingSupport.Visitor visitor)
        {
            visitor.Visit("Configuration", ref Configuration);
            visitor.Visit("DynamicSettings", ref DynamicConfiguration);
            visitor.Visit("Name", ref Name);
            visitor.Visit("Size", ref Size);
            visitor.Visit("ViewType", ref ViewType);
            visitor.Visit("Location", ref Location);
            // VisitList may return a new list, so the result is assigned back to the field.
            this.BackupFileNames = visitor.VisitList("BackupFileNames", "BackupFileName", this.BackupFileNames);
                
        }

        public List<BackupFileName> BackupFileNames = new List<BackupFileName>();
    }
}
