/*
 * Shows a 16x16 animated busy icon: a WinForms timer steps through frames cut from a resource
 * strip, and each tick repaints the current frame. Start and Stop keep a count so that overlapping
 * callers can share the indicator, and it hides only when the count falls back to zero or a call
 * is forced.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace qualelia.View.GraphMan
{
	public class WaitIndicator : UserControl
	{
		int m_imageIndex;
		int refCounter;
		private IContainer components;
		private System.Windows.Forms.Timer m_timer;
		private ImageList m_imageList;

		public WaitIndicator()
		{
			InitializeComponent();
			m_imageList.Images.AddStrip(qualelia.View.Properties.Resources.WaitIndicator);
			m_imageIndex = 0;		
			this.Visible = false;
			m_timer.Enabled = false;
			refCounter = 0;
		}

		private void m_timer_Tick(object sender, EventArgs e)
		{
			m_imageIndex++;
			// Wraps after eight frames, so the index stays within 0 to 7.
			if (m_imageIndex >= 8)
				m_imageIndex = 0;
			this.Invalidate();
		}

		private void WaitIndicator_Paint(object sender, PaintEventArgs e)
		{			
			e.Graphics.DrawImage(m_imageList.Images[m_imageIndex], 0, 0);
		}

		public void Start()
		{						
			Start(false);	
		}
		public void Start(bool force)
		{
			if (force || refCounter == 0)
			{
				this.Visible = true;
				m_timer.Enabled = true;
				refCounter = 1;
			}
			else refCounter++;
		}

		public void Stop()
		{			
			Stop(false);
		}

		public void Stop(bool force)
		{
			// Decrements before the check, so a Stop with no matching Start takes the count to -1,
			// hides the control and resets the count to 0.
			--refCounter;
			if (force || refCounter <= 0)
			{
				this.Visible = false;
				m_timer.Enabled = false;		
				refCounter = 0;
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
				components.Dispose();
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.components = new Container();
			this.m_timer = new System.Windows.Forms.Timer(this.components);
			this.m_imageList = new ImageList(this.components);
			this.SuspendLayout();
			// 
			// m_timer
			// 
			this.m_timer.Tick += new EventHandler(this.m_timer_Tick);
			// 
			// m_imageList
			// 
			this.m_imageList.ColorDepth = ColorDepth.Depth24Bit;
			this.m_imageList.ImageSize = new Size(16, 16);
			this.m_imageList.TransparentColor = Color.Magenta;
			// 
			// WaitIndicator
			// 
			this.AutoScaleDimensions = new SizeF(6F, 13F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.DoubleBuffered = true;
			this.Name = "WaitIndicator";
			this.Size = new Size(16, 16);
			this.Paint += new PaintEventHandler(this.WaitIndicator_Paint);
			this.ResumeLayout(false);
		}
	}
}
