/*
 * Hosts the design surface as a fill-docked, auto-scrolling panel and routes designer keyboard
 * shortcuts to the menu command service of the attached designer host. Mouse-wheel scrolling can
 * be vetoed by subscribers to PreventScrollingByMouseWheelEvent, who receive the cursor position
 * in screen coordinates and set a flag on the shared args object. LastPosition is written from
 * outside, and OnStopDesignMode uses it to reapply that scroll offset to the children and the
 * scrollbars. ExecuteCmdKey is static and takes the host as a parameter, so other controls can
 * reuse the same key map by passing their own host.
 */
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.ComponentModel;

namespace qualelia.Client.View.Plr.Designer
{
    public class PlrScrollPanel : Panel
    {
        /// <summary>
        /// Starts with no designer host, so ExecuteCmdKey declines every key until DesignerHost is
        /// set, and with a zero offset in LastPosition.
        /// </summary>
        public PlrScrollPanel() : base()
        {
            this.AutoScroll = true;
            this.Dock = DockStyle.Fill;
            LastPosition = new Point(0, 0);
            dh = null;
        }

        /// <summary>
        /// The base class calls this when a child gets focus and scrolls by the difference from the
        /// returned point; returning the current display location makes that difference zero.
        /// </summary>
        protected override Point ScrollToControl(Control activeControl)
        {
            // prevent auto scrolling when child controls are added
            return this.DisplayRectangle.Location;
        }
        /// <summary>
        /// Subscribers run before the base handler, so any one of them can stop the scroll; with no
        /// subscribers the wheel scrolls normally.
        /// </summary>
        protected override void OnMouseWheel(MouseEventArgs e)
        {
            HandledMouseEventArgs ce = e as HandledMouseEventArgs;
            if (PreventScrollingByMouseWheelEvent != null)
            {
                // Mouse coordinates are converted to screen space so handlers can hit-test against
                // controls that are not children of this panel.
                PreventScrollingByMouseWheelEventArgs args = new PreventScrollingByMouseWheelEventArgs(this.PointToScreen(e.Location));
                PreventScrollingByMouseWheelEvent(args);
                // Setting Handled also tells the caller that the wheel message was consumed, not
                // only that this panel skipped scrolling.
                ce.Handled = args.PreventScrollingByMouseWheel;
                if (ce.Handled)
                    return;
            }

            base.OnMouseWheel(e);
         }
        /// <summary>
        /// Raised once per wheel event before scrolling; handlers share one args object, so the
        /// last handler to set the flag decides.
        /// </summary>
        public event PreventScrollingByMouseWheelHandler PreventScrollingByMouseWheelEvent;

        /// <summary>
        /// Shifts every child by the negated LastPosition, then moves the display rectangle to
        /// LastPosition. For example, LastPosition (0, -100) moves a child at (10, 50) to (10, 150)
        /// and sets the display top to -100.
        /// </summary>
        public void OnStopDesignMode()
        {
            foreach (Control control in Controls)
            {
                control.Location = new Point(control.Location.X-LastPosition.X,control.Location.Y-LastPosition.Y);
            }
            SetDisplayRectLocation(LastPosition.X, LastPosition.Y);
            // The scrollbar values are positive offsets, so they are taken as the negated display
            // rectangle origin; with a top of -100 the vertical value becomes 100.
            HorizontalScroll.Value = -DisplayRectangle.Left;
            VerticalScroll.Value = -DisplayRectangle.Top;

        }

        /// <summary>
        /// Scroll offset in display-rectangle form, where negative values mean the content is
        /// scrolled; OnStopDesignMode reads it but this class never updates it.
        /// </summary>
        public Point LastPosition;

        private IDesignerHost dh;
        /// <summary>
        /// While this is null, ProcessCmdKey passes every key straight to the base class.
        /// </summary>
        public IDesignerHost DesignerHost
        {
            set { dh = value; }
            get { return dh; }
        }

