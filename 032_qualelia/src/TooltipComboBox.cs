using System;
using System.Diagnostics.CodeAnalysis;
using Form = System.Windows.Forms.Form;
using MessageBox = System.Windows.Forms.MessageBox;
using ListBox = System.Windows.Forms.ListBox;
using DrawItemEventHandler = System.Windows.Forms.DrawItemEventHandler;
using DrawItemEventArgs = System.Windows.Forms.DrawItemEventArgs;
using DrawItemState = System.Windows.Forms.DrawItemState;
using DrawMode = System.Windows.Forms.DrawMode;
using SystemInformation = System.Windows.Forms.SystemInformation;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Drawing;

/// <summary>
/// A drop-down combo box with tooltips for each item.
/// </summary>
public partial class TooltipComboBox : ComboBox
{
    private TooltipComboBox.NativeDdcWindow dropDownWindow;
    private ToolTip toolTip;
    private string[] tooltips;
    private string currentTooltip;


    /// <summary>
    /// Initializes a new instance of the TooltipComboBox class.
    /// </summary>
    public TooltipComboBox()
    {
        toolTip = null;
        tooltips = null;
        currentTooltip = null;
    }


    /// <summary>
    /// Fires when a different item has been highlighted.
    /// </summary>
    public event ChangedEventHandler HighlightChanged;

    /// <summary>
    /// Gets or sets teh tooltip object used for this combo box.
    /// </summary>
    public System.Windows.Forms.ToolTip ToolTip
    {
        get { return toolTip; }
        set { toolTip = value; }
    }

    /// <summary>
    /// Sets the tooltips for all combo box items.
    /// </summary>
    public void SetTooltips(string[] itemTooltips)
    {
        tooltips = itemTooltips;
    }

    /// <summary>
    /// Called when drop-down section closes.
    /// </summary>
    protected override void OnDropDownClosed(EventArgs e)
    {
        // dropDownWindow is set nowhere in this class, so closing the drop-down depends on it
        // having been assigned before. Otherwise ReleaseHandle throws NullReferenceException.
        dropDownWindow.ReleaseHandle();
        dropDownWindow = null;
        base.OnDropDownClosed(e);
        // Index -1 finds no tooltip entry, so closing hides any visible tooltip and informs
        // listeners that nothing is highlighted.
        OnHighlightChanged(-1, Rectangle.Empty, true);
    }

    /// <summary>
    /// Called when the highlighted item changed.
    /// </summary>
    internal void OnHighlightChanged(int index, Rectangle bounds, bool forced)
    {
        if (toolTip != null)
        {
            // Check whether the tooltip has to be changed

            string text = null;

            // Indexes without an entry, including -1 and anything past a shorter array, give no
            // tooltip, which hides it.
            if ((tooltips != null) && (index >= 0) && (index < tooltips.Length))
                text = tooltips[index];

            // The tooltip is shown again only when the text changes, so mouse moves within one
            // item do not make it flicker.
            if (text != currentTooltip)
            {
                currentTooltip = text;

                // Update tooltip

                if (currentTooltip == null)
                    toolTip.Hide(this);
                else
                {
                    // The bounds arrive in screen coordinates from MapWindowPoints and are
                    // converted here, so the tooltip is placed at the item's lower-right corner
                    // relative to this control.
                    Rectangle clientBounds = RectangleToClient(bounds);
                    toolTip.Show(currentTooltip, this, clientBounds.Right, clientBounds.Bottom);
                }
            }
        }

        if (HighlightChanged != null)
        {
            // Listeners get client coordinates. Reassigning the parameter changes only this local
            // copy.
            bounds = RectangleToClient(bounds);
            HighlightChanged(this, new ChangedEventArgs(index, bounds, forced));
        }
    }


    /// <summary>
    /// Event arguments for the changed event.
    /// </summary>
    public class ChangedEventArgs : EventArgs
    {
        private int index;
        private Rectangle bounds;
        private bool forced;

        /// <summary>
        /// Initializes a new instance of the ChangedEventArgs class.
        /// </summary>
        public ChangedEventArgs(int index, Rectangle bounds, bool forced)
        {
            this.index = index;
            this.bounds = bounds;
            this.forced = forced;
        }

        /// <summary>
        /// Gets the item for which to show the tooltip.
        /// </summary>
        public int Index
        {
            get { return index; }
        }

        /// <summary>
        /// Gets the placement of the item in this combo box.
        /// </summary>
        public Rectangle Bounds
        {
            get { return bounds; }
        }

        /// <summary>
        /// Gets whether the change occurred because the drop-down scrolled or closed.
        /// </summary>
        public bool Forced
        {
            get { return forced; }
        }
    }


    /// <summary>
    /// Own special window type to track movements on the combo drop-down container.
    /// </summary>
    private class NativeDdcWindow : NativeWindow
    {
        private TooltipComboBox owner;
        private int lastIndex;

        /// <summary>
        /// Initializes a new instance of the NativeDdcWindow class.
        /// </summary>
        public NativeDdcWindow(TooltipComboBox owner)
        {
            this.owner = owner;
            lastIndex = -1;
        }

        /// <summary>
        /// Called when any message is received by this window.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            // The base handler runs first, so the list has already updated its state before it is
            // queried.
            base.WndProc(ref m);
            if (m.Msg == 0x200)
            {
                // The index is read back from the list window and owners are notified only when it
                // changes, so moving within one item does nothing.
                int index = (int)TooltipComboBox.SendMessage(Handle, 0x0188, IntPtr.Zero, IntPtr.Zero);
                if (index != lastIndex)
                {
                    lastIndex = index;
                    NotifyOwner(false);
                }
            }
            // A scroll message moves the items under a fixed pointer, so listeners are always
            // told, with forced set, even if the index is the same.
            if (m.Msg == 0x0115)
            {
                NotifyOwner(true);
            }
        }

        private void NotifyOwner(bool forced)
        {
            RECT itemRect;
            itemRect = new RECT();
            TooltipComboBox.SendMessage(Handle, 0x0198, (IntPtr)lastIndex, out itemRect);
            // The count of 2 maps the RECT as two points, top-left and bottom-right, from list
            // coordinates to screen coordinates.
            TooltipComboBox.MapWindowPoints(Handle, IntPtr.Zero, ref itemRect, 2);
            owner.OnHighlightChanged(lastIndex, Rectangle.FromLTRB(itemRect.Left, itemRect.Top, itemRect.Right, itemRect.Bottom), forced);
        }
    }

    [StructLayout(LayoutKind.Sequential)]
    [SuppressMessage("Microsoft.Interoperability", "CA1812", Justification = "Used in COM invocation.")]
    private struct COMBOBOXINFO
    {
        public int cbSize;
        public RECT rcItem;
        public RECT rcButton;
        public int stateButton;
        public IntPtr hwndCombo; // The handle to the combobox itself
        public IntPtr hwndEdit; // The handle to the edit control
        public IntPtr hwndList; // The handle to the list window
    }

    [StructLayout(LayoutKind.Sequential)]
    [SuppressMessage("Microsoft.Interoperability", "CA1812", Justification = "Used in COM invocation.")]
    private struct RECT
    {
        public int Left;
        public int Top;
        public int Right;
        public int Bottom;
    }


    /// <summary>
    /// Delegate for events of our own combo box type.
    /// </summary>
    public delegate void ChangedEventHandler(object sender, ChangedEventArgs e);
}
