/*
 * A GroupBox whose caption carries a small plus/minus glyph; clicking the glyph shrinks the box to
 * a fixed 20-pixel height and hides every child control, and clicking again restores the
 * remembered size and shows them. The expanded size is captured by HandleResize both on each paint
 * and just before collapsing, and it is ignored while the box is collapsed or being shrunk. That
 * is why the full size stays available for restoring. Each toggle by click raises
 * CollapseBoxClickedEvent after the state has changed.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using qualelia.View.Properties;

using qualelia.View.Utility;
using System.ComponentModel.Design;

namespace qualelia.Utility.Controls
{
	internal class CollapsibleGroupBox: GroupBox
	{
		public CollapsibleGroupBox()

		{
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int FullHeight
		{
			// Only meaningful after the first paint or collapse, because the full size is captured in
			// HandleResize during painting and when collapsing; before that it is 0.
			get { return m_FullSize.Height; }

		}

		[DefaultValue(false)]
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool IsCollapsed
		{
			get { return m_collapsed; }
			set
			{
				// Setting the current value again is a no-op, so it neither re-captures the size
				// nor re-toggles the children.
				if (value == m_collapsed) return;

				// Must run while m_collapsed still holds the old value, because HandleResize
				// records nothing once collapsed; e.g. a 200-pixel-high box collapses to 20 and
				// re-expands to 200.
				HandleResize();
				m_collapsed = value;

				if (!value)
				{
					Size = m_FullSize;
				}
				else
				{
					m_bResizingFromCollapse = true;
					Height = m_collapsedHeight;
					m_bResizingFromCollapse = false;
				}
				// turn the child controls' visibility off/on, so that tab order is still functional

				foreach (Control ctl in Controls)
				{
					ctl.Visible = !value;
				}
				Invalidate();
			}
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int CollapsedHeight
		{
			get { return m_collapsedHeight; }
		}

		#region Event Handlers

		protected override void OnMouseUp(MouseEventArgs e)
		{
			// Only a release inside the 11×11 glyph at (8,2) toggles, and that click is not passed
			// on to base handling.
			if (m_toggleRect.Contains(e.Location))
			{
				ToggleCollapsed();
			}
			else
			{
				base.OnMouseUp(e);
			}
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			HandleResize();
			DrawGroupBox(e.Graphics);
			DrawToggleButton(e.Graphics);
		}

		#endregion

		private void DrawGroupBox(Graphics g)
		{
			Rectangle BoxBounds;
			Color txtColor;

			if (VisualStyleRenderer.IsSupported)
			{
				BoxBounds = new Rectangle(
					ClientRectangle.X,
					ClientRectangle.Y + 6,  //move bounds down, so text is in center of top line
					ClientRectangle.Width,
					ClientRectangle.Height - 6);

				VisualStyleRenderer vsr = new VisualStyleRenderer(
					Enabled ? VisualStyleElement.Button.GroupBox.Normal
					: VisualStyleElement.Button.GroupBox.Disabled);

				txtColor = vsr.GetColor(ColorProperty.TextColor);
			}
			else
			{
				BoxBounds = new Rectangle(
					ClientRectangle.X,
					ClientRectangle.Y + 6,  //move bounds down, so text is in center of top line
					ClientRectangle.Width,
					ClientRectangle.Height);

				txtColor = SystemColors.ControlText;
			}

			GroupBoxRenderer.DrawGroupBox(g, BoxBounds, !Enabled ? GroupBoxState.Disabled : GroupBoxState.Normal);

			StringFormat sFormat = new StringFormat();
			int left = BoxBounds.X + 8;
			int textWidth = (int)g.MeasureString(Text, Font).Width;
			textWidth = textWidth < 1 ? 1 : textWidth; //prevent strange behaviour

			//make the text not exceed True Width of group box
			int maxRight = left + textWidth + 1 + m_toggleRect.Width + 2;

			// Two control-coloured lines hide the frame's top edge behind the caption and glyph.
			g.DrawLine(SystemPens.Control, left, BoxBounds.Y, maxRight, BoxBounds.Y);
			g.DrawLine(SystemPens.Control, left, BoxBounds.Y + 1, maxRight, BoxBounds.Y + 1);

			using (SolidBrush colorBrush = new SolidBrush(txtColor))
			{
				g.DrawString(Text, Font, colorBrush, left + m_toggleRect.Width, 0);
			}
		}

		private void DrawToggleButton(Graphics g)
		{
			// Themed tree-view glyphs are used when visual styles are active; otherwise the
			// plus/minus bitmaps are drawn into the same rectangle.
			if (VisualStyleRenderer.IsSupported && Application.RenderWithVisualStyles)
			{
				VisualStyleRenderer vsr = null;
				if (IsCollapsed)
				{
					vsr = new VisualStyleRenderer(VisualStyleElement.TreeView.Glyph.Closed);
				}
				else
				{
					vsr = new VisualStyleRenderer(VisualStyleElement.TreeView.Glyph.Opened);
				}
				vsr.DrawBackground(g, m_toggleRect);
				return;
			}

			if (IsCollapsed)
			{
				g.DrawImage(Resources.plus, m_toggleRect);
			}
			else
			{
				g.DrawImage(Resources.minus, m_toggleRect);
			}
		}

		private void ToggleCollapsed()
		{
			// Flipping through the property runs the full resize and visibility logic before
			// handlers see the new state.
			IsCollapsed = !IsCollapsed;

			// call a delegate if set
			if (CollapseBoxClickedEvent != null) CollapseBoxClickedEvent(this);
		}

		private void HandleResize()
		{
			if (!m_bResizingFromCollapse && !m_collapsed)
			{
				m_FullSize = Size;
			}
		}


		#region Public Events

		public delegate void CollapseBoxClickedEventHandler(object sender);
		public event CollapseBoxClickedEventHandler CollapseBoxClickedEvent;

		#endregion

		#region GroubBox Private Variables

		private bool m_collapsed;
		/// <summary>
		/// Raised only around the shrink so that any HandleResize during it does not store the
		/// collapsed height as the full size.
		/// </summary>
		private bool m_bResizingFromCollapse;

		private const int m_collapsedHeight = 20;		//Height belonging to collapsed groupbox
		private Rectangle m_toggleRect = new Rectangle(8, 2, 11, 11);
		private Size m_FullSize = Size.Empty;
        #endregion
    }
}
