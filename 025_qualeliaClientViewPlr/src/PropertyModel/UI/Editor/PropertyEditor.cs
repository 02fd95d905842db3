/*
 * Base for editors that show a Property in a control and raise Changed when it is edited.
 */
using System;
using System.Windows.Forms;
using qualelia.Client.View.Plr.PropertyModel.Core;

namespace qualelia.Client.View.Plr.PropertyModel.UI.Editor
{
    public abstract class PropertyEditor
    {
        public abstract Control Control { get; }
        public abstract Property Value { get; set; }

        public abstract event EventHandler Changed;
    }
}
