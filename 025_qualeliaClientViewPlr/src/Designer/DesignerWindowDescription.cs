/*
 * Describes one dockable designer window: its id, a factory that builds its control, title, image,
 * initial docking state and size. It also maps each DesignerWindowType to a fixed string id and
 * back. GetId and GetDesignWindow are exact inverses for the five handled types, so a string
 * produced by GetId turns back into the same type.
 */
using System;
using System.Drawing;
using Crownwood.DotNetMagic.Docking;

namespace qualelia.Client.View.Plr.Designer
{
    public class DesignerWindowDescription
    {
        public string Id { set; get; } =  null;
        /// <summary>
        /// Called to build the window's control; nothing in this class invokes it.
        /// </summary>
        public Func<System.Windows.Forms.Control> Factory { get; set; }
        public string Title { get; set; } = null;
        public Bitmap Image { get; set; } = null;
        /// <summary>
        /// A new description starts docked on the left with an empty size unless these are set.
        /// </summary>
        public State State { get; set; } = State.DockLeft;
        public Size Size { get; set; } = new Size(0, 0);
    }

    public class DesignerWindows
    {
        public static string GetId(DesignerWindowType type)
        {
            switch (type)
            {
                case DesignerWindowType.Toolbox:
                    return "Toolbox";

                case DesignerWindowType.ControlLibrary:
                    return "ControlLibrary";

                case DesignerWindowType.Properties:
                    return "Properties";

                case DesignerWindowType.Dynamics:
                    return "Dynamics";

                case DesignerWindowType.Simulator:
                    return "Simulator";

                // Any enum value without a case here throws instead of returning an id.
                default:
                    throw new Exception("No window type " + type);
            }
        }

        public static DesignerWindowType GetDesignWindow(string id)
        {
            switch (id)
            {
                case "Toolbox":
                    return DesignerWindowType.Toolbox;

                case "ControlLibrary":
                    return DesignerWindowType.ControlLibrary;

                case "Properties":
                    return DesignerWindowType.Properties;

                case "Dynamics":
                    return DesignerWindowType.Dynamics;

                case "Simulator":
                    return DesignerWindowType.Simulator;

                // Matching is exact and case-sensitive; an unknown or null id reaches this default
                // and throws.
                default:
                    throw new Exception("No window id " + id);
            }
        }
    }
}
