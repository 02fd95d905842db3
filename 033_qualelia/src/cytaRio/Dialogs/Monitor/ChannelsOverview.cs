/*
 * Builds a window with one tab per entry returned by ibaaj.ibaa.bbu(), each hosting a
 * ChannelsOverviewPage for that entry's ibac. Tabs are titled with server name, user name and
 * ibab, and the tab whose entry matches the given client is marked and selected.
 */
using System.Drawing;
using System.Windows.Forms;
using Crownwood.DotNetMagic.Controls;
using qualelia.Client;

namespace cytaRio.Dialogs.Monitor
{
    /// <summary>
    /// Shows an overview of the channels for each client.
    /// </summary>
    public class ChannelsOverview : Form
    {
        private Crownwood.DotNetMagic.Controls.TabControl tabControl;
        private System.ComponentModel.IContainer components;
        
        public ChannelsOverview(ClientInstanceControl selectedClient)
        {
            InitializeComponent();

            ibaly.ibaa(tabControl);

            // The strip is cut into 16x16 images with magenta transparent; tabs use image 0 for
            // the matching client and 1 for the rest.
            ImageList templist = new ImageList();
            templist.ColorDepth = ColorDepth.Depth24Bit;
            templist.ImageSize = new Size(16, 16);
            templist.TransparentColor = Color.Magenta;

            templist.Images.AddStrip(ibalm.bej("servers.bmp"));
            tabControl.ImageList = templist;

            ibaah[] cics = ibaaj.ibaa.bbu();
        
            foreach (ibaah cic in cics)
            {
                string name = string.Format("{0} ({1}) ({2})", cic.ibaa.ServerName, cic.ibaa.PropertyStore.ibaa.UserName, cic.ibab);
                // Matching compares the ibaa members, not the entries themselves.
                bool selected = cic.ibaa == selectedClient.ibaa;
                tabControl.TabPages.Add(new Crownwood.DotNetMagic.Controls.TabPage(name, new ChannelsOverviewPage(cic.ibac), templist, selected ? 0 : 1));

                // The tab just added is last, so Count - 1 is its index; if several entries match,
                // the last one stays selected.
                if (selected)
                    tabControl.SelectedIndex = tabControl.TabPages.Count - 1;
            }

        }

        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if (components != null)
                    components.Dispose();
            }
            base.Dispose( disposing );
        }
        
        #region new code


        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ChannelsOverview));
            this.tabControl = new Crownwood.DotNetMagic.Controls.TabControl();
            this.SuspendLayout();
            // 
            // tabControl
            // 
            this.tabControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl.Location = new System.Drawing.Point(0, 0);
            this.tabControl.MediaPlayerDockSides = false;
            this.tabControl.Name = "tabControl";
            this.tabControl.OfficeDockSides = false;
            this.tabControl.PositionTop = true;
            this.tabControl.ShowArrows = true;
            this.tabControl.ShowDropSelect = false;
            this.tabControl.Size = new System.Drawing.Size(786, 611);
            this.tabControl.TabIndex = 0;
            this.tabControl.TextTips = true;
            // 
            // ChannelsOverview
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(786, 611);
            this.Controls.Add(this.tabControl);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "ChannelsOverview";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Overview of channels";
            this.ResumeLayout(false);

        }
        #endregion
    }
}