        /// <summary>
        /// Maps one key chord to one designer command and returns true when it ran one. Only
        /// messages with id 0x100 are mapped; a null host, any other message or an unlisted chord
        /// returns false so the caller can process the key itself.
        /// </summary>
        public static bool ExecuteCmdKey(ref Message msg,Keys keyData,IDesignerHost dh)
        {
            if (dh != null && msg.Msg == 0x100)
            {
                // The command service is looked up again on each key press, so a host whose
                // services change is always queried fresh.
                IMenuCommandService service2 = dh.GetService(typeof(IMenuCommandService)) as IMenuCommandService;
                bool value = true;
                switch (keyData)
                {
                    case Keys.Up:
                        service2.GlobalInvoke(MenuCommands.KeyMoveUp);
                        break;

                    case Keys.Down:
                        service2.GlobalInvoke(MenuCommands.KeyMoveDown);
                        break;

                    case Keys.Right:
                        service2.GlobalInvoke(MenuCommands.KeyMoveRight);
                        break;

                    case Keys.Left:
                        service2.GlobalInvoke(MenuCommands.KeyMoveLeft);
                        break;

                    // Combinations with Control route to the nudge commands, combinations with
                    // Shift to resize, and combinations with both to nudge-resize; plain arrows
                    // use the ordinary move commands.
                    case Keys.Up | Keys.Space | Keys.Control:
                        service2.GlobalInvoke(MenuCommands.KeyNudgeUp);
                        break;

                    case Keys.Down | Keys.Space | Keys.Control:
                        service2.GlobalInvoke(MenuCommands.KeyNudgeDown);
                        break;

                    case Keys.Right | Keys.Space | Keys.Control:
                        service2.GlobalInvoke(MenuCommands.KeyNudgeRight);
                        break;

                    case Keys.Left | Keys.Space | Keys.Control:
                        service2.GlobalInvoke(MenuCommands.KeyNudgeLeft);
                        break;

                    case Keys.Up | Keys.Space | Keys.Shift:
                        service2.GlobalInvoke(MenuCommands.KeySizeHeightIncrease);
                        break;

                    case Keys.Down | Keys.Space | Keys.Shift:
                        service2.GlobalInvoke(MenuCommands.KeySizeHeightDecrease);
                        break;

                    case Keys.Right | Keys.Space | Keys.Shift:
                        service2.GlobalInvoke(MenuCommands.KeySizeWidthIncrease);
                        break;

                    case Keys.Left | Keys.Space | Keys.Shift:
                        service2.GlobalInvoke(MenuCommands.KeySizeWidthDecrease);
                        break;

                    case Keys.Up | Keys.Space | Keys.Shift | Keys.Control:
                        service2.GlobalInvoke(MenuCommands.KeyNudgeHeightIncrease);
                        break;

                    case Keys.Down | Keys.Space | Keys.Shift | Keys.Control:
                        service2.GlobalInvoke(MenuCommands.KeyNudgeHeightDecrease);
                        break;

                    case Keys.Right | Keys.Space | Keys.Shift | Keys.Control:
                        service2.GlobalInvoke(MenuCommands.KeyNudgeWidthIncrease);
                        break;

                    case Keys.Left | Keys.Space | Keys.Shift | Keys.Control:
                        service2.GlobalInvoke(MenuCommands.KeyNudgeWidthDecrease);
                        break;

                    case Keys.Escape:
                        service2.GlobalInvoke(MenuCommands.KeyCancel);
                        break;

                    case Keys.Escape | Keys.Shift:
                        service2.GlobalInvoke(MenuCommands.KeyReverseCancel);
                        break;

                    case Keys.Return:
                        service2.GlobalInvoke(MenuCommands.KeyDefaultAction);
                        break;

                    case Keys.Add | Keys.Control:
                        service2.GlobalInvoke(StandardCommands.BringToFront);
                        break;

                    case Keys.Subtract | Keys.Control:
                        service2.GlobalInvoke(StandardCommands.SendToBack);
                        break;

                    // From here on the commands are this designer's own PlrMenuCommands rather
                    // than the standard designer ones, so they only run if the host registered
                    // handlers for them.
                    case Keys.Delete:
                        service2.GlobalInvoke(PlrMenuCommands.Delete);
                        break;
                    case Keys.Z | Keys.Control:
                        service2.GlobalInvoke(PlrMenuCommands.Undo);
                        break;
                    case Keys.Y | Keys.Control:
                        service2.GlobalInvoke(PlrMenuCommands.Redo);
                        break;
                    case Keys.C | Keys.Control:
                        service2.GlobalInvoke(PlrMenuCommands.Copy);
                        break;
                    case Keys.V | Keys.Control:
                        service2.GlobalInvoke(PlrMenuCommands.PasteIgnoreMouse);
                        break;
                    case Keys.D | Keys.Control:
                        service2.GlobalInvoke(PlrMenuCommands.StopDesign);
                        break;
                    case Keys.M | Keys.Control:
                        service2.GlobalInvoke(PlrMenuCommands.ToggleDynamicRegions);
                        break;
                    case Keys.G | Keys.Control:
                        service2.GlobalInvoke(PlrMenuCommands.Group);
                        break;
                    case Keys.A | Keys.Control:
                        service2.GlobalInvoke(PlrMenuCommands.SelectAll);
                        break;
                    default:
                        value = false;
                        break;

                }
                if (value)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Designer shortcuts take priority; a key reaches the base class only when ExecuteCmdKey
        /// did not map it.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {

            return ExecuteCmdKey(ref msg, keyData, dh) || base.ProcessCmdKey(ref msg, keyData);
        }
    }

    /// <summary>
    /// Handlers set PreventScrollingByMouseWheel on the args to veto the wheel scroll.
    /// </summary>
    public delegate void PreventScrollingByMouseWheelHandler(PreventScrollingByMouseWheelEventArgs e);

    /// <summary>
    /// Carries the cursor position into the handlers and the veto flag back out; the flag starts
    /// false, so scrolling goes ahead unless a handler sets it.
    /// </summary>
    public class PreventScrollingByMouseWheelEventArgs
    {
        public PreventScrollingByMouseWheelEventArgs(Point mouseLocation)
        {
            this.mouseLocation = mouseLocation;
        }
        private bool preventScrollingByMouseWheel;
        public bool PreventScrollingByMouseWheel
        {
            get
            {
                return this.preventScrollingByMouseWheel;
            }
            set
            {
                this.preventScrollingByMouseWheel = value;
            }
        }
        private Point mouseLocation;
        /// <summary>
        /// Screen coordinates, as computed by PlrScrollPanel.PointToScreen.
        /// </summary>
        public  Point MouseLocation
        {
            get
            {
                return mouseLocation;
            }
        }
    }

  
}
