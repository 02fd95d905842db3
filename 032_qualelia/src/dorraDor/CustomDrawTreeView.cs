/*
 * Recolors tree view items through Win32 custom draw. WndProc catches reflected notifications
 * whose code is -12 (NM_CUSTOMDRAW) and passes them to HandleCustomDraw. At prepaint it asks
 * Windows for per-item notifications, and at item prepaint it calls DrawItem. DrawItem gives
 * selected items the system highlight colors and other items their node's ForeColor.
 */
using System;
using System.Windows.Forms;

using qualelia.Utility.Win32;
using qualelia.Utility.Controls;

namespace dorraDor
{
	public class CustomDrawTreeView : iombc
	{
		private const int OCM_NOTIFY = 0x204E;

		protected override void WndProc(ref Message m)
		{
			if (m.Msg == OCM_NOTIFY)
			{
				if (((NMHDR)m.GetLParam(typeof(NMHDR))).code == -12)
				{
					HandleCustomDraw(ref m);
					// Returning without base.WndProc keeps the base control away from this
					// notification, so the m.Result set here is what Windows receives.
					return;
				}
			}
			base.WndProc(ref m);
		}

		private bool HandleCustomDraw(ref Message m)
		{
			m.Result = (IntPtr)0;
			NMTVCUSTOMDRAW customDraw = (NMTVCUSTOMDRAW)m.GetLParam(typeof(NMTVCUSTOMDRAW));
			_ = Handle;
			if (customDraw.nmcd.hdr.hwndFrom != Handle)
			{
				return false;
			}
			switch (customDraw.nmcd.dwDrawStage)
			{
				case CustomDrawDrawStage.CDDS_PREPAINT:
					// This result makes Windows send a CDDS_ITEMPREPAINT notification for each
					// item; every other stage keeps the result 0 set above.
					m.Result = (IntPtr)(int)CustomDrawReturnFlags.CDRF_NOTIFYITEMDRAW;
					break;

				case CustomDrawDrawStage.CDDS_ITEMPREPAINT:
					DrawItem(ref m);
					break;
			}
			return false;
		}

		private void DrawItem(ref Message m)
		{
			NMTVCUSTOMDRAW customDraw = (NMTVCUSTOMDRAW)m.GetLParam(typeof(NMTVCUSTOMDRAW));
			bool selected = false;
			if ((customDraw.nmcd.uItemState & (long)CustomDrawItemState.CDIS_SELECTED) != 0L)
			{
				selected = true;
			}
			IntPtr itemHandle = (IntPtr)customDraw.nmcd.dwItemSpec;
			if (selected)
			{
				System.Drawing.Color backColor = System.Drawing.SystemColors.Highlight;
				System.Drawing.Color textColor  = System.Drawing.SystemColors.HighlightText;
				customDraw.clrText =  ColorUtil.RGB(textColor.R, textColor.G, textColor.B);
				customDraw.clrTextBk = ColorUtil.RGB(backColor.R, backColor.G, backColor.B);
				// The changed colors are written back into the notification's own structure, and
				// the control reads them from there when it draws the item.
				System.Runtime.InteropServices.Marshal.StructureToPtr(customDraw, m.LParam, true);
			}
			else
			{
				TreeNode node = TreeNode.FromHandle(this, itemHandle);
				if (node != null)
				{
					System.Drawing.Color foreColor = node.ForeColor;
					customDraw.clrText =  ColorUtil.RGB(foreColor.R, foreColor.G, foreColor.B);
				}
				System.Runtime.InteropServices.Marshal.StructureToPtr(customDraw, m.LParam, true);
			}
			m.Result = (IntPtr)0;
		}
	}
}
