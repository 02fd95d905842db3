/*
 * Hosts the frames of all offline slaves and hands its painting, mouse and printing work to an
 * AllSlavesManager. Mouse events go first to the collapse-icon handlers when collapsing is
 * supported, and only fall through to dragging when those do not consume them. Drag-and-drop
 * events go to the view manager's legend handlers. Printing can print every active slave, or only
 * the one whose Id comes in the print command info, and it restores the slaves' states and the
 * clip region afterwards.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace qualelia.View.FFT
{
	/// <summary>
	/// ScrollPanel for arranging all offline-slaves frames.
	/// </summary>
	public class AllSlavesControl : qualelia.View.Utility.CustomPrintControlChild
	{
		/// <summary>
		/// Owns the slave layout, dragging and collapse state; every override below forwards to it.
		/// </summary>
		private AllSlavesManager allSlavesManager;

        /// <summary>
		/// Constructor of AllSlavesControl.
		/// </summary>
        public AllSlavesControl(AllSlavesManager allSlavesManager, qualelia.View.Utility.CustomPrintControlBase scrollPanel)
            : base(scrollPanel)
		{
		    this.allSlavesManager = allSlavesManager;
            // Without AllowDrop the control would never raise the OnDragEnter, OnDragOver and
            // OnDragDrop overrides below.
            this.AllowDrop = true;
		}

		protected override void OnVisibleChanged(EventArgs e)
		{
			base.OnVisibleChanged(e);
			// Sub-controls are set up each time the panel becomes visible, not when it is hidden.
			if (this.Visible) allSlavesManager.VisualizeSubControls();
		}

 		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown (e);
		    
            // A true result from the collapse-icon handler means the press was used for that icon,
            // so dragging must not start from the same click.
            if ( allSlavesManager.View.GetSlaveCollapsingSupported() && allSlavesManager.OnMouseMoveForCollapsIcon(e)) return;

            allSlavesManager.OnMouseDownForDragging(e);
		}
		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);
			
            if ( allSlavesManager.View.GetSlaveCollapsingSupported() && allSlavesManager.OnMouseMoveForCollapsIcon(e)) return;

		    allSlavesManager.OnMouseMoveForDragging(e);
		}
		  
		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);
			
            if ( allSlavesManager.View.GetSlaveCollapsingSupported() && allSlavesManager.OnMouseUpForCollapsIcon(e)) return;
		    
            allSlavesManager.OnMouseUpForDragging(e);		
		}

		protected override void OnMouseLeave(EventArgs e)
		{
			base.OnMouseLeave(e);
            if ( !allSlavesManager.IsDragging()) //just to be sure
			    this.Cursor = Cursors.Default;//just to be sure
			
            // Collapse-icon hover handling is only reached when the view supports collapsing.
            if ( allSlavesManager.View.GetSlaveCollapsingSupported() ) 
                allSlavesManager.OnMouseLeaveForCollapsIcon(e);
		}
		
        protected override void OnDragEnter(DragEventArgs drgevent)
		{
			base.OnDragEnter (drgevent);
			// Drag operations are treated like drags coming from the legend, so the view manager
			// decides the allowed effect.
			allSlavesManager.View.Manager.OnDragEnterFromLegend(drgevent);
		}

		protected override void OnDragDrop(DragEventArgs drgevent)
		{
			base.OnDragDrop (drgevent);
            allSlavesManager.View.Manager.OnDragDropFromLegend(drgevent, null);
		}
		protected override void OnDragOver(DragEventArgs drgEvent)
		{
			base.OnDragOver(drgEvent);
            allSlavesManager.View.Manager.OnDragOverFromLegend(drgEvent);
		}

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            
            // Dragging lines and collapse icons are painted only when at least one slave is active
            // and collapsing is supported.
            if (allSlavesManager.SomeSlaveIsActive() && allSlavesManager.View.GetSlaveCollapsingSupported()) 
            {
                allSlavesManager.PaintInternalDraggingLines(e.Graphics);
                allSlavesManager.PaintCollapsedIcon(e);
            }
        }

        protected override void PrintTo(Graphics printGfx, Rectangle printRect)
        {
           // Forwards with printCommand 0 and no command info.
           PrintTo(printGfx, printRect, 0, null);
        }

        protected override void PrintTo(Graphics printGfx, Rectangle printRect, Client.View.PrintCommand printCommand, object[] printCommandInfo)
        {
            base.PrintTo(printGfx, printRect);

            int numberOfActiveSlaves = allSlavesManager.GetNumberOfActiveSlaves();
            
            // With no active slaves only the base content is printed.
            if (numberOfActiveSlaves == 0) return;
            
            Guid printId = Guid.Empty;

            // For any command other than AllArea, the first command info entry must be a non-empty
            // Guid naming the slave to print; otherwise nothing more is printed.
            if (printCommand != Client.View.PrintCommand.AllArea)
            {
                if (printCommandInfo.Length > 0 && printCommandInfo[0] is Guid)
                    printId = (Guid)printCommandInfo[0];
                if (printId == Guid.Empty)
                    return;
            }

            Region oldClipRegion = printGfx.Clip.Clone();
            Rectangle newClip = printRect;
            // printRect is in this control's coordinates, so it is shifted by Location to clip in
            // the coordinates of the graphics surface.
            newClip.Offset(Location);

            printGfx.SetClip(newClip, System.Drawing.Drawing2D.CombineMode.Intersect);
            
            List<SlaveManagerBase> hiddenSlaves = new List<SlaveManagerBase>();
            List<SlaveManagerBase> slavesToPrint = new List<SlaveManagerBase>();

            foreach (SlaveManagerBase s in allSlavesManager.ActiveSlaves)
            {
                if (printId != Guid.Empty)
                {
                   if (s.Id != printId)
                    {
                        hiddenSlaves.Add(s);
                        continue;
                    }
                }
                slavesToPrint.Add(s);
            }

            // States of all active slaves, including hidden ones, are taken before the hide and
            // uncollapse steps so that RecoverStatesAfterPrinting can put each one back.
            List<SlaveStateBase> originalStates = new List<SlaveStateBase>();
            foreach (SlaveManagerBase s in allSlavesManager.ActiveSlaves)
            {
                originalStates.Add(s.State);
            }

            if (printCommand != Client.View.PrintCommand.AllArea)
            { 
                // special operations needed before printing if we only want a part
                allSlavesManager.HideSlavesBeforPrinting(hiddenSlaves);
                allSlavesManager.UncollapseSlavesBeforePrinting(slavesToPrint);
            }

            // Bounds is set to the print rectangle before the loop, and each slave then prints
            // into its own Bounds as they are after that assignment.
            allSlavesManager.Bounds = printRect;

            foreach (SlaveManagerBase s in allSlavesManager.ActiveSlaves)
            {
                if (!slavesToPrint.Contains(s))
                    continue;
                
                s.Print(printGfx, s.Bounds);
            }


            //now set bak the states
            if (printCommand != Client.View.PrintCommand.AllArea)
            {
                allSlavesManager.RecoverStatesAfterPrinting(originalStates);
            }

            // Restores the clip saved before the intersection so later drawing on the same
            // graphics is not limited to this control.
            printGfx.Clip = oldClipRegion;
        }
	}
}
